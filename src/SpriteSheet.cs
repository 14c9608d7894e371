/*
 * Shows one frame of a sheet of _uvTieX by _uvTieY frames by setting the _AlphaTex offset and
 * scale. This happens only on Update calls where index has changed.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour 
{
	public int index;
	public int _uvTieX = 1;
	public int _uvTieY = 1;
	public int _fps = 10;
	private Vector2 _size;
	public int _lastIndex = -1;
	
	private Renderer _myRenderer;
	
	void Start()
	{
		_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = renderer;
		
		if (_myRenderer == null)
		{
			enabled = false;
		}
		
		Update();
	}
	
	void Update() 
	{
		if (index != _lastIndex)
		{
			int u = index % _uvTieX;
			int v = index / _uvTieX;
			
	    	// Frame rows count down from the top. With 4 by 4 frames, index 5 gives u 1, v 1 and
	    	// offset (0.25, 0.5).
	    	Vector2 offset = new Vector2(u * _size.x, 1.0f - _size.y - v * _size.y);
			
			_myRenderer.material.SetTextureOffset("_AlphaTex", offset);
			_myRenderer.material.SetTextureScale("_AlphaTex", _size);
			
			_lastIndex = index;
		}
	}
	
	/// <summary>
	/// int.MinValue never equals an index that has been clamped, so the next Update reapplies the
	/// offset and scale.
	/// </summary>
	public void ForceUpdate() { _lastIndex = int.MinValue; }
	
	public void SetIndex(int i) {
		// Clamps the requested frame into the range 0 to _uvTieX * _uvTieY.
		if(i > _uvTieX * _uvTieY)
			i = _uvTieX * _uvTieY;
		else if(i < 0)
			i = 0;
		
		index = i;
	}	
}
