using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    public DataTests()
    {
        Engine.Reset();
        Engine.SetPersistentDataPath(TestData.persistentDataPath);
        TestData.Clean();
    }

    [Fact]
    public void SettingsAreWrittenWithDefaultsThenReadBack()
    {
        PlayerSettings settings = DataManager.LoadSettings();
        Assert.True(File.Exists(Path.Combine(TestData.persistentDataPath, "PlayerData", "PlayerSettings.xml")));

        settings.fullscreenMode = true;
        settings.screenWidth = 1280;
        settings.musicAudioVol = -12f;
        DataManager.SaveSettings(settings);
        PlayerSettings read = DataManager.LoadSettings();

        Assert.NotSame(settings, read);
        Assert.True(read.fullscreenMode);
        Assert.Equal(1280, read.screenWidth);
        Assert.Equal(-12f, read.musicAudioVol);
    }

    [Fact]
    public void ProgressionIsSavedThenReadBack()
    {
        Assert.Null(DataManager.LoadProgression());
        Assert.False(DataManager.SavedGameExists);

        PlayerProgression progression = new PlayerProgression();
        progression.currentLevel = "R1L2";
        progression.currentPlayerAbilitySetting = 3;
        progression.overallInGamePlayTime = 42.5f;
        DataManager.SaveProgression(progression);
        PlayerProgression read = DataManager.LoadProgression();

        Assert.True(DataManager.SavedGameExists);
        Assert.True(DataManager.ProgressionExists());
        Assert.Equal("R1L2", read.currentLevel);
        Assert.Equal(3, read.currentPlayerAbilitySetting);
        Assert.Equal(42.5f, read.overallInGamePlayTime);
    }
}
