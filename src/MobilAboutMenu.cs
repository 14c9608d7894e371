/*
 * Menu page that shows credit and version text and two buttons that open external store pages,
 * plus the shared back button. Escape returns to the main menu through the menu system.
 */
using UnityEngine;

public class MobilAboutMenu : MobilMenu {
	private int SelectionIndex;
	private string[] selStrings = new string[] { "Buy Full", "Rate"};
	private Vector2 MousePos = new Vector2(0,0);
	private int Width;
	private int Height;
	private int Padding;

    public MobilAboutMenu(MobilMenuSystem ms) : base(ms) {
        this.ms = ms;
        Name = "About";
		SelectionIndex = -1;
		UpdateData ();
    }
	
	/// <summary>
	/// Button sizes are fractions of the menu system's content height.
	/// </summary>
	public void UpdateData () {
		Width = (int) (ms.ContentRect.height * 0.4f);
		Height = (int) (ms.ContentRect.height * 0.2f);
		Padding = (int) (ms.ContentRect.height * 0.01f);
	}

    public override void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			ms.SetPrevMenu(new MobilMainMenu(ms));
		}
    }

    public override void Draw(Rect Area) {
		GUILayout.BeginArea (Area);
		GUILayout.FlexibleSpace();
		GUILayout.Label("Created by:");
		GUILayout.Label("Jamie Doe");
		
		GUILayout.Label(" ");
		GUILayout.Label("Version 1.3");

		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea ();

		//Draw Buttons
		for (int i=0; i<selStrings.Length; i++) {
			// These buttons are drawn after EndArea, so their rects are not offset by the area's
			// position. The row is centred horizontally at y = Area.height.
			Rect buttonRect = new Rect(Area.width/2-selStrings.Length*(Width+Padding)/2 + (Width+Padding)*i, 
		                           Area.height, Width, Height);
			
			if(GUI.Button(buttonRect,selStrings[i])) {
				SelectionIndex = i;
			}
		}
		
		switch(SelectionIndex) {
			case 0: //Buy
				// The choice is cleared before the page opens, so each click opens it once.
				SelectionIndex = -1;
				Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_FULL_APP_ID");
				break;
			case 1: //Rate
				SelectionIndex = -1;
				Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_LITE_APP_ID");
				break;
		}
		ms.BackButton(new MobilMainMenu(ms));
    }
}
