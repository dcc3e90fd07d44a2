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

        // the tutorial's first hunt takes a hunting pass; the next start reads it from the saves
        Assert.Contains("scene Hunt_01", game.Do("click main_menu_play_button_bk", "wait 8", "screen"));
        Assert.Contains("label UIEnerguLabel: 14/15", new GameRun(game.DataPath).Do("wait 2", "screen"));
    }
}
