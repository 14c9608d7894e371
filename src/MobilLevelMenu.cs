/*
 * Lists the current pack's levels as a three-column grid of picture buttons that can be scrolled
 * by dragging vertically. A drag of more than 10 pixels counts as scrolling rather than a tap. A
 * tapped level is opened through LevelHandler.LoadLevel.
 */
using UnityEngine;

public class MobilLevelMenu : MobilMenu {
	private int numLevels;
    Vector2 MousePosOld = new Vector2(0,0);
    Vector2 MousePos = new Vector2(0,0);
    private float listPos;
	private bool MouseActive;
	private bool ButtonPressed;
	private int SelectedIndex;
	
	private int Width;
	private int Height;
	private int Padding;
	
	private float bh;
	private float bw;
	private bool Sliding;
	private float SlidingValue;

	Texture2D[] levelImages;

	public MobilLevelMenu(MobilMenuSystem ms) : base(ms) {
        this.ms = ms;
		Name = LevelHandler.CurrentPack.ToString()+" Levels";
		// One more than the pack count because levels are numbered from 0, so 21 for Green.
		numLevels = LevelHandler.NumLevelsInPack(LevelHandler.CurrentPack) + 1;
		UpdateData();
		levelImages = new Texture2D[numLevels];
		for(int i=0; i<levelImages.Length; i++) {
			levelImages[i] = Resources.Load("MenuImg/"+LevelHandler.CurrentPack+"/lvl"+i) as Texture2D;
		}
		SelectedIndex = -1;
    }

	public void UpdateData () {
		Width = (int) (ms.ContentRect.height / 2);
		Height = (int) (ms.ContentRect.height / 8);
		Padding = (int) (Height / 10f);
	}
	
	public override void Update() {
        if (!Input.mousePosition.Equals(MousePos)) {
            MousePos = Input.mousePosition;
            MouseActive = true;
        }

        if(Input.GetKeyDown(KeyCode.Escape)) {
			ms.SetPrevMenu(new MobilLevelPackMenu(ms));
        }

        if (Input.GetMouseButtonDown(0)) {
            MousePosOld = MousePos ;
			Sliding = false;
			SlidingValue = 0;
        }
        else if (Input.GetMouseButton(0)) {
            // Input y grows upward, so dragging up raises listPos and moves the grid up.
            float temp = MousePos.y - MousePosOld.y;
			SlidingValue += temp;
			if(Mathf.Abs(SlidingValue) > 10)
				Sliding = true;
            listPos += temp;
            if (listPos < 0) {
                listPos = 0;
            }
            // Clamps scrolling so the last row can reach the second row position. For example, 21
            // levels make 7 rows, giving a limit of 5*(bh+Padding). The bh used here comes from
            // the latest Draw call.
            temp = numLevels / 3f;
            temp = Mathf.Ceil(temp);
			temp -= 2.0f;
            if (listPos > temp * (bh +Padding)) {
                listPos = temp * (bh + Padding);
            }
            MousePosOld = MousePos;
        }
	}
	
	public override void Draw(Rect Area) {
		//LevelGUI
		GUILayout.BeginArea (Area);

		bh = Area.height / 3f;
		bw = bh * (11f / 7f);
		float ssh = 0; //selected square height addition
		
		int outside = 0;
		
		for(int i=0; i<numLevels; i++) {
			// Column i%3 is placed one step left, centred or one step right. Row i/3 starts one
			// row above the middle and moves up by listPos.
			Rect ButtonRect = new Rect (Area.width / 2f - bw / 2f + (bw+Padding) * (i%3) - (bw+Padding), 
			                            Area.height / 2f + (bh+ ssh +Padding) * (i/3) - (bh+ ssh +Padding) - listPos, bw, bh+ssh);

			int state; // 0: locked_hidden - 1: locked_show - 2: unlocked
			if(LevelHandler.LevelProgress[(int)LevelHandler.CurrentPack][i]) {
				state = 2;
			}
			else if(outside < 3) {
				outside++;
				state = 1;
			}
			else {
				state = 0;
			}
			
			// Taps are ignored while the current press has been sliding.
			if(DrawLevelButton(ButtonRect, i, levelImages[i], state) && !Sliding) {
				SelectedIndex = i;
			}
		}

		GUILayout.EndArea ();

		if(SelectedIndex != -1) {
			LevelHandler.LoadLevel(SelectedIndex);
			ButtonPressed = false;
			SelectedIndex = -1;
		}
		
		ms.BackButton(new MobilLevelPackMenu(ms));
	}

	private bool DrawLevelButton(Rect ButtonRect, int index, Texture2D Img, int state) {
		Rect contentRect = new Rect(ButtonRect.x + 10, ButtonRect.y + 10, ButtonRect.width-20, ButtonRect.height-20);
		GUI.skin = ms.LevelSkin;

		Color temp = GUI.color;
		
		if(state == 2)
			GUI.color *= LevelHandler.LevelPackColor(LevelHandler.CurrentPack);
		else
			GUI.color *= new Color(0.4f,0.4f,0.4f,1);

		// A click counts only when the state is not 0. GUI.color is restored before returning so
		// the tint does not spread to later controls.
		if(GUI.Button(ButtonRect,string.Empty)) {
			if(state != 0){
				GUI.color = temp;
				return true;
			}
		}

		GUI.color = temp;
		if(state == 0) {
			temp = GUI.color;
			GUI.color *= new Color(0.75f,0.75f,0.75f,1);
			GUI.Box(contentRect, string.Empty);
			GUI.color = temp;
		}
		else {
			GUI.DrawTexture(contentRect, Img);
		}

		temp = GUI.color;
		
		
		GUI.color*=0.5f;
		// Shows the number counting from 1 at half brightness.
		GUI.Label(contentRect, string.Empty + (index+1));
		GUI.color = temp;

		return false;
	}
}
