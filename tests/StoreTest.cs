using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The weapon store, the test range, weapon upgrades and part imports, the cash and gold stores, the special offers.
public class StoreTest
{
    // A player back after the tutorial, today's bonus and free spin taken, with this cash and gold saved.
    private static GameRun Returning(int cash, int gold)
    {
        return GameRun.Returning("i\tconis_one_\t" + cash, "i\tconis_two_\t" + gold);
    }

    // What the Android side sends when the billing dialog has been paid (or not).
    private static void PayAnswer(GameRun game, string result)
    {
        object callback = game.Type("AdPayCallback").GetProperty("Instance").GetValue(null);
        callback.GetType().GetMethod("handleResult").Invoke(callback, new object[] { result });
    }

    [Fact]
    public void TheStoreSellsForCashAndGoldEquipsAndSendsThePoorToTheCashStore()
    {
        GameRun game = Returning(2000, 20);
        string screen = game.Do("wait 3", "click main_menu_store_button_bk", "click rifle_button_bk", "screen");
        Assert.Contains("state UIStore", screen);
        Assert.Contains("label weapon_name: Hunting Rifle", screen);
        Assert.Contains("label cash_price: 1500", screen);
        screen = game.Do("click weapon_store_buy_one_button_bk", "screen");
        Assert.Contains("dialog ShowBuyNewWeapon", screen);
        Assert.Contains("label UICoinsOneLabel: 500", screen);
        screen = game.Do("click ShowBuyNewWeapon", "click weapon_store_equip_button_bk", "screen");
        Assert.Contains("label equip_label: Equipped", screen);
        Assert.Contains("label weapon_state: Equiped", screen);
        Assert.Equal("1", game.Saved("Rifle_1_A"));
        Assert.Equal("Rifle_1_A", game.Saved("current_use_weapon_"));
        Assert.Equal("500", game.Saved("conis_one_"));
        // owned: nothing more to buy
        Assert.Contains("no weapon_store_buy_one_button_bk", game.Do("click weapon_store_buy_one_button_bk"));

        // the second goggles of the list: 3000 cash is more than there is, 30 gold less 40 % is 18
        screen = game.Do("click ui_top_menu_back_button_bk", "click tvg_button_bk", "click WeaponStoreItem1", "screen");
        Assert.Contains("label weapon_name: Advanced Thermal Goggles", screen);
        Assert.Contains("label gold_price: 18", screen);
        screen = game.Do("click weapon_store_buy_one_button_bk", "screen");
        Assert.Contains("state UIMoneyMenu", screen);
        Assert.Contains("label UICoinsOneLabel: 500", screen);
        screen = game.Do("click ui_top_menu_back_button_bk", "click weapon_store_buy_two_button_bk", "click ShowBuyNewWeapon", "click weapon_store_equip_button_bk", "screen");
        Assert.Contains("label equip_label: Equipped", screen);
        Assert.Contains("label UICoinsTwoLabel: 2", screen);
        Assert.Equal("TVG_2", game.Saved("current_use_vision"));
        Assert.Equal("2", game.Saved("conis_two_"));
    }

    [Fact]
    public void TheTestRangeShootsReloadsScopesWalksAndGoesBack()
    {
        GameRun game = Returning(0, 0);
        string screen = game.Do("wait 3", "click main_menu_store_button_bk", "click assaultRifle_button_bk", "click weapon_store_shoot_button_bk", "wait 2", "screen");
        Assert.Contains("state UIShootObject", screen);
        Assert.DoesNotContain("ui_top_menu_back_button_bk", screen);
        Assert.Contains("label bullet_label: 20/20", screen);
        Assert.Contains("label bullet_label: 19/20", game.Do("press shoot_button", "release shoot_button", "screen"));
        Assert.Contains("label bullet_label: 20/20", game.Do("click reload_button", "wait 2", "screen"));
        // a full magazine takes no reload
        Assert.Contains("label bullet_label: 20/20", game.Do("click reload_button", "screen"));
        // the thermal goggles go on and off again
        Assert.Contains("view thermal", game.Do("click thermal_button", "wait 2", "screen"));
        Assert.DoesNotContain("view thermal", game.Do("click thermal_button", "wait 2", "screen"));
        // through the sight there is no walking
        Assert.DoesNotContain("walk_left_button", game.Do("click scope_button", "screen"));
        // held, the right button walks the camera to the path's end, where it goes
        screen = game.Do("click scope_button", "press walk_right_button", "wait 1", "screen");
        Assert.Contains("button walk_left_button", screen);
        Assert.DoesNotContain("walk_right_button", screen);
        screen = game.Do("click back_button", "screen");
        Assert.Contains("state UIStore", screen);
        Assert.Contains("label weapon_name: M4 Carbine", screen);
    }

    [Fact]
    public void UpgradesBuyPartLevelsAndAnImportedPartArrivesLater()
    {
        GameRun game = Returning(1000, 10);
        string screen = game.Do("wait 3", "click main_menu_store_button_bk", "click assaultRifle_button_bk", "click weapon_store_upgrade_button_bk", "screen");
        Assert.Contains("state UIWeaponUpgrade", screen);
        Assert.Contains("label part_name: Damage", screen);
        Assert.Contains("label price: 400", screen);
        screen = game.Do("click weapon_upgrade_one_button_bk", "screen");
        Assert.Contains("label value1: [000000]120[-]", screen);
        Assert.Contains("label level_current: Lv 1", screen);
        Assert.Contains("label UICoinsOneLabel: 600", screen);
        // the match barrel is for 8 gold
        screen = game.Do("click WeaponUpgradeItem16", "click weapon_upgrade_one_button_bk", "screen");
        Assert.Contains("label value6: [000000]10 %[-]", screen);
        Assert.Contains("label UICoinsTwoLabel: 2", screen);
        // the next damage level is 800: the cash store
        Assert.Contains("state UIMoneyMenu", game.Do("click WeaponUpgradeItem11", "click weapon_upgrade_one_button_bk", "screen"));

        // the quick loader is paid, then imported in 5 minutes
        screen = game.Do("click ui_top_menu_back_button_bk", "click WeaponUpgradeItem15", "click weapon_upgrade_one_button_bk", "screen");
        Assert.Contains("dialog ImportTips", screen);
        Assert.Contains("label import_title: Quick Loader", screen);
        Assert.Contains("label import_arrive_time: ARRIVES IN 00:04:5", screen);
        screen = game.Do("click import_wait_button", "screen");
        Assert.Contains("button weapon_upgrade_speedup_button_bk", screen);
        Assert.Contains("label UICoinsOneLabel: 0", screen);
        Assert.Equal("1", game.Saved("current_weapon_upgrade_wait_count_"));
        Assert.Equal((1 + (1 << 1) + (1 << 21)).ToString(), game.Saved("AR_1_A"));

        // started again once the time is up (the saved arrival moved back to a minute ago)
        string saves = Path.Combine(game.DataPath, "PlayerPrefs.txt");
        File.WriteAllText(saves, Regex.Replace(File.ReadAllText(saves), "(Quick Loader#4#)[^#]*", "${1}" + DateTime.UtcNow.AddMinutes(-1)));
        GameRun later = new GameRun(game.DataPath);
        screen = later.Do("wait 3", "screen");
        Assert.Contains("dialog ImportArrives", screen);
        Assert.Contains("label arrived_part: Quick Loader", screen);
        screen = later.Do("click import_arrives_ok_button", "screen");
        Assert.Contains("state UIWeaponUpgrade", screen);
        Assert.Contains("label value5: [000000]1.67s[-]", screen);
        Assert.Equal("0", later.Saved("current_weapon_upgrade_wait_count_"));
        Assert.Equal((1 + (1 << 1) + (1 << 17) + (1 << 21)).ToString(), later.Saved("AR_1_A"));
        // from the armory the upgrades switch again between weapon, goggles and vehicle
        screen = later.Do("click ui_top_menu_back_button_bk", "click main_menu_play_button_bk", "click main_mission_next_button_bk",
            "click special_offer_cancel_button", "click choose_weapon_upgrade_button_bk", "screen");
        Assert.Contains("label type_one_label: Goggles Upgrade", screen);
    }

    [Fact]
    public void BillingGrantsOnlyWhatAPaidAnswerBringsAndOnlyOnce()
    {
        GameRun game = Returning(0, 0);
        string screen = game.Do("wait 3", "click ui_top_menu_money_button_bk", "click money_button_item1", "screen");
        Assert.Contains("state UIMoneyMenu", screen);
        Assert.Contains("label money_num1: 1,200", screen);
        Assert.Contains("label UICoinsOneLabel: 0", screen);
        screen = game.Do("click ui_top_menu_gold_button_bk", "click gold_button_item2", "screen");
        Assert.Contains("label gold_num2: 130", screen);
        Assert.Contains("label UICoinsTwoLabel: 0", screen);
        // a refused payment brings nothing; the paid one brings the pack last asked for
        PayAnswer(game, "0,7,diamond_499");
        Assert.Contains("label UICoinsTwoLabel: 0", game.Do("wait 1", "screen"));
        PayAnswer(game, "1,7,diamond_499");
        screen = game.Do("wait 1", "screen");
        Assert.Contains("label UICoinsTwoLabel: 130", screen);
        Assert.Contains("label UICoinsOneLabel: 0", screen);
        Assert.Equal("130", game.Saved("conis_two_"));
        // the same answer again: nothing is waiting for it
        PayAnswer(game, "1,7,diamond_499");
        Assert.Contains("label UICoinsTwoLabel: 130", game.Do("wait 1", "screen"));
    }

    [Fact]
    public void SpecialOffersSellPacksAndTheWeeksDiscountedWeapon()
    {
        GameRun game = Returning(0, 40);
        string screen = game.Do("wait 3", "click ui_top_menu_special_offer_button_bk", "screen");
        Assert.Contains("state UISpecialMenu", screen);
        Assert.Contains("label package_title: Newbie Pack", screen);
        Assert.Contains("label gold_cost: 30", screen);
        // the hunter pack is for gold
        screen = game.Do("click SpecialItem2", "screen");
        Assert.Contains("dialog BuyItemObject", screen);
        Assert.Contains("label UICoinsTwoLabel: 10", screen);
        Assert.Equal("8", game.Saved("current_drink_"));
        Assert.Equal("7", game.Saved("current_battery_"));
        // a second one is more than there is; the newbie pack waits for the billing SDK
        Assert.Contains("state UIGoldMenu", game.Do("click buy_item_ok_button", "click SpecialItem2", "screen"));
        screen = game.Do("click ui_top_menu_back_button_bk", "click SpecialItem0", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.Contains("label UICoinsTwoLabel: 10", screen);
        // the elite pack's VIEW shows its weapon in the store (its model waits for a download that fails here)
        screen = game.Do("click SpecialItem1/special_view_button", "screen");
        Assert.Contains("state UIStore", screen);
        Assert.Contains("label weapon_name: G26 Double Barrel", screen);
        game.Do("click yes_or_no_cancel_button", "click ui_top_menu_back_button_bk");

        // this week's discount: the shotgun, 12 gold less 20 %
        screen = game.Do("click ui_top_menu_back_button_bk", "click main_menu_weapon_sales_button_bk", "screen");
        Assert.Contains("state UISpecialStore", screen);
        Assert.Contains("label weapon_state: 20 % OFF", screen);
        Assert.Contains("label gold_price: 10", screen);
        screen = game.Do("click weapon_store_buy_two_button_bk", "screen");
        Assert.Contains("dialog ShowBuyNewWeapon", screen);
        Assert.Contains("label UICoinsTwoLabel: 0", screen);
        Assert.Equal("1", game.Saved("SG_1_A"));

        // the armory offers the newbie pack once; it is sold through the billing SDK only
        screen = game.Do("click ShowBuyNewWeapon", "click ui_top_menu_back_button_bk", "click main_menu_play_button_bk", "click main_mission_next_button_bk", "screen");
        Assert.Contains("dialog SpecialOfferDialog", screen);
        Assert.Contains("label price: $4.99", screen);
        screen = game.Do("click special_offer_buy_button", "screen");
        Assert.DoesNotContain("dialog", screen);
        Assert.Contains("label UICoinsOneLabel: 0", screen);
    }
}
