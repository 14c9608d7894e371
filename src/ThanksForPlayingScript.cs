/*
 * Shows a full-screen thank-you menu while Active is set, with a title, a short message and three
 * buttons. Start sizes fonts and layout from the screen once. OnGUI draws the menu and acts on a
 * click in the same pass: the first two buttons open external pages, and Exit saves the shared
 * strips and Rings through LevelHandler and loads the Menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThanksForPlayingScript : MonoBehaviour
{
    /// <summary>
    /// -1 means no button is pressed; the Active setter also resets it.
    /// </summary>
    private int SelectionIndex = -1;
    private string[] selStrings = new string[3] { "Full", "Rate", "Exit" };

    public GUISkin MenuSkin;

    private int BigFontsize, NormalFontsize;
    private int Width, Height, Padding;
    private Rect TitleRect, ContentRect;

    public List<StripElement>[] strips;
    public Ring[] Rings;

    void Start()
    {
        SetFontsize();
        SetLevelSkin();
        SetRects();
    }

    void Update()
    {
    }

    /// <summary>
    /// The title takes the top sixth of the screen rect and the content the rest. Button width,
    /// height and padding are 40%, 20% and 1% of the content height.
    /// </summary>
    private void SetRects()
    {
        TitleRect = new Rect(AspectUtility.screenRect.x, AspectUtility.screenRect.y, AspectUtility.screenRect.width, AspectUtility.screenRect.height / 6);
        ContentRect = new Rect(TitleRect.x, TitleRect.y + TitleRect.height, TitleRect.width, AspectUtility.screenRect.height - TitleRect.height);
        Width = (int)(ContentRect.height * 0.4f);
        Height = (int)(ContentRect.height * 0.2f);
        Padding = (int)(ContentRect.height * 0.01f);
    }

    private void SetFontsize()
    {
        BigFontsize = (int)(0.075f * Screen.height);
        NormalFontsize = (int)(0.05f * Screen.height);
    }

    private void SetLevelSkin()
    {
        MenuSkin.label.fontSize = NormalFontsize;
        MenuSkin.button.fontSize = NormalFontsize;
    }

    private void OnGUI()
    {
        if (Active)
        {
            GUI.skin = MenuSkin;
            GUI.Box(AspectUtility.screenRect, string.Empty);
            int fontsize = GUI.skin.label.fontSize;
            // The title font is swapped in and then restored, because the skin is shared with the
            // content labels.
            GUI.skin.label.fontSize = BigFontsize;
            GUI.Label(TitleRect, "Thanks For Playing");
            GUI.skin.label.fontSize = fontsize;
            Rect cr = ContentRect;
            GUILayout.BeginArea(cr);
            GUILayout.Label(" ");
            GUILayout.Label("If you liked the game,");
            GUILayout.Label("please show us your support by rating it.");
            GUILayout.Label(" ");
            GUILayout.Label("If you want more puzzles,");
            GUILayout.Label("the full version is available on Google Play.");
            for (int i = 0; i < selStrings.Length; i++)
            {
                // Buttons are centred as a row inside the area. With content 1000 wide and 500
                // high, Width 200 and Padding 5 give an integer offset of 3*205/2 = 307, so x is
                // 193, 398 and 603, and y is 500-100-17.5 = 382.5.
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
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.paperstrips");
                    SelectionIndex = -1;
                    break;
                case 1:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.paperstripslite");
                    SelectionIndex = -1;
                    break;
                case 2:
                    //Exit
                    LevelHandler.SaveLevelData(ref strips, ref Rings);
                    Application.LoadLevel("Menu");
                    break;
                default:
                    break;
            }
        }
    }

    private bool active = false;
    public bool Active
    {
        get { return active; }
        set { SelectionIndex = -1; active = value; }
    }
}
