/*
 * Settings screen with three buttons that reset level solutions, reset game progress or toggle
 * sound. Update moves the selection with the arrow keys and mouse movement and sets ButtonPressed
 * on Return. Draw lays out the buttons as the main menu does, runs the selected action when
 * ButtonPressed is set, then draws the shared Back button. Escape and Back both slide back to a
 * newly created main menu through SetPrevMenu.
 */
using UnityEngine;

public class MobilSettingsMenu : MobilMenu
{	
	
	private bool MouseActive;
	private bool ButtonPressed;

	/// <summary>
	/// The third label names the action a press will take, not the current state; UpdateSoundText
	/// rewrites it.
	/// </summary>
	private string[] selStrings = new string[] {"Reset Solutions", "Reset Game", "Sound: Off"};
	private int SelectedIndex = 0;
	private int Width;
	private int Height;
	private Vector2 MousePos = new Vector2(0.0f, 0.0f);
	private int Padding;
	
	public MobilSettingsMenu(MobilMenuSystem ms)
		:base(ms)
	{
		this.ms = ms;
		Name = "Settings";
		
		// Runs before the first Draw so the third label matches SettingsController.Sound.
		UpdateSoundText();
		
		UpdateData();
	}
	
	private void UpdateSoundText()
	{
		if(SettingsController.Sound)
			selStrings[2] = "Sound: Off";
		else
			selStrings[2] = "Sound: On";
	}
	
	public void UpdateData()
	{
		Width = (int)(ms.ContentRect.height * 0.7f);
		Height = (int)(ms.ContentRect.height * 0.2f);
		Padding = (int) (ms.ContentRect.height * 0.01f);
	}
	
	public override void Update ()
	{
		Vector2 currentMousePos = Input.mousePosition;
		if(currentMousePos != MousePos)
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
		
		// Return is read here, once a frame; Draw may run for several GUI events in one frame.
		if (Input.GetKeyDown(KeyCode.Return))
			ButtonPressed = true;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ms.SetPrevMenu(new MobilMainMenu(ms));
		}
	}
	
	public override void Draw (Rect Area)
	{
		GUILayout.BeginArea(Area);
		
		for (int i = 0; i < selStrings.Length; i++)
		{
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
		
		if (ButtonPressed)
		{
			switch (SelectedIndex)
			{
				case 0: LevelHandler.ResetAllLevelData();break;
				case 1: LevelHandler.DeleteLevelProgress();break;
				case 2:
					if(SettingsController.Sound)
						SettingsController.Sound = false;
					else
						SettingsController.Sound = true;
						
					// Refreshes the label so it names the new opposite action.
					UpdateSoundText();
					break;
			}
			
			ButtonPressed = false;
		}
		
		GUILayout.EndArea();
		
		// Drawn after EndArea because BackButton works in screen coordinates; a click queues a new
		// main menu with SetPrevMenu, so the content slides right.
		ms.BackButton(new MobilMainMenu(ms));
	}
}
