/*
 * Serializable pairing of an AudioClip, sound key and pitch range.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipData
{


  public AudioClipData()
  {

  }

  public AudioClip AudioClip;

  public string SoundKey;
  public float ExtraPitchRange;


}
