/// <summary>
/// Fixed game values, cache keys, localization term names and the web addresses, which are all
/// built from HostSettings.WebServerUrl.
/// </summary>
public static class DataValues
{
    #region Data assets and cache

    /// <summary>Resources folder of the data assets (AudioData, SpriteData, PrefabData).</summary>
    public const string RESOURCES_ASSETS_PATH = "Data/";

    /// <summary>Folder under Application.persistentDataPath that holds downloaded images.</summary>
    public const string ASSET_CACHE_FOLDER = "AssetCache";

    public const string PNG_EXT = ".png";
    public const string ACHIEVEMENT_KEY = "ACHIEVEMENT_";
    public const string CURRENCY_GOX = "CURRENCY_GOX";
    public const string CURRENCY_CHIPS = "CURRENCY_CHIPS";

    /// <summary>PlayerPrefs key of the cached Facebook login result.</summary>
    public const string FBLoginCreds = "FBLoginCreds";

    /// <summary>The last web server login answer, kept whole for the shop and others to read.</summary>
    public static string FB_LOGIN_RESPONSE_JSON;

    /// <summary>Downloads that may run at once; later ones wait for a free slot.</summary>
    public const int MAX_ACTIVE_WWW_REQUESTS = 3;

    #endregion

    #region Web addresses

    public static string LOGIN_URL => HostSettings.WebServerUrl + "login";
    public static string SERVER_IP_URL => HostSettings.WebServerUrl + "serverip";
    public static string ASSETS_URL => HostSettings.WebServerUrl + "assets/";
    public static string ACHIEVEMENT_URL => ASSETS_URL + "achievements/";
    public static string FB_APP_LINK => HostSettings.WebServerUrl + "applink";
    public const string MARKET_GOOGLE_URL = "market://details?id=";

    #endregion

    #region Errors

    /// <summary>Error type raised when the game server address cannot be had; LockScreenUI offers a retry.</summary>
    public const string GOX_SERVER_ERR_IP_CONFIG = "GOX_SERVER_ERR_IP_CONFIG";

    #endregion

    #region Tiles and rules

    /// <summary>Two sets of 4 colours x 13 numbers, plus 2 jokers.</summary>
    public const int TOTAL_NO_OF_PIECES = 106;

    /// <summary>
    /// Tile code layout: code = colour * CARD_COLOR_STEP + set * CARD_SET_STEP + number, with colour
    /// 1..4, set 0..1 and number 1..13 (red 7 of the first set is 107, of the second set 157). The
    /// jokers have colour JOKER_COLOR and number 0: 500 and 550. 0 is no tile.
    /// </summary>
    public const int CARD_COLOR_STEP = 100;
    public const int CARD_SET_STEP = 50;
    public const int CARD_COLOR_RED = 1;
    public const int CARD_COLOR_BLUE = 2;
    public const int CARD_COLOR_YELLOW = 3;
    public const int CARD_COLOR_BLACK = 4;
    public const int CARD_COLOR_COUNT = 4;
    public const int JOKER_COLOR = 5;
    public const int CARD_MIN_NUMBER = 1;
    public const int CARD_MAX_NUMBER = 13;

    /// <summary>A joker that is not in a meld counts this many points.</summary>
    public const int JOKER_POINTS = 50;

    /// <summary>The first melds of a player must be worth at least this many points.</summary>
    public const int MIN_FIRST_MELD_POINTS = 45;

    /// <summary>With at least this many tiles on the board a melded player may take any discard chain.</summary>
    public const int BREAK_DISCARD_STACK = 5;

    /// <summary>With more tiles than this on the board a player may take the newest discard.</summary>
    public const int BREAK_DISCARD_STACK_LESS = 2;

    #endregion

    #region Layout

    public const float PIECE_WIDTH = 50f;
    public const float PIECE_HEIGHT = 70f;
    public const float SMALL_OFFSET = 10f;
    public const float FONT_SIZE_DEFAULT_PIECE = 36f;
    public const float FONT_SIZE_MELD_PIECE = 28f;

    #endregion

    #region Chat and frame rate

    public const float CHAT_BUBBLE_DISPLAY_TIME = 3f;
    public const int CHAT_RAW_MESSAGE_MAX_LENGTH = 48;
    public const int MAX_FRAME_RATE = 60;
    public const int MIN_FRAME_RATE = 20;
    public const float MAX_FRAME_RATE_RESET_TIME_SECONDS = 5f;

    #endregion

    #region Localization terms

    public const string STR_HEADER_DAILY_NEXT = "STR_HEADER_DAILY_NEXT";
    public const string STR_TUT_BREAK_DISCARD = "STR_TUT_BREAK_DISCARD";
    public const string STR_TUT_CAN_MELD = "STR_TUT_CAN_MELD";
    public const string STR_TUT_MUST_BE_PLAYING = "STR_TUT_MUST_BE_PLAYING";
    public const string STR_TUT_NOBREAK = "STR_TUT_NOBREAK";
    public const string STR_TUT_TOOFEW = "STR_TUT_TOOFEW";
    public const string STR_TUT_TOOFEW_LESS = "STR_TUT_TOOFEW_LESS";
    public const string STR_TUT_WRONG_TURN = "STR_TUT_WRONG_TURN";

    #endregion
}
