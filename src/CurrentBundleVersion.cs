/*
 * Holds the bundle version code as a static string.
 */
using System;
using UnityEngine;
using Object = System.Object;

public static class CurrentBundleVersion
{
    public static readonly string bundleVersionCode = "85";
}
