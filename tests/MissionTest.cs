using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// From the mission select to the hunting scene: missions, loadout, equip request, the hunt's preview.
public class MissionTest
{
    [Fact]
    public void TheMissionSelectShowsTheRegionsAndGoesOnWithTheMission()
    {
        GameRun game = GameRun.Returning();
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "screen");
        Assert.Contains("state UIMainMission", screen);
        Assert.Contains("label map_name_0: Grassland", screen);
        Assert.Contains("label progress_0: 1/9", screen);
        Assert.Contains("label energy_0_0: x1", screen);
        // bounty hunting opens at level 2: its button changes nothing yet
        screen = game.Do("click main_mission_change_region_mode_two_bk", "screen");
        Assert.Contains("label mission_object_label: Kill 1 Whitetail Deer", screen);
        screen = game.Do("click mainmission_change_region_right_button", "screen");
        Assert.Contains("label mission_title_label: Savanna", screen);
        Assert.Contains("label unlock_tips_info_label: Obtain 5 medals in Grassland to unlock.", screen);
        Assert.DoesNotContain("main_mission_next_button_bk", screen);
        screen = game.Do("click mainmission_change_region_left_button", "click main_mission_next_button_bk", "screen");
        Assert.Contains("state UIChosseWeapon", screen);
        Assert.Contains("label mission_bouns_label: 500", screen);
    }

    [Fact]
    public void MedalsUnlockTheNextRegionWhoseFilesAreAskedFor()
    {
        GameRun game = GameRun.Returning("i\thave_star_count_Grassland\t5");
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "screen");
        Assert.Contains("label mission_title_label: Savanna", screen);
        Assert.Contains("label download_button_label: CANCEL", screen);
        // no asset server here: the download fails and the player gives up
        Assert.Contains("dialog YesOrNoDialog", screen);
        screen = game.Do("click yes_or_no_cancel_button", "click mainmission_change_region_left_button", "key Escape", "click main_menu_play_button_bk", "screen");
        Assert.Contains("dialog NewMissionUnlockDialog", screen);
        Assert.Contains("label mission_title_label: Mission", screen);
        screen = game.Do("click NewMissionUnlockDialog", "screen");
        Assert.DoesNotContain("dialog NewMissionUnlockDialog", screen);
        Assert.Contains("label mission_title_label: Savanna", screen);
        Assert.Equal("2", game.Saved("Grasslandregion_unlock_Tips"));
    }

    [Fact]
    public void TheLoadoutShowsTheGearAndWhatTheMissionRequires()
    {
        GameRun game = GameRun.Returning("i\tGrasslandLevelMode\t1");
        // the first loadout of a session offers a package: the player says no
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "click special_offer_cancel_button", "screen");
        Assert.Contains("label mission_object_label: Kill 2 Whitetail Deer", screen);
        // A_Level_2 asks for 120 damage of an assault rifle: the M4 has 100
        Assert.Contains("label require_label: Weapon Upgrade", screen);
        Assert.Contains("label value_1: 100", screen);
        Assert.Contains("sprite tip_1: tips", screen);
        Assert.DoesNotContain("sprite tip_2", screen);
        Assert.Contains("label name_0: Damper", game.Do("click truck_button_bk", "screen"));
        Assert.Contains("label value_0: 8s", game.Do("click NVG_button_bk", "screen"));
        Assert.Contains("state UIStoreIndexMenu", game.Do("click choose_weapon_store_button_bk", "screen"));
        Assert.Contains("label require_label: Weapon Upgrade", game.Do("click ui_top_menu_back_button_bk", "screen"));
    }

    [Fact]
    public void TheEquipRequestSellsPropsAndTheHuntStartsWithAPassSpent()
    {
        GameRun game = GameRun.Returning("i\tGrasslandLevelMode\t1", "i\tconis_one_\t400");
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "click special_offer_cancel_button",
            "click choose_weapon_play_button_bk", "screen");
        Assert.Contains("state UIEquipitemRequest", screen);
        Assert.Contains("label title_label: WARNING", screen);
        Assert.Contains("label require_name_0: Damage", screen);
        Assert.Contains("label require_value_0: 120", screen);
        screen = game.Do("click item1_buy_button", "screen");
        Assert.Contains("label item1_count: x4", screen);
        Assert.Contains("label UICoinsOneLabel: 50", screen);
        Assert.Contains("state UIMoneyMenu", game.Do("click item2_buy_button", "screen"));
        screen = game.Do("click ui_top_menu_back_button_bk", "click continue_button_bk", "wait 2", "screen");
        Assert.Contains("scene Hunt_01, state GameInPreviewObject", screen);
        Assert.Contains("label object_label: Kill 2 Whitetail Deer", screen);
        Assert.Contains("label reward_label: 600", screen);
        // the preview shows the target animal (ShowCase)
        Assert.Contains("animal Whitetail Deer at", screen);
        Assert.Contains("label UIEnerguLabel: 14/15", new GameRun(game.DataPath).Do("wait 3", "screen"));
    }

    [Fact]
    public void WithoutPassesTheHuntingPassDialogRefillsForFortyFiveGold()
    {
        GameRun game = GameRun.Returning("i\tcurrent_player_energy_\t0", "i\tconis_two_\t50");
        string screen = game.Do("wait 3", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "click special_offer_cancel_button",
            "click choose_weapon_play_button_bk", "click equip_request_continue_button_bk", "screen");
        Assert.Contains("dialog HuntingPassDialog", screen);
        Assert.Contains("label refill_price_label: 45", screen);
        screen = game.Do("click hunting_pass_close_button", "screen");
        Assert.DoesNotContain("dialog HuntingPassDialog", screen);
        Assert.Contains("state UIEquipitemRequest", screen);
        screen = game.Do("click equip_request_continue_button_bk", "click hunting_pass_refill_button", "wait 2", "screen");
        Assert.Contains("scene Hunt_01, state GameInPreviewObject", screen);
        Assert.Equal("5", game.Saved("conis_two_"));
        Assert.Equal("14", game.Saved("current_player_energy_"));
    }
}
