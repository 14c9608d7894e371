/*
 * Title menu: a centred column of three buttons whose selection opens a submenu through the menu
 * system. Update reads arrow keys and mouse movement each frame. Draw is called from OnGUI; it
 * lets the hovered button take the selection while the mouse is active, and on a click or Return
 * it queues the chosen menu with SetNextMenu. Button sizes are derived from the system's
 * ContentRect once, in the constructor.
 */
using UnityEngine;

public class MobilMainMenu : MobilMenu
{
	/// <summary>
	/// Set when the pointer moves and cleared by the arrow keys, so hovering only overrides the
	/// keyboard selection after the mouse has moved.
	/// </summary>
	private bool MouseActive;
	private bool ButtonPressed;

	private string[] selStrings = new string[] {"Play", "Settings", "About"};
	private int SelectedIndex = 0;
	private int Width;
	private int Height;
	private Vector2 MousePos = new Vector2(0.0f, 0.0f);
	private int Padding = 4;
	
	public MobilMainMenu(MobilMenuSystem ms)
		:base(ms)
	{
		this.ms = ms;
		Name = "Paper Strips";
		
		LevelHandler.LoadLevelProgress();
		UpdateData();
	}
	
	public void UpdateData()
	{
		// At a content height of 500, buttons are 350 by 100 with a padding of 5.
		Width = (int)(ms.ContentRect.height * 0.7f);
		Height = (int)(ms.ContentRect.height * 0.2f);
		Padding = (int) (ms.ContentRect.height * 0.01f);
	}
	
	public override void Update ()
	{
		Vector2 currentMousePos = Input.mousePosition;
		if (currentMousePos != MousePos)
		{
			MousePos = currentMousePos;
			MouseActive = true;
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			SelectedIndex++;
			if (SelectedIndex > selStrings.Length-1)
				SelectedIndex--;
			MouseActive = false;
		}
		
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			SelectedIndex--;
			if (SelectedIndex < 0)
				SelectedIndex++;
			MouseActive = false;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
	
	public override void Draw (Rect Area)
	{
		GUILayout.BeginArea(Area);

		
		for (int i = 0; i < selStrings.Length; i++)
		{
			// Three buttons of height 100 with padding 5 in a 500-high area start at 250 - 315/2 =
			// 93 (integer division), then at 198 and 303.
			Rect r = new Rect(Area.width/2 - Width/2, Area.height/2 - selStrings.Length*(Height+Padding)/2 + (Height+Padding)*i, Width, Height);
			
			if (MouseActive && r.Contains(Event.current.mousePosition))
			{
				SelectedIndex = i;
			}
			
			
			if (SelectedIndex == i)
			{
				
				Color c = GUI.skin.button.normal.textColor; 
						
				if (GUI.Button(r, selStrings[i]))
				{
					ButtonPressed = true;
				}
				
				GUI.skin.button.normal.textColor = c;
			}
			else
			{
				GUI.Button(r, selStrings[i]);
			}
		}
		
		if (ButtonPressed || Input.GetKeyDown(KeyCode.Return))
		{
			// The case order follows selStrings.
			switch (SelectedIndex)
			{
				case 0: ms.SetNextMenu(new MobilLevelPackMenu(ms)); break;
				case 1: ms.SetNextMenu(new MobilSettingsMenu(ms)); break;
				case 2: ms.SetNextMenu(new MobilAboutMenu(ms)); break;
			}
			
			ButtonPressed = false;
		}
		
		GUILayout.EndArea();

		// Drawn after EndArea so its rectangle is in screen coordinates; a state not listed in
		// GetGiftizButtonTexture gives a null texture.
		ms.m_styleButton.active.background = GetGiftizButtonTexture();
		ms.m_styleButton.normal.background = ms.m_styleButton.active.background;
		if (GUI.Button(ms.GiftizButtonRect(), string.Empty, ms.m_styleButton)) {
			GiftizBinding.buttonClicked();
		}
	}

	public Texture2D GetGiftizButtonTexture() {
		Texture2D buttonTexture = null;
		switch (GiftizBinding.giftizButtonState) {
		case GiftizBinding.GiftizButtonState.INVISIBLE:
			buttonTexture = ms.m_textureInvisible;
			break;
		case GiftizBinding.GiftizButtonState.NAKED:
			buttonTexture = ms.m_textureNaked;
			break;
		case GiftizBinding.GiftizButtonState.BADGE:
			buttonTexture = ms.m_textureBadge;
			break;
		case GiftizBinding.GiftizButtonState.WARNING:
			buttonTexture = ms.m_textureWarning;
			break;
		}
		return buttonTexture;
	}
}
