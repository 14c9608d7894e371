/*
 * Draws a full-screen help panel with fixed text and a single Play button, but only while Active
 * is true. Pressing the button sets Active false, which hides the panel again.
 */
using UnityEngine;

public class HowToPlayScript : MonoBehaviour {
	private int SelectionIndex;
	private string[] selStrings = new string[] { "Play"};
	private bool active;
	
	//GUI elements
	public GUISkin MenuSkin;
	private int BigFontsize;
	private int NormalFontsize;
	private int Width;
	private int Height;
	private int Padding;
	private Rect TitleRect;
	private Rect ContentRect;
	
	void Start () {
		SetFontsize ();
		SetLevelSkin ();
		SetRects ();
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Uses the same layout as the completion screen: a title strip of one sixth of the
	/// aspect-corrected height, and button sizes taken as fractions of the content height.
	/// </summary>
	private void SetRects() {
        TitleRect = new Rect(AspectUtility.screenRect.x, AspectUtility.screenRect.y, AspectUtility.screenRect.width, AspectUtility.screenRect.height / 6);
        ContentRect = new Rect(TitleRect.x, TitleRect.y + TitleRect.height, TitleRect.width, AspectUtility.screenRect.height - TitleRect.height);

		Width = (int) (ContentRect.height * 0.4f);
		Height = (int) (ContentRect.height * 0.2f);
		Padding = (int) (ContentRect.height * 0.01f);
	}
	
	private void SetFontsize() {
        BigFontsize = (int)(0.075f * Screen.height);
        NormalFontsize = (int)(0.05f * Screen.height);
	}
	
	private void SetLevelSkin() {
		MenuSkin.label.fontSize = NormalFontsize;
		MenuSkin.button.fontSize = NormalFontsize;
	}
	
	private void OnGUI() {
		if(active) {
			GUI.skin = MenuSkin;
			GUI.Box(AspectUtility.screenRect,string.Empty);
			
			int prevFontSize = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = BigFontsize;
			GUI.Label(TitleRect, "How To Play");
			GUI.skin.label.fontSize = prevFontSize;
			
			Rect contentRect = ContentRect;
			
			//Draw Buttons
			GUILayout.BeginArea (contentRect);

			// The two flexible spaces split the free height evenly, so the text block is centred
			// vertically in the content area.
			GUILayout.FlexibleSpace();
			GUILayout.Label("To figure out how to play");
			GUILayout.Label("is a puzzle in itself.");
			GUILayout.Label(" ");
			GUILayout.Label("You can do it!");
			GUILayout.Label(" ");
			GUILayout.Label(" ");
			GUILayout.Label(" ");
			GUILayout.FlexibleSpace();

			for (int i=0; i<selStrings.Length; i++) {
				// The button row is centred in the area and placed one button height plus 3.5
				// paddings above its bottom.
				Rect buttonRect = new Rect(contentRect.width/2-selStrings.Length*(Width+Padding)/2 + (Width+Padding)*i, 
					contentRect.height - Height - Padding * 3.5f, Width, Height);
				
				if(GUI.Button(buttonRect,selStrings[i])) {
					SelectionIndex = i;
				}
			}
			GUILayout.EndArea ();
			
			// Acting on the choice clears it through the Active setter.
			switch(SelectionIndex) {
			case 0://back to menu
				Active = false;
				break;
			}
		}
	}
	
	public bool Active {
		get {
			return active;
		}
		// Resetting SelectionIndex whenever Active is set keeps a press from an earlier showing
		// from closing the panel again straight away.
		set {
			SelectionIndex = -1;
			active = value;
		}
	}
}
