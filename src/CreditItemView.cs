/*
 * Renders one shop credit pack from a CreditItemModel. Assigning Data fills the amount, cost and
 * old-amount texts, applies the tag and loads the currency image. The image is read from
 * Overlord.AssetDictionary, keyed by the currency constant. On a miss it is requested through
 * AssetLoader, with SetImageSprite as the success callback so the cache lookup runs again, and
 * OnImgError as the fallback to a built-in symbol. Start wires the buy button to a store purchase
 * and hides the SMS button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreditItemView : MonoBehaviour
{
    private CreditItemModel _data;

    public Image URLImage;
    public Image TagImage;

    public TextMeshProUGUI ValueDisplay;
    public TextMeshProUGUI CostDisplay;
    public TextMeshProUGUI OldCostDisplay;

    public RectTransform TagsContainer;
    /// <summary>
    /// Holds up to three tag views in the order AddTag receives them. The array is created on first
    /// use.
    /// </summary>
    private CreditItemTagView[] TagViews;
    public Button BuyButton;
    public Button SMSBuyButton;

    public CreditItemModel Data
    {
        get => _data;
        set
        {
            // Data must be set before anything else runs. GetCacheKey, OnImgError and both buy
            // handlers all dereference it.
            _data = value;

            //Url Image
            GetURLImg();

            //Amount value
            ValueDisplay.text = Util.NumeralCommaSplit(Data.Ammount);

            //Cost value
            CostDisplay.text = Data.CostValue + " " + Data.Currency;

            //Old-Cost value
            if (Data.AmmountOld != 0)
            {
                // A non-zero old amount is shown with comma grouping. Zero hides the whole parent
                // row instead of showing 0.
                OldCostDisplay.text = Util.NumeralCommaSplit(Data.AmmountOld);
            }
            else
            {
                Util.HideObject(OldCostDisplay.transform.parent.gameObject);
            }
            
            // Assigning through the Tag setter applies the sprite choice or hides the tag image.
            Tag = Data.Tag;

        }
    }

    private string _tag;
   

    public string Tag
    {
        get
        {
            return _tag;
        }
        set
        {
            _tag = value;

            // A null or empty tag hides the tag image. Codes other than the two listed leave the
            // current sprite in place and the image visible.
            if (!String.IsNullOrEmpty(_tag))
            {
                switch (_tag)
                {
                    //Best value
                    case "BV":
                        TagImage.sprite = Overlord.SpriteData.CreditItemTagBestValueSprite;
                        break;

                    //Best deal
                    case "BD":
                        TagImage.sprite = Overlord.SpriteData.CreditItemTagBestDealSprite;
                        break;
                }
            }
            else
            {
                Util.HideObject((TagImage).gameObject);
            }
        }
    }

    private RectTransform _rectTransform;
    public RectTransform RectTransform {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = gameObject.GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
        set
        {
            _rectTransform = value;
        }
    }

    private void GetURLImg()
    {
        SetImageSprite();
    }

    private void SetImageSprite()
    {
        // This method is also the loader's completion callback, so the destroyed-object and
        // URLImage checks cover a load that finishes after the view is gone.
        if (this && URLImage != null)
        {
            // The key is only the currency, so every pack of one currency shares one cached
            // sprite. ImgURL is used only when the cache misses.
            if (Overlord.AssetDictionary.TryGetValue(GetCacheKey(), out Sprite _img))
            {
                URLImage.sprite = _img;
            }
            else
            {
                // The two branches differ only in the currency constant passed to the loader with
                // the URL.
                if (Data.IsGox)
                {
                    AssetLoader.RequestLocalFile(
                        Data.ImgURL,
                        DataValues.CURRENCY_GOX,
                        OnImgError,
                        SetImageSprite);
                }
                else
                {
                    AssetLoader.RequestLocalFile(
                        Data.ImgURL,
                        DataValues.CURRENCY_CHIPS,
                        OnImgError,
                        SetImageSprite);                
                }
            }
        }
    }

    private string GetCacheKey()
    {
        return Data.IsGox ? DataValues.CURRENCY_GOX : DataValues.CURRENCY_CHIPS;
    }

    private void OnImgError()
    {
        // The same guard as in SetImageSprite, since this also runs as a loader callback.
        if (this && URLImage != null)
        {
            if (Data.IsGox)
            {
                URLImage.sprite = Overlord.SpriteData.Popups_GoxSymbSprite;
            }
            else
            {
                URLImage.sprite = Overlord.SpriteData.Popups_ChipsSymbSprite;
            }
        }
    }

    private void Start()
    {
        // Start wires only OnBuyClick to a button.
        BuyButton.onClick.AddListener(OnBuyClick);
        Util.HideObject(SMSBuyButton.gameObject);
    }

    /// <summary>
    /// Follows the same flow as OnBuyClick, but uses the third IAP string and the SMS payment
    /// handler.
    /// </summary>
    private void OnSMSBuyClick()
    {
        
        Util.Log("OnSMSBuyClick...");
        string iapString = string.Empty;
        
        //for android
        iapString = Data.IapStrings[2];
        

#pragma warning disable 0429 // Unreachable expression code detected
        
        if (!string.IsNullOrEmpty(iapString))
        {
            SMSPayments.Instance.Purchase(iapString);
        }
        else
        {
            Util.LogError("OnBuy() _iapString is empty! ...unsupported platform", this);
        }

#pragma warning restore 0429 // Unreachable expression code detected
    }

    
    /// <summary>
    /// Uses the first IapStrings entry as the product id. An empty entry logs an error instead of
    /// purchasing. IapStrings needs at least one element, or the index throws.
    /// </summary>
    private void OnBuyClick()
    {

        string iapString = string.Empty;

        //for android
        iapString = Data.IapStrings[0];

        Util.Log("Buy mechanic for GOOGLEPLAY: " + Data.IapStrings[0]);
        Util.Log("Buy mechanic for " + Application.platform + " " + iapString);

#pragma warning disable 0429 // Unreachable expression code detected

        if (!string.IsNullOrEmpty(iapString))
        {
            Payments.Instance.Purchase(iapString);
        }
        else
        {
            Util.LogError("OnBuy() _iapString is empty! ...unsupported platform", this);
        }

#pragma warning restore 0429 // Unreachable expression code detected
    }

    public void AddTag(CreditItemTagModel tagData)
    {
        // The tag is created from the prefab and parented under TagsContainer before it is
        // recorded.
        CreditItemTagView tag = Instantiate(Overlord.PrefabData.CreditItemTagViewPrefab).GetComponent<CreditItemTagView>();
        tag.Data = tagData;
        tag.RectTransform.SetParent(TagsContainer);


        int i = 0;
        if (TagViews == null)
        {
            TagViews = new CreditItemTagView[3];
        }

        // Scans for the first null slot. For example, with slots 0 and 1 taken the tag goes to
        // slot 2. With all three taken the loop ends without storing it, while the view stays
        // under TagsContainer.
        while (i < TagViews.Length)
        {
            if (TagViews[i] != null)
            {
                i++;
                continue;
            }

            TagViews[i] = tag;
            break;
        }

    }

}
