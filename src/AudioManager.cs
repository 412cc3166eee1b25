/*
 * Plays game audio in response to EventManager events. PLAY_ONE_SHOT_SOUND looks a key up in the
 * static effects dictionary and plays that clip on the effects source at a random pitch.
 * PLAY_LOOP_SOUND and each scene load pick a random soundtrack for the lobby or game scene. Init
 * must run first: it fills the effects dictionary and soundtrack list from Overlord.AudioData and
 * registers the listeners. The sources come from AudioEffects and AudioSoundtrack components,
 * found in the scene or created from prefabs on first use.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
	public enum SoundType
	{
		ONE_SHOT,
		LOOP
	}

	public AudioSource[] MainMenuLoopingSource;

	public AudioSource[] GameLoopingSource;

	/// <summary>
	/// Static, so the keyed clips are shared by every AudioManager and outlive scene loads; keys
	/// are the SoundKey values from Overlord.AudioData.
	/// </summary>
	public static Dictionary<string, AudioClipData> _audioAssets = null;

	private AudioSource _audioEffectsSource;

	public static List<AudioClipData> _audioSoundtracksAssets;

	private AudioSource _audioSoundtrackSource;

	public static bool SoundsEnabled;

	public static bool MusicEnabled;

	private AudioEffects _audioEffects;

	private AudioSoundtrack _audioSoundtrack;

	public float MusicFadeSeconds = 1f;

	public bool GameSceneSoundtrack = true;

	public bool MenuSceneSoundtrack = true;

	/// <summary>
	/// Prefers an AudioEffects already in the scene, instantiates the prefab only when none exists,
	/// and caches whichever it got.
	/// </summary>
	public AudioEffects AudioEffects
	{
		get
		{
			if (_audioEffects == null)
			{
				_audioEffects = FindObjectOfType<AudioEffects>();
				if (_audioEffects == null)
				{
					_audioEffects = SRInstantiate.Instantiate(Overlord.PrefabData.AudioEffectsPrefab).GetComponent<AudioEffects>();
				}
			}
			return _audioEffects;
		}
		set
		{
			_audioEffects = value;
		}
	}

	public AudioSource AudioEffectsSource
	{
		get
		{
			if (_audioEffectsSource == null)
			{
				// The source is set up once, when first fetched, so effects neither start by
				// themselves nor repeat unless PlayLoop turns loop on.
				_audioEffectsSource = AudioEffects.AudioSource;
				_audioEffectsSource.playOnAwake = false;
				_audioEffectsSource.loop = false;
			}
			return _audioEffectsSource;
		}
		set
		{
			_audioEffectsSource = value;
		}
	}

	public static Dictionary<string, AudioClipData> AudioEffectsAssets
	{
		get
		{
			if (_audioAssets == null)
			{
				_audioAssets = new Dictionary<string, AudioClipData>();
			}
			return _audioAssets;
		}
		set
		{
			_audioAssets = value;
		}
	}

	public static List<AudioClipData> AudioSoundtracksAssets
	{
		get
		{
			if (_audioSoundtracksAssets == null)
			{
				_audioSoundtracksAssets = new List<AudioClipData>();
			}
			return _audioSoundtracksAssets;
		}
		set
		{
			_audioSoundtracksAssets = value;
		}
	}

	public AudioSoundtrack AudioSoundtrack
	{
		get
		{
			if (_audioSoundtrack == null)
			{
				_audioSoundtrack = FindObjectOfType<AudioSoundtrack>();
				if (_audioSoundtrack == null)
				{
					_audioSoundtrack = SRInstantiate.Instantiate(Overlord.PrefabData.AudioSoundtrackPrefab).GetComponent<AudioSoundtrack>();
				}
			}
			return _audioSoundtrack;
		}
		set
		{
			_audioSoundtrack = value;
		}
	}

	public AudioSource AudioSoundtrackSource
	{
		get
		{
			if (_audioSoundtrackSource == null)
			{
				_audioSoundtrackSource = AudioSoundtrack.AudioSource;
			}
			return _audioSoundtrackSource;
		}
		set
		{
			_audioSoundtrackSource = value;
		}
	}

	private void Awake()
	{
	}

	public void Init()
	{
		if (AudioEffectsSource == null)
		{
			Util.LogError("No audio effects source found!");
		}
		if (AudioSoundtrackSource == null)
		{
			Util.LogError("No audio soundtrack source found!");
		}
		EventManager.AddEventListener(EventManager.PLAY_ONE_SHOT_SOUND, OnPlaySound);
		EventManager.AddEventListener(EventManager.PLAY_LOOP_SOUND, OnPlayLoopSound);
		// Dictionary.Add throws on a SoundKey already present, and because the dictionary is
		// static this includes entries left from an earlier Init call.
		for (int i = 0; i < Overlord.AudioData.AudioClipsData.Length; i++)
		{
			AudioEffectsAssets.Add(Overlord.AudioData.AudioClipsData[i].SoundKey, Overlord.AudioData.AudioClipsData[i]);
		}
		for (int j = 0; j < Overlord.AudioData.SoundTracks.Length; j++)
		{
			AudioSoundtracksAssets.Add(Overlord.AudioData.SoundTracks[j]);
		}
		SceneManager.sceneLoaded += OnSceneLoad;
	}

	private void OnSceneLoad(Scene arg0, LoadSceneMode arg1)
	{
		Log("OnSceneLoad...");
		switch (Overlord.GetActiveScene())
		{
		case Overlord.RummyMeldScene.LOBBY_SCENE:
			// The current track fades to silence over 2 seconds and only then is a new one chosen,
			// so the next track fades in from zero.
			AudioSoundtrackSource.DOFade(0f, 2f).OnComplete(PlayRandomMenuSceneSoundtrack);
			break;
		case Overlord.RummyMeldScene.GAME_SCENE:
			AudioSoundtrackSource.DOFade(0f, 2f).OnComplete(PlayRandomGameSceneSoundtrack);
			break;
		}
	}

	private void PlayRandomMenuSceneSoundtrack()
	{
		if (MenuSceneSoundtrack && MusicEnabled && Overlord.MusicToggle)
		{
			// The int overload of Random.Range excludes its upper bound, so with 3 tracks the
			// index is 0, 1 or 2; lobby and game draw from the same list.
			int trackIndex = Mathf.Clamp(UnityEngine.Random.Range(0, AudioSoundtracksAssets.Count), 0, AudioSoundtracksAssets.Count - 1);
			Log("Rnd MenuScene Sndtrk... track: " + trackIndex);
			AudioSoundtrackSource.clip = AudioSoundtracksAssets[trackIndex].AudioClip;
			AudioSoundtrackSource.Play();
			AudioSoundtrackSource.loop = true;
			// Fades up over 2 seconds to the lobby volume; after OnSceneLoad this starts from
			// silence, while a direct PLAY_LOOP_SOUND starts from the source's current volume.
			AudioSoundtrackSource.DOFade(Overlord.AudioData.MainMenu_Soundtrack_Volume, 2f);
		}
	}

	private void PlayRandomGameSceneSoundtrack()
	{
		if (GameSceneSoundtrack && MusicEnabled && Overlord.MusicToggle)
		{
			int trackIndex = Mathf.Clamp(UnityEngine.Random.Range(0, AudioSoundtracksAssets.Count), 0, AudioSoundtracksAssets.Count - 1);
			Log("Rnd GameScene Sndtrk... track: " + trackIndex);
			AudioSoundtrackSource.clip = AudioSoundtracksAssets[trackIndex].AudioClip;
			AudioSoundtrackSource.Play();
			AudioSoundtrackSource.loop = true;
			AudioSoundtrackSource.DOFade(Overlord.AudioData.Game_Soundtrack_Volume, 2f);
		}
	}

	private void OnPlayLoopSound(object arg0)
	{
		Log("OnPlayLoopSound...");
		// The event argument is ignored; only the active scene decides which soundtrack rule
		// applies, and any other scene plays nothing.
		switch (Overlord.GetActiveScene())
		{
		case Overlord.RummyMeldScene.LOBBY_SCENE:
			PlayRandomMenuSceneSoundtrack();
			break;
		case Overlord.RummyMeldScene.GAME_SCENE:
			PlayRandomGameSceneSoundtrack();
			break;
		}
	}

	private void Log(object obj)
	{
		Util.Log("AudioManager " + obj);
	}

	private void PlayLoop(AudioClip clip)
	{
		if (AudioEffectsSource.isPlaying)
		{
			// While an effect is playing it fades out over 0.2 seconds, the clip is swapped, and
			// Play is called once the fade back to full volume ends; otherwise the clip is set to
			// loop and starts at once.
			DoFade(0f, 0.2f, delegate
			{
				AudioEffectsSource.clip = clip;
				DoFade(1f, 0.2f, delegate
				{
					AudioEffectsSource.Play();
				});
			});
		}
		else
		{
			AudioEffectsSource.loop = true;
			AudioEffectsSource.clip = clip;
			AudioEffectsSource.Play();
		}
	}

	private void DoFade(float toValue, float duration, TweenCallback action = null)
	{
		if (action != null)
		{
			AudioEffectsSource.DOFade(toValue, duration).OnComplete(action);
		}
		else
		{
			AudioEffectsSource.DOFade(toValue, duration);
		}
	}

	private void OnPlaySound(object arg0)
	{
		if (Overlord.SoundsToggle && SoundsEnabled)
		{
			// Keys are upper-cased before lookup, so only SoundKey values stored in upper case can
			// match.
			string key = ((string)arg0).ToUpper();
			AudioClipData value = null;
			if (_audioAssets.TryGetValue(key, out value))
			{
				// Pitch is 1 plus a random offset within plus or minus ExtraPitchRange, so a range
				// of 0.1 gives 0.9 to 1.1; the pitch stays set on the shared source afterwards.
				AudioEffectsSource.pitch = 1f + UnityEngine.Random.Range(0f - value.ExtraPitchRange, value.ExtraPitchRange);
				SoundManager.PlayOneShotSound(AudioEffectsSource, value.AudioClip);
			}
			else
			{
				Util.LogError("No audio data for index: " + key);
			}
		}
	}

	private void PlayOneShot(AudioClip clip)
	{
		AudioEffectsSource.PlayOneShot(clip);
	}

	/// <summary>
	/// Sets the effects flag and the music flag together; a soundtrack already playing keeps
	/// playing.
	/// </summary>
	public static void EnableAudio(bool enabled)
	{
		Util.LogError("EnableAudio " + enabled);
		SoundsEnabled = enabled;
		MusicEnabled = enabled;
	}
}
