/*
 * Provides a string-keyed publish/subscribe hub for Unity. Each name maps to one
 * UnityEvent<object>, and TriggerEvent hands a single payload object to every listener registered
 * under that name. The static Instance property looks up the scene's EventManager on first read
 * and runs Init to create the dictionary, and all three static methods reach the dictionary
 * through it. Awake keeps whichever instance Instance resolves to alive across scene loads and
 * destroys any other GameObject carrying the component. The names are plain strings, so publisher
 * and subscriber must use the same value for a listener to be called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Custom event manager
/// </summary>
public class EventManager : MonoBehaviour
{
    #region Event
    /// <summary>
    /// internal class to store events with
    /// </summary>
    [Serializable]
    public class Event : UnityEvent<object>
    { }
    #endregion

    #region event Types
    /// <summary>
    /// Each key is a static string field read at call time, so a listener registered under a
    /// field's value only hears triggers that pass that same value.
    /// </summary>
    public static string PROFILE_ITEM_CHANGE = "PROFILE_ITEM_CHANGE";
    public static string PROFILE_ITEM_PREVIEW_CHANGE = "PROFILE_ITEM_PREVIEW_CHANGE";
    public static string SHOP_ITEM_SELECTED = "SHOP_ITEM_SELECTED";
    public static string JOIN_ROOM = "JOIN_ROOM";
    public static string GAME_LOADING = "GAME_LOADING";
    public static string ITEM_PURCHASED = "ITEM_PURCHASED";
    public static string PROFILE_UPDATE = "PROFILE_UPDATE";
    public static string GAME_SHOP_UPDATE = "GAME_SHOP_UPDATE";
    public static string TOGGLE_MAGNIFYING_GLASS = "TOGGLE_MAGNIFYING_GLASS";
    public static string TOGGLE_CANVAS_GROUPS = "TOGGLE_CANVAS_GROUPS";
    public static string PIECE_PICK_UP = "PIECE_PICK_UP";
    public static string INIT_GAME_SCENE = "INIT_GAME_SCENE";
    public static string BACK_BUTTON = "BACK_BUTTON";
    public static string GAME_PLAYER_JOIN = "GAME_PLAYER_JOIN";
    public static string GAME_PLAYER_EXIT = "GAME_PLAYER_EXIT";
    public static string ERROR_EVENT = "ERROR_EVENT";
    public static string LOCKDOWN = "LOCKDOWN";
    public static string IN_GAME_STATE = "IN_GAME_STATE";
    public static string RESET_PIECE_COLOR = "RESET_PIECE_COLOR";
    public static string CLIENT_ERROR = "CLIENT_ERROR";
    public static string UNDO_ACTIONS_COUNT_CHANGE = "UNDO_ACTIONS_COUNT_CHANGE";
    public static string NOTIFY_MSG = "NOTIFY_MSG";
    public static string ON_USER_HOLDER_CLICK = "ON_USER_HOLDER_CLICK";
    public static string CHANGE_LANGUAGE = "CHANGE_LANGUAGE";
    public static string GUEST_ACCESS = "GUEST_ACCESS";
    public static string USER_LOGOUT = "USER_LOGOUT";
    public static string IN_GAME_ITEM_BOUGHT = "IN_GAME_ITEM_BOUGHT";
    public static string TOGGLE_ITEM_PURCHASE_TYPE = "TOGGLE_ITEM_PURCHASE_TYPE";
    public static string TOGGLE_USER_TO_PURCHASE_FOR = "TOGGLE_USER_TO_PURCHASE_FOR";
    public static string RESET_BROKEN_STATUS = "RESET_BROKEN_STATUS";
    public static string INSUFFICIENT_FUNDS = "INSUFFICIENT_FUNDS";
    public static string PLAY_ONE_SHOT_SOUND = "PLAY_ONE_SHOT_SOUND";
    public static string SESSION_START_DATA = "SESSION_START_DATA";
    public static string PLAY_LOOP_SOUND = "PLAY_LOOP_SOUND";
    public static string CLIENT_STATUS_CHANGE = "CLIENT_STATUS_CHANGE";
    public static string ON_TIMER_START = "ON_TIMER_START";
    public static string UPDATE_DOUBLES = "UPDATE_DOUBLES";
    public static string GAME_EVENT = "GAME_EVENT";
    public static string UPDATE_GOX = "UPDATE_GOX";
    public static string UPDATE_CHIPS = "UPDATE_CHIPS";
    public static string SHOW_HIDE_FB_BTNS = "SHOW_HIDE_FB_BTNS";
    /// <summary>
    /// Unlike the other fields, these four hold the bare code rather than the field's own name, so
    /// a listener must subscribe with the field or the bare code.
    /// </summary>
    public static string ERROR_E007 = "E007";
    public static string ERROR_E009 = "E009";
    public static string ERROR_E011 = "E011";
    public static string ERROR_E012 = "E012";
    public static string LEADERBOARD_ON_DEMAND = "LEADERBOARD_ON_DEMAND";
    public static string INIT_LOBBY = "INIT_LOBBY";
    public static string SHUT_DOWN = "SHUT_DOWN";
    public static string TUTORIAL = "TUTORIAL";
    public static string POPUPOFFER = "POPUPOFFER";
    public static string REWARD_MONEY = "REWARD_MONEY";
    public static string REWARD_GOX = "REWARD_GOX";
    public static string MENU_TO_LOGIN = "MENU_TO_LOGIN";
    public static string PAYMENTS = "PAYMENTS";
    public static string UPDATE_ROOM = "UPDATE_ROOM";
    public static string UPDATE_USER_LEADERBOARD_ENTRY = "UPDATE_USER_LEADERBOARD_ENTRY";
    public static string PAYMENTS_LOADING_TOGGLE = "PAYMENTS_LOADING_TOGGLE";
    public static string WATCH_VIDEO_AD_AVAILABLE = "WATCH_VIDEO_AD_AVAILABLE";
    public static string UNDO_ACTIONS = "UNDO_ACTIONS";
    public static string RESET_GRABBEDPIECE = "RESET_GRABBEDPIECE";
    public static string NEXT_TURN = "NEXT_TURN";
    public static string SHOW_INTERSTITIAL_AD_LOBBY = "SHOW_INTERSTITIAL_AD_LOBBY";
    public static string SHOW_INTERSTITIAL_AD_GAME = "SHOW_INTERSTITIAL_AD_GAME";
    public static string REQUEST_INTERSTITIAL_BANNER = "REQUEST_INTERSTITIAL_BANNER";
    public static string GOX_REQUEST_REWARDED_VIDEO = "GOX_REQUEST_REWARDED_VIDEO";
    public static string LOBBY_INIT_COMPLETE = "LOBBY_INIT_COMPLETE";
    public static string REQUEST_BANNER_AD = "REQUEST_BANNER_AD";
    public static string HIDE_BANNER_AD = "HIDE_BANNER_AD";
    public static string CHANGE_BANNER_POSITION = "CHANGE_BANNER_POSITION";
    public static string DESTROY_BANNER_AD = "DESTROY_BANNER_AD";
    public static string SHOW_BANNER_AD = "SHOW_BANNER_AD";
    public static string CLIENT_STATE = "CLIENT_STATE";
    public static string DAILY_BONUS_REQUEST = "DAILY_BONUS_REQUEST";
    #endregion

    #region Properties
    /// <summary>
    /// Dictionary for all events that are in the current game state
    /// </summary>
    private Dictionary<string, Event> _eventDictionary;

    /// <summary>
    /// instance of the Event Manager
    /// </summary>
    static private EventManager _eventManager;

    /// <summary>
    /// When no EventManager exists in the scene, the getter logs and returns null, and
    /// AddEventListener and TriggerEvent then throw NullReferenceException when they dereference
    /// it.
    /// </summary>
    static public EventManager Instance
    {
        get
        {
            // This uses UnityEngine.Object's bool conversion, which is also false for a destroyed
            // component, so a manager destroyed with its scene triggers a new search.
            if(!_eventManager)
            {
                // FindObjectOfType returns one active loaded instance, and with several present,
                // which one it returns is not specified.
                _eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;
                if(!_eventManager)
                {
                    Util.Log("There needs to be an active EventManager script on a GameObject in your scene.");
                }
                else
                {
                    // Init only runs on an instance found here, so the dictionary exists only for
                    // a manager reached through this getter.
                    _eventManager.Init();
                }
            }
            return _eventManager;
        }
        // An instance assigned through this setter skips Init, so its dictionary stays null unless
        // Init already ran on it.
        set { _eventManager = value; }
    }
    #endregion

    #region Instantiation

    /// <summary>
    /// Reading Instance here may itself perform the scene search, so the first Awake to run decides
    /// which manager survives.
    /// </summary>
    private void Awake()
    {
        if( Instance == this )
        {
            DontDestroyOnLoad(this);
            return;
        }
        // This destroys the whole GameObject, not just this component, so anything else attached
        // to a duplicate manager is removed too.
        Destroy(gameObject);
    }

    /// <summary>
    /// setup the game state dictionary
    /// </summary>
    private void Init()
    {
        // The null guard makes Init safe to call again without discarding listeners that are
        // already registered.
        if(_eventDictionary == null)
        {
            _eventDictionary = new Dictionary<string, Event>();
        }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Add a new listener to the event manager
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="listener"></param>
    static public void AddEventListener(string eventName, UnityAction<object> listener)
    {
        Event thisEvent = null;
        // The first listener for a name creates that name's Event, and later listeners are
        // appended to it. A null eventName makes the dictionary lookup throw
        // ArgumentNullException.
        if(Instance._eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new Event();
            thisEvent.AddListener( listener );
            Instance._eventDictionary.Add(eventName, thisEvent);
        }
    }

    /// <summary>
    /// Remove a listener from the event manager
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="listener"></param>
    static public void RemoveEventListener(string eventName, UnityAction<object> listener)
    {
        // Checking the field rather than Instance means removal never starts a scene search.
        // Unity's overloaded == also treats a destroyed manager as null, so calls from teardown
        // code return quietly.
        if(_eventManager == null)
        {
            return;
        }
        Event thisEvent = null;
        // An unknown name or an unregistered listener is a no-op, and an Event left with no
        // listeners stays in the dictionary.
        if(Instance._eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Trigger a particular event with a given command. All the listener's corresponding function will be triggered
    /// </summary>
    /// <param name="command"></param>
    /// <param name="eventData"></param>
    static public void TriggerEvent(string command, object eventData)
    {
        Event thisEvent = null;
        // A name with no registered listeners is ignored without error. For example,
        // TriggerEvent(PAYMENTS_LOADING_TOGGLE, true) hands a boxed bool to each listener, which
        // must cast it back.
        if (Instance._eventDictionary.TryGetValue(command, out thisEvent))
        {
        	// Invoke runs the listeners synchronously on the caller's thread before TriggerEvent
        	// returns.
        	thisEvent.Invoke(eventData);
        }
    }
    #endregion
} // end of class
