/*
 * Holds the current menu and slides between menus using the shared offset t, where 0 shows the
 * menu in place. SetNextMenu and SetPrevMenu only queue a menu. Update moves t toward -1 or +1,
 * swaps menus at the end and eases t back to 0, passing each change to the background rings. The
 * content rectangle shifts by t quarter-screens, and OnGUI fades the content by |t|.
 */
using UnityEngine;

public class MobilMenuSystem : MonoBehaviour
{
	
	public Texture Background;
	public GUISkin MenuSkin;
	public GUISkin LevelSkin;
	
	private Rect GUIRect;
	public Rect TitleRect;
	public Rect ContentRect;
	
	private int Width;
	private int Height;
	
	public MobilMenu CurrentMenu;
	public MobilMenu NextMenu = null;
	public MobilMenu PrevMenu = null;
	
	public float BigFontsize;
	public float NormalFontsize;
	
	public float t = 0.0f;
	public float prevT = 0.0f;
	
	private RingBackground rb;

	public Texture2D m_textureInvisible;
	public Texture2D m_textureNaked;
	public Texture2D m_textureBadge;
	public Texture2D m_textureWarning;
	public GUIStyle m_styleButton; 

	// Use this for initialization
	void Start ()
	{
		rb = (RingBackground)GetComponent(typeof(RingBackground));
		
		LevelHandler.SetUpFileandPath();
		UpdateRects();
		UpdateFontsize();
		SetUpCurrentMenu();
		SetLevelSkin();
	}
	
	private void SetUpCurrentMenu()
	{
		switch (LevelHandler.CurrentPack)
		{
			case LevelHandler.LevelPack.Green:
				CurrentMenu = new MobilLevelMenu(this);
				break;
			default:
				CurrentMenu = new MobilMainMenu(this);
				break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (NextMenu != null)
		{
			// At 3 per second the exit takes about a third of a second; once t passes -0.99, the
			// new menu enters near +1, e.g. -1.01 + 2 = 0.99.
			t -= Time.deltaTime * 3;
			
			if (t < -0.99f)
			{
				CurrentMenu = NextMenu;
				NextMenu = null;

				t += 2;
				// Resetting prevT keeps the 2-unit jump from shifting the rings.
				prevT = t;
			}
		}
		
		if (PrevMenu != null)
		{
			t += Time.deltaTime * 3;
			
			if (t > 0.99f)
			{
				CurrentMenu = PrevMenu;
				PrevMenu = null;

				t -= 2;
				prevT = t;
			}
		}
		
		if(NextMenu == null && PrevMenu == null)
		{
			// Near 0, t closes 40% of the remaining gap each frame; elsewhere it moves toward 0 at
			// 3 per second.
			if(Mathf.Abs(t) < 0.1f)
			{
				t = Mathf.Lerp(t, 0.0f, 0.4f);
			}
			else {

				t = t > 0.0f ? t - Time.deltaTime*3 : t + Time.deltaTime*3;
			}
		
		}
		
		rb.RingsPositionShift(t - prevT);
		prevT = t;
		UpdateContentRect();
		
		if(CurrentMenu != null)
			CurrentMenu.Update();
	}
	
	void OnGUI()
	{
		GUI.skin = MenuSkin;
		
		GUI.DrawTexture(GUIRect, Background);
		
		if(CurrentMenu != null)
		{
			int OldFontSize = GUI.skin.label.fontSize;
				GUI.skin.label.fontSize = (int)BigFontsize;
				GUI.Label(TitleRect, CurrentMenu.Name);
				GUI.skin.label.fontSize = OldFontSize;
		}
		
		
		Color col = GUI.color;
			// At t = 0.5 the menu draws at half opacity.
			GUI.color = new Color(1.0f,1.0f,1.0f,1.0f-Mathf.Abs(t));
				if (CurrentMenu != null)
					CurrentMenu.Draw(ContentRect);
		
		GUI.color = col;
	}
	
	public void SetNextMenu(MobilMenu m)
	{
		NextMenu = m;
	}
	
	public void SetPrevMenu(MobilMenu m)
	{
		PrevMenu = m;
	}
	
	private void UpdateRects()
	{
		Width = Screen.width;
		Height = Screen.height;
		
		GUIRect = new Rect(0,0, Width, Height);
		TitleRect = new Rect(0f,0,Width, Height/6);
		
		UpdateContentRect();
	}
	
	private void UpdateContentRect()
	{
		// At 1200 pixels high, the title is 200 and the content is 1200 - 200*5/3 ≈ 866.7.
		ContentRect = new Rect(TitleRect.x + t * (GUIRect.width/4f), TitleRect.y + TitleRect.height, TitleRect.width, Height - TitleRect.height*(5/3f));
	}
	
	private void UpdateFontsize()
	{
		BigFontsize = 0.075f * Height;
		NormalFontsize = 0.05f * Height;
	}
	
	private void SetLevelSkin()
	{
		MenuSkin.label.fontSize = (int) NormalFontsize;
		MenuSkin.button.fontSize = (int) NormalFontsize;
		
		LevelSkin.label.fontSize = (int) NormalFontsize;
		LevelSkin.button.fontSize = (int) NormalFontsize;
	}
	
	public void BackButton(MobilMenu mm)
	{
		float h = Height/10f;
		float w = h*3;
		
		GUI.skin = MenuSkin;
		
		// The button is a tenth of the screen high and three times as wide, centred, with a fifth
		// of its height below the bottom edge.
		Rect r = new Rect(Width/2f - w/2, Height - (h*4/5), w, h);

		if (GUI.Button(r, "Back"))
		{
			SetPrevMenu(mm);
		}
	}

	public Rect GiftizButtonRect() {
		float size = ContentRect.height * 0.2f;
		return new Rect(Width-size, Height-size*1.25f, size, size*1.25f);
	}
}
