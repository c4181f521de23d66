using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void PreloaderInitsServicesThenMenuShowsLocationMissionsAndBestScore()
    {
        Engine.PersistentDataPath = Data;
        PlayerPrefs.SetInt("bestScore", 345);
        Boot();
        string screen = Do("wait 3", "show");
        Assert.Contains("state: MAIN_MENU", screen);
        Assert.Contains("best_score: 345", screen);

        // The location is laid with its first terrain pieces and obstacle sets.
        Assert.Equal("00_00", LocationConstructor.Instance.CurrentLocationName);
        Assert.Equal(2, Object.FindObjectsOfType<TerrainBase>().Length);
        Assert.NotEmpty(ObtacleManager.Instance.UsingSets);
        // Both mission systems have their three missions.
        Assert.Equal(3, MainPlayerParameters.Instance.Missions.Count(m => m != null));
        Assert.Equal(3, MissionManager.Instance.MissionCount);

        // The preloader's ads chain ran, as this run's log tells (billing and the tournament are
    // ShopWardrobeSettingsTests' and ServicesTests').
        string log = File.ReadAllText(Directory.GetFiles(Path.Combine(Data, "Logs")).Single());
        Assert.Contains("AdBuddiz show AD", log);
        Assert.Contains("Hide Ad And Show Chartboost", log);
    }
}
