/*
 * Shows a frame the same way as SpriteSheet, with an optional timed cycle. While cycle is set,
 * index moves one step each time more than 1/_fps seconds have gathered. It either wraps from the
 * last frame to 0 or, with PingPong, bounces between the ends.
 */
using UnityEngine;

public class SpriteSheet2 : MonoBehaviour 
{
	public int index;
	public int _uvTieX = 1;
	public int _uvTieY = 1;
	public int _fps = 10;
	private Vector2 _size;
	private int _lastIndex = -1;
	
	private Renderer _myRenderer;
	
	float time;
	
	bool ping = true;
	
	public bool cycle;
	public bool PingPong;
	
	void Start()
	{
		_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = renderer;
		
		if (_myRenderer == null)
		{
			enabled = false;
		}
	}
	
	void Update() 
	{
		if(cycle)
		{
			float fps = 1f/_fps;
			
			time += Time.deltaTime;
			if(time > fps)
			{
				time -= fps;
				
				if(PingPong)
				{
					// With 4 frames the sequence is 0,1,2,3,3,2,1,0,0,1 and so on. The step that
					// overshoots an end is undone and only flips the direction, so each end frame
					// shows for two steps.
					if(ping)
					{
						index++;
						if(index >= _uvTieX * _uvTieY)
						{
							index--;
							ping = false;
						}
					}
					else
					{
						index--;
						if(index < 0)
						{
							index++;
							ping = true;
						}
					}
				}
				else
				{
					index++;
					if(index >= _uvTieX * _uvTieY)
						index = 0;
				}
			}
		}
		
		if (index != _lastIndex)
		{
			int u = index % _uvTieX;
			int v = index / _uvTieX;
			
	    	Vector2 offset = new Vector2(u * _size.x, 1.0f - _size.y - v * _size.y);
			
			_myRenderer.material.SetTextureOffset("_AlphaTex", offset);
			_myRenderer.material.SetTextureScale("_AlphaTex", _size);
			
			_lastIndex = index;
		}
	}
	
	/// <summary>
	/// Only the upper bound is clamped here; negative values pass through.
	/// </summary>
	public void SetIndex(int i) {
		if(i > _uvTieX * _uvTieY)
			i = _uvTieX * _uvTieY;

		index = i;
	}
}
