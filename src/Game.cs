/*
 * Runs a grid puzzle in which coloured strips are dragged across an 11 by 7 board on two layers
 * until every Ring's on flag is set. Each strip is a list of StripElement cells. MouseTracker
 * turns a held mouse drag into one-cell extensions or rewinds, and every change calls UpdateMap,
 * which rebuilds both layer grids from the strips and regenerates each strip's meshes. Start hands
 * the strips and Rings arrays to the pause, completion and thank-you scripts, so they share that
 * state. Releasing the mouse runs the level-clear check.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Board size in columns and rows. Start copies both into MeshHelper so the meshes use the same
    /// grid.
    /// </summary>
    protected int mapX = 11;
    protected int mapY = 7;

    /// <summary>
    /// Screen units per cell. Mouse coordinates are divided by it to find a cell.
    /// </summary>
    protected float cellSide;

    /// <summary>
    /// Indexed [row][column]. Each cell holds a strip colour, or corner where a strip switches
    /// layers. UpdateMap rebuilds both grids from scratch, so anything written to them elsewhere is
    /// lost at the next change.
    /// </summary>
    protected Cell[][] BottomLayer;
    protected Cell[][] TopLayer;

    /// <summary>
    /// Each list is one strip's path in order. Element 0 gives the strip's colour, gray strips are
    /// never grabbed, and two consecutive elements on the same cell mark a switch between layers.
    /// </summary>
    public List<StripElement>[] strips;
    public Ring[] Rings;

    private GameObject[] bottomObjects;
    private GameObject[] topObjects;
    private GameObject[] shadowObjects;

    public GameSaveLoad gameSaveLoad;
    /// <summary>
    /// Cell last processed by the drag. It follows the mouse by at most one cell per frame.
    /// </summary>
    private int prevX, prevY;
    /// <summary>
    /// True while no drag is in progress. It is cleared on the first frame of a press and set again
    /// on release.
    /// </summary>
    private bool firstClick;
    /// <summary>
    /// Strip being dragged, or null when the press hit nothing or an illegal move ended the drag.
    /// </summary>
    private List<StripElement> activeStripElement;

    private HowToPlayScript htps;
    private PauseScript ps;
    private CompleteScript cs;
    private ThanksForPlayingScript tfps;
    private bool isPaused;

    private SoundObject so;

    void Start()
    {
        GameObject soundObject = GameObject.Find("SoundObject");
        so = (SoundObject)soundObject.GetComponent(typeof(SoundObject));


        MeshHelper.numX = mapX;
        MeshHelper.numY = mapY;

        BottomLayer = new Cell[mapY][];
        for (int i = 0; i < BottomLayer.Length; i++)
        {
            BottomLayer[i] = new Cell[mapX];
        }

        TopLayer = new Cell[mapY][];
        for (int i = 0; i < TopLayer.Length; i++)
        {
            TopLayer[i] = new Cell[mapX];
        }

        strips = new List<StripElement>[0];
        Rings = new Ring[0];

        // For example, a screen width of 880 gives 80 units per cell.
        cellSide = (AspectUtility.screenWidth / mapX);
        firstClick = true;

        // Loading comes first because CreateStripGraphic builds one object set per loaded strip,
        // and UpdateMap indexes strips through those objects.
        LevelHandler.LoadLevelData(ref strips, ref Rings);
        CreateStripGraphic();
        UpdateMap();

        // The overlay scripts receive the same array instances, and drags edit the lists in place,
        // so what they save matches the board.
        ps = (PauseScript)gameObject.GetComponent(typeof(PauseScript));
        ps.strips = strips;
        ps.Rings = Rings;
        cs = (CompleteScript)gameObject.GetComponent(typeof(CompleteScript));
        cs.strips = strips;
        cs.Rings = Rings;
        tfps = (ThanksForPlayingScript)gameObject.GetComponent(typeof(ThanksForPlayingScript));
        tfps.strips = strips;
        tfps.Rings = Rings;
        htps = (HowToPlayScript)gameObject.GetComponent(typeof(HowToPlayScript));
        // The how-to-play overlay opens only on the first level of the Green pack.
        if (LevelHandler.CurrentPack == LevelHandler.LevelPack.Green && LevelHandler.currentLevel == 0)
            htps.Active = true;
    }

    void Update()
    {
        // Overlays take input in priority order. The thank-you screen blocks everything, the
        // how-to-play overlay consumes Escape to close itself, and an open pause blocks play;
        // otherwise Escape opens the pause. Once the level is complete these checks are skipped.
        if (!cs.Complete)
        {
            if (tfps.Active)
                return;
            if (htps.Active)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                    htps.Active = false;
                return;
            }
            if (ps.Pause)
                return;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ps.Pause = true;
            }
        }
        if (Rings != null)
        {
            // Rings update against both layers every frame, even after completion, but dragging
            // stops once cs.Complete is set.
            for (int i = 0; i < Rings.Length; i++)
            {
                Rings[i].Update(TopLayer, BottomLayer);
            }
        }

        if (cs.Complete)
            return;

        MouseTracker();
    }

    #region GamePlay
    void MouseTracker()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = AspectUtility.mousePosition;
            // Row 0 is at the top, so Y is measured down from the screen height. With cellSide 80
            // and screenHeight 560, a mouse at (170, 500) gives X 2 and Y 0.
            int X = (int)(mousePos.x / cellSide);
            int Y = (int)((AspectUtility.screenHeight - mousePos.y) / cellSide);

            // The first frame of a press picks the strip under the cursor and trims it there. prev
            // starts at that cell.
            if (firstClick)
            {
                activeStripElement = ButtonClick(X, Y);
                firstClick = false;
                prevX = X;
                prevY = Y;
            }

            if (activeStripElement != null)
            {
                if (X != prevX || Y != prevY)
                {
                    int subX = X - prevX;
                    int subY = Y - prevY;

                    // The larger axis wins and the step is clamped to one cell. A fast drag from
                    // (2,3) to (5,3) therefore moves only to (3,3) this frame and catches up on
                    // later frames. Horizontal steps go on the bottom layer and vertical steps on
                    // the top.
                    if (Mathf.Abs(subX) > Mathf.Abs(subY))
                    {
                        if (subX > 1) subX = 1;
                        else if (subX < -1) subX = -1;

                        if (prevX + subX < mapX && prevX + subX >= 0)
                        {
                            // Stepping back onto the strip's second-last cell rewinds instead of
                            // extending.
                            if (PrevStripElementCollision(activeStripElement, prevX + subX, prevY))
                            {
                                prevX = prevX + subX;
                                return;
                            }
                            if (!IllegalMoveCollision(activeStripElement, prevX + subX, prevY, false))
                            {
                                prevX = prevX + subX;
                                AddElement(activeStripElement, prevX, prevY, false);
                            }
                            else
                            {
                                // A blocked move drops the strip, so the rest of this press is
                                // ignored until release.
                                activeStripElement = null;
                            }
                        }
                    }
                    else
                    {
                        if (subY > 1) subY = 1;
                        else if (subY < -1) subY = -1;

                        if (prevY + subY < mapY && prevY + subY >= 0)
                        {
                            if (PrevStripElementCollision(activeStripElement, prevX, prevY + subY))
                            {
                                prevY = prevY + subY;
                                return;
                            }
                            if (!IllegalMoveCollision(activeStripElement, prevX, prevY + subY, true))
                            {
                                prevY = prevY + subY;
                                AddElement(activeStripElement, prevX, prevY, true);
                            }
                            else
                            {
                                activeStripElement = null;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Runs only on the first frame after release: it checks for a clear and arms the next
            // press.
            if (!firstClick)
            {
                LevelClearCheck();
                firstClick = true;
            }
        }
    }

    /// <summary>
    /// Finds the strip that owns the clicked cell and trims it so that cell becomes its end.
    /// Returns null for a cell off the board, an empty cell, or a cell no strip claims. The top
    /// layer is checked before the bottom.
    /// </summary>
    List<StripElement> ButtonClick(int x, int y)
    {
        if (x >= mapX || x < 0)
            return null;
        if (y >= mapY || y < 0)
            return null;

        bool layer;
        Cell color;
        if (TopLayer[y][x] != Cell.empty)
        {
            layer = true;
            color = TopLayer[y][x];
        }
        else if (BottomLayer[y][x] != Cell.empty)
        {
            layer = false;
            color = BottomLayer[y][x];
        }
        else
            return null;

        // A coloured cell belongs to the non-gray strip whose element 0 has that colour and which
        // has an element on that layer and cell.
        for (int i = 0; i < strips.Length; i++)
        {
            if (strips[i][0].color == Cell.gray)
                continue;
            if (strips[i][0].color == color)
            {
                for (int j = 0; j < strips[i].Count; j++)
                {
                    if (strips[i][j].layer == layer && strips[i][j].x == x && strips[i][j].y == y)
                    {
                        // The clicked element is the second half of a layer switch, so keeping up
                        // to j-1 also drops the same-cell duplicate.
                        if ((j >= 1) && (strips[i][j - 1].x == x && strips[i][j - 1].y == y))
                        {
                            RemoveElementsFrom(strips[i], (j - 1));
                            return strips[i];
                        }
                        else
                        {
                            // Clicking the current end returns the strip untouched, with no delete
                            // sound.
                            if (j == strips[i].Count - 1)
                                return strips[i];
                            RemoveElementsFrom(strips[i], j);
                            return strips[i];
                        }
                    }
                }
            }
        }

        // Corner cells carry no strip colour, so any non-gray strip with an element on that cell
        // and layer is taken. Here even the last element goes through the trim, which removes
        // nothing but still plays the delete sound.
        if (color == Cell.corner)
        {
            for (int i = 0; i < strips.Length; i++)
            {
                if (strips[i][0].color == Cell.gray)
                    continue;
                for (int j = 0; j < strips[i].Count; j++)
                {
                    if (strips[i][j].layer == layer && strips[i][j].x == x && strips[i][j].y == y)
                    {
                        if ((j >= 1) && (strips[i][j - 1].x == x && strips[i][j - 1].y == y))
                        {
                            RemoveElementsFrom(strips[i], (j - 1));
                            return strips[i];
                        }
                        else
                        {
                            RemoveElementsFrom(strips[i], j);
                            return strips[i];
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true and rewinds activeStripElement, which is the list MouseTracker passes in, when
    /// (x, y) is the strip's second-last cell.
    /// </summary>
    bool PrevStripElementCollision(List<StripElement> element, int x, int y)
    {
        if (element.Count >= 2)
        {
            if (element[element.Count - 2].x == x && element[element.Count - 2].y == y)
            {
                // Over a top-layer corner the last two elements are dropped. For example, Count 5
                // keeps indices 0 to 2, removing both the end and the layer-switch duplicate.
                // Otherwise only the end goes.
                if (TopLayer[y][x] == Cell.corner)
                {
                    RemoveElementFrom(activeStripElement, activeStripElement.Count - 3);
                }
                else
                    RemoveElementFrom(activeStripElement, activeStripElement.Count - 2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends (x, y) on the given layer in the strip's colour. When the layer changes, a copy of
    /// the current end on the new layer goes first, and UpdateMap draws that same-cell pair as a
    /// corner.
    /// </summary>
    void AddElement(List<StripElement> element, int x, int y, bool top)
    {
        StripElement last = element[element.Count - 1];
        if (last.layer != top)
        {
            element.Add(new StripElement(last.x, last.y, last.color, top));
        }
        element.Add(new StripElement(x, y, last.color, top));
        so.PlaySound(SoundObject.Sound.strips);
        UpdateMap();
    }

    /// <summary>
    /// Keeps elements 0 to x and removes the rest; Count 6 with x 2 leaves 3 elements.
    /// RemoveElementFrom does the same with the rewind sound.
    /// </summary>
    void RemoveElementsFrom(List<StripElement> element, int x)
    {
        so.PlaySound(SoundObject.Sound.delete);
        x++;
        element.RemoveRange(x, element.Count - x);
        UpdateMap();
    }

    void RemoveElementFrom(List<StripElement> element, int x)
    {
        so.PlaySound(SoundObject.Sound.rewind);
        x++;
        element.RemoveRange(x, element.Count - x);
        UpdateMap();
    }
    #endregion

    #region Map
    /// <summary>
    /// Uses TopLayer's dimensions for both grids, which Start allocates at the same size.
    /// </summary>
    private void ClearMap()
    {
        for (int i = 0; i < TopLayer.Length; i++)
        {
            for (int j = 0; j < TopLayer[i].Length; j++)
            {
                TopLayer[i][j] = Cell.empty;
                BottomLayer[i][j] = Cell.empty;
            }
        }
    }

    /// <summary>
    /// Rebuilds both grids from strips in order, so a later strip overwrites an earlier one on a
    /// shared cell. It then regenerates every mesh.
    /// </summary>
    private void UpdateMap()
    {
        ClearMap();
        if (strips != null)
        {
            for (int i = 0; i < strips.Length; i++)
            {
                for (int j = 0; j < strips[i].Count; j++)
                {
                    if (strips[i][j].layer)
                    {
                        // A same-cell pair marks a layer switch, so both layers at that cell
                        // become corner.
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
            }
        }
        if (strips != null)
        {
            // The object arrays come from CreateStripGraphic with one entry per strip, so index i
            // matches strips[i]. Shadow meshes also read TopLayer.
            for (int i = 0; i < bottomObjects.Length; i++)
            {
                MeshHelper.GetBottomMapMesh2(strips[i], bottomObjects[i].GetComponent<MeshFilter>().mesh);
            }

            for (int i = 0; i < shadowObjects.Length; i++)
            {
                MeshHelper.GetShadowMapMesh(strips[i], shadowObjects[i].GetComponent<MeshFilter>().mesh, TopLayer);
            }

            for (int i = 0; i < topObjects.Length; i++)
            {
                MeshHelper.GetTopMapMesh2(strips[i], topObjects[i].GetComponent<MeshFilter>().mesh);
            }
        }
    }

    /// <summary>
    /// Logs both grids as tab-separated rows, top layer first.
    /// </summary>
    private void PrintMap()
    {
        string s = string.Empty;
        string s1 = string.Empty;
        for (int i = 0; i < TopLayer.Length; i++)
        {
            for (int j = 0; j < TopLayer[i].Length; j++)
            {
                s += TopLayer[i][j].ToString() + "\t";
                s1 += BottomLayer[i][j].ToString() + "\t";
            }
            s += "\n";
            s1 += "\n";
        }
        print(s);
        print(s1);
    }

    /// <summary>
    /// Reports whether extending the strip to (x, y) on the given layer is blocked, and plays the
    /// ripp sound when it is. A strip with one element skips the first check, so it may start in
    /// either direction.
    /// </summary>
    bool IllegalMoveCollision(List<StripElement> element, int x, int y, bool top)
    {
        int i = element.Count - 1;
        if (element.Count >= 2)
        {
            // An end on the top layer over an occupied bottom cell cannot turn horizontally there,
            // since the turn would need the bottom layer at that cell. Likewise, an end on the
            // bottom under an occupied top cell cannot turn vertically.
            if (element[i].layer)
            {
                if (BottomLayer[element[i].y][element[i].x] != Cell.empty && element[i].x != x)
                {
                    so.PlaySound(SoundObject.Sound.ripp);
                    return true;
                }
            }
            else
            {
                if (TopLayer[element[i].y][element[i].x] != Cell.empty && element[i].y != y)
                {
                    so.PlaySound(SoundObject.Sound.ripp);
                    return true;
                }
            }
        }

        // The target cell must be free on the layer this step uses.
        if (top)
        {
            if (TopLayer[y][x] != Cell.empty)
            {
                so.PlaySound(SoundObject.Sound.ripp);
                return true;
            }
        }
        else
        {
            if (BottomLayer[y][x] != Cell.empty)
            {
                so.PlaySound(SoundObject.Sound.ripp);
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Strips
    /// <summary>
    /// Grows strips by one strip holding a single element at (x, y). It then rebuilds the graphics
    /// so the object arrays stay index-aligned with strips.
    /// </summary>
    private void CreateStrip(int x, int y, Cell color, bool top)
    {
        List<StripElement>[] newstrips = new List<StripElement>[strips.Length + 1];
        for (int i = 0; i < strips.Length; i++)
        {
            newstrips[i] = strips[i];
        }
        newstrips[newstrips.Length - 1] = new List<StripElement>();
        newstrips[newstrips.Length - 1].Add(new StripElement(x, y, color, top));
        strips = newstrips;
        RemoveStripGraphic();
        CreateStripGraphic();
        UpdateMap();
    }

    /// <summary>
    /// Builds three objects per strip: bottom at height 0, shadow at 0.05 and top at 0.1, so they
    /// stack in that order. Each is tinted with the colour of the strip's element 0.
    /// </summary>
    private void CreateStripGraphic()
    {

        Material bot = Resources.Load("BottomStrip2", typeof(Material)) as Material;
        int stripCount = (strips == null) ? 0 : strips.Length;
        bottomObjects = new GameObject[stripCount];
        for (int i = 0; i < bottomObjects.Length; i++)
        {
            bottomObjects[i] = new GameObject("Bottom" + StripElement.GetName(strips[i][0].color));
            bottomObjects[i].AddComponent("MeshFilter");
            bottomObjects[i].AddComponent("MeshRenderer");
            // Reading renderer.material gives this object its own material copy, so SetColor tints
            // only this strip.
            bottomObjects[i].renderer.material = bot;
            bottomObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
        }

        Material top = Resources.Load("TopStrip2", typeof(Material)) as Material;
        topObjects = new GameObject[stripCount];
        for (int i = 0; i < topObjects.Length; i++)
        {
            topObjects[i] = new GameObject("Top" + StripElement.GetName(strips[i][0].color));
            topObjects[i].AddComponent("MeshFilter");
            topObjects[i].AddComponent("MeshRenderer");
            topObjects[i].renderer.material = top;
            topObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
            topObjects[i].transform.position = new Vector3(0.0f, 0.1f, 0.0f);
        }

        Material shadow = Resources.Load("ShadowStrip", typeof(Material)) as Material;
        shadowObjects = new GameObject[stripCount];
        for (int i = 0; i < shadowObjects.Length; i++)
        {
            shadowObjects[i] = new GameObject("Shadow" + StripElement.GetName(strips[i][0].color));
            shadowObjects[i].AddComponent("MeshFilter");
            shadowObjects[i].AddComponent("MeshRenderer");
            shadowObjects[i].renderer.material = shadow;
            shadowObjects[i].renderer.material.SetColor("_Color", StripElement.GetColor(strips[i][0].color));
            shadowObjects[i].transform.position = new Vector3(0.0f, 0.05f, 0.0f);
        }
    }

    private void RemoveStripGraphic()
    {
        for (int i = 0; i < bottomObjects.Length; i++)
        {
            DestroyImmediate(bottomObjects[i]);
        }
        bottomObjects = null;

        for (int i = 0; i < topObjects.Length; i++)
        {
            DestroyImmediate(topObjects[i]);
        }
        topObjects = null;
    }
    #endregion

    #region Rings
    /// <summary>
    /// Grows Rings by one with a new ring at (x, y).
    /// </summary>
    private void CreateRing(int x, int y, Cell color)
    {
        Ring[] newRings = new Ring[Rings.Length + 1];
        for (int i = 0; i < Rings.Length; i++)
        {
            newRings[i] = Rings[i];
        }
        newRings[newRings.Length - 1] = new Ring(x, y, color);
        Rings = newRings;
    }

    /// <summary>
    /// Destroys each ring's graphics and sets Rings to null; Update checks for null before updating
    /// rings.
    /// </summary>
    private void RemoveRings()
    {
        for (int i = 0; i < Rings.Length; i++)
        {
            Rings[i].DestroyGraphics();
        }
        Rings = null;
    }
    #endregion

    #region Levels
    /// <summary>
    /// Passes only when every ring is on, and with no rings it passes at once. MouseTracker calls
    /// it on mouse release.
    /// </summary>
    private void LevelClearCheck()
    {
        bool returnValue = true;
        for (int i = 0; i < Rings.Length; i++)
        {
            if (!Rings[i].on)
                returnValue = false;
        }
        if (returnValue)
        {
            so.PlaySound(SoundObject.Sound.bleep);
            LoadNextLevel();
        }
    }

    private void LoadNextLevel()
    {
        LevelHandler.ClearLevel(LevelHandler.currentLevel);
        // Level 20 of the Green pack is the last free level and shows the thank-you screen
        // instead of the completion menu.
        if (LevelHandler.CurrentPack == LevelHandler.LevelPack.Green && LevelHandler.currentLevel == 20)
        {
            tfps.Active = true;
        }
        else if (LevelHandler.CurrentPack == LevelHandler.LevelPack.Green && LevelHandler.currentLevel == 7)
        {
            // Green level 7 also reports a mission completion through an external binding before
            // showing the completion screen.
            GiftizBinding.missionComplete();
            cs.Complete = true;
        }
        else
            cs.Complete = true;
    }
    #endregion
}
