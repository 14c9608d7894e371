/*
 * A single background ring: clones a template and drifts it. It steps its sprite index from 8 down
 * to 0 to appear, then back up to 8 to vanish once ttl runs out, and finally destroys the clone.
 */
using UnityEngine;

public class SmallRing : object
{
	private GameObject Ring;
	public Vector3 Pos;
	public Vector3 Velocity;
	
	private float ttl = 4.0f;
	private int Index = 8;
	private int SubIndex = 0;
	private bool active = true;
	
	private SpriteSheet ss;
	
	public SmallRing(GameObject template, Vector3 p, Vector3 v, float s)
		: base()
	{
		Ring = (GameObject) GameObject.Instantiate(template);
		
		Pos = p;
		Velocity = v;
		
		Ring.transform.position = Pos;
		Ring.transform.localScale  *= s;
		// Random.Range with ints excludes the maximum, so the cast picks Cell values 1 to 4.
		Ring.renderer.material.color = StripElement.GetColor((Cell) Random.Range(1,5));
		
		ss = (SpriteSheet) Ring.GetComponent(typeof(SpriteSheet));
		ss.SetIndex(Index);
	}
	
	public bool Update()
	{
		
		Pos += Velocity * Time.deltaTime;
		
		if (Ring != null)
		{
			Ring.transform.position =  Pos;
			
			if (active)
			{
				if (Index > 0)
				{
					SubIndex++;
					
					// One sprite step every two frames, so eight steps take sixteen frames.
					if (SubIndex > 1)
					{
						SubIndex = 0;
						Index--;
						ss.SetIndex(Index);
					}
				}
			}
			else {
				if (Index < 8)
				{
					SubIndex++;
					
					if (SubIndex > 1)
					{
						SubIndex = 0;
						Index++;
						ss.SetIndex(Index);
					}

				}
				else
				{
					Destroy();
					return false;
				}
			}
		}
		
		ttl -= Time.deltaTime;
		if (ttl < 0.0f)
		{
			active = false;
		}
		
		return true;
	}

	public void Destroy()
	{
		GameObject.Destroy(Ring);
	}
	
}
