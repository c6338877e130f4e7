/*
 * Checks SoundMgr while time advances: music cross-fades between two sources, music and ambience
 * fade out and can be started again, and sound effects are scaled by base and saved user volumes,
 * with quick repeats dropped and delays kept. One test saves a user volume and restarts in the
 * same folder, changing effect data in Scene_GameStart's master so the expected volumes are known.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void PlayBgmCrossFadesFromTheDockTrackAtTheUserVolumeAndStopBgmFadesItOut()
    {
        World.StartIn(SCENE.Dock);
        // The wait lets the dock music fade in; a user volume of 60 then makes its volume 0.6.
        World.Seconds(1.1f);
        AudioSource dockTrack = SoundMgr.I.CurrentBgmSource;
        SoundMgr.I.ChangedBgmVolByUser(60);
        Assert.Equal(0.6f, dockTrack.volume, 3);

        // The new track plays on another source while the old one fades.
        SoundMgr.I.PlayBgm(BgmType.Result, 1f, false);
        AudioSource result = SoundMgr.I.CurrentBgmSource;
        Assert.NotSame(dockTrack, result);
        Assert.True(result.isPlaying);
        World.Seconds(0.5f);
        // Halfway through the 1 s fade both sources are between 0.1 and 0.5.
        Assert.InRange(dockTrack.volume, 0.1f, 0.5f);
        Assert.InRange(result.volume, 0.1f, 0.5f);
        World.Seconds(0.6f);
        Assert.Equal(0f, dockTrack.volume, 3);
        Assert.Equal(0.6f, result.volume, 3);

        // StopBgm fades over its time; the track stops only after the fade.
        SoundMgr.I.StopBgm(1f);
        Assert.True(result.isPlaying);
        World.Seconds(1.1f);
        Assert.False(result.isPlaying);
        SoundMgr.I.PlayBgm(BgmType.Result, 0.5f);
        Assert.True(result.isPlaying);
        // Playing again at 0.5 gives 0.5 × 0.6 = 0.3.
        Assert.Equal(0.3f, result.volume, 3);

        // With timeScale 0, the fade is still expected to finish within 1.1 s.
        Time.timeScale = 0f;
        SoundMgr.I.PlayBgm(BgmType.Music01);
        World.Seconds(1.1f);
        Assert.Equal(0f, result.volume, 3);
        Assert.Equal(0.6f, SoundMgr.I.CurrentBgmSource.volume, 3);
    }

    [Fact]
    public void TheFirstTrackLoopsAndAStoppedAmbienceCanBeAskedForAgain()
    {
        World.StartIn(SCENE.GameStart);
        SoundMgr.I.PlayBgm(BgmType.Voyage);
        Assert.True(SoundMgr.I.CurrentBgmSource.isPlaying);
        Assert.True(SoundMgr.I.CurrentBgmSource.loop);

        var ambience = World.Get<AudioSource>(SoundMgr.I, "m_EnvSrc");
        SoundMgr.I.PlayEnvSe(EnvSoundType.Main);
        // An ambience stopped by StopEnv can be started again with PlayEnvSe.
        SoundMgr.I.StopEnv(0.5f);
        World.Seconds(0.6f);
        Assert.False(ambience.isPlaying);
        SoundMgr.I.PlayEnvSe(EnvSoundType.Main);
        Assert.True(ambience.isPlaying);
    }

    [Fact]
    public void PlaySeUsesBaseTimesCallTimesSavedUserVolumeDropsAQuickRepeatAndWaitsForItsDelay()
    {
        string folder = World.StartIn(SCENE.Dock);
        // The user volume 50 is saved so the restart loads it.
        SoundMgr.I.ChangedSeVolByUser(50);
        SoundMgr.I.SaveSoundSetting();
        World.StartIn(SCENE.Dock, (name, roots) =>
        {
            if (name != CommonDefine.GetSceneString(SCENE.GameStart)) return;
            var se = World.Get<SeData[]>(World.Find<SoundMaster>(roots), "m_SeData");
            se[(int)SeType.Button_Act].BaseVol = 0.8f;
            se[(int)SeType.Button_Cancel].BaseVol = 0.8f;
        }, folder);
        var sources = World.Get<List<AudioSource>>(SoundMgr.I, "m_SeSrcList");

        SoundMgr.I.PlaySe(SeType.Button_Act, 0.5f);
        Assert.True(sources[(int)SeType.Button_Act].isPlaying);
        // Base 0.8 × call 0.5 × user 0.5 = 0.2.
        Assert.Equal(0.2f, sources[(int)SeType.Button_Act].volume, 3);
        // An immediate repeat is dropped, so the volume stays 0.2.
        SoundMgr.I.PlaySe(SeType.Button_Act, 1f);
        Assert.Equal(0.2f, sources[(int)SeType.Button_Act].volume, 3);
        World.Seconds(0.1f);
        // After 0.1 s the sound plays again: 0.8 × 1 × 0.5 = 0.4.
        SoundMgr.I.PlaySe(SeType.Button_Act, 1f);
        Assert.Equal(0.4f, sources[(int)SeType.Button_Act].volume, 3);

        // The last argument delays the sound by 0.5 s: silent at 0.4 s, playing at 0.6 s.
        SoundMgr.I.PlaySe(SeType.Button_Cancel, 1f, 1f, 0.5f);
        World.Seconds(0.4f);
        Assert.False(sources[(int)SeType.Button_Cancel].isPlaying);
        World.Seconds(0.2f);
        Assert.True(sources[(int)SeType.Button_Cancel].isPlaying);
        Assert.Equal(0.4f, sources[(int)SeType.Button_Cancel].volume, 3);
    }
}
