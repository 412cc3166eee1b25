using System.Collections.Generic;
using com.renredex.goxlib.model.rummymeld;

/// <summary>
/// What the client knows of the match at its table: the seats, whose turn it is, the client's
/// doubles and trump, and how far its melding has come. Overlord.Instance.MatchData holds it.
/// </summary>
public class MatchData
{
    /// <summary>The seats at the table; the client's own seat is the one with is_me.</summary>
    public List<CPlayerS> Players { get; set; } = new List<CPlayerS>();

    /// <summary>Screen index of the seat whose turn it is.</summary>
    public int Turn { get; set; }

    public int TotalDoublesBig { get; set; }

    public int TotalDoublesSmall { get; set; }

    public bool ClientHasTrumpInStartingCards { get; set; }

    /// <summary>True once the client's first melds were laid down with a discard.</summary>
    public bool ClientHasSuccessfulMelds { get; set; }

    /// <summary>Whether the server lets the client meld at this point of the match.</summary>
    public bool CanMeld { get; set; }

    /// <summary>The client's own seat, or null while the client is not seated.</summary>
    public CPlayerS ClientPlayer
    {
        get
        {
            if (Players == null)
                return null;
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i] != null && Players[i].is_me)
                    return Players[i];
            }
            return null;
        }
    }
}
