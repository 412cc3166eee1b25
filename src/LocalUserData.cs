/*
 * Holds the local user's session data in static members: profiles, currency balances,
 * leaderboards, shop, rooms, shares and pending rewards. Some setters fan out. Setting the private
 * profile copies its gox into GoxValue, which logs and dispatches UPDATE_GOX. Setting a changed,
 * non-null public profile copies its money into MoneyValue, which writes the value back into the
 * profile and dispatches UPDATE_CHIPS, and then PROFILE_UPDATE follows. ClearData nulls both
 * profiles, which skips the fan-out, so the balances keep their last values.
 */
using System.Collections;
using System.Collections.Generic;
using com.renredex.goxlib.messages.rummymeld;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using com.renredex.goxlib.model.rummymeld;

public class LocalUserData {

    private static CUserProfilePrivateS _userPrivateProfile;
    private static CUserProfilePublicS _userPublicProfile;

    #region Data

    static ArrayList _leaderboards_general;
    static ArrayList _leaderboards_monthly;
    static ArrayList _leaderboards_monthly_me;
    static ArrayList _leaderboards_general_me;

    private static LocalUserData _instance;
    #endregion

    #region Get-Set

    public static CUserProfilePrivateS UserPrivateProfile
    {
        get { return _userPrivateProfile; }
        set
        {
            _userPrivateProfile = value;
            // A null profile is stored but nothing is copied, so GoxValue keeps its previous
            // value.
            if (value != null)
            {
                GoxValue = _userPrivateProfile.gox;
                IsChatBanned = _userPrivateProfile.banned;
            }
        }
    }

    public static bool IsChatBanned
    {
        get
        {
            // Reads the private profile directly rather than a stored flag, so a private profile
            // must be set before this is read.
            return UserPrivateProfile.banned;
        }
        set
        {
            Util.Log("User is banned... " + value);
            if(value)
            { 
            }
        }
    }

    public static CUserProfilePublicS UserPublicProfile
    {
        get { return _userPublicProfile; }
        set
        {
            // Assigning a value equal to the current one does nothing: no log, no money copy and
            // no PROFILE_UPDATE.
            if (_userPublicProfile != value)
            {
                _userPublicProfile = value;
                Util.Log("--------------------------------------------------");
                Util.Log("---------- USER PUBLIC PROFILE " + (_userPublicProfile != null? "Valid" : "NULL"));
                Util.Log("--------------------------------------------------");

                if (value != null)
                {
                    // The profile is stored first because MoneyValue writes back into
                    // UserPublicProfile; the chips event then fires before the profile event.
                    MoneyValue = _userPublicProfile.money;
                    LocalEventDispatcher.DispatchEvent_ProfileUpdate(_userPublicProfile);
                }
            }
        }
    }

    public static ArrayList LeaderboardsGeneral
    {
        get { return _leaderboards_general; }
        set { _leaderboards_general = value; }
    }

    public static ArrayList LeaderboardsMonthly
    {
        get { return _leaderboards_monthly; }
        set { _leaderboards_monthly = value; }
    }
    public static ArrayList LeaderboardsMonthlyMe
    {
        get { return _leaderboards_monthly_me; }
        set { _leaderboards_monthly_me = value; }
    }
    public static ArrayList LeaderboardsGeneralMe
    {
        get { return _leaderboards_general_me; }
        set { _leaderboards_general_me = value; }
    }

    static long _goxValue;

    public static long GoxValue
    {
        get
        {
            return _goxValue;
        }

        set
        {
            // Every assignment logs and dispatches, even when the value is unchanged.
            _goxValue = value;
            Util.Log("LocalUser GoxValue: " + _goxValue, Color.green);
            LocalEventDispatcher.DispatchEvent_UpdateGox(_goxValue);
        }
    }

    static long _moneyValue;

    public static long MoneyValue
    {
        get
        {
            return _moneyValue;
        }

        set
        {
            _moneyValue = value;
            // Writes into the current public profile, so a public profile must be set before
            // MoneyValue is assigned.
            UserPublicProfile.money = _moneyValue;
            Util.Log("LocalUser MoneyValue: " + _moneyValue, Color.green);
            LocalEventDispatcher.DispatchEvent_UpdateChips(_moneyValue);
        }
    }

    public static bool IsNotNull
    {
        get { return UserPublicProfile == null ? false : true; }
    }
    private static bool _isNotNull;

    public static bool IsGuest
    {
        // A negative uid marks a guest; for example, uid -5 is a guest and uid 0 is not. With no
        // profile, && stops before uid is read and the result is false.
        get { return IsNotNull && UserPublicProfile.uid < 0; }
    }

    private static bool _isGuest;
    #endregion

    #region Non-Permanent Shop Item Example 
    static List<ShopItem> _nonPermanentItems;

    public static List<ShopItem> NewBoughtItems
    {
        get
        {
            // Created empty on first read; after a null assignment the next read creates a new
            // empty list.
            if (_nonPermanentItems == null )
            {
                _nonPermanentItems = new List<ShopItem>();
            }
            return _nonPermanentItems;
        }
        set { _nonPermanentItems = value; }
    }
    #endregion

    #region Daily Bonus
    public static bool HasDailyBonus { get; set; }
    public static long DailyBonusValue { get; set; }
    public static long DailyBonusTimeRemaining { get; set; }
    #endregion

    #region External Player Reward

    public static bool HasPendingMoney { get; set; }
    public static bool HasPendingGox { get; set; }

    public static CMessageMoneyBonus PendingMoney {
        get
        {
            return _pendingMoney;
        }
        set
        {
            _pendingMoney = value;
            // Assigning the bonus keeps HasPendingMoney in step: true for any message and false
            // for null.
            HasPendingMoney = (_pendingMoney == null) ? false : true; 
        }
    }
    public static CMessageGoxBonus PendingGox {
        get
        {
            return _pendingGox;
        }
        set
        {
            _pendingGox = value;
            HasPendingGox = (_pendingGox == null) ? false : true;
        }
    }

    private static CMessageMoneyBonus _pendingMoney;
    private static CMessageGoxBonus _pendingGox;
    #endregion

    #region Shop
    static ArrayList _gameShop;

    public static ArrayList GameShop
    {
        get
        {
            return _gameShop;
        }

        set
        {
            _gameShop = value;
            // Dispatched on every assignment, including null.
            LocalEventDispatcher.DispatchEvent_GameShopUpdate(_gameShop);
        }
    }

    static ArrayList _gameCollection;

    public static ArrayList GameCollection
    {
        get { return _gameCollection; }
        set { _gameCollection = value; }
    }

    private static Sprite _itemProfileSprite;

    public static Sprite ItemProfileSprite
    {
        get { return _itemProfileSprite; }
        set { _itemProfileSprite = value; }
    }

    #endregion

    #region RoomList

    static ArrayList _roomListStakes;
    public static ArrayList RoomListStakes
    {
        get { return _roomListStakes; }
        set { _roomListStakes = value; }
    }

    static int _roomlistTaxMultiplier;
    public static int RoomlistTaxMultiplier
    {
        get { return _roomlistTaxMultiplier; }
        set { _roomlistTaxMultiplier = value; }
    }

    private static Dictionary<int, int> _roomsStatus;

    public static Dictionary<int, int> RoomsStatus
    {
        get
        {
            // Created empty on first read, so callers can add room statuses without a null check.
            if (_roomsStatus == null)
            {
                _roomsStatus = new Dictionary<int, int>();
            }
            return _roomsStatus;
        }
        set { _roomsStatus = value; }
    }

    #endregion

    #region Share

    static private ArrayList _sharesReceived;

    public static ArrayList SharesReceived
    {
        get
        {
            if (_sharesReceived == null)
            {
                _sharesReceived = new ArrayList();
            }
            return _sharesReceived;
        }
        set { _sharesReceived = value; }
    }

    #endregion

    public static void ClearData()
    {
        // Both profiles are cleared with null, so no events fire. GoxValue, MoneyValue,
        // leaderboards, shop and room data all keep their values.
        UserPublicProfile = null;
        UserPrivateProfile = null;
    }
}
