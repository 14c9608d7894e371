/*
 * Builds the game's scenes and assets in code for the engine host. Register first clears the host,
 * then fixes the screen size, registers shared assets and names a builder for each scene. A
 * builder runs only when its scene loads and creates that scene's objects at that time. Any art
 * that is not present is a 1x1 texture carrying the asset's name.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes and assets as the engine's scene files would hold them, built in code. Missing art
/// is a blank placeholder texture named after what it stands for.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Reset runs first, so calling Register again starts from an empty host instead of adding
        // duplicates.
        EngineHost.Reset();
        Screen.width = 1100;
        Screen.height = 700;

        foreach (string m in new[] { "BottomStrip2", "TopStrip2", "ShadowStrip", "RingMaterialTop", "RingMaterialBottom" })
            EngineHost.RegisterAsset(m, new Material { name = m });
        // The GameObject constructor puts Ring into the scene. RegisterAsset then takes it out
        // again, so it serves only as a prefab.
        GameObject ring = new GameObject("Ring");
        ring.AddComponent<MeshFilter>();
        ring.AddComponent<MeshRenderer>();
        SpriteSheet sheet = ring.AddComponent<SpriteSheet>();
        sheet._uvTieX = sheet._uvTieY = 4;
        EngineHost.RegisterAsset("Ring", ring);
        // The bound is inclusive, so a pack of 10 levels registers 11 images, lvl0 through lvl10.
        for (int i = 0; i <= LevelHandler.NumLevelsInPack(LevelHandler.LevelPack.Green); i++)
            EngineHost.RegisterAsset("MenuImg/Green/lvl" + i, Blank("lvl" + i));

        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Level1", Level1);
        EngineHost.RegisterScene("MapEditor", MapEditor);
    }

    static void Menu()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject menu = new GameObject("Menu");
        MobilMenuSystem ms = menu.AddComponent<MobilMenuSystem>();
        ms.Background = Blank("Background");
        ms.MenuSkin = new GUISkin { name = "MenuSkin" };
        ms.LevelSkin = new GUISkin { name = "LevelSkin" };
        ms.m_textureInvisible = Blank("GiftizInvisible");
        ms.m_textureNaked = Blank("GiftizNaked");
        ms.m_textureBadge = Blank("GiftizBadge");
        ms.m_textureWarning = Blank("GiftizWarning");
        ms.m_styleButton = new GUIStyle();

        // SmallRing is registered while the Menu scene is being built. It becomes a loadable asset
        // only once Menu has loaded, and registering it removes it from the scene.
        GameObject smallRing = new GameObject("SmallRing");
        smallRing.AddComponent<MeshRenderer>();
        SpriteSheet sheet = smallRing.AddComponent<SpriteSheet>();
        sheet._uvTieX = sheet._uvTieY = 3;
        EngineHost.RegisterAsset("SmallRing", smallRing);
        menu.AddComponent<RingBackground>().Ring = smallRing;
    }

    static void Level1()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraInitEffect>().Fade = Blank("Fade");

        // All five overlays share this one skin object, so a font size that one of them sets on it
        // applies to all of them.
        GUISkin skin = new GUISkin { name = "MenuSkin" };
        GameObject level = new GameObject("Level");
        level.AddComponent<Game>();
        level.AddComponent<PauseScript>().MenuSkin = skin;
        CompleteScript complete = level.AddComponent<CompleteScript>();
        complete.MenuSkin = skin;
        complete.PictureFrame = Blank("PictureFrame");
        level.AddComponent<ThanksForPlayingScript>().MenuSkin = skin;
        level.AddComponent<HowToPlayScript>().MenuSkin = skin;
        level.AddComponent<ShareScript>();
        SoundObject();
    }

    static void MapEditor()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("MapEditor").AddComponent<MapEditor>();
        SoundObject();
    }

    /// <summary>
    /// One AudioSource a sound, in the order of SoundObject.Sound.
    /// </summary>
    static void SoundObject()
    {
        // AudioSources are added in the enum's declaration order, so the i-th AudioSource of this
        // object holds the clip named after the i-th Sound value.
        GameObject sound = new GameObject("SoundObject");
        sound.AddComponent<SoundObject>();
        foreach (SoundObject.Sound s in Enum.GetValues(typeof(SoundObject.Sound)))
            sound.AddComponent<AudioSource>().clip = new AudioClip { name = s.ToString() };
    }

    static Texture2D Blank(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }
}
