/*
 * Draws a pause overlay from OnGUI, but only while Pause is true. Start computes font sizes and
 * rectangles once, from the screen height and the 11:7 area. A button press only records its
 * index, and the switch after the buttons acts on it in the same GUI pass. Exit hands strips and
 * Rings to LevelHandler.SaveLevelData before it asks for the Menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pause overlay; play stops while Pause is true. Resume goes back to play, and Exit saves the level
/// data and returns to the menu scene.
/// </summary>
public class PauseScript : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means no button has been chosen.
    /// </summary>
    private int SelectionIndex = -1;
    private string[] selStrings = new string[2] { "Resume", "Exit" };

    public GUISkin MenuSkin;

    private int BigFontsize, NormalFontsize;
    private int Width, Height, Padding;
    private Rect TitleRect, ContentRect;

    public List<StripElement>[] strips;
    public Ring[] Rings;

    void Start()
    {
        // On a 700 pixel high screen this gives font sizes of 52 and 35.
        BigFontsize = (int)(0.075f * Screen.height);
        NormalFontsize = (int)(0.05f * Screen.height);
        MenuSkin.label.fontSize = NormalFontsize;
        MenuSkin.button.fontSize = NormalFontsize;

        // At 1100 x 700 the area fills the screen. The title then takes 116.7 pixels and the
        // content 583.3. That makes buttons 233 x 116 with a padding of 5.
        TitleRect = new Rect(AspectUtility.screenRect.x, AspectUtility.screenRect.y, AspectUtility.screenRect.width, AspectUtility.screenRect.height / 6);
        ContentRect = new Rect(TitleRect.x, TitleRect.y + TitleRect.height, TitleRect.width, AspectUtility.screenRect.height - TitleRect.height);
        Width = (int)(ContentRect.height * 0.4f);
        Height = (int)(ContentRect.height * 0.2f);
        Padding = (int)(ContentRect.height * 0.01f);
    }

    private void OnGUI()
    {
        if (Pause)
        {
            GUI.skin = MenuSkin;
            GUI.Box(AspectUtility.screenRect, string.Empty);
            int fontsize = GUI.skin.label.fontSize;
            GUI.skin.label.fontSize = BigFontsize;
            GUI.Label(TitleRect, "Pause");
            GUI.skin.label.fontSize = fontsize;
            Rect cr = ContentRect;
            GUILayout.BeginArea(cr);
            for (int i = 0; i < selStrings.Length; i++)
            {
                // The row of buttons is centred in the content area. With two buttons the row is 2
                // * 238 = 476 wide, so x is 550 - 238 = 312, then 550. y puts the bottom edge 3.5
                // paddings above the area's bottom.
                Rect r = new Rect(cr.width / 2 - selStrings.Length * (Width + Padding) / 2 + (Width + Padding) * i, cr.height - Height - Padding * 3.5f, Width, Height);
                if (GUI.Button(r, selStrings[i]))
                {
                    SelectionIndex = i;
                }
            }
            GUILayout.EndArea();
            switch (SelectionIndex)
            {
                case 0:
                    Pause = false;
                    break;
                case 1:
                    LevelHandler.SaveLevelData(ref strips, ref Rings);
                    Application.LoadLevel("Menu");
                    break;
            }
        }
    }

    private bool pause = false;
    public bool Pause
    {
        get { return pause; }
        // Any change clears a pending selection, so reopening does not act on an old press.
        set { SelectionIndex = -1; pause = value; }
    }
}
