// Stand-in for the game's account service: the web login issues a session token per player, and the game server's login checks it.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class Account
{
    public int Uid;
    public string Name;
    public bool IsGuest;
    public string Token;
}

public class Accounts
{
    private readonly object _lock = new object();
    private readonly Dictionary<string, Account> _byUser = new Dictionary<string, Account>();
    private int _nextGuest = 20001;

    /// <summary>A Facebook player keeps one uid: the Facebook id when it is a positive int, otherwise a stable number made from it.</summary>
    public Account IssueFacebook(string fbId, string name)
    {
        int uid;
        if (!int.TryParse(fbId, out uid) || uid <= 0)
            uid = StableNumber(fbId);
        return Issue(new Account { Uid = uid, Name = string.IsNullOrEmpty(name) ? "Player " + uid : name, IsGuest = false });
    }

    /// <summary>Guests get a fresh negative uid (a negative uid marks a guest for the client).</summary>
    public Account IssueGuest()
    {
        int number;
        lock (_lock)
        {
            number = _nextGuest++;
        }
        return Issue(new Account { Uid = -number, Name = "Guest " + number, IsGuest = true });
    }

    /// <summary>
    /// The game server's login check: the user must present the token the web login issued for that uid.
    /// Returns null with the reason when refused.
    /// </summary>
    public Account Check(string user, string password, out string error)
    {
        error = null;
        if (string.IsNullOrEmpty(user))
        {
            error = "Missing user";
            return null;
        }
        Account account;
        lock (_lock)
        {
            _byUser.TryGetValue(user, out account);
        }
        if (account == null)
        {
            error = "Unknown user " + user + ": log in through the web server first";
            return null;
        }
        if (account.Token != password)
        {
            error = "Invalid session token for user " + user;
            return null;
        }
        return account;
    }

    private Account Issue(Account account)
    {
        account.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        lock (_lock)
        {
            _byUser[account.Uid.ToString()] = account;
        }
        return account;
    }

    private static int StableNumber(string text)
    {
        // FNV-1a over the characters, kept positive and away from the guest range.
        uint hash = 2166136261;
        foreach (char c in text ?? string.Empty)
            hash = (hash ^ c) * 16777619;
        return (int)(hash % 1000000000) + 1000000;
    }
}
