/*
 * Menu page with one tinted button per level pack, stacked and centred vertically. A click is
 * recorded in Draw, and the next Update sets LevelHandler.CurrentPack and moves on to that pack's
 * level list.
 */
using UnityEngine;

public class MobilLevelPackMenu : MobilMenu {
	private int Width;
	private int Height;
	private int Padding;
	
	private float bh;
	private float bw;
	private int SelectedIndex = -1;

    public MobilLevelPackMenu(MobilMenuSystem ms) : base(ms) {
        this.ms = ms;
        Name = "Level Pack";
		UpdateData();
    }
	
	public void UpdateData () {
		Width = (int) (ms.ContentRect.height * 0.7f);
		Height = (int) (ms.ContentRect.height*0.2f);
		Padding = (int) (ms.ContentRect.height * 0.01f);
	}

    public override void Update() {
        //Back button esc
		if(Input.GetKeyDown(KeyCode.Escape)) {
			ms.SetPrevMenu(new MobilMainMenu(ms));
        }
        
		//Selected Level
		switch (SelectedIndex)
		{
		// Case 0 relies on Green being the first value in enum order, which is the order the
		// buttons are drawn in.
		case 0:
			LevelHandler.CurrentPack = LevelHandler.LevelPack.Green;
			ms.SetNextMenu(new MobilLevelMenu(ms));
			break;
        }
    }

    public override void Draw(Rect Area) {
		GUILayout.BeginArea (Area);
		bh = Area.height / 3f;
		bw = bh * (11f / 7f);
		//Draw Buttons
		int numPacks = System.Enum.GetNames(typeof(LevelHandler.LevelPack)).Length;
		int i=0;
		foreach(LevelHandler.LevelPack lp in System.Enum.GetValues(typeof(LevelHandler.LevelPack))) {
			// The stack is centred: its top is half of n*(Height+Padding) above the middle. With
			// one pack, the button starts half a step above the centre.
			Rect buttonRect = new Rect(Area.width/2-Width/2,
			                           Area.height/2-numPacks*(Height+Padding)/2 + (Height+Padding)*i, 
			                           Width, Height);
			Color temp = GUI.color;
			GUI.color *= LevelHandler.LevelPackColor(lp);

			if(GUI.Button(buttonRect,lp.ToString())) {
				SelectedIndex = i;
			}
			GUI.color = temp;
			i++;
		}
		GUILayout.EndArea ();
		ms.BackButton(new MobilMainMenu(ms));
    }
}
