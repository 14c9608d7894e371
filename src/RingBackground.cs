/*
 * Spawns a decorative ring every 0.25 seconds with a random position, drift and scale. It updates
 * each ring every frame and drops those whose Update reports them finished. The menu system shifts
 * all rings sideways through RingsPositionShift while menus slide.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingBackground : MonoBehaviour
{
	public GameObject Ring;
	private List<SmallRing> Rings;
	
	public float TimeNext = 0.0f;
	private float TimeIntervall = 0.25f;
	
	// Use this for initialization
	void Start ()
	{
		Rings = new List<SmallRing>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		TimeNext += Time.deltaTime;
	
		if(TimeNext > TimeIntervall){
			TimeNext -= TimeIntervall;
			
			SmallRing sr = new SmallRing(Ring, RandomPos(), RandomVelocity(), RandomSize());
			Rings.Add(sr);
		}
		
		for (int i = 0; i < Rings.Count; i++ )
		{
			if (!Rings[i].Update())
			{
				// Decrementing i keeps the element moved into this slot from being skipped.
				Rings.RemoveAt(i--);
			}
		}
	}
	
	public void RingsPositionShift(float delta)
	{
		delta *= 0.5f;
		Vector3 v = new Vector3(delta, 0.0f, 0.0f);
		
		for (int i = 0; i < Rings.Count; i++ )
			Rings[i].Pos += v;
	}
	
	private Vector3 RandomPos()
	{
		return new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-0.1f, 0.1f), Random.Range(-0.5f, 0.5f));
	}
	
	private Vector3 RandomVelocity()
	{
		return new Vector3(Random.Range(-0.05f, 0.05f), 0.0f, Random.Range(-0.05f, 0.05f));
	}
	
	private float RandomSize()
	{
		return Random.Range(0.5f, 1.0f);
	}
}
