/*
 * One cell of a strip, holding its grid column x, row y, colour and which layer it is on. Static
 * lookups map a Cell to its display tint and its name.
 */
using UnityEngine;

public class StripElement 
{
	public int x;
	public int y;
	
	public Cell color;
	
	public bool layer;	// true if top, false if bottom
	
	public StripElement(int x, int y, Cell c, bool l)
	{
		this.x = x;
		this.y = y;

		color = c;
		
		layer = l;
	}
	
	/// <summary>
	/// empty and gray share the same mid gray; any other value, such as corner, falls back to
	/// white.
	/// </summary>
	public static Color GetColor(Cell c)
	{
		switch(c)
		{
		case Cell.empty:	return new Color(0.5f,0.5f,0.5f);
		case Cell.red:		return new Color(1.0f, 0.35f, 0.35f);
		case Cell.blue:		return new Color(0.4f, 0.4f, 1.0f);
		case Cell.yellow:	return new Color(1.0f, 1.0f, 0.4f);
		case Cell.green:	return new Color(0.35f, 1.0f, 0.35f);
		case Cell.gray:		return new Color(0.5f, 0.5f, 0.5f);
		}
		
		return Color.white;
	}
	
	/// <summary>
	/// Values without a case, including empty, return NoColor.
	/// </summary>
	public static string GetName(Cell c)
	{
		switch(c)
		{
		case Cell.red:		return "Red";
		case Cell.blue:		return "Blue";
		case Cell.yellow:	return "Yellow";
		case Cell.green:	return "Green";
		case Cell.gray:		return "Gray";
		}
		
		return "NoColor";
	}
}
