/*
 * Builds flat quad meshes on a grid of numX by numY cells, each side units wide, centred on the
 * origin at height a. Each public builder walks a strip of StripElements, or a single cell, and
 * for each chosen cell does three things. MakeSquare adds four vertices and two triangles,
 * MakeSquareUV adds coordinates on the grid texture, and MakeSquareUV2 (or the full-square
 * overload) adds an atlas tile. This keeps the vertex, uv and uv2 lists the same length. halfX and
 * halfY are shared static state that each builder recomputes before any square is made, so
 * MakeSquare and MakeSquare2 depend on that order. The finished lists replace whatever the passed
 * Mesh held.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MeshHelper
{
	/// <summary>
	/// Y coordinate given to every vertex, so every quad lies flat in the XZ plane at this height.
	/// </summary>
	static public float a = 0f;
	/// <summary>
	/// Half the grid's width and depth, set at the start of each builder from numX, numY and side;
	/// with the defaults they are 0.55 and 0.35.
	/// </summary>
	static float halfX, halfY;
	
	/// <summary>
	/// Used only for centring the geometry; the uv scales 1/11 and 1/7 inside the builders are
	/// written out, so they do not follow a change here.
	/// </summary>
	static public int numX = 11;
	static public int numY = 7;

	/// <summary>
	/// Edge length of one grid cell in world units.
	/// </summary>
	static public float side = 0.1f;
	
	/// <summary>
	/// Draws only the bottom-layer elements whose cell in TopLayer is not empty, choosing each
	/// atlas tile by the same rules as GetBottomMapMesh2. TopLayer is indexed [row][column] with
	/// the element's own y as the row; y is negated below for geometry, so -y restores it.
	/// </summary>
	static public void GetShadowMapMesh(List<StripElement> list, Mesh mesh, Cell[][] TopLayer)
	{
		halfX = numX/2f * side;
		halfY = numY/2f * side;
		
		// One cell's share of the grid texture: 1/11 across and 1/7 down.
		float left = 1f/11;
		float top = 1f/7;

		List<Vector3> newVerts = new List<Vector3>();
		List<Vector3> newNormals = new List<Vector3>();
		List<Vector2> newUVs = new List<Vector2>();
		List<Vector2> newUV2s = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		
		// Index of the first vertex of the next quad; each MakeSquare call returns it advanced by
		// four.
		int tri = 0;
		
		for(int i=0;i<list.Count;i++)
		{
			int x = list[i].x;
			// Rows are negated so row 0 sits at the highest Z and later rows step toward -Z.
			int y = -list[i].y;
			
			
			if(!list[i].layer)
			{
				if(TopLayer[-y][x] == Cell.empty)
					continue;
				
				// A bottom element at the start of the strip, followed by a top element, takes row
				// 2 of the atlas. The column depends on whether it is in column 0 and whether the
				// element two ahead is in a lower-numbered row. Count > 2 guarantees list[i+2]
				// exists.
				if(i == 0 && list.Count > 2 && list[i+1].layer == true)
				{
					if(list[i].x == 0)
					{
						if(list[i+2].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
					}
					else
					{
						if(list[i+2].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(4,2,newUV2s);
						}
					}
					
				}
				else if(i == 1 && list.Count > 2 && list[i-1].layer == true)
				{	
					// The second element, after a leading top element, also takes row 2. Its
					// column depends on whether it is in row 0 and whether the next element lies
					// to its left.
					if(list[i].y == 0)
					{
						if(list[i+1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
					else
					{
						if(list[i+1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(4,2,newUV2s);
						}
					}
				}
				else if(i+2 < list.Count && list[i+1].layer == true)
				{
					// When the next element is on the top layer, the column comes from whether the
					// element two ahead is in a lower-numbered row and whether the previous one
					// lies to the left. Example: element (3,4) after (2,4), with list[i+2] at row
					// 3: 3 < 4 and 2 < 3, so tile (2,2).
					if(list[i+2].y < list[i].y)
					{
						if((i-1 >= 0) && list[i-1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
					else
					{
						if((i-1 >= 0) && list[i-1].x < list[i].x)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(0,2,newUV2s);
						}
					}
				}
				else if(i-2 >=0 && list[i-1].layer == true)
				{
					// When the previous element is on the top layer, the column comes from whether
					// the element two back is in a higher-numbered row and whether the next one
					// lies to the left. For the last element the second test fails, giving column
					// 0 or 3.
					if(list[i-2].y > list[i].y)
					{
						if(i+1 < list.Count && list[i+1].x < list[i].x)								
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(0,2,newUV2s);
						}
						
					}
					else
					{						
						if(i+1 < list.Count && list[i+1].x < list[i].x)							
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,left,top,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
				}
				else
				{
					// An element not beside a top element gets the plain tile at column 1, row 0.
					tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
					MakeSquareUV(x,y,left,top,newUVs);
					MakeSquareUV2(1,0,newUV2s);
				}
			}
		}
		
		// Clearing first keeps a smaller new vertex array from being checked against the old
		// triangle indices. Triangles are assigned after the vertices for the same reason, and
		// normals are then derived from the finished geometry.
		mesh.Clear();
		mesh.vertices = newVerts.ToArray();
		mesh.uv = newUVs.ToArray();
		mesh.uv2 = newUV2s.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Draws every bottom-layer element of the strip with no TopLayer test. Atlas tiles follow the
	/// same rules as GetShadowMapMesh.
	/// </summary>
	static public void GetBottomMapMesh2(List<StripElement> list, Mesh mesh)
	{
		halfX = numX/2f * side;
		halfY = numY/2f * side;
		
		const float longLeft = 1f/11;
		const float longTop = 1f/7;

		List<Vector3> newVerts = new List<Vector3>();
		List<Vector3> newNormals = new List<Vector3>();
		List<Vector2> newUVs = new List<Vector2>();
		List<Vector2> newUV2s = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		
		int tri = 0;

		
		for(int i=0;i<list.Count;i++)
		{
			int x = list[i].x;
			int y = -list[i].y;
			
			
			// Top-layer elements add nothing, so a strip with no bottom elements leaves the mesh
			// empty.
			if(!list[i].layer)
			{		
				if(i == 0 && list.Count > 2 && list[i+1].layer == true)
				{
					if(list[i].x == 0)
					{
						if(list[i+2].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
					}
					else
					{
						if(list[i+2].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(4,2,newUV2s);
						}
					}
					
				}
				else if(i == 1 && list.Count > 2 && list[i-1].layer == true)
				{	
					if(list[i].y == 0)
					{
						if(list[i+1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
					else
					{
						if(list[i+1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(4,2,newUV2s);
						}
					}
				}
				else if(i+2 < list.Count && list[i+1].layer == true)
				{
					if(list[i+2].y < list[i].y)
					{
						if((i-1 >= 0) && list[i-1].x < list[i].x)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
					else
					{
						if((i-1 >= 0) && list[i-1].x < list[i].x)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(0,2,newUV2s);
						}
					}
				}
				else if(i-2 >=0 && list[i-1].layer == true)
				{
					if(list[i-2].y > list[i].y)
					{
						if(i+1 < list.Count && list[i+1].x < list[i].x)								
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(0,2,newUV2s);
						}
						
					}
					else
					{						
						if(i+1 < list.Count && list[i+1].x < list[i].x)							
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,2,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,2,newUV2s);
						}
					}
				}
				else
				{
					tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
					MakeSquareUV(x,y,longLeft,longTop,newUVs);
					MakeSquareUV2(1,0,newUV2s);
				}
				
			}
		}
		
		mesh.Clear();
		mesh.vertices = newVerts.ToArray();
		mesh.uv = newUVs.ToArray();
		mesh.uv2 = newUV2s.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Draws the top-layer elements, mirroring the bottom builders with the x and y tests swapped.
	/// Elements beside a bottom element take row 1 of the atlas, and the others take tile (0,0).
	/// </summary>
	static public void GetTopMapMesh2(List<StripElement> list, Mesh mesh)
	{
		halfX = numX/2f * side;
		halfY = numY/2f * side;
		
		const float longLeft = 1f/11;
		const float longTop = 1f/7;

		List<Vector3> newVerts = new List<Vector3>();
		List<Vector3> newNormals = new List<Vector3>();
		List<Vector2> newUVs = new List<Vector2>();
		List<Vector2> newUV2s = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		
		int tri = 0;
		
		for(int i=0;i<list.Count;i++)
		{
			int x = list[i].x;
			int y = -list[i].y;
			
			
			if(list[i].layer)
			{		
				// A leading top element followed by a bottom one takes its column from whether it
				// is in row 0 and whether the element two ahead lies to its left.
				if(i == 0 && list.Count > 2 && list[i+1].layer == false)
				{
					if(list[i].y == 0)
					{
						if(list[i+2].x < list[i].x)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(4,1,newUV2s);
						}
					}
					else
					{
						if(list[i+2].x < list[i].x)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,1,newUV2s);
						}
					}
				}
				else if(i == 1 && list.Count > 2 && list[i-1].layer == false)
				{
					// The second element, after a leading bottom element, takes its column from
					// whether it is in column 0 and whether the next element is in a
					// lower-numbered row.
					if(list[i].x == 0)
					{
						if(list[i+1].y < list[i].y)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,1,newUV2s);
						}
					}
					else
					{
						if(list[i+1].y < list[i].y)
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(4,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,1,newUV2s);
						}
					}
				}
				else if(i+2 < list.Count && list[i+1].layer == false)
				{
					// When the next element is on the bottom layer, the column comes from whether
					// the element two ahead lies left and whether the previous one is in a
					// lower-numbered row. Example: left true and row false gives tile (2,1).
					if(list[i+2].x < list[i].x)
					{
						if((i-1 >= 0) && list[i-1].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,1,newUV2s);
						}
					}
					else
					{
						if((i-1 >= 0) && list[i-1].y < list[i].y)
						{	
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(0,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,1,newUV2s);
						}
					}
				}
				else if(i-2 >=0 && list[i-1].layer == false)
				{
					// When the previous element is on the bottom layer, the column comes from
					// whether the element two back lies to the right and whether the next one is
					// in a lower-numbered row.
					if(list[i-2].x > list[i].x)
					{
						if(i+1 < list.Count && list[i+1].y < list[i].y)								
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(0,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(1,1,newUV2s);
						}
					}
					else
					{						
						if(i+1 < list.Count && list[i+1].y < list[i].y)							
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(3,1,newUV2s);
						}
						else
						{
							tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
							MakeSquareUV(x,y,longLeft,longTop,newUVs);
							MakeSquareUV2(2,1,newUV2s);
						}
					}
				}
				else
				{
					tri = MakeSquare(x,y,newVerts,newTriangles,newNormals,tri);		
					MakeSquareUV(x,y,longLeft,longTop,newUVs);
					MakeSquareUV2(0,0,newUV2s);
				}
			}
		}
		
		mesh.Clear();
		mesh.vertices = newVerts.ToArray();
		mesh.uv = newUVs.ToArray();
		mesh.uv2 = newUV2s.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Builds one inset quad for a ring at cell (x, y). Its uv is taken from a 16 by 9 grid, and
	/// its uv2 covers the whole 0..1 square.
	/// </summary>
	static public void GetRingMesh(int x, int y, Mesh mesh)
	{
		halfX = numX/2f * side;
		halfY = numY/2f * side;
		
		const float longLeft = 1f/16;
		const float longTop = 1f/9;

		// Uses the same row negation as the strip builders, so MakeSquare2 and MakeSquareUV see
		// matching coordinates.
		y = y * -1;

		List<Vector3> newVerts = new List<Vector3>();
		List<Vector3> newNormals = new List<Vector3>();
		List<Vector2> newUVs = new List<Vector2>();
		List<Vector2> newUV2s = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		
		int tri = 0;
			
		tri = MakeSquare2(x,y,newVerts,newTriangles,newNormals,tri);		
		MakeSquareUV(x,y,longLeft,longTop,newUVs);
		MakeSquareUV(newUV2s);
		
		mesh.Clear();
		mesh.vertices = newVerts.ToArray();
		mesh.uv = newUVs.ToArray();
		mesh.uv2 = newUV2s.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Appends the quad for column x and negated row y, with corners ordered low-X/low-Z,
	/// high-X/low-Z, low-X/high-Z, high-X/high-Z. Example with defaults: x = 0, y = 0 spans X
	/// -0.55..-0.45 and Z 0.25..0.35, while y = -6 spans Z -0.35..-0.25. The triangles refer to
	/// tri..tri+3, so tri must equal the vertex count before the call.
	/// </summary>
	static int MakeSquare(int x, int y, List<Vector3> newVerts, 
		List<int> newTriangles, List<Vector3> newNormals, int tri)
	{
		newVerts.Add(new Vector3(x*side - halfX, a, y*side - side + halfY));
		newVerts.Add(new Vector3(x*side + side - halfX, a, y*side - side + halfY));
		newVerts.Add(new Vector3(x*side - halfX, a, y*side + halfY));
		newVerts.Add(new Vector3(x*side + side - halfX, a, y*side + halfY));
		
		newTriangles.Add(tri);
		newTriangles.Add(tri+2);
		newTriangles.Add(tri+1);
		newTriangles.Add(tri+1);
		newTriangles.Add(tri+2);
		newTriangles.Add(tri+3);
		
		newNormals.Add(Vector3.forward);
		newNormals.Add(Vector3.forward);
		
		return tri+4;
	}
	
	/// <summary>
	/// Same quad as MakeSquare, shrunk by border on every side; with side 0.1 it is 0.06 across.
	/// </summary>
	static int MakeSquare2(int x, int y, List<Vector3> newVerts, 
		List<int> newTriangles, List<Vector3> newNormals, int tri)
	{
		const float border = 0.02f;
		
		newVerts.Add(new Vector3(x*side - halfX + border, a, y*side - side + halfY + border));
		newVerts.Add(new Vector3(x*side + side - halfX - border, a, y*side - side + halfY + border));
		newVerts.Add(new Vector3(x*side - halfX + border, a, y*side + halfY - border));
		newVerts.Add(new Vector3(x*side + side - halfX - border, a, y*side + halfY - border));
		
		newTriangles.Add(tri);
		newTriangles.Add(tri+2);
		newTriangles.Add(tri+1);
		newTriangles.Add(tri+1);
		newTriangles.Add(tri+2);
		newTriangles.Add(tri+3);
		
		newNormals.Add(Vector3.forward);
		newNormals.Add(Vector3.forward);
		
		return tri+4;
	}
	
	/// <summary>
	/// Maps the cell onto a texture grid of uvX by uvY cells, in MakeSquare's vertex order. The
	/// decrement turns the negated row into the cell's lower edge: row 0 gives v -1/7..0 and row 6
	/// gives v -1..-6/7. Column 3 gives u 3/11..4/11.
	/// </summary>
	static void MakeSquareUV(int x, int y, float uvX, float uvY, List<Vector2> newUVs)
	{
		y--;
		
		newUVs.Add(new Vector2(x*uvX, y*uvY));
		newUVs.Add(new Vector2(x*uvX+uvX, y*uvY));
		newUVs.Add(new Vector2(x*uvX, y*uvY+uvY));
		newUVs.Add(new Vector2(x*uvX+uvX, y*uvY+uvY));
	}
	
	/// <summary>
	/// Picks tile (x, y) of a 4 by 4 atlas, with rows counted down from v = 1 and every corner
	/// moved inward by border. Example (1,2): u runs 0.252..0.498; v is 0.498 for the first two
	/// vertices and 0.252 for the last two, so v runs opposite to MakeSquareUV.
	/// </summary>
	static void MakeSquareUV2(int x, int y, List<Vector2> newUVs)
	{
		const float size = 1f/4;
		const float border = 2f/1000;
		
		newUVs.Add(new Vector2(border + size*x, 1 - size*y - border));
		newUVs.Add(new Vector2(size*x+size-border, 1 - size*y - border));
		newUVs.Add(new Vector2(border + size*x,1 - (size*y+size) + border));
		newUVs.Add(new Vector2(size*x+size-border, 1 - (size*y+size) + border));
	}
	
	/// <summary>
	/// Full-texture coordinates in MakeSquare's vertex order, used for the single ring quad.
	/// </summary>
	static void MakeSquareUV(List<Vector2> newUVs)
	{
		newUVs.Add(new Vector2(0, 0));
		newUVs.Add(new Vector2(1, 0));
		newUVs.Add(new Vector2(0, 1));
		newUVs.Add(new Vector2(1, 1));
	}
}
