using System;
using System.IO;
using Xunit;

// Video-ad rewards, saved progress across starts, music and sounds.
public class VideoSaveAudioTest
{
    // What the Android side sends (UnitySendMessage) when a video has been watched to the end.
    private static void VideoWatched(GameRun game)
    {
        object callback = game.Call("UnityEngine.GameObject", "Find", "AdVedioCallBack");
        callback.GetType().GetMethod("SendMessage", new[] { typeof(string), typeof(object) }).Invoke(callback, new object[] { "handleResult", "1" });
    }

    private static int SavedInt(GameRun game, string key)
    {
        return (int)game.Type("UnityEngine.PlayerPrefs").GetMethod("GetInt", new[] { typeof(string), typeof(int) }).Invoke(null, new object[] { key, -1 });
    }

    // The log (standard error) written while the action runs.
    private static string Logged(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    [Fact]
    public void AVideoWatchedOnTheCashStoreGivesTwentyFiveCashOnce()
    {
        GameRun game = new GameRun();
        string screen = game.Do("wait 2", "click ui_top_menu_money_button_bk", "click video_ads_button", "screen");
        Assert.DoesNotContain("dialog", screen);
        VideoWatched(game);
        screen = game.Do("wait 1", "screen");
        Assert.Contains("dialog UIVideoRewardDialog", screen);
        Assert.Contains("label video_reward_num: x25", screen);
        game.Do("click video_reward_ok_button");
        VideoWatched(game);
        screen = game.Do("wait 1", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.Contains("label UICoinsOneLabel: 25", screen);
    }

    [Fact]
    public void TheVideoThatEndsIsTheLastOneStartedAndRewardsOnlyItsOwnControl()
    {
        GameRun game = new GameRun();
        game.Do("wait 2", "click ui_top_menu_money_button_bk", "click video_ads_button", "click ui_top_menu_gold_button_bk", "click video_ads_button");
        VideoWatched(game);
        string screen = game.Do("wait 1", "screen");
        Assert.Contains("label video_reward_num: x1", screen);
        screen = game.Do("click video_reward_ok_button", "screen");
        Assert.Contains("label UICoinsOneLabel: 0", screen);
        Assert.Contains("label UICoinsTwoLabel: 1", screen);
    }

    [Fact]
    public void ALostHuntsVideoContinuesItOnceAndTheResultsIconsVideoGivesOneGold()
    {
        GameRun game = GameRun.Returning("i\tGrasslandLevelMode\t1");
        // the second mission: the auto-aim gets one of two deer, then the time runs out
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "click special_offer_cancel_button",
            "click choose_weapon_play_button_bk", "click continue_button_bk", "wait 2", "touch 400 240", "wait 1", "click auto_aim_button", "wait 130", "screen");
        Assert.Contains("state UIUseSummoner", screen);
        Assert.Contains("state UIUseSummoner", game.Do("click Ads", "screen"));
        VideoWatched(game);
        screen = game.Do("wait 2", "touch 400 240", "screen");
        Assert.Contains("label goal_label: Kill 2 Whitetail Deer (1/2)", screen);
        // one video a mission: the next offer has none; the results show the ad SDK's video icon
        screen = game.Do("wait 130", "screen");
        Assert.Contains("state UIUseSummoner", screen);
        Assert.DoesNotContain("button Ads", screen);
        // (a second failure brings a tip to upgrade: declined)
        screen = game.Do("click ButtonOne", "wait 5", "click yes_or_no_cancel_button", "screen");
        Assert.Contains("sdk video icon: touch 750 430", screen);
        Assert.DoesNotContain("dialog", game.Do("touch 750 430", "screen"));
        VideoWatched(game);
        screen = game.Do("wait 1", "screen");
        Assert.Contains("label video_reward_num: x1", screen);
        Assert.Contains("label UICoinsTwoLabel: 1", game.Do("click video_reward_ok_button", "screen"));
    }

    [Fact]
    public void AVideoOnThePartImportBringsThePartNow()
    {
        GameRun game = GameRun.Returning("i\tconis_one_\t600");
        game.Do("wait 3", "click main_menu_store_button_bk", "click assaultRifle_button_bk", "click weapon_store_upgrade_button_bk");
        string screen = game.Do("click WeaponUpgradeItem15", "click weapon_upgrade_one_button_bk", "click import_video_button", "screen");
        Assert.Contains("dialog ImportTips", screen);
        VideoWatched(game);
        screen = game.Do("wait 1", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.DoesNotContain("button weapon_upgrade_speedup_button_bk", screen);
        Assert.Contains("label value5: [000000]1.67s[-]", screen);
    }

    [Fact]
    public void ASecondStartShowsWhatTheFirstSavedWithEnergyRefilledByTheSavedTime()
    {
        GameRun first = new GameRun();
        first.Do("wait 2", "click main_menu_daily_bouns_button_bk", "click claim_button_bk", "wait 2", "click BounsDialog", "click daily_close");
        first.Do("click main_menu_play_button_bk", "wait 2", "leave");
        // energy 14 of 15 and four reminders (the refill, days 1, 3 and 7) booked with the phone
        Assert.Equal(14, SavedInt(first, "current_player_energy_"));
        Assert.Equal(4, SavedInt(first, "RegisterLocalId_"));
        // the energy was spent an hour ago: one point comes back every 5 minutes
        first.Call("UnityEngine.PlayerPrefs", "SetString", "current_addenergy_time_", DateTime.UtcNow.AddHours(-1).ToString());

        GameRun second = new GameRun(first.DataPath);
        string screen = second.Do("wait 2", "screen");
        Assert.Contains("label UICoinsOneLabel: 300", screen);
        Assert.Contains("label UIEnerguLabel: 15/15", screen);
        Assert.DoesNotContain("UIEnergyTimeLabel", screen);
        Assert.DoesNotContain("daily_bouns_tips", screen);
        Assert.Equal(0, SavedInt(second, "RegisterLocalId_"));
    }

    [Fact]
    public void MenuMusicAndSoundsPlayByNameAndNoneOnceMuted()
    {
        GameRun game = null;
        string log = Logged(delegate
        {
            game = new GameRun();
            game.Do("wait 2", "click main_menu_daily_bouns_button_bk", "click claim_button_bk", "wait 2", "click BounsDialog", "click daily_close");
        });
        Assert.Contains("[audio] play animalMenu", log);
        Assert.Contains("[audio] play GetItem", log);
        log = Logged(delegate
        {
            game.Do("click ui_top_menu_option_button_bk", "click music_button", "click sound_button", "click settting_close");
            game.Do("click main_menu_lottery_button_bk", "click lottery_button_bk", "wait 8");
        });
        Assert.Contains("[audio] stop animalMenu", log);
        Assert.DoesNotContain("[audio] play", log);
        Assert.Contains("dialog BounsDialog", game.Screen());
    }
}
