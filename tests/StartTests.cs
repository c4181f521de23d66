using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuWithBestScore()
    {
        Boot();
        string screen = Do("wait 3", "show");
        Assert.Contains("state: MAIN_MENU", screen);
        Assert.Contains("best_score: 0", screen);
        Assert.NotNull(LocationBase.Instance);
        Assert.Equal("00_00", LocationConstructor.Instance.CurrentLocationName);
        Assert.Equal(3, MissionManager.Instance.MissionCount);
    }
}
