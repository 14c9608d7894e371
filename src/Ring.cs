/*
 * Shows one coloured ring on a grid cell and switches it on or off from the cells of both layers.
 * The constructor builds its mesh through MeshHelper and shows frame 0. Each Update call decides
 * on and onTop, plays a sound when on changes, swaps the material when onTop changes, and steps
 * the SpriteSheet frame toward the new state.
 */
using UnityEngine;

public class Ring 
{
	public int x;
	public int y;
	
	public Cell color;
	
	public GameObject ring;
	
	int index;
	float timer;
	public bool on;
	bool prevOn;
	
	bool onTop;
	bool prevOnTop;
	
	/// <summary>
	/// Shared by all rings and loaded by whichever constructor first finds them null.
	/// </summary>
	static Material mTop;
	static Material mBottom;
	
	public Ring(int x, int y, Cell c)
	{
		this.x = x;
		this.y = y;
		
		color = c;
		
		if(mTop == null)
			mTop = Resources.Load("RingMaterialTop", typeof(Material)) as Material;
			
		if(mBottom == null)
			mBottom = Resources.Load("RingMaterialBottom", typeof(Material)) as Material;
		
		ring = Object.Instantiate(Resources.Load("Ring")) as GameObject;
		
		ring.transform.position = new Vector3(0,0.5f,0);
		
		MeshHelper.GetRingMesh(x, y, ring.GetComponent<MeshFilter>().mesh);

		ring.GetComponent<SpriteSheet>().SetIndex(0);
		index = 0;
		
		on = false;
		prevOn = on;
		timer = 0f;
		
		// prevOnTop starts out different from onTop, so the UpdateMaterial call below applies the
		// top material.
		onTop = true;
		prevOnTop = false;
		
		UpdateMaterial();
	}
	
	static float fps = 1f/30;
	/// <summary>
	/// Both grids are indexed [row][column]. A matching top cell turns the ring on under the top
	/// layer, and a corner turns it off there. An empty top cell lets the bottom cell decide, with
	/// the ring on top; any other top colour turns it off.
	/// </summary>
	public void Update(Cell[][] Top, Cell[][] Bottom)
	{
		onTop = true;
		
		if(Top[y][x] == color)
		{
			on = true;
			onTop = false;
		}
		else if(Top[y][x] == Cell.corner)
		{
			on = false;
			onTop = false;
		}
		else if(Top[y][x] == Cell.empty)
		{			
			if(Bottom[y][x] == color)
				on = true;
			else
				on = false;
		}
		else
		{
			on = false;
		}
		
		if(prevOn != on)
		{
			if(on)
				(GameObject.Find("SoundObject").GetComponent(typeof(SoundObject)) as SoundObject).PlaySound(SoundObject.Sound.dropOn);
			else
				(GameObject.Find("SoundObject").GetComponent(typeof(SoundObject)) as SoundObject).PlaySound(SoundObject.Sound.dropOff);
			
			prevOn = on;
		}
		
		UpdateMaterial();
		UpdateFrameIndex();
	}
	
	void UpdateMaterial() {
		if(prevOnTop != onTop)
		{
			if(onTop)
				SetTopMaterial();
			else
				SetBottomMaterial();
			
			prevOnTop = onTop;
		}
	}
	
	
	/// <summary>
	/// Moves at most one frame per call, toward 15 when on and toward 0 when off, each time more
	/// than 1/30 s has gathered in timer; the leftover time is kept.
	/// </summary>
	void UpdateFrameIndex() {
		if(!on && index > 0) {
			
			timer += Time.deltaTime;
			if(timer > fps) {
				timer -= fps;
				index--;
				
				ring.GetComponent<SpriteSheet>().SetIndex(index);
			}
		}
		else if(on && index < 16-1) {
			
			timer += Time.deltaTime;
			if(timer > fps) {
				timer -= fps;
				index++;
				
				ring.GetComponent<SpriteSheet>().SetIndex(index);
			}
		}
	}
	
	void SetBottomMaterial()
	{
		// ForceUpdate makes SpriteSheet reapply its offset and scale to the newly assigned
		// material.
		ring.renderer.material = mBottom;
		ring.renderer.material.SetColor("_Color", StripElement.GetColor(color));
		ring.GetComponent<SpriteSheet>().ForceUpdate();
	}
	
	void SetTopMaterial()
	{
		ring.renderer.material = mTop;
		
		ring.renderer.material.SetColor("_Color", StripElement.GetColor(color));
		ring.GetComponent<SpriteSheet>().ForceUpdate();
	}
	
	public void DestroyGraphics()
	{
		Object.DestroyImmediate(ring);
	}
}
