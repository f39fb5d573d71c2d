/*
 * Holds six panel theme colors in a static table, parsed from HTML hex strings when an instance is
 * constructed. It serves the color for the current pColorId, plus two lighter tints mixed toward
 * white. The static getters only read the table, so a ColorManager must be constructed before they
 * are used, and pColorId must stay within 0 to 5.
 */
using UnityEngine;

public class ColorManager
{

    /// <summary>
    /// Shared by all instances, so each construction rewrites the same six entries.
    /// </summary>
    internal static Color32[] arrPanelColor = new Color32[6];

    internal static int pColorId = 0;

    string htmlColor0 = "#D99F6E";
    string htmlColor1 = "#DB99AC";
    string htmlColor2 = "#A6B171";
    string htmlColor3 = "#78B7A7";
    string htmlColor4 = "#85B0D1";
    string htmlColor5 = "#B3A3D6";

    public ColorManager()
    {
        arrPanelColor[0] = ConvHtmlColor(htmlColor0);
        arrPanelColor[1] = ConvHtmlColor(htmlColor1);
        arrPanelColor[2] = ConvHtmlColor(htmlColor2);
        arrPanelColor[3] = ConvHtmlColor(htmlColor3);
        arrPanelColor[4] = ConvHtmlColor(htmlColor4);
        arrPanelColor[5] = ConvHtmlColor(htmlColor5);
    }

    /// <summary>
    /// Parses into a Color and then relies on the implicit conversion to Color32, which turns the 0
    /// to 1 float channels into bytes from 0 to 255.
    /// </summary>
    Color32 ConvHtmlColor(string htmlColor)
    {
        Color color;
        ColorUtility.TryParseHtmlString(htmlColor, out color);
        return color;
    }

    internal static Color32 GetColor()
    {
        return arrPanelColor[pColorId];
    }

    internal static Color32 GetSecondColor()
    {
        // Moves three quarters of the way toward white, so a channel of 200 becomes about 200 + 55
        // × 0.75 ≈ 241.
        return Color.Lerp(arrPanelColor[pColorId], Color.white, 0.75f);
    }

    internal static Color32 GetSecondColorStatic()
    {
        // Moves 90 percent of the way toward white for a paler tint, so a channel of 200 becomes
        // about 250.
        return Color.Lerp(arrPanelColor[pColorId], Color.white, 0.9f);
    }

}
