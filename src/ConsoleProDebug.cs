using System;
using UnityEngine;

// Warning! This file is part of the Console Pro package, direct changes to it will be lost when updates are applied! Instead copy to the project folder and rename it.

// Utility class to easily interact with the Console Pro Unity Logger
public static class ConsoleProDebug
{
    #region Public Members

    // Calling this method will print a log that will be forwared to the Console, so that filter with the filter name
    // When you click on the log in the console, it will activate this filter
    public static void LogToFilter(String inLog, String inFilterName)
    {
        // Char 10 is a newline. It puts the CPAPI command on its own line after the message, and
        // the quoted filter name is not escaped.
        Debug.Log(inLog + (char)(10) + "CPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
    }

    // Watch a value during runtime, name must be unique
    public static void Watch(String inName, String inValue)
    {
        // The name is used both in the text and as the watch key, so reusing a name merges
        // watches.
        Debug.Log(inName + " : " + inValue + (char)(10) + "CPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
    }

    /// <summary>
    /// An empty body, so calling it has no effect.
    /// </summary>
    public static void Clear()
    {

    }

    #endregion
}
