using UnityEngine;

/// <summary>
/// ScriptableObject naming the prefabs the scripts instantiate at run time.
/// </summary>
public class PrefabData : ScriptableObject
{
    public static readonly string ASSET_NAME = "PrefabData";

    [Space(10)]
    public GameObject PiecePrefab;
    public GameObject ItemImagePrefab;
    public GameObject StackedPiecesPile;

    [Space(10)]
    public GameObject CreditItemViewPrefab;
    public GameObject CreditItemTagViewPrefab;

    [Space(10)]
    public GameObject AudioEffectsPrefab;
    public GameObject AudioSoundtrackPrefab;
}
