/*
 * Drives the shop screen with two sections, GOX and chips. Awake maps each active GoxShopSectionUI
 * in the scene into Sections by its Section value, subscribes to the payments and session-start
 * events, and parses any stored login response. Parsing splits the "payments" JSON entries into
 * GOX and chips CreditItemModel lists and stores them on Overlord. It then registers their IAP
 * ids, refills both sections and connects mobile payments. The static CurrentGoxShopSection
 * decides which section enters the viewport when the screen enters or a section button is pressed,
 * and the header follows that section's button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using RektTransform;

public class GoxShopScreenUI : ScreenUI
{
    #region Variables

    public string DATA_URL;
    public Button OfferWallButton;

    /// <summary> Backing field for <see cref="CurrentGoxShopSection"/>. </summary>
    private static GoxShopSection _currentGoxShopSection;
    private SectionUI _currentSectionUi;

    /// <summary> Holds references to <see cref="GoxShopSectionUI"/> GameObjects that hold all UI elements of that section: </summary>
    private Dictionary<GoxShopSection, SectionUI> Sections;
    /// <summary> GOX/Chips header in GoxShop header graphic's X position </summary>
    public HeaderUI Header;
    private GameObject WatchVideoForCoins;

    /// <summary>
    /// Currently visible GOX Shop section.
    /// </summary>
    public enum GoxShopSection
    {
        /// <summary> Shows the UI for purchasing GOX. </summary>
        GOX,
        /// <summary> Shows the UI for purchasing Chips. </summary>
        CHIPS
    }


    /// <summary>
    /// Static, so the chosen section outlives any one screen instance and can be set before the
    /// screen is shown.
    /// </summary>
    public static GoxShopSection CurrentGoxShopSection
    {
        get => _currentGoxShopSection;
        set => _currentGoxShopSection = value;
    }
    #endregion

    #region Unity Methods

    protected override void Awake()
    {
        base.Awake();

        OfferWallButton.onClick.AddListener(() =>
        {
        });

        Sections = new Dictionary<GoxShopSection, SectionUI>();
        // A second section with the same Section value makes Dictionary.Add throw. A missing one
        // makes later lookups by that key throw KeyNotFoundException.
        GoxShopSectionUI[] _sections = FindObjectsOfType<GoxShopSectionUI>();
        for (int i = 0; i < _sections.Length; i++)
        {
            switch (_sections[i].Section)
            {
                case GoxShopSection.GOX:
                    Sections.Add(GoxShopSection.GOX, _sections[i]);
                    break;
                case GoxShopSection.CHIPS:

                    Sections.Add(GoxShopSection.CHIPS, _sections[i]);
                    break;
            }
        }

        //Add Listeners
        EventManager.AddEventListener(EventManager.PAYMENTS, OnPaymentsReceived);

        EventManager.AddEventListener(EventManager.SESSION_START_DATA, OnSessionStart);

        // Payments data stored from the login response is parsed at once, without waiting for a
        // PAYMENTS event.
        if (!(String.IsNullOrEmpty(DataValues.FB_LOGIN_RESPONSE_JSON)))
        {
            Parse(JSON.Parse(DataValues.FB_LOGIN_RESPONSE_JSON));
        }

        InstantiateWatchVideoForCoins();
        CheckOfferWallAvailable();
    }

    void InstantiateWatchVideoForCoins()
    {
    }
    private void CheckVideoRewardAvailable()
    {
        
    }
    
    private void OnWatchVideoAdAvailable(object arg0)
    {
        Log("OnWatchVideoAdAvailable...");
        Util.ShowObject(WatchVideoForCoins);
    }

    void OnSessionStart(object arg0 = null)
    {
        if (!LocalUserData.IsGuest)
        {
   
        }
    }

    private void OnPaymentsReceived(object arg0)
    {
        // The event payload must be a JSONNode, or the cast throws.
        Parse((JSONNode)arg0);
    }

    protected override void SoundSetup()
    {
        base.SoundSetup();
         AnimateIn_SoundKey    = Overlord.AudioData.GoxShopScreen_AnimateIn_SoundKey;
        AnimateOut_SoundKey    = Overlord.AudioData.GoxShopScreen_AnimateOut_SoundKey;
    }

    void Start()
    {
        if (Overlord.GoxPaymentsInfoArray != null)
        {
            Populate((GoxShopSectionUI)Sections[GoxShopSection.CHIPS], Overlord.ChipsPaymentsInfoArray);
        }

        if (Overlord.ChipsPaymentsInfoArray != null)
        {
            Populate((GoxShopSectionUI)Sections[GoxShopSection.GOX], Overlord.GoxPaymentsInfoArray);
        }
       
        if(LocalUserData.IsNotNull)
            OnSessionStart();
    }

    private void ParseData()
    {
        if (!string.IsNullOrEmpty(DATA_URL))
        {
        }
        else
        {
            Util.Log("Data url is null or empty...", Color.red);
        }
    }

    void OnEnable()
    {
        
    }
    void OnDisable()
    {
        
    }
    void OnRequestError()
    {

    }

    public void Parse(JSONNode jsonParsed)
    {
        JSONArray arr_paymentsData = jsonParsed["payments"].AsArray;

        //try to parse data, this should not crash so we can avoid unhandled runtime errors
        try
        {
            // Exceptions are caught here and only their stack trace is logged. If parsing fails
            // before the list assignment, the previous lists on Overlord stay as they were.
            ParsePaymentsData(arr_paymentsData);
        }
        catch (Exception e)
        {
            Util.LogError(e.StackTrace);
        }
    }

    private void ParsePaymentsData(JSONArray datas)
    {
        List<CreditItemModel> _goxList = new List<CreditItemModel>();
        List<CreditItemModel> _chipsList = new List<CreditItemModel>();

        Util.ClearUltimateMobileProducts();

        foreach (JSONNode obj in datas)
        {
            CreditItemModel _itemModel = new CreditItemModel();
            _itemModel.ImgURL = (string)obj["img_url"];
            _itemModel.IsGox = obj["is_gox"].AsBool;
            _itemModel.Ammount = obj["amount"].AsInt;
            _itemModel.Currency = (string)obj["currency"];
            _itemModel.CostValue = obj["cost"].AsInt;
            // SimpleJSON's As* accessors read missing numeric fields as 0. An amount_old of 0
            // later hides the old-cost row in CreditItemView.
            _itemModel.AmmountOld = obj["amount_old"].AsInt;
            _itemModel.PaymentID = obj["paymentId"].AsInt;
            _itemModel.Tag = (string)obj["tag"];

            _itemModel.AddIAPs(obj["iap"].AsArray);

            Util.AddProduct(obj["iap"].AsArray);

            // Each entry goes to exactly one list by is_gox. For example, entries with is_gox
            // true, false, true give two GOX packs and one chips pack, in input order.
            if (_itemModel.IsGox)
            {
                _goxList.Add(_itemModel);
            }
            else
            {
                _chipsList.Add(_itemModel);
            }
        }

        // Storing the lists on Overlord lets Start repopulate sections from them on a later screen
        // instance.
        Overlord.GoxPaymentsInfoArray = _goxList;
        Overlord.ChipsPaymentsInfoArray = _chipsList;

        PopulateSections();
        Payments.Instance.MobilePayments_Connect();
    }

    private void PopulateSections()
    {
        // Both sections are refilled. Populate ignores an empty list, so a section keeps its old
        // items when no pack of its currency arrives.
        Populate((GoxShopSectionUI)Sections[GoxShopSection.CHIPS], Overlord.ChipsPaymentsInfoArray);
        Populate((GoxShopSectionUI)Sections[GoxShopSection.GOX], Overlord.GoxPaymentsInfoArray);
    }
    
    void Populate(GoxShopSectionUI section, List<CreditItemModel> array)
    {
        section.Populate(array);
    }
    
    public override void EnterViewport(Action completeAction = null)
    {
        base.EnterViewport(completeAction);
        CheckOfferWallAvailable();
        ChangeToCurrentSection();
    }
    
    private void CheckOfferWallAvailable()
    {
    }

    private void ChangeToCurrentSection()
    {
        // Every other section exits and the one matching CurrentGoxShopSection enters. If none
        // matches, _currentSectionUi keeps its previous value for the header move below.
        foreach (KeyValuePair<GoxShopSection, SectionUI> _section in Sections)
        {
            if (_section.Key != CurrentGoxShopSection)
            {
                _section.Value.ExitViewport();
            }
            else
            {
                _currentSectionUi = _section.Value;
                _section.Value.EnterViewport();
            }
        }

        // Keeps the header's x and takes the y of the active section's assigned button.
        Header.GoTo(new Vector3(Header.rectTransform.position.x, _currentSectionUi.AssignedButton.transform.position.y));
    }

    /// <summary>
    /// GoxShopSectionUI.Awake wires this to the GOX section's button.
    /// </summary>
    public void ChangeBuyCreditSectionStateToGOX()
    {
        CurrentGoxShopSection = GoxShopSection.GOX;
        ChangeToCurrentSection();
    }

    public void ChangeBuyCreditSectionStateToChips()
    {
        CurrentGoxShopSection = GoxShopSection.CHIPS;
        ChangeToCurrentSection();
    }

    #endregion

    #region Custom Methods

    public void Log(object s)
    {
        Util.Log("GoxShop " + s);
    }

    #endregion


}
