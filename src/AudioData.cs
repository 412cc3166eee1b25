/*
 * A ScriptableObject asset of audio settings: two arrays of clip data, string sound keys for each
 * screen's animate-in and animate-out and for game events such as taps, bets, cards, bonuses and
 * purchases, plus two soundtrack volumes. The keys are plain strings set in the Inspector, and the
 * Space attributes only add visual gaps between groups there. ASSET_NAME and PATH hold the asset's
 * name and folder for code that loads it.
 */
using UnityEngine;
public class AudioData : ScriptableObject 
{
    public static readonly string ASSET_NAME = "AudioData";
    /// <summary>
    /// Read from DataValues once, when this type is first initialized.
    /// </summary>
    public static readonly string PATH = DataValues.RESOURCES_ASSETS_PATH;
    
    /// <summary>
    /// General clip entries, kept apart from the soundtrack list below.
    /// </summary>
    public AudioClipData[] AudioClipsData;

    [Space(15)]
    public AudioClipData[] SoundTracks;

    /// <summary>
    /// Each screen gets a pair of keys, one for animating in and one for animating out.
    /// </summary>
    [Space(15)]
    public string ProfileScreen_AnimateIn_SoundKey;
    public string ProfileScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string GoxShopScreen_AnimateIn_SoundKey;
    public string GoxShopScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string ItemsShopScreen_AnimateIn_SoundKey;
    public string ItemsShopScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string LeaderboardsScreen_AnimateIn_SoundKey;
    public string LeaderboardsScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string SettingsScreen_AnimateIn_SoundKey;
    public string SettingsScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string RoomsScreen_AnimateIn_SoundKey;
    public string RoomsScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string ChatScreen_AnimateIn_SoundKey;
    public string ChatScreen_AnimateOut_SoundKey;
    
    [Space(10)]
    public string WinnerScreen_AnimateIn_SoundKey;
    public string WinnerScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string GuestScreen_AnimateIn_SoundKey;
    public string GuestScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string ConfirmSwitchScreen_AnimateIn_SoundKey;
    public string ConfirmSwitchScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string ConfirmExitScreen_AnimateIn_SoundKey;
    public string ConfirmExitScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string ReportScreen_AnimateIn_SoundKey;
    public string ReportScreen_AnimateOut_SoundKey;

    [Space(10)]
    public string TutorialScreen_AnimateIn_SoundKey;
    public string TutorialScreen_AnimateOut_SoundKey;

    /// <summary>
    /// A single key for taps, not split per screen.
    /// </summary>
    [Space(10)]
    public string Tap_SoundKey;

    [Space(10)]
    public string MatchWon_SoundKey;
    public string MatchLoss_SoundKey;
    public string LevelUp_SoundKey;
    public string TurnStartSoundKey;

    [Space(10)]
    public string ShareNotification_SoundKey;

    [Space(10)]
    public string BetOnTable_SoundKey;
    public string BetSum_SoundKey;

    [Space(10)]
    public string CardOnDropBoardSoundKey;
    public string CardOnDropTableSoundKey;
    public string CardOnPickupSoundKey;

    [Space(10)]
    public string BonusStartSoundKey;
    public string BonusEndSoundKey;

    [Space(10)]
    public string BuyItemStartSoundKey;
    public string BuyItemEndSoundKey;

    [Space(10)]
    public string DistributeCardsSoundKey;

    [Space(10)]
    public float MainMenu_Soundtrack_Volume = 0.7f;
    public float Game_Soundtrack_Volume = 0.7f;


   /// <summary>
   /// Only writes a log line naming the asset and changes no data.
   /// </summary>
   public void DataLoaded() {
       Util.Log(ASSET_NAME + " has been loaded...");
   }
}
