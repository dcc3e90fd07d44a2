using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The hunt: aim, shoot, animals, results, pause, continue.
public class HuntTest
{
    // A player past the tutorial (PlayerPrefs lines, more saves after), at the preview of the hunt the mission select offers.
    private static GameRun AtThePreview(params string[] more)
    {
        GameRun game = GameRun.Returning(more);
        // the equip request's button is "continue" when the gear meets the mission, "proceed anyway" when not
        game.Do("wait 3", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "click special_offer_cancel_button",
            "click choose_weapon_play_button_bk", "click equip_request_continue_button_bk", "click continue_button_bk", "wait 2");
        return game;
    }

    // Drags the view until the first living animal so named is within the pixels of the reticle (the screen's middle);
    // with no gain it only looks.
    private static bool Aim(GameRun game, string animal, int within, float gain)
    {
        for (int i = 0; i < 12; i++)
        {
            Match at = Regex.Match(game.Screen(), "animal " + animal + " at (\\d+) (\\d+)");
            if (!at.Success)
            {
                return false;
            }
            int dx = int.Parse(at.Groups[1].Value) - 400;
            int dy = int.Parse(at.Groups[2].Value) - 240;
            if (Math.Abs(dx) <= within && Math.Abs(dy) <= within)
            {
                return true;
            }
            if (gain == 0f)
            {
                return false;
            }
            game.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1}", dx * gain, dy * gain));
        }
        return false;
    }

    // Aims at a deer, then looks through the scope, which sways: shoots if the deer is still under the reticle,
    // else looks up from the scope and aims again; until one falls.
    private static string ShootADeer(GameRun game)
    {
        string goal = Regex.Match(game.Screen(), "label goal_label: .*").Value;
        game.Do("touch 400 240");
        for (int i = 0; i < 60; i++)
        {
            if (!Aim(game, "Whitetail Deer", 1, 1f))
            {
                continue;
            }
            game.Do("click scope_button");
            if (Aim(game, "Whitetail Deer", 2, 0f))
            {
                string screen = game.Do("press shoot_button", "release shoot_button", "screen");
                if (!screen.Contains(goal))
                {
                    return screen;
                }
            }
            game.Do("click scope_button");
        }
        return game.Screen();
    }

    private static float TimeLeft(string screen)
    {
        Match time = Regex.Match(screen, "label time_label: (\\d+):(\\d+\\.\\d+)");
        return int.Parse(time.Groups[1].Value) * 60 + float.Parse(time.Groups[2].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void AimingThroughTheScopeKillsTheTargetAndTheResultsPayAndLeadToTheNextMission()
    {
        GameRun game = AtThePreview();
        string screen = game.Screen();
        Assert.Contains("scene Hunt_01, state GameInPreviewObject", screen);
        Assert.Contains("label reward_label: 500", screen);
        screen = game.Do("touch 400 240", "screen");
        Assert.Contains("state GameInObject", screen);
        Assert.Contains("label goal_label: Kill 1 Whitetail Deer (0/1)", screen);
        Assert.Contains("label bullet_label: 20/20", screen);
        Assert.Contains("animal Whitetail Deer at", screen);
        // the last goal's kill follows the bullet to the animal, then the results count up
        Assert.Contains("state GameLastShowObject", ShootADeer(game));
        screen = game.Do("wait 15", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label name_label: TASK COMPLETE", screen);
        Assert.Contains("label reward_label: 500", screen);
        Assert.Contains("label name_label: 1QUALITY DAMAGE", screen);
        Assert.Contains("label reward_label: 25", screen);
        // organs the bullet went through (brain, heart, lung) pay more
        string total = Regex.Match(screen, "label total_label: (\\d+)").Groups[1].Value;
        Assert.True(int.Parse(total) >= 525);
        Assert.Contains("label info_label: You  Upgrade to Level 2 !", screen);
        Assert.Contains("label UICoinsTwoLabel: 10", game.Do("click LevelUpDialog", "screen"));
        screen = game.Do("click game_over_next_button_bk", "wait 3", "screen");
        Assert.Contains("scene Main, state UIMainMission", screen);
        Assert.Contains("label mission_object_label: Kill 2 Whitetail Deer", screen);
        Assert.Contains("label UICoinsOneLabel: " + total + "\n", new GameRun(game.DataPath).Do("wait 3", "screen"));
    }

    [Fact]
    public void ALostHuntOffersToContinueWithASummonerThenGivesTheResults()
    {
        GameRun game = AtThePreview("i\tGrasslandLevelMode\t1", "i\tcurrent_summoner_\t1");
        // the auto-aim gets one of two deer, then the time runs out: the summoner brings the hunt back with the kill kept
        Assert.Contains("label goal_label: Kill 2 Whitetail Deer (1/2)", game.Do("touch 400 240", "wait 1", "click auto_aim_button", "wait 8", "screen"));
        string screen = game.Do("wait 120", "screen");
        Assert.Contains("state UIUseSummoner", screen);
        Assert.Contains("label summoner_left_label: x 1 left.", screen);
        screen = game.Do("click ButtonTwo_use", "wait 2", "touch 400 240", "screen");
        Assert.Contains("label goal_label: Kill 2 Whitetail Deer (1/2)", screen);
        Assert.Equal("0", game.Saved("current_summoner_"));
        screen = game.Do("wait 120", "screen");
        Assert.Contains("label price_label: 18", screen);
        Assert.Contains("button ButtonTwo_buy_use", screen);
        // giving up shows the results: a fifth of the bounty for the deer shot
        screen = game.Do("click ButtonOne", "wait 5", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label name_label: MISSION FAILED", screen);
        Assert.Contains("label reward_label: 120", screen);
        screen = game.Do("click game_over_retry_button_bk", "wait 3", "screen");
        Assert.Contains("scene Hunt_01, state GameInPreviewObject", screen);
        Assert.Equal("13", game.Saved("current_player_energy_"));
    }

    [Fact]
    public void TheHunterWalksAndReloadsAndAPauseStopsTheClockWithResumeRetryAndExit()
    {
        GameRun game = AtThePreview();
        // walked to the end of the path, the hunter can only go back
        string screen = game.Do("touch 400 240", "press walk_right_button", "wait 10", "screen");
        Assert.DoesNotContain("button walk_right_button", screen);
        Assert.Contains("button walk_left_button", screen);
        // a burst into the sky, then a full magazine again
        Assert.DoesNotContain("label bullet_label: 20/20", game.Do("drag 0 60", "press shoot_button", "release shoot_button", "wait 1", "screen"));
        screen = game.Do("click reload_button", "wait 3", "screen");
        Assert.Contains("label bullet_label: 20/20", screen);
        float time = TimeLeft(screen);
        screen = game.Do("click pause_button", "screen");
        Assert.Contains("state UIPause", screen);
        Assert.Contains("label mission_label: Kill 1 Whitetail Deer (0/1)", screen);
        Assert.Contains("label energy_label: -1", screen);
        // ten seconds paused, one played after the resume
        screen = game.Do("wait 10", "click ResumeButton_bk", "screen");
        Assert.Contains("state GameInObject", screen);
        Assert.InRange(time - TimeLeft(screen), 0.9f, 1.1f);
        screen = game.Do("key Escape", "click RetryButton_bk", "wait 2", "screen");
        Assert.Contains("scene Hunt_01, state GameInPreviewObject", screen);
        screen = game.Do("touch 400 240", "click pause_button", "click ExitButton_bk", "wait 3", "screen");
        Assert.Contains("scene Main, state UIMainMission", screen);
        Assert.Contains("label UIEnerguLabel: 13/15", screen);
    }

    [Fact]
    public void ItemsAreUsedInTheHuntAndBoughtThereWhenNoneAreLeft()
    {
        GameRun game = AtThePreview("i\tuse_auto_shot_\t0", "i\tconis_two_\t20");
        string screen = game.Do("touch 400 240", "click coolant_button", "screen");
        Assert.Contains("label coolant_label: 1", screen);
        screen = game.Do("click auto_aim_button", "screen");
        Assert.Contains("state UIGameInBuy", screen);
        Assert.Contains("label title_label: Aim&Shoot", screen);
        Assert.Contains("label price_label: 18", screen);
        Assert.Contains("state GameInObject", game.Do("click ButtonOne", "screen"));
        // bought for gold, the auto-aim turns to a deer and shoots it
        screen = game.Do("click auto_aim_button", "click ButtonTwo_buy_use", "wait 10", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label UICoinsTwoLabel: 2", screen);
        Assert.Equal("0", game.Saved("use_auto_shot_"));
    }

    [Fact]
    public void AChargingBoarIsFoughtOffByPressingTheButtonsAndWinsWhenTheyAreMissed()
    {
        GameRun game = AtThePreview("i\tGrasslandLevelMode\t4");
        // a shot startles the boars, which charge the player one after another
        string screen = game.Do("touch 400 240", "drag 0 60", "press shoot_button", "release shoot_button", "screen");
        for (int i = 0; i < 120 && !screen.Contains("state GamInAttackObject"); i++)
        {
            // boars that calm down without charging are startled again
            if (i % 20 == 19)
            {
                game.Do("press shoot_button", "release shoot_button");
            }
            screen = game.Do("wait 0.25", "screen");
        }
        Assert.Contains("state GamInAttackObject", screen);
        // each button comes up in turn: pressed in time, the knife wins (only the first boar's: the second may charge at once)
        string one = "label goal_label: Kill 2 Wild Boars (1/2)";
        for (int i = 0; i < 40 && !screen.Contains(one); i++)
        {
            screen = game.Do("wait 0.25", "screen");
            for (int b = 1; b <= 4 && screen.Contains("state GamInAttackObject") && !screen.Contains(one); b++)
            {
                if (screen.Contains("sprite attack_" + b + ": UI_attack_button"))
                {
                    screen = game.Do("click attack_button_" + b, "screen");
                }
            }
        }
        Assert.Contains(one, screen);
        // the next one's buttons are left alone: it gets its teeth in and the hunt is lost, with the offer to continue
        for (int i = 0; i < 30 && !screen.Contains("state UIUseSummoner"); i++)
        {
            if (i % 5 == 4 && screen.Contains("state GameInObject"))
            {
                game.Do("drag 0 60", "press shoot_button", "release shoot_button");
            }
            screen = game.Do("wait 2", "screen");
        }
        Assert.Contains("state UIUseSummoner", screen);
    }
}
