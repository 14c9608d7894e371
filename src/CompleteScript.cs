/*
 * Shows the end-of-level screen once Complete is set true. On the first frames it only draws a
 * dimmed pack-and-level caption and copies the screen into pauseImage. From frame 2 on it draws a
 * title, that picture in a frame, and Next, Share and Exit buttons. Next and Exit save the level's
 * strips and rings through LevelHandler before changing scene. Share hands the picture to the
 * ShareScript on the same object, and this screen draws nothing while that script is Active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CompleteScript : MonoBehaviour {
	private int SelectionIndex;
	private string[] selStrings = new string[] {"Next", "Share", "Exit" };
	private bool complete;
    public List<StripElement>[] strips;
    public Ring[] Rings;

	//GUI elements
	public GUISkin MenuSkin;
	public Texture2D PictureFrame;
	private int BigFontsize;
	private int NormalFontsize;
	private int Width;
	private int Height;
	private int Padding;
	private float ImageWidht;
	private float ImageHeight;
	private Rect TitleRect;
	private Rect ContentRect;
	public int firstFrame;
	public Texture2D pauseImage;
    //Screenshot
    ShareScript ss;

	private void Start () {
        ss = (ShareScript)GetComponent(typeof(ShareScript));
		SetFontsize ();
		SetLevelSkin ();
		SetRects ();
	}
	
	private void Update () {
		if (complete) {
			// Counts frames since Complete last changed. The setter resets it to 0, OnGUI copies
			// the screen at 1 and shows the menu from 2, and the setter refuses to clear
			// completion until the count passes 2.
			firstFrame++;

			if(Input.GetKeyDown(KeyCode.Escape)) {
                LevelHandler.SaveLevelData(ref strips,ref Rings);
				Application.LoadLevel("Menu");
			}
		}
	}

	private void SetRects() {
        // The title takes the top sixth of the aspect-corrected screen rect and the content takes
        // the rest. The sizes below are fractions of the content height, so they scale with
        // resolution.
        TitleRect = new Rect(AspectUtility.screenRect.x, AspectUtility.screenRect.y, AspectUtility.screenRect.width, AspectUtility.screenRect.height/6);
		ContentRect = new Rect(TitleRect.x, TitleRect.y + TitleRect.height, TitleRect.width, AspectUtility.screenRect.height - TitleRect.height);

		Width = (int) (ContentRect.height * 0.4f);
		Height = (int) (ContentRect.height * 0.2f);
		Padding = (int) (ContentRect.height * 0.01f);

		ImageHeight = ContentRect.height * 0.58f;
		ImageWidht = ImageHeight * 11f / 7f;
	}

	private void SetFontsize() {
		BigFontsize =  (int)(0.075f * Screen.height);
		NormalFontsize = (int)(0.05f * Screen.height);
	}

	private void SetLevelSkin() {
		MenuSkin.label.fontSize = NormalFontsize;
		MenuSkin.button.fontSize = NormalFontsize;
	}

	private void OnGUI() {
		if(complete) {
			if(ss.Active)
				return;
			if(firstFrame < 2) {
				SetupForScreenshot();
				return;
			}
			GUI.skin = MenuSkin;
			GUI.Box(AspectUtility.screenRect, string.Empty);

			int prevFontSize = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = BigFontsize;
			GUI.Label(TitleRect, "Complete");
			GUI.skin.label.fontSize = prevFontSize;

			Rect contentRect = ContentRect;

			if(pauseImage != null) {
				float hscale = 1.2838801f;
				// The frame is scaled up around the picture and hTranslate comes out negative. For
				// example, ImageHeight 100 gives a frame 128.39 high and hTranslate -14.19, so the
				// picture starts 14.19 below the frame top and sits centred in it.
				float hTranslate = (ImageHeight - ImageHeight * hscale)/2;
				
				float wScale = 1.1711712f;
				float wTranslate = (ContentRect.width - ImageWidht*wScale) / 2;
				GUI.DrawTexture(new Rect(ContentRect.x + wTranslate, ContentRect.y, ImageWidht * wScale, ImageHeight * hscale),PictureFrame);
				
				wTranslate = (int)((ContentRect.width - ImageWidht) / 2);
				GUI.DrawTexture(new Rect(ContentRect.x + wTranslate, ContentRect.y - hTranslate, ImageWidht, ImageHeight), pauseImage);
			}
			
			//Draw Buttons
			GUILayout.BeginArea (contentRect);
			for (int i=0; i<selStrings.Length; i++) {
				// Coordinates are relative to the area begun above. The row is centred by
				// subtracting half its total width, using integer division: with width 800, Width
				// 200 and Padding 5, the three buttons start at 400-307=93, 298 and 503.
				Rect buttonRect = new Rect(contentRect.width/2-selStrings.Length*(Width+Padding)/2 + (Width+Padding)*i, 
                    contentRect.height - Height - Padding * 3.5f, Width, Height);
				
				if(GUI.Button(buttonRect,selStrings[i])) {
					SelectionIndex = i;
				}
			}
			GUILayout.EndArea ();
			
			// Acts only after every button is drawn. Next and Share reset SelectionIndex to -1 so
			// they fire once.
			switch(SelectionIndex) {
			case 0: //Next
                LevelHandler.SaveLevelData(ref strips, ref Rings);
				LevelHandler.LoadNextLevel();
				SelectionIndex = -1;
				break;
			case 1: //Share
                ss.pauseImage = pauseImage;
				ss.Active = true;
				SelectionIndex = -1;
				break;
			case 2: //Exit
                LevelHandler.SaveLevelData(ref strips, ref Rings);
				Application.LoadLevel("Menu");
				break;
			}
		}
	}

	/// <summary>
	/// When the screen is already complete, the value can only be changed after more than two
	/// frames and while sharing is inactive. When it is not yet complete, any value is stored.
	/// Either way the frame count and any pending choice are then reset; otherwise the set is
	/// ignored.
	/// </summary>
	public bool Complete {
		get {
			return complete;
		}
		set {
			if(firstFrame > 2 && complete && !ss.Active){
				complete = value;
			}
			else if(!complete) {
				complete = value;
			}
			else {
				return;
			}
			firstFrame = 0;
			SelectionIndex = -1;
		}
	}

	private void SetupForScreenshot() {
		GUI.skin = MenuSkin;
		Color temp = GUI.color;
		GUI.color *= 0.25f;
		
		//Write lvlinfo
		int prevFontSize = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = BigFontsize;

		String lvlInfo = " " + LevelHandler.CurrentPack + ": " + (LevelHandler.currentLevel+1)+"\t\t";
		Vector2 infoSize = MenuSkin.label.CalcSize(new GUIContent(lvlInfo));
		GUI.Label(new Rect(ContentRect.x + ContentRect.width-infoSize.x, ContentRect.y + ContentRect.height-infoSize.y,infoSize.x,infoSize.y), lvlInfo);
		GUI.skin.label.fontSize = prevFontSize;
		GUI.color = temp;

		// Only frame 1 copies the screen; on frame 0 the caption alone is drawn.
		if(firstFrame == 1) {
			CaptureScreenshot();
		}
	}
	
	private void CaptureScreenshot()
	{
			int fbWidth = AspectUtility.screenWidth;
			int fbHeight = AspectUtility.screenHeight;
			Texture2D tex = new Texture2D(fbWidth, fbHeight, TextureFormat.RGB24, false);
			
			// Reads just the aspect-corrected area centred in the window. For example, a 1280-wide
			// window with a 1200-wide area gives a 40-pixel horizontal offset.
			float wOffset = (Screen.width - fbWidth)/2f;
			float hOffset = (Screen.height - fbHeight)/2f;

			tex.ReadPixels(new Rect(wOffset, hOffset, fbWidth, fbHeight), 0, 0);
			
			tex.Apply();
			
			
		// The previous capture is destroyed before it is replaced, so repeated captures don't pile
		// up textures.
		if(pauseImage != null)
			Destroy(pauseImage);
		pauseImage = tex;
 
	}
}
