/*
 * Plays levels through scripted clicks, drags, keys and waits. It then checks three things: the
 * board in Game, the output lines that record sounds, scene loads and opened links, and the screen
 * read back as label, texture and button lines with their rectangles. Level0 is the drag along row
 * 3 from cell (1,3) to (5,3) that clears level 0. Overlay buttons are clicked on the row at y 624.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: from the level list through the board and the overlays.
/// </summary>
public class LevelTests : Start
{
    const string Level0 = "drag 150 350 250 350 350 350 450 350 550 350";

    [Fact]
    public void PickingALevelInTheListLoadsItsBoard()
    {
        Begin("Menu");
        // Play opens the packs, the second entry at 550,366 opens the green list, and 550,279 hits
        // the entry that loads level 1. Each 60-frame wait lets a menu slide finish.
        Run("click 550 260", "wait 60", "click 550 366", "wait 60", "click 550 279", "wait 1");
        Assert.Equal("scene Level1", Output[Output.Count - 1]);
        Assert.Equal(1, LevelHandler.currentLevel);
        Assert.Equal(Cell.blue, Game.strips[0][0].color);
        Assert.Equal(5, Game.Rings[0].x);
        Assert.Equal(4, Game.Rings[0].y);
    }

    [Fact]
    public void HowToPlayOpensOnTheFirstLevelOnlyAndCloses()
    {
        Level(0);
        Assert.Contains("label \"How To Play\" 0,0 1100x117", Screen());
        // How To Play takes the input while it is open, so this drag leaves the strip at its head.
        Run(Level0);
        Assert.Single(Game.strips[0]);
        Run("click 547 624", "wait 1");
        Assert.DoesNotContain("label \"How To Play\" 0,0 1100x117", Screen());

        Level(0);
        Run("key Escape");
        Assert.DoesNotContain("label \"How To Play\" 0,0 1100x117", Screen());
        Level(1);
        Assert.DoesNotContain("label \"How To Play\" 0,0 1100x117", Screen());
    }

    [Fact]
    public void DraggingExtendsAStripAndTurnsItOntoTheUpperLayer()
    {
        Level(3);
        // The strip's head is at (2,1), and turning down at (4,1) adds a second element there on
        // the upper layer. So four cells give five elements, and each of the three steps plays one
        // strips sound.
        Run("drag 250 150 350 150 450 150 450 250");
        Assert.Equal(new[] { "sound strips", "sound strips", "sound strips" }, Output.GetRange(Output.Count - 3, 3));
        StripElement[] strip = Game.strips[0].ToArray();
        Assert.Equal(5, strip.Length);
        Assert.Equal((4, 1, false), (strip[2].x, strip[2].y, strip[2].layer));
        Assert.Equal((4, 1, true), (strip[3].x, strip[3].y, strip[3].layer));
        Assert.Equal((4, 2, true), (strip[4].x, strip[4].y, strip[4].layer));
    }

    [Fact]
    public void RingsLightUnderTheirColourAndGoOut()
    {
        Level(2);
        Run("drag 150 150 250 150 350 150 450 150 550 150 650 150");
        Assert.Contains("sound dropOn", Output);
        Assert.True(Game.Rings[0].on);
        // Level 2's first ring is red at (6,1), as RuleTests reads back. Ending the drag there
        // lights it, and stepping back to (5,1) rewinds that cell and puts the ring out.
        Run("drag 650 150 550 150", "wait 1");
        Assert.Equal("sound dropOff", Output[Output.Count - 1]);
        Assert.False(Game.Rings[0].on);
    }

    [Fact]
    public void ClearingShowsCompleteWithTheScreenshotAndOpensTheNextLevels()
    {
        Level(0);
        // Escape first closes How To Play, which would otherwise take the drag.
        Run("key Escape", Level0, "wait 2");
        Assert.Equal("sound bleep", Output[Output.Count - 1]);
        Assert.Contains("data=\"0\"", File.ReadAllText(Application.persistentDataPath + "/levelData.xml"));
        Assert.Contains("label \"Complete\" 0,0 1100x117", Screen());
        Assert.Contains("texture \"PictureFrame\" 239,117 623x434", Screen());
        Assert.Contains("texture \"\" 284,165 532x338", Screen());

        Run("click 785 624", "wait 60");
        Assert.Contains("label \"Green Levels\" 0,0 1100x116", Screen());
        // MenuTests' fresh green list shows thumbnails up to lvl2. After clearing level 0, lvl3
        // shows too while lvl4 stays hidden.
        Assert.Contains(Screen(), line => line.StartsWith("texture \"lvl3\""));
        Assert.DoesNotContain(Screen(), line => line.StartsWith("texture \"lvl4\""));
    }

    [Fact]
    public void CompleteOverlaySharesGoesOnAndLeavesWithTheBoardSaved()
    {
        Level(0);
        Run("key Escape", Level0, "wait 2", "click 547 624", "wait 1");
        Assert.Equal("url " + Application.persistentDataPath + "/share.png", Output[Output.Count - 1]);
        Assert.True(File.Exists(Application.persistentDataPath + "/share.png"));

        // 309,624 goes on to the next level, which is then cleared by the drag down column 5.
        Run("click 309 624");
        Assert.Equal("scene Level1", Output[Output.Count - 1]);
        Assert.Equal(1, LevelHandler.currentLevel);
        Run("drag 550 50 550 150 550 250 550 350 550 450", "wait 2", "key Escape", "wait 1");
        Assert.Equal("scene Menu", Output[Output.Count - 1]);

        // Both boards are kept as last played, each strip with its five elements.
        Level(0);
        Assert.Equal(5, Game.strips[0].Count);
        Level(1);
        Assert.Equal(5, Game.strips[0].Count);
    }

    [Fact]
    public void PauseStopsPlayUntilResumeAndExitSavesTheBoard()
    {
        Level(1);
        Run("key Escape", "drag 550 50 550 150");
        Assert.Contains("label \"Pause\" 0,0 1100x117", Screen());
        Assert.Single(Game.strips[0]);

        Run("click 428 624", "drag 550 50 550 150");
        Assert.DoesNotContain("label \"Pause\" 0,0 1100x117", Screen());
        Assert.Equal(2, Game.strips[0].Count);

        // 428,624 resumed play above, and 666,624 exits to the menu, keeping the board with its
        // two elements.
        Run("key Escape", "click 666 624");
        Assert.Equal("scene Menu", Output[Output.Count - 1]);
        Level(1);
        Assert.Equal(2, Game.strips[0].Count);
    }

    [Fact]
    public void ClearingTheEighthLevelCompletesTheRewardsMission()
    {
        Level(7);
        Run("drag 150 550 250 550 350 550 450 550 450 450 450 350 450 250 550 250 650 250 750 250", "wait 2");
        Assert.Equal(GiftizBinding.GiftizButtonState.BADGE, GiftizBinding.giftizButtonState);

        // The Escapes, each followed by a slide, lead back to the main menu, where the corner
        // rewards button shows the badge.
        Run("key Escape", "wait 60", "key Escape", "wait 60", "key Escape", "wait 60");
        Assert.Contains("button \"\" 999,573 101x127 texture GiftizBadge", Screen());
    }

    [Fact]
    public void TheLastLevelThanksForPlaying()
    {
        Level(20);
        Run("drag 250 50 250 150 250 250 250 350 250 450 250 550 250 650",
            "drag 850 650 850 550 850 450 850 350 850 250 850 150 850 50",
            "drag 450 150 550 150 650 150",
            "drag 450 550 550 550 650 550", "wait 2");
        Assert.Contains("label \"Thanks For Playing\" 0,0 1100x117", Screen());
        Assert.DoesNotContain("label \"Complete\" 0,0 1100x117", Screen());

        // On the thanks overlay, 309,624 and 547,624 each open a different store page, and 785,624
        // returns to the menu.
        Run("click 309 624", "click 547 624");
        Assert.StartsWith("url https://play.google.com/store/apps/details?id=com.", Output[Output.Count - 2]);
        Assert.StartsWith("url https://play.google.com/store/apps/details?id=com.", Output[Output.Count - 1]);
        Assert.NotEqual(Output[Output.Count - 2], Output[Output.Count - 1]);
        Run("click 785 624");
        Assert.Equal("scene Menu", Output[Output.Count - 1]);
        Assert.Contains("data=\"20\"", File.ReadAllText(Application.persistentDataPath + "/levelData.xml"));
    }

    [Fact]
    public void TheIntroZoomsTheCameraOutAndFadesThenStops()
    {
        Level(1);
        Assert.InRange(Camera.main.orthographicSize, 0.08f, 0.09f);
        Assert.Contains("texture \"Fade\" 0,0 1100x700", Screen());

        // Over 120 frames the orthographic size grows from about 0.085 to 0.45 and the fade goes.
        // After that the size stays fixed.
        Run("wait 120");
        float size = Camera.main.orthographicSize;
        Assert.InRange(size, 0.449f, 0.45f);
        Assert.DoesNotContain("texture \"Fade\" 0,0 1100x700", Screen());
        Run("wait 10");
        Assert.Equal(size, Camera.main.orthographicSize);
    }
}
