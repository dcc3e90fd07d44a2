using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The mission modes beyond the plain hunt: waves, the truck, random (ducks), special, challenge, thermal view.
public class HuntModesTest
{
    // A player past the tutorial, at the main menu.
    private static GameRun Returning(params string[] more)
    {
        GameRun game = GameRun.Returning(more);
        game.Do("wait 3");
        return game;
    }

    // From the main menu to the preview of the mission the mode button (or the mission select's own choice) offers.
    private static string ToThePreview(GameRun game, string modeButton)
    {
        game.Do("click main_menu_play_button_bk");
        if (modeButton != null)
        {
            game.Do("click " + modeButton);
        }
        return game.Do("click main_mission_next_button_bk", "click special_offer_cancel_button", "click choose_weapon_play_button_bk",
            "click equip_request_continue_button_bk", "click continue_button_bk", "wait 2", "screen");
    }

    private static List<int[]> Animals(string screen, string name)
    {
        List<int[]> list = new List<int[]>();
        foreach (Match m in Regex.Matches(screen, "animal " + name + " at (\\d+) (\\d+)"))
        {
            list.Add(new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) });
        }
        return list;
    }

    // The animal on the screen nearest to where one was a moment ago (the same one, followed).
    private static int[] Nearest(List<int[]> animals, int[] was)
    {
        int[] best = animals[0];
        foreach (int[] a in animals)
        {
            if (Math.Abs(a[0] - was[0]) + Math.Abs(a[1] - was[1]) < Math.Abs(best[0] - was[0]) + Math.Abs(best[1] - was[1]))
            {
                best = a;
            }
        }
        return best;
    }

    // Waits until a living animal so named is in view, then lets the auto-aim shoot it.
    private static string AutoShoot(GameRun game, string name)
    {
        for (int i = 0; i < 40 && Animals(game.Screen(), name).Count == 0; i++)
        {
            game.Do("wait 0.5");
        }
        return game.Do("click auto_aim_button", "wait 5", "screen");
    }

    [Fact]
    public void WavesOfDeerRunInFromTheSidesAndThreeKillsWinTheHunt()
    {
        GameRun game = Returning("i\tGrasslandLevelMode\t2", "i\tuse_auto_shot_\t3");
        Assert.Contains("label object_label: Kill 3 Whitetail Deer", ToThePreview(game, null));
        // the field is empty at the start: the deer come in from beyond the view and run across it
        string screen = game.Do("touch 400 240", "screen");
        Assert.Contains("label goal_label: Kill 3 Whitetail Deer (0/3)", screen);
        Assert.Empty(Animals(screen, "Whitetail Deer"));
        for (int i = 0; i < 20 && Animals(screen, "Whitetail Deer").Count == 0; i++)
        {
            screen = game.Do("wait 0.5", "screen");
        }
        int[] start = Animals(screen, "Whitetail Deer")[0];
        Assert.True(start[0] < 50 || start[0] > 750);
        int[] deer = start;
        for (int i = 0; i < 4; i++)
        {
            deer = Nearest(Animals(game.Do("wait 0.5", "screen"), "Whitetail Deer"), deer);
        }
        Assert.True(Math.Abs(deer[0] - 400) < Math.Abs(start[0] - 400) - 15);
        // more follow: several in view at once
        for (int i = 0; i < 20 && Animals(screen, "Whitetail Deer").Count < 2; i++)
        {
            screen = game.Do("wait 0.5", "screen");
        }
        Assert.True(Animals(screen, "Whitetail Deer").Count >= 2);
        Assert.Contains("(1/3)", AutoShoot(game, "Whitetail Deer"));
        Assert.Contains("(2/3)", AutoShoot(game, "Whitetail Deer"));
        AutoShoot(game, "Whitetail Deer");
        screen = game.Do("wait 15", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label name_label: TASK COMPLETE", screen);
        Assert.Contains("label reward_label: 700", screen);
    }

    [Fact]
    public void TheTruckDrivesAlongThePathAndTheNextDriveEndsWithItsTime()
    {
        GameRun game = Returning("i\tGrasslandLevelMode\t7", "i\tselect_boundy_tips\t1");
        Assert.Contains("label object_label: Kill 2 Whitetail Deer", ToThePreview(game, null));
        // on the truck the hunter can't walk: the deer standing ahead pass by as it drives
        string screen = game.Do("touch 400 240", "screen");
        Assert.DoesNotContain("button walk_left_button", screen);
        Assert.DoesNotContain("button walk_right_button", screen);
        for (int i = 0; i < 20 && Animals(screen, "Whitetail Deer").Count == 0; i++)
        {
            screen = game.Do("wait 0.5", "screen");
        }
        int[] start = Animals(screen, "Whitetail Deer")[0];
        int[] deer = start;
        for (int i = 0; i < 30; i++)
        {
            deer = Nearest(Animals(game.Do("wait 1", "screen"), "Whitetail Deer"), deer);
        }
        Assert.True(start[0] - deer[0] > 60);
        Assert.Contains("(1/2)", AutoShoot(game, "Whitetail Deer"));
        AutoShoot(game, "Whitetail Deer");
        screen = game.Do("wait 15", "screen");
        Assert.Contains("label name_label: TASK COMPLETE", screen);
        Assert.Contains("label reward_label: 1100", screen);
        // the next drive: its deer wait on the truck's flanks; missed, the drive's end is the hunt's
        game.Do("click LevelUpDialog", "click game_over_next_button_bk", "wait 3");
        screen = ToThePreview(game, null);
        Assert.Contains("label object_label: Kill 3 Whitetail Deer", screen);
        screen = game.Do("touch 400 240", "wait 3", "drag 300 0", "screen");
        Assert.NotEmpty(Animals(screen, "Whitetail Deer"));
        Assert.DoesNotContain("button walk_right_button", screen);
        screen = game.Do("wait 60", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label name_label: MISSION FAILED", screen);
    }

    [Fact]
    public void AWonRandomHuntIsFollowedByDucksFlyingHighUntilOneIsShotDown()
    {
        GameRun game = Returning("i\tplayer_level_\t2", "i\tplayer_level_value_\t100", "i\tuse_auto_shot_\t5");
        // bounty hunting: a random mission of the region, another once it is won
        Assert.Contains("label object_label: Kill 2 Whitetail Deer", ToThePreview(game, "main_mission_change_region_mode_two_bk"));
        game.Do("touch 400 240");
        AutoShoot(game, "Whitetail Deer");
        AutoShoot(game, "Whitetail Deer");
        Assert.Contains("label name_label: TASK COMPLETE", game.Do("wait 15", "screen"));
        game.Do("click game_over_next_button_bk", "wait 3");
        string screen = ToThePreview(game, "main_mission_change_region_mode_two_bk");
        Assert.Contains("label object_label: Kill 5 Mallard Ducks", screen);
        // the ducks rise from the fields beyond the view and circle the hunter, high above the ground
        screen = game.Do("touch 400 240", "screen");
        for (int i = 0; i < 80 && !Animals(screen, "Mallard Duck").Exists(delegate(int[] duck) { return duck[1] > 260; }); i++)
        {
            screen = game.Do("wait 0.5", "screen");
        }
        Assert.True(Animals(screen, "Mallard Duck").Exists(delegate(int[] duck) { return duck[1] > 260; }));
        // the auto-aim's burst may miss a small bird: again until one is shot down
        for (int i = 0; i < 3 && !screen.Contains("(1/5)"); i++)
        {
            screen = AutoShoot(game, "Mallard Duck");
        }
        Assert.Contains("label goal_label: Kill 5 Mallard Ducks (1/5)", screen);
        screen = game.Do("wait 60", "screen");
        Assert.Contains("state UIUseSummoner", screen);
    }

    [Fact]
    public void OnAPhoneWithTheLeastMemoryTheDuckHuntAsksForFewerDucks()
    {
        // the machine's memory decides the performance level: under 768 MB it is the lowest
        AppContext.SetData("GCHeapHardLimit", (ulong)700 * 1024 * 1024);
        GC.RefreshMemoryLimit();
        try
        {
            GameRun game = Returning("i\tplayer_level_\t2", "i\tplayer_level_value_\t100", "i\tuse_auto_shot_\t5");
            ToThePreview(game, "main_mission_change_region_mode_two_bk");
            game.Do("touch 400 240");
            AutoShoot(game, "Whitetail Deer");
            AutoShoot(game, "Whitetail Deer");
            game.Do("wait 15", "click game_over_next_button_bk", "wait 3");
            Assert.Contains("label object_label: Kill 4 Mallard Ducks", ToThePreview(game, "main_mission_change_region_mode_two_bk"));
        }
        finally
        {
            AppContext.SetData("GCHeapHardLimit", (ulong)0);
            GC.RefreshMemoryLimit();
        }
    }

    [Fact]
    public void ASpecialHuntSendsWavesOfBoarsOneOfWhichChargesTheHunter()
    {
        GameRun game = Returning("i\tplayer_level_\t3", "i\tplayer_level_value_\t250");
        Assert.Contains("label object_label: Kill 3 Wild Boars", ToThePreview(game, "main_mission_change_region_mode_third_bk"));
        string screen = game.Do("touch 400 240", "screen");
        for (int i = 0; i < 240 && !screen.Contains("state GamInAttackObject"); i++)
        {
            screen = game.Do("wait 0.25", "screen");
        }
        Assert.Contains("state GamInAttackObject", screen);
    }

    [Fact]
    public void AChallengeHeartShotPaysItsMedalsAndOpensTheNextChallenge()
    {
        GameRun game = Returning("i\tplayer_level_\t3", "i\tplayer_level_value_\t250");
        string screen = ToThePreview(game, "main_mission_change_region_mode_four_bk");
        Assert.Contains("label object_label: Kill 1 Elk with a [65ea37]Heart[-] shot", screen);
        game.Do("touch 400 240");
        AutoShoot(game, "Elk");
        screen = game.Do("wait 15", "screen");
        Assert.Contains("label name_label: TASK COMPLETE", screen);
        Assert.Contains("label name_label: HEART DAMAGE", screen);
        Assert.Contains("label medal_label: 2", screen);
        // a challenge costs two passes
        Assert.Contains("label UIEnerguLabel: 13/15", screen);
        screen = game.Do("click game_over_next_button_bk", "wait 3", "click main_mission_change_region_mode_four_bk", "screen");
        Assert.Contains("label mission_object_label: Kill 2 Elk", screen);
        Assert.Contains("label medals_0: 2", screen);
    }

    [Fact]
    public void ALostOrganShotMissionShowsTheOrganToAimForThenTheResults()
    {
        GameRun game = Returning("i\tGrasslandLevelMode\t6", "i\tthermal_guide_\t1");
        ToThePreview(game, null);
        string screen = game.Do("touch 400 240", "wait 125", "screen");
        Assert.Contains("dialog UIOrganTipsDialog", screen);
        Assert.Contains("sprite organ_lung", screen);
        Assert.DoesNotContain("sprite organ_heart", screen);
        screen = game.Do("click organ_tips_ok_button", "wait 5", "screen");
        Assert.Contains("state GameOver", screen);
        Assert.Contains("label name_label: MISSION FAILED", screen);
    }

    [Fact]
    public void TheThermalViewOverheatsAndCoolantKeepsItOnForTheLungShot()
    {
        GameRun game = Returning("i\tGrasslandLevelMode\t6", "i\tthermal_guide_\t1");
        Assert.Contains("label object_label: Kill 1 Whitetail Deer with a [65ea37]Lung[-] shot", ToThePreview(game, null));
        string screen = game.Do("touch 400 240", "click thermal_button", "screen");
        Assert.Contains("view thermal", screen);
        screen = game.Do("wait 16", "screen");
        Assert.DoesNotContain("view thermal", screen);
        Assert.Contains("sprite thermal_overheated: UI_thermal_overheated", screen);
        screen = game.Do("click coolant_button", "click thermal_button", "wait 20", "screen");
        Assert.Contains("view thermal", screen);
        Assert.Contains("label coolant_label: 1", screen);
        AutoShoot(game, "Whitetail Deer");
        screen = game.Do("wait 15", "screen");
        Assert.Contains("label name_label: TASK COMPLETE", screen);
        Assert.Contains("label name_label: LUNG DAMAGE", screen);
    }
}
