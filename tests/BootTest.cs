using Xunit;

public class BootTest
{
    [Fact]
    public void FirstStartShowsTheMainMenuWithTheTopBar()
    {
        GameRun game = new GameRun();
        string screen = game.Do("wait 2", "screen");
        Assert.Contains("scene Main, state UIMainMenu", screen);
        Assert.Contains("label UICoinsOneLabel: 0", screen);
        Assert.Contains("label UILevelLabel: Level 1", screen);
        Assert.Contains("label UIEnerguLabel: 15/15", screen);
        Assert.Contains("button main_menu_play_button_bk", screen);
    }
}
