/*
 * Runs an in-game level editor on an 11 by 7 grid, where keys place rings and start colored strips
 * under the mouse cell, and a left-button drag extends a strip one cell per frame. Each strip is a
 * list of elements, each on the lower or upper layer, and every edit rebuilds the two cell grids
 * from all strips so that collisions and clicks can be read per cell. Each strip owns a bottom,
 * top and shadow mesh object, stored in three arrays indexed like `strips`; these are rebuilt
 * whenever the number of strips changes and remeshed every frame. Z saves, C loads, X clears rings
 * and P takes a screenshot.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Grid size in cells; the two layer grids are indexed [y][x], with y counted down from the top
    /// of the screen.
    /// </summary>
    protected int mapX = 11, mapY = 7;
    /// <summary>
    /// Passed to save and load to pick which level is written or read.
    /// </summary>
    public int level = 1;

    protected float cellSide;

    /// <summary>
    /// Derived from `strips` by UpdateMap; never edit these grids directly, since the next rebuild
    /// discards the change.
    /// </summary>
    protected Cell[][] BottomLayer;
    protected Cell[][] TopLayer;
    /// <summary>
    /// One list per strip, holding a path of adjacent cells; the first element's color names the
    /// strip and colors its meshes.
    /// </summary>
    public List<StripElement>[] strips;
    public Ring[] Rings;

    /// <summary>
    /// Parallel to `strips`: index i of each array draws `strips[i]`, so all four lengths must
    /// match before Update runs.
    /// </summary>
    GameObject[] bottomObjects;
    GameObject[] topObjects;
    GameObject[] shadowObjects;

    public GameSaveLoad gameSaveLoad;

    //Mouse tracking
    int prevX, prevY;
    /// <summary>
    /// True while the button is up, so the next press selects a strip instead of extending one.
    /// </summary>
    bool firstClick;

    /// <summary>
    /// The strip currently being extended by the drag, or null when the press did not hit a strip
    /// or the drag was stopped.
    /// </summary>
    List<StripElement> activeStripElement;


    void Start()
    {
        // The grid size is set on MeshHelper before any mesh is built from the strips.
        MeshHelper.numX = mapX;
        MeshHelper.numY = mapY;

        BottomLayer = new Cell[mapY][];
        for (int i = 0; i < BottomLayer.Length; i++)
            BottomLayer[i] = new Cell[mapX];

        TopLayer = new Cell[mapY][];
        for (int i = 0; i < TopLayer.Length; i++)
            TopLayer[i] = new Cell[mapX];

        gameSaveLoad = new GameSaveLoad();
        // An empty array rather than null, so CreateStrip and ButtonClick can read its Length at
        // once.
        strips = new List<StripElement>[0];
        Rings = new Ring[0];

        // Cells are square and span the full screen width; the grid's height in pixels is then
        // mapY times this value.
        cellSide = AspectUtility.screenWidth / mapX;
        firstClick = true;

        CreateStripGraphic();
        UpdateMap();
    }

    void Update()
    {
        Vector2 mouse = AspectUtility.mousePosition;
        // Converts the mouse to a cell with y flipped to count from the top; with cellSide 100, a
        // mouse at x 250 and 130 pixels below the top gives cell (2, 1).
        int x = (int)(mouse.x / cellSide);
        int y = (int)((AspectUtility.screenHeight - mouse.y) / cellSide);

        if (Input.GetKeyDown(KeyCode.Z))
        {
            gameSaveLoad.Save(level, ref strips, ref Rings);
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Loading replaces the strips array, so graphics and grids must be rebuilt to match
            // its new length; the old strip and ring graphics go.
            Ring[] oldRings = Rings;
            // Rings is held in oldRings first because Load may assign a new array through ref,
            // which would leave the old ring graphics unreachable.
            gameSaveLoad.Load(level, ref strips, ref Rings);
            for (int i = 0; i < oldRings.Length; i++)
                oldRings[i].DestroyGraphics();
            RemoveStripGraphic();
            CreateStripGraphic();
            UpdateMap();
        }
        if (Input.GetKeyDown(KeyCode.X))
            RemoveRings();

        if (Input.GetKeyDown("1"))
            CreateRing(x, y, Cell.blue);
        if (Input.GetKeyDown("2"))
            CreateRing(x, y, Cell.red);
        if (Input.GetKeyDown("3"))
            CreateRing(x, y, Cell.yellow);
        if (Input.GetKeyDown("4"))
            CreateRing(x, y, Cell.green);
        if (Input.GetKeyDown("5"))
            CreateRing(x, y, Cell.gray);
        // Q to T start a strip on the upper layer, and A to G start one on the lower layer.
        if (Input.GetKeyDown(KeyCode.Q))
            CreateStrip(x, y, Cell.blue, true);
        if (Input.GetKeyDown(KeyCode.W))
            CreateStrip(x, y, Cell.red, true);
        if (Input.GetKeyDown(KeyCode.E))
            CreateStrip(x, y, Cell.yellow, true);
        if (Input.GetKeyDown(KeyCode.R))
            CreateStrip(x, y, Cell.green, true);
        if (Input.GetKeyDown(KeyCode.T))
            CreateStrip(x, y, Cell.gray, true);
        if (Input.GetKeyDown(KeyCode.A))
            CreateStrip(x, y, Cell.blue, false);
        if (Input.GetKeyDown(KeyCode.S))
            CreateStrip(x, y, Cell.red, false);
        if (Input.GetKeyDown(KeyCode.D))
            CreateStrip(x, y, Cell.yellow, false);
        if (Input.GetKeyDown(KeyCode.F))
            CreateStrip(x, y, Cell.green, false);
        if (Input.GetKeyDown(KeyCode.G))
            CreateStrip(x, y, Cell.gray, false);
        if (Input.GetKeyDown(KeyCode.P))
            Application.CaptureScreenshot(Application.dataPath + "\\ScreenShot.png");

        MouseTracker();

        // Meshes are rebuilt every frame from the strip lists, so drags show up without any other
        // call.
        if (strips != null)
        {
            for (int i = 0; i < bottomObjects.Length; i++)
                MeshHelper.GetBottomMapMesh2(strips[i], bottomObjects[i].GetComponent<MeshFilter>().mesh);

            for (int i = 0; i < shadowObjects.Length; i++)
                MeshHelper.GetShadowMapMesh(strips[i], shadowObjects[i].GetComponent<MeshFilter>().mesh, TopLayer);

            for (int i = 0; i < topObjects.Length; i++)
                MeshHelper.GetTopMapMesh2(strips[i], topObjects[i].GetComponent<MeshFilter>().mesh);
        }

        if (Rings != null)
            for (int i = 0; i < Rings.Length; i++)
                Rings[i].Update(TopLayer, BottomLayer);
    }

    /// <summary>
    /// Drag handler. Horizontal steps are added on the lower layer and vertical steps on the upper
    /// layer. A blocked cell ends the drag until the button is released; so does a turn onto the
    /// other layer where that layer is filled at the current cell.
    /// </summary>
    void MouseTracker()
    {
        // Mouse cells are not clamped here, so a press outside the grid gives indices beyond the
        // 11 by 7 arrays.
        if (Input.GetMouseButton(0))
        {
            Vector2 mouse = AspectUtility.mousePosition;
            int x = (int)(mouse.x / cellSide);
            int y = (int)((AspectUtility.screenHeight - mouse.y) / cellSide);

            if (firstClick)
            {
                activeStripElement = ButtonClick(x, y);
                firstClick = false;

                prevX = x;
                prevY = y;
            }

            if (activeStripElement != null)
            {
                if (!(x == prevX && y == prevY))
                {
                    //Analysis
                    int xDiff = x - prevX;
                    int yDiff = y - prevY;

                    // Only the axis with the larger change moves, by at most one cell per frame,
                    // so a fast drag catches up over several frames; a tie moves vertically. From
                    // prev (3,2) with the mouse at (6,3), xDiff 3 is clamped to 1 and the strip
                    // grows to (4,2) on the lower layer.
                    if (Mathf.Abs(xDiff) > Mathf.Abs(yDiff))
                    {
                        if (xDiff > 1)
                            xDiff = 1;
                        else
                            if (xDiff < -1)
                                xDiff = -1;

                        // A step off the grid is ignored without ending the drag.
                        if (prevX + xDiff < mapX && prevX + xDiff >= 0)
                            if (!MapCollision(prevX + xDiff, prevY, false) && (!activeStripElement[activeStripElement.Count - 1].layer || !MapCollision(prevX, prevY, false)))
                            {
                                prevX += xDiff;
                                AddElement(activeStripElement, prevX, prevY, false);
                            }
                            else
                                activeStripElement = null;
                    }
                    else
                    {
                        if (yDiff > 1)
                            yDiff = 1;
                        else
                            if (yDiff < -1)
                                yDiff = -1;

                        if (prevY + yDiff < mapY && prevY + yDiff >= 0)
                            if (!MapCollision(prevX, prevY + yDiff, true) && (activeStripElement[activeStripElement.Count - 1].layer || !MapCollision(prevX, prevY, true)))
                            {
                                prevY += yDiff;
                                AddElement(activeStripElement, prevX, prevY, true);
                            }
                            else
                                activeStripElement = null;
                    }
                }
            }
        }
        else
            firstClick = true;
    }

    /// <summary>
    /// Picks the strip under a cell, upper layer first, and cuts it back so the clicked cell
    /// becomes its end; the returned list is then extended by the drag.
    /// </summary>
    List<StripElement> ButtonClick(int x, int y)
    {
        bool topTest = false;
        Cell color = Cell.empty;

        if (TopLayer[y][x] != Cell.empty)
        {
            topTest = true;
            color = TopLayer[y][x];
        }
        else
            if (BottomLayer[y][x] != Cell.empty)
            {
                topTest = false;
                color = BottomLayer[y][x];
            }
            else
                return null;

        // Matching on color and layer finds the element; if it is the second half of a layer
        // switch, the cut keeps the first half. For
        // [(2,1,lower),(3,1,lower),(3,1,upper),(3,2,upper)], a click on (3,1) finds index 2, keeps
        // indices 0 to 1, and the strip ends on the lower layer.
        for (int i = 0; i < strips.Length; i++)
            if (strips[i][0].color == color)
                for (int j = 0; j < strips[i].Count; j++)
                    if (strips[i][j].layer == topTest && strips[i][j].x == x && strips[i][j].y == y)
                    {
                        if (j >= 1)
                            if (strips[i][j - 1].x == x && strips[i][j - 1].y == y)
                            {
                                RemoveElementsFrom(strips[i], j - 1);
                                return strips[i];
                            }

                        RemoveElementsFrom(strips[i], j);
                        return strips[i];
                    }

        // Corner cells carry no strip color, so this pass searches every strip by position and
        // layer only.
        if (color == Cell.corner)
            for (int i = 0; i < strips.Length; i++)
                for (int j = 0; j < strips[i].Count; j++)
                    if (strips[i][j].layer == topTest && strips[i][j].x == x && strips[i][j].y == y)
                    {
                        if (j >= 1)
                            if (strips[i][j - 1].x == x && strips[i][j - 1].y == y)
                            {
                                RemoveElementsFrom(strips[i], j - 1);
                                return strips[i];
                            }

                        RemoveElementsFrom(strips[i], j);
                        return strips[i];
                    }

        return null;
    }

    /// <summary>
    /// A change of layer first repeats the last cell on the new layer, making the same-cell pair
    /// that UpdateMap draws as a corner.
    /// </summary>
    void AddElement(List<StripElement> element, int x, int y, bool top)
    {
        StripElement se = element[element.Count - 1];
        if (se.layer != top)
            element.Add(new StripElement(se.x, se.y, se.color, top));

        element.Add(new StripElement(x, y, se.color, top));
        UpdateMap();
    }
    /// <summary>
    /// Keeps elements 0 to x inclusive and drops the rest; when x is the last index nothing is
    /// removed.
    /// </summary>
    void RemoveElementsFrom(List<StripElement> element, int x)
    {
        x++;
        element.RemoveRange(x, element.Count - x);
        UpdateMap();
    }

    void ClearMap()
    {
        for (int y = 0; y < TopLayer.Length; y++)
            for (int x = 0; x < TopLayer[y].Length; x++)
            {
                TopLayer[y][x] = Cell.empty;
                BottomLayer[y][x] = Cell.empty;
            }
    }
    /// <summary>
    /// Rebuilds both grids from scratch, so where strips share a cell the later strip's value wins.
    /// </summary>
    void UpdateMap()
    {
        ClearMap();

        if (strips != null)
            for (int i = 0; i < strips.Length; i++)
                for (int j = 0; j < strips[i].Count; j++)
                    if (strips[i][j].layer)
                    {
                        // An element at the same cell as its predecessor is a layer switch and
                        // marks that cell as a corner on both layers, which blocks both layers
                        // there. The first element (j 0) is never a corner.
                        if (j > 0 && strips[i][j - 1].x == strips[i][j].x && strips[i][j - 1].y == strips[i][j].y)
                        {
                            TopLayer[strips[i][j].y][strips[i][j].x] = Cell.corner;
                            BottomLayer[strips[i][j].y][strips[i][j].x] = Cell.corner;
                        }
                        else
                            TopLayer[strips[i][j].y][strips[i][j].x] = strips[i][j].color;
                    }
                    else
                    {
                        if (j > 0 && strips[i][j - 1].x == strips[i][j].x && strips[i][j - 1].y == strips[i][j].y)
                        {
                            BottomLayer[strips[i][j].y][strips[i][j].x] = Cell.corner;
                            TopLayer[strips[i][j].y][strips[i][j].x] = Cell.corner;
                        }
                        else
                            BottomLayer[strips[i][j].y][strips[i][j].x] = strips[i][j].color;
                    }
    }

    /// <summary>
    /// Logs both grids as tab-separated rows, upper layer first.
    /// </summary>
    void PrintMap()
    {
        string printerTop= "";
        string printerBottom = "";

        for (int y = 0; y < TopLayer.Length; y++)
        {
            for (int x = 0; x < TopLayer[y].Length; x++)
            {
                printerTop += TopLayer[y][x].ToString() + "\t";
                printerBottom += BottomLayer[y][x].ToString() + "\t";
            }
            printerTop += "\n";
            printerBottom += "\n";
        }

        print(printerTop);
        print(printerBottom);
    }
    /// <summary>
    /// Any non-empty cell, corners included, counts as blocked; x and y must already be inside the
    /// grid.
    /// </summary>
    bool MapCollision(int x, int y, bool top)
    {
        if (top)
        {
            if (TopLayer[y][x] != Cell.empty)
                return true;
        }
        else
            if (BottomLayer[y][x] != Cell.empty)
                return true;

        return false;
    }


    /// <summary>
    /// Grows the array by one with a single-element strip, then rebuilds all strip graphics so the
    /// parallel arrays match the new length.
    /// </summary>
    void CreateStrip(int x, int y, Cell color, bool top)
    {
        List<StripElement>[] newStrips = new List<StripElement>[strips.Length + 1];

        for (int i = 0; i < strips.Length; i++)
            newStrips[i] = strips[i];
        newStrips[newStrips.Length - 1] = new List<StripElement>();
        newStrips[newStrips.Length - 1].Add(new StripElement(x, y, color, top));

        strips = newStrips;

        RemoveStripGraphic();
        CreateStripGraphic();
        UpdateMap();
    }

    /// <summary>
    /// Creates a bottom, top and shadow object per strip, tinted with the strip's first-element
    /// color; accessing renderer.material gives each object its own material instance, so the tint
    /// stays per strip.
    /// </summary>
    void CreateStripGraphic()
    {
        Material m = (Resources.Load("BottomStrip2", typeof(Material)) as Material);
        int length = (strips == null) ? 0 : strips.Length;

        bottomObjects = new GameObject[length];
        for (int i = 0; i < bottomObjects.Length; i++)
        {
            bottomObjects[i] = new GameObject("Bottom" + StripElement.GetName(strips[i][0].color));

            bottomObjects[i].AddComponent("MeshFilter");
            bottomObjects[i].AddComponent("MeshRenderer");

            bottomObjects[i].renderer.material = m;
            bottomObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
        }

        m = (Resources.Load("TopStrip2", typeof(Material)) as Material);
        topObjects = new GameObject[length];
        for (int i = 0; i < topObjects.Length; i++)
        {
            topObjects[i] = new GameObject("Top" + StripElement.GetName(strips[i][0].color));

            topObjects[i].AddComponent("MeshFilter");
            topObjects[i].AddComponent("MeshRenderer");

            topObjects[i].renderer.material = m;
            topObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
            // Top meshes sit 0.1 up and shadows 0.05 up, placing the shadow between the bottom and
            // top meshes.
            topObjects[i].transform.position = new Vector3(0f, 0.1f, 0f);
        }

        m = (Resources.Load("ShadowStrip", typeof(Material)) as Material);
        shadowObjects = new GameObject[length];
        for (int i = 0; i < shadowObjects.Length; i++)
        {
            shadowObjects[i] = new GameObject("Shadow" + StripElement.GetName(strips[i][0].color));

            shadowObjects[i].AddComponent("MeshFilter");
            shadowObjects[i].AddComponent("MeshRenderer");

            shadowObjects[i].renderer.material = m;
            shadowObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
            shadowObjects[i].transform.position = new Vector3(0f, 0.05f, 0f);
        }
    }
    void RemoveStripGraphic()
    {
        // DestroyImmediate removes the objects at once rather than at the end of the frame. The
        // arrays are left null, so CreateStripGraphic must follow before the next Update reads
        // their lengths.
        for (int i = 0; i < bottomObjects.Length; i++)
            DestroyImmediate(bottomObjects[i]);
        bottomObjects = null;

        for (int i = 0; i < topObjects.Length; i++)
            DestroyImmediate(topObjects[i]);
        topObjects = null;

        for (int i = 0; i < shadowObjects.Length; i++)
            DestroyImmediate(shadowObjects[i]);
        shadowObjects = null;
    }


    /// <summary>
    /// Handles a null Rings by starting a new one-element array.
    /// </summary>
    void CreateRing(int x, int y, Cell color)
    {
        int count = (Rings == null) ? 0 : Rings.Length;
        Ring[] rings = new Ring[count + 1];

        for (int i = 0; i < count; i++)
            rings[i] = Rings[i];

        rings[rings.Length - 1] = new Ring(x, y, color);

        Rings = rings;
    }
    /// <summary>
    /// Destroys each ring's graphics before dropping the array.
    /// </summary>
    void RemoveRings()
    {
        for (int i = 0; i < Rings.Length; i++)
            Rings[i].DestroyGraphics();

        // An empty array, not null, so a second X or a save (Z) after it still works.
        Rings = new Ring[0];
    }
}
