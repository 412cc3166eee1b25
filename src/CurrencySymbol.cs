/*
 * Shows a GOX or chips currency icon in the Contaier image. Setting IsGox picks the matching
 * sprite from Overlord.SpriteData for the selected SpriteAtlas (Lobby, Popups or Game). The
 * component also runs in edit mode.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CurrencySymbol : MonoBehaviour
{
    private bool _isGox;
    public Image Contaier;
    private bool _requireBig = false;
    /// <summary>
    /// Must be set before IsGox is assigned, because the IsGox setter reads it to choose the
    /// sprite.
    /// </summary>
    public SpriteData.SpriteAtlas SpriteAtlas;

    public bool RequireBig
    {
        get => _requireBig;
        set => _requireBig = value;
    }

    public bool IsGox
    {
        get
        {
            return _isGox;
        }
        set
        {
            _isGox = value;

            // The sprite is chosen only at assignment, so changing SpriteAtlas afterwards leaves
            // the old sprite until IsGox is set again.
            if (_isGox)
            {
                Contaier.sprite = GetGoxSprite();
            }
               else
              {
                
                Contaier.sprite = GetChipsSprite();
              } 

        }
    }

   

    /// <summary>
    /// An atlas value outside the three listed throws ArgumentOutOfRangeException, which surfaces
    /// when IsGox is assigned.
    /// </summary>
    private Sprite GetChipsSprite()
    {
        switch (SpriteAtlas)
        {
            case SpriteData.SpriteAtlas.Lobby:
                return Overlord.SpriteData.Lobby_ChipsSymbSprite;
            case SpriteData.SpriteAtlas.Popups:
                return Overlord.SpriteData.Popups_ChipsSymbSprite;
            case SpriteData.SpriteAtlas.Game:
                return Overlord.SpriteData.Game_ChipsSymbSprite;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private Sprite GetGoxSprite()
    {
        switch (SpriteAtlas)
        {
            case SpriteData.SpriteAtlas.Lobby:
                return Overlord.SpriteData.Lobby_GoxSymbSprite;
            case SpriteData.SpriteAtlas.Popups:
                return Overlord.SpriteData.Popups_GoxSymbSprite;
            case SpriteData.SpriteAtlas.Game:
                return Overlord.SpriteData.Game_GoxSymbSprite;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
