// Stand-in for Android Native's AndroidMessage: the native message box, here printed to the console.
using UnityEngine;

public class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("[Message] " + title + ": " + message);
    }
}
