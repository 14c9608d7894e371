/*
 * Base menu with empty Update, Draw and BackAction hooks for subclasses, plus the owning menu
 * system.
 */
using UnityEngine;

public class MobilMenu : object
{
	protected MobilMenuSystem ms;
	public string Name;
	
	public MobilMenu(MobilMenuSystem ms)
	{
		this.ms = ms;
	}
	
	public virtual void Update()
	{
		
	}
	
	public virtual void Draw(Rect Area)
	{
		
	}
	
	public virtual void BackAction()
	{
		
	}
	
}
