

/// <summary>
/// Static wrappers that pair each named event with EventManager.TriggerEvent. Each one
/// passes objData through unchanged, with null as the default.
/// </summary>
public class LocalEventDispatcher {

    /// <summary>
    /// Every wrapper below funnels through here. Log receives the same arguments first, then
    /// EventManager.TriggerEvent delivers the name and payload to the listeners registered for that
    /// name.
    /// </summary>
    public static void DispatchEvent(string eventString, object objData = null)
    {
        Log(eventString, objData);
        EventManager.TriggerEvent(eventString, objData);        
    }

    private static void Log(string eventString, object objData)
    {
    }

    public static void DispatchEvent_ShutDown(object objData = null)
    {
        DispatchEvent(EventManager.SHUT_DOWN, objData);
    }

    public static void DispatchEvent_InitLobby(object objData = null)
    {
        DispatchEvent(EventManager.INIT_LOBBY, objData);
    }

    public static void DispatchEvent_PlayerJoin(object objData = null)
    {
        DispatchEvent(EventManager.GAME_PLAYER_JOIN, objData);
    }

    public static void DispatchEvent_PlayerExit(object objData = null)
    {
        DispatchEvent(EventManager.GAME_PLAYER_EXIT, objData);
    }

    public static void DispatchEvent_ItemPurchase(object objData = null)
    {
        DispatchEvent(EventManager.ITEM_PURCHASED, objData);
    }

    public static void DispatchEvent_Error(object objData = null)
    {
        DispatchEvent(EventManager.ERROR_EVENT, objData);
    }

    /// <summary>
    /// InstructionsManager.OnNotice listens for this event and casts the payload to
    /// InstructionObject. A payload of another type throws there, and a null payload is reported as
    /// an exception rather than shown.
    /// </summary>
    public static void DispatchEvent_NotifyMessage(object objData = null)
    {
        DispatchEvent(EventManager.NOTIFY_MSG, objData);
    }

    /// <summary>
    /// The payload names the kind of logout; DispatchEvent_UserLogoutFacebook passes
    /// Overlord.LogoutType.FACEBOOK.
    /// </summary>
    public static void DispatchEvent_UserLogout(object objData = null)
    {
        DispatchEvent(EventManager.USER_LOGOUT, objData);
    }

    public static void DispatchEvent_InsufficientFunds(object objData = null)
    {
        DispatchEvent(EventManager.INSUFFICIENT_FUNDS, objData);
    }

    public static void DispatchEvent_InitGameScene(object objData = null)
    {
        DispatchEvent(EventManager.INIT_GAME_SCENE, objData);
    }

    public static void DispatchEvent_GuestLogin(object objData = null)
    {
        DispatchEvent(EventManager.GUEST_ACCESS, objData);
    }

    public static void DispatchEvent_PlayLoopSound(object objData = null)
    {
        // Dispatched only while Overlord.MusicToggle is true; with music off the call does
        // nothing, so listeners never see the request.
        if(Overlord.MusicToggle)
            DispatchEvent(EventManager.PLAY_LOOP_SOUND, objData);
    }

    public static void DispatchEvent_PlayOneShotSound(object objData = null)
    {
        // Gated on Overlord.SoundsToggle rather than on the music toggle, so one-shot sounds are
        // turned off separately from looping ones.
        if(Overlord.SoundsToggle)
            DispatchEvent(EventManager.PLAY_ONE_SHOT_SOUND, objData);
    }

    public static void DispatchEvent_GameShopUpdate(object objData = null)
    {
        // LocalUserData.GameShop raises this on every assignment, passing the new shop list, which
        // may be null.
        DispatchEvent(EventManager.GAME_SHOP_UPDATE, objData);
    }

    public static void DispatchEvent_GameEvent(object objData = null)
    {
        DispatchEvent(EventManager.GAME_EVENT, objData);
    }

    public static void DispatchEvent_HideFBButtons(object objData = null)
    {
        DispatchEvent(EventManager.SHOW_HIDE_FB_BTNS, objData);
    }

    public static void DispatchEvent_InGameState(object objData = null)
    {
        DispatchEvent(EventManager.IN_GAME_STATE, objData);
    }

    public static void DispatchEvent_LockDown(object objData = null)
    {
        DispatchEvent(EventManager.LOCKDOWN, objData);
    }

    public static void DispatchEvent_ResetBrokenStatus(object objData = null)
    {
        DispatchEvent(EventManager.RESET_BROKEN_STATUS, objData);
    }

    public static void DispatchEvent_UndoActionsCountChange(object objData = null)
    {
        DispatchEvent(EventManager.UNDO_ACTIONS_COUNT_CHANGE, objData);
    }

    public static void DispatchEvent_ToggleCanvasGroups(object objData = null)
    {
        DispatchEvent(EventManager.TOGGLE_CANVAS_GROUPS, objData);
    }

    public static void DispatchEvent_ToggleMagnifyingGlass(object objData = null)
    {
        DispatchEvent(EventManager.TOGGLE_MAGNIFYING_GLASS, objData);
    }

    public static void DispatchEvent_ProfileUpdate(object objData = null)
    {
        // LocalUserData.UserPublicProfile raises this with the new profile, and only when the
        // profile changes to a non-null value.
        DispatchEvent(EventManager.PROFILE_UPDATE, objData);
    }

    public static void DispatchEvent_BackButton(object objData = null)
    {
        DispatchEvent(EventManager.BACK_BUTTON, objData);
    }

    public static void DispatchEvent_SessionStartData(object objData = null)
    {
        DispatchEvent(EventManager.SESSION_START_DATA, objData);
    }

    public static void DispatchEvent_UpdateGox(object objData = null)
    {
        // LocalUserData.GoxValue raises this on every assignment, with the new value boxed as a
        // long.
        DispatchEvent(EventManager.UPDATE_GOX, objData);
    }

    public static void DispatchEvent_UpdateChips(object objData = null)
    {
        // LocalUserData.MoneyValue raises this on every assignment; when a new public profile is
        // set, this fires before PROFILE_UPDATE.
        DispatchEvent(EventManager.UPDATE_CHIPS, objData);
    }

    public static void DispatchEvent_InGameItemBought(object objData = null)
    {
        DispatchEvent(EventManager.IN_GAME_ITEM_BOUGHT, objData);
    }

    public static void DispatchEvent_ResetPieceColor(object objData = null)
    {
        DispatchEvent(EventManager.RESET_PIECE_COLOR, objData);
    }

    public static void DispatchEvent_UpdateDoubles(object objData = null)
    {
        DispatchEvent(EventManager.UPDATE_DOUBLES, objData);
    }

    public static void DispatchEvent_JoinRoom(object objData = null)
    {
        DispatchEvent(EventManager.JOIN_ROOM, objData);
    }

    public static void DispatchEvent_LeaderboardsOnDemand(object objData = null)
    {
        DispatchEvent(EventManager.LEADERBOARD_ON_DEMAND, objData);
    }

    public static void DispatchEvent_ShopItemSelected(object objData = null)
    {
        DispatchEvent(EventManager.SHOP_ITEM_SELECTED, objData);
    }

    public static void DispatchEvent_OnUserHolderClick(object objData = null)
    {
        DispatchEvent(EventManager.ON_USER_HOLDER_CLICK, objData);
    }

    public static void DispatchEvent_ProfilePreviewItemChange(object objData = null)
    {
        DispatchEvent(EventManager.PROFILE_ITEM_PREVIEW_CHANGE, objData);
    }

    public static void DispatchEvent_ProfileItemChange(object objData = null)
    {
        DispatchEvent(EventManager.PROFILE_ITEM_CHANGE, objData);
    }

    public static void DispatchEvent_Tutorial()
    {
        // Takes no argument and always sends a null payload, like the other parameterless wrappers
        // that follow.
        DispatchEvent(EventManager.TUTORIAL, null);
    }

    public static void DispatchEvent_PopupOffer()
    {
        DispatchEvent(EventManager.POPUPOFFER, null);
    }

    public static void DispatchEvent_RewardMoney()
    {
        DispatchEvent(EventManager.REWARD_MONEY, null);
    }

    public static void DispatchEvent_RewardGox()
    {
        DispatchEvent(EventManager.REWARD_GOX, null);
    }

    public static void DispatchEvent_MainMenuToLogin()
    {
        DispatchEvent(EventManager.MENU_TO_LOGIN, null);
    }

    public static void DispatchEvent_RoomUpdate(object objData = null)
    {
        DispatchEvent(EventManager.UPDATE_ROOM, objData);
    }

    public static void DispatchEvent_UpdateUserLeaderboardEntry(object objData = null)
    {
        DispatchEvent(EventManager.UPDATE_USER_LEADERBOARD_ENTRY, objData);
    }

    public static void DispatchEvent_UndoActions(object objData = null)
    {
        DispatchEvent(EventManager.UNDO_ACTIONS, objData);
    }

    public static void DispatchEvent_NextTurnEvent()
    {
        DispatchEvent(EventManager.NEXT_TURN, null);
    }

    // USER LOGOUT CALLS

    public static void DispatchEvent_UserLogoutFacebook()
    {
        // Goes through DispatchEvent_UserLogout, so listeners receive USER_LOGOUT with the
        // Facebook logout type as the payload.
        DispatchEvent_UserLogout(Overlord.LogoutType.FACEBOOK);
    }

}
