/*
 * Converts Unity Color values to and from hex strings, and builds colors from 0–255 integer
 * channels. ToHex writes only red, green and blue, while FromHex reads RRGGBB with an optional AA
 * pair, parsing each digit through HexToInt.
 */
using UnityEngine;
using System;
using System.Globalization;

public static class ColorX {

    public static string ToHex(this Color color, bool includeHash = false) {
        // Each channel is floored before formatting, so 0.5 gives 127, written "7F".
        var R = Mathf.FloorToInt(color.r * 255).ToString("X2");
        var G = Mathf.FloorToInt(color.g * 255).ToString("X2");
        var B = Mathf.FloorToInt(color.b * 255).ToString("X2");
        return (includeHash ? "#" : string.Empty) + R + G + B;
    }

    public static Color FromHex(this string color) {
        color = color.TrimStart('#');
        var R = ((HexToInt(color[1]) + (HexToInt(color[0])*16))/255f);
        var G = ((HexToInt(color[3]) + (HexToInt(color[2])*16))/255f);
        var B = ((HexToInt(color[5]) + (HexToInt(color[4])*16))/255f);
        // Alpha is read only when at least eight characters remain after the '#' is trimmed;
        // six-digit input gives an opaque color.
        var A = color.Length >= 8 ? ((HexToInt(color[7]) + (HexToInt(color[6])*16))/255f) : 1f;
        return new Color {r=R, g=G, b=B, a=A};
    }

    public static Color FromInt(int r, int g, int b, int a = 255) {
        return new Color(r/255f, g/255f, b/255f, a/255f);
    }

    static int HexToInt(char hexValue) {
        return int.Parse(hexValue.ToString(), System.Globalization.NumberStyles.HexNumber);
    }

}
