/*
 * Checks the rules the scenes build on: when a ring lights, what drags do to strips, and the
 * vertices and atlas coordinates meshed for strips and rings. It also checks that progress and
 * boards round-trip through files, and when the Complete flag may change. Board writes a whole
 * board in the level file format, Head writes one single-cell strip, Cells prints a strip as x,y
 * with t or b, and Sounds returns the sound lines since its last call.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the level jobs rest on: rings, moves, meshes, level files and the Complete flag.
/// </summary>
public class RuleTests : Start
{
    /// <summary>Plays level 1 with this board, written in the level file format.</summary>
    void Board(string rings, string strips)
    {
        LevelHandler.CurrentPack = LevelHandler.LevelPack.Green;
        LevelHandler.SetUpFileandPath();
        File.WriteAllText(Application.persistentDataPath + "/level/Green/lvl1.xml",
            "<levelData><rings>" + rings + "</rings><strips>" + strips + "</strips></levelData>");
        Level(1);
    }

    static string Head(int x, int y, string cell, bool top)
    {
        return "<strip><stripElement x=\"" + x + "\" y=\"" + y + "\" cell=\"" + cell + "\" layer=\"" + top + "\" /></strip>";
    }

    static string Cells(List<StripElement> strip)
    {
        return string.Join(" ", strip.ConvertAll(e => e.x + "," + e.y + (e.layer ? "t" : "b")));
    }

    static string At(Vector3 v)
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", v.x, v.y, v.z);
    }

    List<string> Sounds()
    {
        List<string> sounds = Output.FindAll(line => line.StartsWith("sound"));
        Output.Clear();
        return sounds;
    }

    [Fact]
    public void RingIsLitOnlyByItsColourOnTopOrOnTheLowerLayerUnderAnEmptyTop()
    {
        Begin("MapEditor");
        Ring ring = new Ring(0, 0, Cell.red);
        Cell[][] top = { new Cell[1] }, bottom = { new Cell[1] };
        (Cell top, Cell bottom, bool on)[] cases =
        {
            (Cell.red, Cell.empty, true), (Cell.corner, Cell.corner, false), (Cell.empty, Cell.red, true),
            (Cell.blue, Cell.red, false), (Cell.red, Cell.blue, true), (Cell.empty, Cell.blue, false),
        };
        // A ring lights when the top cell has its colour, or when the top is empty and the bottom
        // has it. So red over blue lights a red ring, blue over red does not, and corner cells do
        // not match.
        foreach ((Cell t, Cell b, bool on) in cases)
        {
            top[0][0] = t;
            bottom[0][0] = b;
            ring.Update(top, bottom);
            Assert.Equal(on, ring.on);
        }
        Assert.Equal(new[] { "sound dropOn", "sound dropOff", "sound dropOn", "sound dropOff", "sound dropOn", "sound dropOff" }, Sounds());
        ring.Update(top, bottom);
        Assert.Empty(Sounds());
    }

    [Fact]
    public void DragsRewindCutAndRipByTheRules()
    {
        Board("<ring x=\"10\" y=\"6\" cell=\"yellow\" />", Head(1, 1, "red", false) + Head(3, 0, "blue", true)
            + "<strip><stripElement x=\"5\" y=\"1\" cell=\"gray\" layer=\"False\" /></strip>");
        List<StripElement> red = Game.strips[0], blue = Game.strips[1];

        // Back onto the cell before the end rewinds; at a corner the layer switch goes too.
        Run("drag 150 150 250 150 350 150 350 250 350 350 350 250 350 150");
        Assert.Equal("1,1b 2,1b 3,1b", Cells(red));
        Assert.Equal(new[] { "sound strips", "sound strips", "sound strips", "sound strips", "sound rewind", "sound rewind" }, Sounds());

        // A press on a corner cuts before the switch, on an inner cell after it, on the end not at all.
        Run("drag 350 150 350 250 350 350", "click 350 150");
        Assert.Equal("1,1b 2,1b 3,1b", Cells(red));
        Run("click 250 150");
        Assert.Equal("1,1b 2,1b", Cells(red));
        Run("click 250 150");
        Assert.Equal(new[] { "sound strips", "sound strips", "sound delete", "sound delete" }, Sounds());

        // Into a filled cell of the same layer: a rip, and the rest of the drag is ignored.
        Run("drag 250 150 350 150 450 150 550 150 650 150");
        Assert.Equal("1,1b 2,1b 3,1b 4,1b", Cells(red));
        Assert.Equal("sound ripp", Sounds()[2]);

        // Over a crossing is allowed; leaving it sideways rips.
        Run("drag 350 50 350 150 450 150");
        Assert.Equal("3,0t 3,1t", Cells(blue));
        Run("drag 350 150 350 250");
        Assert.Equal("3,0t 3,1t 3,2t", Cells(blue));
        Assert.Equal(new[] { "sound strips", "sound ripp", "sound strips" }, Sounds());

        // Gray strips are obstacles that cannot be picked.
        Run("drag 550 150 650 150");
        Assert.Single(Game.strips[2]);
        Assert.Empty(Sounds());
    }

    [Fact]
    public void MeshesHaveASquareACellAndTurnTilesAndShadowsOnlyUnderAFilledTop()
    {
        List<StripElement> strip = new List<StripElement>
        {
            new StripElement(0, 0, Cell.red, false), new StripElement(1, 0, Cell.red, false),
            new StripElement(1, 0, Cell.red, true), new StripElement(1, 1, Cell.red, true),
        };
        Mesh bottom = new Mesh(), top = new Mesh(), shadow = new Mesh();
        MeshHelper.GetBottomMapMesh2(strip, bottom);
        MeshHelper.GetTopMapMesh2(strip, top);
        Assert.Equal(8, bottom.vertices.Length);
        // Each lower element gets a quad of four vertices with triangles 0,2,1 and 1,2,3 offset by
        // four per quad. The two upper elements add nothing to this mesh.
        Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 }, bottom.triangles);
        // The board is centred: row 0 spans z 0.25 to 0.35.
        Assert.Equal("-0.55,0,0.25", At(bottom.vertices[0]));
        Assert.Equal("-0.55,0,0.35", At(bottom.vertices[2]));
        Assert.Equal("-0.35,0,0.25", At(bottom.vertices[5]));
        // Column c starts at x = -0.55 + 0.1c and row r at z = 0.25 - 0.1r, so vertex 4, the first
        // of cell (1,1), is at (-0.45, 0.15).
        Assert.Equal("-0.45,0,0.15", At(top.vertices[4]));
        // Atlas tiles: straight (1,0) and turning (1,2) below; turning (2,1) and straight (0,0) above.
        Assert.Equal("0.252,0.998,0", At(bottom.uv2[0]));
        // Tile (c,r) gives u = 0.25c + 0.002 and v = 1 - 0.25r - 0.002, an inset of 0.002, so tile
        // (1,2) gives 0.252 and 0.498.
        Assert.Equal("0.252,0.498,0", At(bottom.uv2[4]));
        Assert.Equal("0.502,0.748,0", At(top.uv2[0]));
        Assert.Equal("0.002,0.998,0", At(top.uv2[4]));

        Cell[][] layer = { new Cell[11] };
        // The layer is indexed [y][x], so this fills the top over (1,0), and only that cell of the
        // two-cell strip gets a shadow quad.
        layer[0][1] = Cell.blue;
        MeshHelper.GetShadowMapMesh(strip.GetRange(0, 2), shadow, layer);
        Assert.Equal(4, shadow.vertices.Length);
        Assert.Equal("-0.45,0,0.25", At(shadow.vertices[0]));

        Mesh ring = new Mesh();
        MeshHelper.GetRingMesh(10, 6, ring);
        // The ring's first vertex sits 0.02 inside its cell: column 10 starts at x 0.45 and row 6
        // at z -0.35.
        Assert.Equal("0.47,0,-0.33", At(ring.vertices[0]));
    }

    [Fact]
    public void ProgressAndBoardsAreWrittenAndReadBack()
    {
        Level(2);
        LevelHandler.ClearLevel(3);
        LevelHandler.LoadLevelProgress();
        // Clearing level 3 marks it done, while level 2, played but not cleared, stays false. Pack
        // 0 holds 21 entries.
        Assert.True(LevelHandler.LevelProgress[0][3]);
        Assert.False(LevelHandler.LevelProgress[0][2]);
        Assert.Equal(21, LevelHandler.LevelProgress[0].Length);

        Run("drag 150 150 250 150 250 250");
        List<StripElement>[] strips = Game.strips;
        Ring[] rings = Game.Rings;
        LevelHandler.SaveLevelData(ref strips, ref rings);
        // Nulling both references shows that LoadLevelData fills them with new arrays read from
        // the file.
        strips = null;
        rings = null;
        LevelHandler.LoadLevelData(ref strips, ref rings);
        Assert.Equal("1,1b 2,1b 2,1t 2,2t", Cells(strips[0]));
        Assert.Equal("8,5t", Cells(strips[1]));
        Assert.Equal((6, 1, Cell.red), (rings[0].x, rings[0].y, rings[0].color));
        Assert.Equal((8, 2, Cell.blue), (rings[1].x, rings[1].y, rings[1].color));
    }

    [Fact]
    public void CompleteChangesOnlyAfterTheScreenshotFramesAndNotWhileSharing()
    {
        Level(1);
        CompleteScript complete = GameObject.Find("Level").GetComponent<CompleteScript>();
        // Complete ignores false until the screenshot frames pass. Set right after true it stays
        // true, but after three frames it resets, and firstFrame resets with it.
        complete.Complete = true;
        complete.Complete = false;
        Assert.True(complete.Complete);
        Run("wait 3");
        complete.Complete = false;
        Assert.False(complete.Complete);
        Assert.Equal(0, complete.firstFrame);

        complete.Complete = true;
        Run("wait 3");
        GameObject.Find("Level").GetComponent<ShareScript>().Active = true;
        complete.Complete = false;
        Assert.True(complete.Complete);
    }
}
