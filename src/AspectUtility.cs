using UnityEngine;

/// <summary>
/// The largest 11:7 area centred in the screen, so the 11 x 7 board keeps square cells.
/// </summary>
public static class AspectUtility
{
    public static int screenWidth
    {
        get { return Screen.width * 7 > Screen.height * 11 ? Screen.height * 11 / 7 : Screen.width; }
    }

    public static int screenHeight
    {
        get { return Screen.width * 7 > Screen.height * 11 ? Screen.height : Screen.width * 7 / 11; }
    }

    /// <summary>
    /// The area in GUI coordinates (origin top-left).
    /// </summary>
    public static Rect screenRect
    {
        get { return new Rect((Screen.width - screenWidth) / 2, (Screen.height - screenHeight) / 2, screenWidth, screenHeight); }
    }

    /// <summary>
    /// Input.mousePosition relative to the lower-left corner of the area.
    /// </summary>
    public static Vector3 mousePosition
    {
        get { return Input.mousePosition - new Vector3((Screen.width - screenWidth) / 2, (Screen.height - screenHeight) / 2, 0f); }
    }
}
