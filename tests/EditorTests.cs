/*
 * Drives the MapEditor scene with scripted pointer, key and drag commands, and checks it through
 * Board. Board writes each ring as colour@x,y with * when lit, then each strip after a bar as its
 * cells, with t for the upper layer and b for the lower. xUnit makes a new instance for each test,
 * so each test starts in a freshly begun editor. Pointer positions fall in cells 100 pixels
 * square, so 150,50 is cell (1,0) and 1050,650 is (10,6).
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The level editor scene, and the sprite sheets that animate rings.
/// </summary>
public class EditorTests : Start
{
    public EditorTests()
    {
        Begin("MapEditor");
    }

    static MapEditor Editor => GameObject.Find("MapEditor").GetComponent<MapEditor>();

    static string Board()
    {
        string board = string.Empty;
        // Rings may be null, as the ?? allows, so a fresh editor's board reads as the empty string
        // once Trim drops the trailing space.
        foreach (Ring r in Editor.Rings ?? new Ring[0])
            board += r.color + "@" + r.x + "," + r.y + (r.on ? "*" : string.Empty) + " ";
        foreach (System.Collections.Generic.List<StripElement> strip in Editor.strips)
            board += "| " + string.Join(" ", strip.ConvertAll(e => e.color + "@" + e.x + "," + e.y + (e.layer ? "t" : "b"))) + " ";
        return board.Trim();
    }

    [Fact]
    public void KeysPlaceRingsAndStripHeadsUnderThePointerAndXRemovesRings()
    {
        // Keys 1 to 5 put blue, red, yellow, green and gray rings at the pointer's cell. Q to T
        // put upper strip heads and A to G lower heads in the same colours. Rings may share a
        // cell, and each head starts its own strip.
        Run("move 50 50", "key 1", "key 2", "move 150 50", "key 3", "key 4", "key 5",
            "move 50 650", "key Q", "key W", "key E", "key R", "key T",
            "move 1050 650", "key A", "key S", "key D", "key F", "key G");
        Assert.Equal("blue@0,0 red@0,0 yellow@1,0 green@1,0 gray@1,0 | blue@0,6t | red@0,6t | yellow@0,6t | green@0,6t | gray@0,6t"
            + " | blue@10,6b | red@10,6b | yellow@10,6b | green@10,6b | gray@10,6b", Board());

        Run("key X", "key X", "key Z", "wait 1");
        Assert.Empty(Editor.Rings);
        Assert.Null(GameObject.Find("Ring(Clone)"));
    }

    [Fact]
    public void DragsCutAndExtendStopAtAFilledCellAndLightRings()
    {
        // Red turns at (5,1), which adds a second element on that cell on the lower layer. Blue
        // then stops at (4,1) because red's lower element fills (5,1), and on its way it crosses
        // (3,1) and lights the blue ring there.
        Run("move 350 150", "key 1", "move 150 150", "key A", "move 550 50", "key W",
            "drag 550 50 550 150 650 150", "drag 150 150 250 150 350 150 450 150 550 150 650 150");
        Assert.Equal("blue@3,1* | blue@1,1b blue@2,1b blue@3,1b blue@4,1b | red@5,0t red@5,1t red@5,1b red@6,1b", Board());
        Assert.Equal("sound dropOn", Output[Output.Count - 1]);

        // A drag starting on blue's inner cell (2,1) cuts the strip back to that cell, and heading
        // down turns it onto the upper layer, which uncovers the ring at (3,1).
        Run("drag 250 150 250 250", "wait 1");
        Assert.Equal("blue@3,1 | blue@1,1b blue@2,1b blue@2,1t blue@2,2t | red@5,0t red@5,1t red@5,1b red@6,1b", Board());

        // A turn onto the lower layer at (6,1), where red lies below, is blocked too.
        Run("move 650 50", "key E", "drag 650 50 650 150 750 150");
        Assert.EndsWith("| yellow@6,0t yellow@6,1t", Board());
    }

    [Fact]
    public void ZSavesTheLevelAndCLoadsItIntoANewEditor()
    {
        string level = Application.dataPath + "\\Level\\lvl1.xml";
        // Key 2 sets a red ring at (3,1), W a red upper head at (1,1) and D a yellow lower head at
        // (9,5). The drag runs the red strip over the ring before Z saves.
        Run("move 350 150", "key 2", "move 150 150", "key W", "move 950 550", "key D", "drag 150 150 250 150 350 150", "key Z");
        Assert.Contains("<ring x=\"3\" y=\"1\" cell=\"red\" />", File.ReadAllText(level));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Application.dataPath + "\\LevelImage\\lvl1.png")[..4]);
        string saved = Board();
        GameObject strip = GameObject.Find("TopRed"), ring = GameObject.Find("Ring(Clone)");
        Run("key C", "wait 1");
        Assert.NotSame(strip, GameObject.Find("TopRed"));
        Assert.NotSame(ring, GameObject.Find("Ring(Clone)"));

        // A fresh editor starts empty, so the load that follows shows the board, lit ring
        // included, coming back from the saved file.
        Begin("MapEditor");
        Assert.Equal(string.Empty, Board());
        Run("key C", "wait 1");
        Assert.Equal(saved, Board());
        Assert.Contains("red@3,1*", saved);

        Run("key P");
        Assert.True(File.Exists(Application.dataPath + "\\ScreenShot.png"));
    }

    [Fact]
    public void SpriteSheetsShowTheFrameOfTheirIndex()
    {
        Run("move 50 50", "key 1", "wait 1");
        GameObject ring = GameObject.Find("Ring(Clone)");
        Assert.Equal("0,0.75,0", Frame(ring));

        // Lighting swaps the material; ForceUpdate puts the frame on the new one.
        Run("move 50 150", "key Q", "drag 50 150 50 50", "wait 30");
        Assert.Equal("RingMaterialBottom", ring.renderer.material.name);
        Assert.Equal("0.75,0,0", Frame(ring));
        Assert.Equal(new Vector2(0.25f, 0.25f), ring.renderer.material.GetTextureScale("_AlphaTex"));

        ring.GetComponent<SpriteSheet>().SetIndex(99);
        Assert.Equal(16, ring.GetComponent<SpriteSheet>().index);
        ring.GetComponent<SpriteSheet>().SetIndex(-1);
        Run("wait 1");
        Assert.Equal("0,0.75,0", Frame(ring));

        Begin("Menu");
        Run("wait 16");
        GameObject small = GameObject.Find("SmallRing(Clone)");
        Assert.Equal(7, small.GetComponent<SpriteSheet>().index);
        Assert.Equal("0.333,0,0", Frame(small));
    }

    [Fact]
    public void SpriteSheet2CyclesInLoopAndPingPongMode()
    {
        GameObject go = new GameObject("Sheet");
        go.AddComponent<MeshRenderer>();
        SpriteSheet2 sheet = go.AddComponent<SpriteSheet2>();
        sheet._uvTieX = sheet._uvTieY = 2;
        sheet._fps = 120;
        sheet.cycle = true;
        string seen = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            Run("wait 1");
            seen += sheet.index;
        }
        Assert.Equal("1230" + "1", seen);
        // Index 1 is column 1 of the top row, which gives (0.5, 0.5) when frames are half the
        // texture wide and high.
        Assert.Equal("0.5,0.5,0", Frame(go));

        sheet.PingPong = true;
        sheet.SetIndex(0);
        seen = string.Empty;
        for (int i = 0; i < 9; i++)
        {
            Run("wait 1");
            seen += sheet.index;
        }
        // In ping-pong mode each end frame shows twice before the turn: 1,2,3, then 3,2,1,0, then
        // 0,1.
        Assert.Equal("123321001", seen);
    }

    static string Frame(GameObject go)
    {
        Vector2 v = go.renderer.material.GetTextureOffset("_AlphaTex");
        // Adding 0.0 turns a rounded -0 into 0, and the invariant culture keeps a dot as the
        // decimal point. The z part is always written as 0.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},0", System.Math.Round(v.x, 3) + 0.0, System.Math.Round(v.y, 3) + 0.0);
    }
}
