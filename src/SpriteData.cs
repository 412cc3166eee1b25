using UnityEngine;

/// <summary>
/// ScriptableObject holding the built-in sprites the scripts pick by role: error icons, currency
/// symbols per atlas, shop tags, tile owner badges and the default avatar.
/// </summary>
public class SpriteData : ScriptableObject
{
    public static readonly string ASSET_NAME = "SpriteData";

    /// <summary>
    /// The sprite sheet a view draws from; a currency symbol takes the one of its own sheet.
    /// </summary>
    public enum SpriteAtlas { Lobby, Popups, Game }

    [Space(10)]
    public Sprite ErrorFatalSprite;
    public Sprite ErrorNormalSprite;

    [Space(10)]
    public Sprite Lobby_ChipsSymbSprite;
    public Sprite Lobby_GoxSymbSprite;
    public Sprite Popups_ChipsSymbSprite;
    public Sprite Popups_GoxSymbSprite;
    public Sprite Game_ChipsSymbSprite;
    public Sprite Game_GoxSymbSprite;

    [Space(10)]
    public Sprite CreditItemTagBestValueSprite;
    public Sprite CreditItemTagBestDealSprite;

    [Space(10)]
    public Sprite PieceOwnerClientSprite;
    public Sprite PieceOwnerOpponentSprite;

    [Space(10)]
    public Sprite Popups_DefaultUserAvatarSprite;
}
