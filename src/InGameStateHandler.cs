/// <summary>
/// The client's phase of play at the table. The server's turn messages set it; GameGUI moves it on
/// for the actions the client takes itself (a broken discard chain or the trump tile is a draw, so
/// DISCARD follows; a discard ends the turn, so IDLE follows) and an undo puts it back.
/// </summary>
public static class InGameStateHandler
{
    public enum InGameState
    {
        IDLE,
        DRAW,
        MELD,
        DISCARD
    }

    private static InGameState _currentInGameState = InGameState.IDLE;

    /// <summary>
    /// Every assignment raises IN_GAME_STATE with the state, even when it repeats the current one,
    /// so zones built after the last change (a newly loaded Game scene) are brought in line too.
    /// </summary>
    public static InGameState CurrentInGameState
    {
        get { return _currentInGameState; }
        set
        {
            Util.Log("InGameState: " + _currentInGameState + " -> " + value);
            _currentInGameState = value;
            LocalEventDispatcher.DispatchEvent_InGameState(_currentInGameState);
        }
    }
}
