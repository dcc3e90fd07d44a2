using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The main menu, the tutorial's first steps, daily bonus, lottery, achievements, settings, quit.
public class MainMenuTest
{
    private static string Label(string screen, string name)
    {
        return Regex.Match(screen, "(label|sprite) " + name + ": (.*)").Groups[2].Value.Trim();
    }

    [Fact]
    public void MenuButtonsEscapeAndTheQuitDialog()
    {
        GameRun game = GameRun.Returning();
        string screen = game.Do("wait 3", "click main_menu_achievement_button_bk", "screen");
        Assert.Contains("state UIAchievement", screen);
        Assert.Contains("label menu_info_state: ACHIEVEMENT", screen);
        screen = game.Do("click ui_top_menu_back_button_bk", "click main_menu_play_button_bk", "key Escape", "screen");
        Assert.Contains("state UIMainMenu", screen);
        Assert.Contains("label UIEnerguLabel: 15/15", screen);
        Assert.Contains("dialog UICloseDialog", game.Do("key Escape", "screen"));
        // a second back press takes the question away, and the menu asks again on the next one
        Assert.DoesNotContain("dialog", game.Do("key Escape", "screen"));
        Assert.DoesNotContain("dialog", game.Do("key Escape", "click close_no_button", "screen"));
        Assert.Contains("state UIMainMenu", game.Do("key Escape", "click close_more_game_button", "screen"));
        game.Do("key Escape", "click close_yes_button");
        Assert.True((bool)game.Type("UnityEngine.Engine").GetField("QuitRequested").GetValue(null));
    }

    // Aims at the deer nearest the reticle (the screen's middle) and shoots until one falls; a lost hunt
    // (the deer got away: their moves differ from run to run) is tried again, as the guide asks, for as long as it takes:
    // a miss startles the deer out of the view's reach, and a hunt so lost takes some 25 tries.
    private static string HuntTheDeer(GameRun game)
    {
        string screen = game.Screen();
        for (int i = 0; i < 400 && !screen.Contains("state GameLastShowObject"); i++)
        {
            int dx = 9999, dy = 9999;
            foreach (Match m in Regex.Matches(screen, "animal Whitetail Deer at (\\d+) (\\d+)"))
            {
                int x = int.Parse(m.Groups[1].Value) - 400, y = int.Parse(m.Groups[2].Value) - 240;
                if (x * x + y * y < dx * dx + dy * dy)
                {
                    dx = x;
                    dy = y;
                }
            }
            if (screen.Contains("button game_over_retry_button_bk"))
            {
                screen = game.Do("click game_over_retry_button_bk", "wait 3", "touch 400 240", "drag 200 0", "screen");
            }
            else if (dx == 9999)
            {
                screen = game.Do("wait 2", "screen");
            }
            else if (Math.Abs(dx) <= 3 && Math.Abs(dy) <= 3)
            {
                screen = game.Do("press shoot_button", "release shoot_button", "screen");
            }
            else
            {
                screen = game.Do("drag " + dx + " " + dy, "screen");
            }
        }
        return screen;
    }

    [Fact]
    public void TheTutorialGuidesTheFirstHuntThenGoesOnAtTheNextStart()
    {
        GameRun game = new GameRun();
        string screen = game.Do("wait 3", "key Escape", "screen");
        Assert.Contains("label guideContent: Welcome to tutorial!", screen);
        Assert.DoesNotContain("dialog UICloseDialog", screen);
        screen = game.Do("click main_menu_play_button_bk", "wait 2", "screen");
        Assert.Contains("scene Hunt_01", screen);
        Assert.Contains("label guideContent: Recently, we heard", screen);
        // look around first; then the shoot button comes
        screen = game.Do("touch 400 240", "screen");
        Assert.Contains("label guideContent: Move your finger on the screen.", screen);
        Assert.DoesNotContain("button shoot_button", screen);
        Assert.Contains("label guideContent: Aim and shot when you are ready!", game.Do("drag 200 0", "screen"));
        Assert.Contains("state GameLastShowObject", HuntTheDeer(game));
        screen = game.Do("wait 15", "click LevelUpDialog", "screen");
        Assert.Contains("label guideContent: Hmm, seems like you have a hunter's potential.", screen);
        // the flag is saved when the player goes on
        Assert.Null(game.Saved("base_guide_"));
        screen = game.Do("click game_over_next_button_bk", "wait 3", "screen");
        Assert.Equal("1", game.Saved("base_guide_"));
        Assert.Contains("state UIMainMission", screen);
        Assert.Contains("label guideContent: It is time to test what you have learnt.", screen);

        // the next start goes on with the second part: an upgrade, back, the next hunt
        game = new GameRun(game.DataPath);
        screen = game.Do("wait 3", "screen");
        Assert.Contains("label guideContent: Welcome back to Tutorial", screen);
        Assert.DoesNotContain("state UIDailyBouns", screen);
        screen = game.Do("click main_menu_play_button_bk", "click main_mission_next_button_bk", "screen");
        Assert.Contains("label guideContent: If you upgrade your gear", screen);
        screen = game.Do("click choose_weapon_require_button_bk", "click weapon_upgrade_one_button_bk", "screen");
        Assert.Contains("label level_current: Lv 1", screen);
        Assert.Contains("label guideContent: Best of luck on your safari!", game.Do("click ui_top_menu_back_button_bk", "screen"));
        Assert.Null(game.Saved("second_guide_"));
        Assert.Contains("scene Hunt_01", game.Do("click choose_weapon_play_button_bk", "click equip_request_continue_button_bk", "wait 3", "screen"));
        Assert.Equal("1", game.Saved("second_guide_"));
    }

    [Fact]
    public void TheDailyBonusGivesTheDayCashOnceADay()
    {
        GameRun game = GameRun.On("i\tbase_guide_\t1", "i\tsecond_guide_\t1");
        string screen = game.Do("wait 3", "screen");
        Assert.Contains("state UIDailyBouns", screen);
        Assert.Contains("sprite day_bg_1: BG_todaybonus", screen);
        screen = game.Do("click claim_button_bk", "screen");
        Assert.Contains("dialog BounsDialog", screen);
        Assert.Contains("sprite reward_icon: UI_LotteryIcon_Cash", screen);
        Assert.Contains("label reward_count: 300", screen);
        screen = game.Do("click BounsDialog", "click daily_close", "screen");
        Assert.Contains("state UIMainMenu", screen);
        Assert.Contains("label UICoinsOneLabel: 300", screen);
        Assert.Equal("300", game.Saved("conis_one_"));
        Assert.Equal("0", game.Saved("BonusCount"));

        // taken already: the bonus shows the day as had, with nothing to claim
        screen = game.Do("click main_menu_daily_bouns_button_bk", "screen");
        Assert.Contains("sprite day_bg_1: BG_alreadyhave", screen);
        Assert.Contains("no claim_button_bk", game.Do("click claim_button_bk"));
        Assert.Equal("300", game.Saved("conis_one_"));
    }

    [Fact]
    public void TheLotterySpinsFreeThenForTenGoldAndSendsThePoorToTheGoldShop()
    {
        GameRun game = GameRun.Returning("i\tlottery_free_times_\t1", "i\tconis_two_\t10");
        string screen = game.Do("wait 3", "screen");
        Assert.Contains("state UILottery", screen);
        Assert.Contains("label free_turn: FREE", screen);
        screen = game.Do("click lottery_button_bk", "wait 8", "screen");
        Assert.Contains("label reward_title: Lucky guy!", screen);
        // the prize shown is the prize kept
        string[][] keys = { new[] { "Cash", "conis_one_", "0" }, new[] { "Coins", "conis_two_", "10" }, new[] { "Anesthetic", "current_drink_", "3" },
            new[] { "Coolant", "current_battery_", "2" }, new[] { "Relive", "current_summoner_", "0" }, new[] { "aim_shoot", "use_auto_shot_", "2" } };
        string[] kept = Array.Find(keys, k => Label(screen, "reward_icon") == "UI_LotteryIcon_" + k[0]);
        Assert.Equal(int.Parse(kept[2]) + int.Parse(Label(screen, "reward_count")), int.Parse(game.Saved(kept[1])));
        Assert.Equal("0", game.Saved("lottery_free_times_"));

        screen = game.Do("click BounsDialog", "screen");
        Assert.Contains("label buy_coins_label: 10", screen);
        int gold = int.Parse(Label(screen, "UICoinsTwoLabel"));
        screen = game.Do("click lottery_button_bk", "screen");
        Assert.Equal(gold - 10, int.Parse(Label(screen, "UICoinsTwoLabel")));
        // no prize reaches 10 gold again: the next spin sends the player to the gold shop
        Assert.Contains("state UIGoldMenu", game.Do("wait 8", "click BounsDialog", "click lottery_button_bk", "screen"));
    }

    [Fact]
    public void AReachedAchievementGradeIsClaimedOnce()
    {
        GameRun game = GameRun.Returning("i\tach_collector\t1");
        string screen = game.Do("wait 3", "screen");
        Assert.Contains("sprite achievement_tips: tips", screen);
        screen = game.Do("click main_menu_achievement_button_bk", "screen");
        Assert.Contains("label title: Deer Hunter", screen);
        Assert.Contains("label title: Collector\nlabel description: Own 1 weapons.\nlabel progress: 1/1\nlabel reward: 300\nbutton achievement_get_button", screen);
        screen = game.Do("click achievement_get_button", "screen");
        Assert.Contains("label UICoinsOneLabel: 300", screen);
        Assert.Contains("label description: Own 3 weapons.\nlabel progress: 1/3\nlabel reward: 800", screen);
        Assert.Equal("0", game.Saved("ach_collector_aim"));
        Assert.Contains("no achievement_get_button", game.Do("click achievement_get_button"));
        Assert.Equal("300", game.Saved("conis_one_"));
    }

    [Fact]
    public void SettingsAreSavedForTheNextStart()
    {
        GameRun game = GameRun.Returning();
        string screen = game.Do("wait 3", "click ui_top_menu_option_button_bk", "screen");
        Assert.Contains("state UISetting", screen);
        Assert.Contains("label music_label: ON", screen);
        screen = game.Do("click music_button", "click sound_button", "click pass_button", "screen");
        Assert.Contains("label music_label: OFF", screen);
        Assert.Contains("label sound_label: OFF", screen);
        Assert.Contains("label pass_label: OFF", screen);
        Assert.Contains("label upgrade_label: ON", screen);
        Assert.Contains("state UIMainMenu", game.Do("click settting_close", "screen"));
        Assert.Equal("0", game.Saved("current_music_"));

        game = new GameRun(game.DataPath);
        screen = game.Do("wait 3", "click ui_top_menu_option_button_bk", "click upgrade_button", "click music_button", "screen");
        Assert.Contains("label music_label: ON", screen);
        Assert.Contains("label sound_label: OFF", screen);
        Assert.Contains("label upgrade_label: OFF", screen);
        Assert.Contains("state UIMainMenu", game.Do("key Escape", "screen"));
    }
}
