/*
 * Shows a tag's image and text: assigning Data looks up the sprite for ImgUrl and sets the label
 * from Content. A sprite found in Overlord.AssetDictionary is applied at once. Otherwise
 * AssetLoader is asked for the file, and its callbacks either retry the lookup or fall back to a
 * default avatar sprite.
 */
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditItemTagView : MonoBehaviour
{
    public Image URLImage;
    public TextMeshProUGUI ContentDisplay;
    private CreditItemTagModel _data;

    public CreditItemTagModel Data
    {
        get { return _data; }
        set
        {
            _data = value;
            GetURLImg();
            ContentDisplay.text = Data.Content;
        }
    }

    private RectTransform _rectTransform;

    public RectTransform RectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
        set { _rectTransform = value; }
    }

    private void GetURLImg()
    {
        SetImageSprite();
    }

    private void SetImageSprite()
    {
        if (this)
        {
            Sprite sprite = null;
            if (Overlord.AssetDictionary.TryGetValue(Data.ImgUrl, out sprite))
            {
                URLImage.sprite = sprite;
            }
            else
            {
                // On success SetImageSprite runs again and rechecks the dictionary; the URL is
                // passed as both arguments.
                AssetLoader.RequestLocalFile(Data.ImgUrl, Data.ImgUrl, OnImageError, SetImageSprite);
            }
        }
    }

    private void OnImageError()
    {
        if (this)
        {
            URLImage.sprite = Overlord.SpriteData.Popups_DefaultUserAvatarSprite;
        }
    }
}
