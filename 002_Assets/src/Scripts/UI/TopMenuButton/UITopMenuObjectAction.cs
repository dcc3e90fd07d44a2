using System;
using System.Text;

/// <summary>
/// The top bar's buttons: back, cash, gold, hunting pass, option, special offer.
/// </summary>
public partial class UITopMenuObject
{
    public UITopMenuObject()
    {
        sb = new StringBuilder(64);
        formate = "{0:D2}:{1:D2}:{2:D2}";
        //the special offers lower it to the nearest end
        finishTime = DateTime.MaxValue;
        isEnableEvent = true;
    }

    public void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null || !isEnableEvent)
        {
            return;
        }
        Dorvotra.UI.UIManager uiManager = SingletonUnity<Dorvotra.UI.UIManager>.Instance;
        string name = uiEvent.gameObject.name;
        switch (name)
        {
            case "ui_top_menu_back_button_bk":
                uiManager.Back();
                break;
            case "ui_top_menu_money_button_bk":
                uiManager.GoNext("UIMoneyMenu");
                break;
            case "ui_top_menu_gold_button_bk":
                uiManager.GoNext("UIGoldMenu");
                break;
            case "ui_top_menu_energy_button_bk":
                uiManager.OpenDialog("HuntingPassDialog");
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryJumpBuyEnergy,
                    PlayerDataManager.GetPlayerLevel().ToString());
                break;
            case "ui_top_menu_option_button_bk":
                uiManager.GoNext("UISetting");
                break;
            case "ui_top_menu_special_offer_button_bk":
                uiManager.GoNext("UISpecialMenu");
                break;
        }
    }
}
