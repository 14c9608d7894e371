/*
 * Drives the Menu scene, begun anew for each test, with clicks, hovers, keys and waits. It checks
 * the menu system's current menu, the drawn screen lines, the output lines and the files written
 * under persistentDataPath. Menus slide, so most steps wait 60 frames before the next menu is
 * read. The settings test also begins Level1 to show that sound stays off in play.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Start
{
    // Centres of the main menu's buttons (the settings menu uses the same places).
    const string Play = "550 260", Settings = "550 366", About = "550 472";

    static MobilMenuSystem Menus => GameObject.Find("Menu").GetComponent<MobilMenuSystem>();

    public MenuTests()
    {
        Begin("Menu");
    }

    [Fact]
    public void MainMenuShowsItsEntriesAndTheRewardsButtonOfTheServiceState()
    {
        Assert.IsType<MobilMainMenu>(Menus.CurrentMenu);
        Assert.Contains("label \"" + Menus.CurrentMenu.Name + "\" 0,0 1100x116", Screen());
        Assert.Contains("button \"Play\" 373,210 354x101", Screen());
        Assert.Contains("button \"Settings\" 373,316 354x101", Screen());
        Assert.Contains("button \"About\" 373,422 354x101", Screen());
        Assert.Contains("button \"\" 999,573 101x127 texture GiftizNaked", Screen());

        // Completing the mission switches the corner button to the badge. A click on its centre
        // (999 + 50, 573 + 63) sets it back to naked.
        GiftizBinding.missionComplete();
        Run("wait 1");
        Assert.Contains("button \"\" 999,573 101x127 texture GiftizBadge", Screen());
        Run("click 1049 636", "wait 1");
        Assert.Equal(GiftizBinding.GiftizButtonState.NAKED, GiftizBinding.giftizButtonState);
        Assert.Contains("button \"\" 999,573 101x127 texture GiftizNaked", Screen());
    }

    [Fact]
    public void ArrowKeysStopAtTheLastEntryAndReturnOpensIt()
    {
        // The selection goes 0, 1, 2 and stays at 2 on the third Down, so Up leaves it on
        // Settings, which Return opens.
        Run("key DownArrow", "key DownArrow", "key DownArrow", "key UpArrow", "key Return", "wait 60");
        Assert.Contains("label \"Settings\" 0,0 1100x116", Screen());
    }

    [Fact]
    public void HoverSelectsForReturnAndAClickOpensTheEntry()
    {
        Run("move " + About, "key Return", "wait 60");
        Assert.Contains("label \"About\" 0,0 1100x116", Screen());

        Run("key Escape", "wait 60", "click " + Play, "wait 60");
        Assert.Contains("label \"Level Pack\" 0,0 1100x116", Screen());
    }

    [Fact]
    public void EscapeQuits()
    {
        Run("key Escape", "wait 5");
        Assert.Equal("quit", Output[Output.Count - 1]);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void GreenListShowsThreeLevelsAndHidesTheRest()
    {
        // In the level packs the second entry opens the green list, which labels all 21 levels but
        // shows thumbnails only up to lvl2.
        Run("click " + Play, "wait 60", "click " + Settings, "wait 60");
        Assert.Contains("label \"Green Levels\" 0,0 1100x116", Screen());
        for (int i = 1; i <= 21; i++)
            Assert.Contains(Screen(), line => line.StartsWith("label \"" + i + "\""));
        Assert.Contains(Screen(), line => line.StartsWith("texture \"lvl2\""));
        Assert.DoesNotContain(Screen(), line => line.StartsWith("texture \"lvl3\""));

        Run("click 279 454", "wait 2");
        Assert.DoesNotContain("scene Level1", Output);

        Run("key Escape", "wait 60");
        Assert.Contains("label \"Level Pack\" 0,0 1100x116", Screen());
        // 550,679 is the back button, also used on the About page.
        Run("click 550 679", "wait 60");
        Assert.IsType<MobilMainMenu>(Menus.CurrentMenu);
    }

    [Fact]
    public void SettingsResetTheLevelFilesAndProgressAndToggleSound()
    {
        string persistent = Application.persistentDataPath;
        File.WriteAllText(persistent + "/level/Green/lvl0.xml", "changed");
        LevelHandler.CurrentPack = LevelHandler.LevelPack.Green;
        LevelHandler.ClearLevel(0);
        Run("click " + Settings, "wait 60");
        Assert.Contains("button \"Sound: Off\" 373,422 354x101", Screen());

        // In the settings menu the first entry restores the level files and keeps the progress.
        // The second entry restores them as well and clears the progress records.
        Run("click " + Play);
        Assert.Contains("<levelData>", File.ReadAllText(persistent + "/level/Green/lvl0.xml"));
        Assert.Contains("<lvl ", File.ReadAllText(persistent + "/levelData.xml"));
        File.WriteAllText(persistent + "/level/Green/lvl1.xml", "changed");
        Run("click " + Settings);
        Assert.Contains("<levelData>", File.ReadAllText(persistent + "/level/Green/lvl1.xml"));
        Assert.DoesNotContain("<lvl ", File.ReadAllText(persistent + "/levelData.xml"));

        // The third entry toggles sound, saves it in Settings.xml and relabels the button. The
        // label names the state a click would set.
        Run("click " + About, "wait 1");
        Assert.Contains("sound=\"False\"", File.ReadAllText(persistent + "/Settings.xml"));
        Assert.Contains("button \"Sound: On\" 373,422 354x101", Screen());

        // Unity draws a menu for several GUI events in a frame; a second draw must not toggle back.
        Run("key Return");
        Menus.CurrentMenu.Draw(Menus.ContentRect);
        Assert.True(SettingsController.Sound);
        Run("key Return");
        Assert.False(SettingsController.Sound);

        Output.Clear();
        LevelHandler.currentLevel = 1;
        Begin("Level1");
        // Clearing level 1 with sound off writes no sound lines.
        Run("drag 550 50 550 150 550 250 550 350 550 450", "wait 2");
        Assert.DoesNotContain(Output, line => line.StartsWith("sound"));
    }

    [Fact]
    public void AboutPrintsItsLinksAndGoesBack()
    {
        Run("click " + About, "wait 60", "click 444 557", "click 651 557");
        Assert.Equal("url https://play.google.com/store/apps/details?id=YOUR_FULL_APP_ID", Output[Output.Count - 2]);
        Assert.Equal("url https://play.google.com/store/apps/details?id=YOUR_LITE_APP_ID", Output[Output.Count - 1]);

        Run("click 550 679", "wait 60");
        Assert.IsType<MobilMainMenu>(Menus.CurrentMenu);
        Run("click " + About, "wait 60", "key Escape", "wait 60");
        Assert.IsType<MobilMainMenu>(Menus.CurrentMenu);
    }

    [Fact]
    public void MenusSlideAndBackgroundRingsComeAndGo()
    {
        MobilMenuSystem ms = Menus;
        // Ten frames after the click the old menu is still shown, slid more than 100 pixels left
        // with t below -0.4. Fifty frames later the new menu is in place and t is back near 0.
        Run("click " + Play, "wait 10");
        Assert.True(ms.t < -0.4f && ms.ContentRect.x < -100f);
        Assert.IsType<MobilMainMenu>(ms.CurrentMenu);
        Run("wait 50");
        Assert.Equal("Level Pack", ms.CurrentMenu.Name);
        Assert.True(Mathf.Abs(ms.t) < 0.01f);

        // After 300 frames this ring's sheet rests at index 8, and the ring found by that name is
        // a different object.
        GameObject first = GameObject.Find("SmallRing(Clone)");
        SpriteSheet sheet = first.GetComponent<SpriteSheet>();
        Assert.True(sheet.index < 8);
        Run("wait 300");
        Assert.Equal(8, sheet.index);
        Assert.NotSame(first, GameObject.Find("SmallRing(Clone)"));
    }
}
