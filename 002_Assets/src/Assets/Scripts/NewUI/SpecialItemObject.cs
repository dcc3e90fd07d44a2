/*
 * Drives one offer entry in a package list. InitItems fills the texture, title, ad-free flag,
 * price block and countdown from a PackageData. ClickBuy either starts an IAP purchase or spends
 * diamonds through PlayerDataManager.UseCoinsTwo, sending the player to the gold menu when that
 * call reports a shortfall. While enabled, the entry listens to GameManger.onPurcasePackageSuccess
 * and disables its buy button when its own package is reported bought. Update ticks the countdown
 * the same way the offer dialog does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class SpecialItemObject : MonoBehaviour {

    PackageData currentPackageData;
    public UITexture showTexture;

    public UILabel packagTitleLabel;

    public GameObject adFreeFlag;

    public UILabel TimeLimitLabel;

    public GameObject priceObejct1;

    public UILabel priceLabel;

    public UILabel orginalPriceLabel;


    public GameObject priceObejct2;

    public UILabel priceLabel1;

    public UILabel orginalPriceLabel1;

    DateTime finishTime;
    bool isUpdateTime = false;

    public UIButton ClickButton;
    StringBuilder sb = new StringBuilder(512);


    public void InitItems(PackageData packageData) {
        currentPackageData = packageData;
        showTexture.mainTexture = Resources.Load("SpecialTexture/" + packageData.packageName) as Texture;
        packagTitleLabel.text = packageData.packageName;
        // The flag is only ever hidden here, never shown, so for costs of 4.99 and above it keeps
        // its prefab state.
        if (packageData.dollarCost < 4.99f) {
            adFreeFlag.SetActiveRecursively(false);
        }

        // A positive dollarCost selects dollar pricing in priceObejct1. Zero or less shows diamond
        // amounts in priceObejct2, and the other block is switched off.
        if (packageData.dollarCost > 0f) {
            NGUITools.SetActive(priceObejct2, false);
            priceLabel.text = "$" + packageData.dollarCost;
            orginalPriceLabel.text = "$" + packageData.originalP;
        }
        else {
            NGUITools.SetActive(priceObejct1, false);
            priceLabel1.text = packageData.diamondCost.ToString();
            orginalPriceLabel1.text = packageData.originalP.ToString();
        }


        // A negative limitTime hides the timer. Otherwise the end time is fetched once and Update
        // counts down to it.
        if (packageData.limitTime < 0) {
            TimeLimitLabel.enabled = false;
            isUpdateTime = false;
        }
        else {
            TimeLimitLabel.enabled = true;
            isUpdateTime = true;
            finishTime = PlayerDataManager.GetFirstStartGameTime(packageData.limitTime);
        }
    }

    public WeaponData.WeaponType GetType(WeaponData.WeaponType type) {
        if ((int)type > 7) {
            type = WeaponData.WeaponType.Other;
        }
        return type;
    }
    /// <summary>
    /// Same lookup as the offer dialog: the store opens on the weapon's type tab at its index, or
    /// at index 0 if the name is not found. Nothing is closed first.
    /// </summary>
    public void ClickView()
	{
		string weaponName=currentPackageData.weaponName;
		
		if(!string.IsNullOrEmpty(weaponName))
		{
			WeaponTableData weaponTableData=DataManager.GetWeaponTableData(weaponName);
			WeaponData.WeaponType type=GetType(weaponTableData.BaseData.weaponType);
			List<string> wepList=DataManager.GetWeaponNameList(type);
			
			int j=0;
			for(int i=0;i<wepList.Count;++i)
			{
				if(wepList[i]==weaponName)
				{
					j=i;
					break;
				}
			}
			SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext("UIStore",new object[]{(int)type, j});
		}

    }

    public void ClickBuy() {

        
        if (currentPackageData.dollarCost > 0f) {
            // A name containing "Newbie" buys IAP slot 12, and any other dollar package buys slot
            // 13.
            if(currentPackageData.packageName.Contains("Newbie"))
            {
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(12);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[12]);
            }
            else
            {
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(13);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[13]);
            }
        }
        else {
            // A negative result leads to the gold menu with the negated value. For example, -50
            // passes 50, and nothing is bought.
            int output = PlayerDataManager.UseCoinsTwo(currentPackageData.diamondCost);
            if (output < 0) {
                SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext("UIGoldMenu", -output);
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "buy_package");
                return;
            }
            // On success, a BuyItemObject dialog shows the package and GameManger records it
            // through AddBuyPackage.
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("BuyItemObject",null,null, currentPackageData);

            SingletonDontDestoryUnity<GameManger>.Instance.AddBuyPackage(currentPackageData);

            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryIapEvents, GameManger.FlurrySpecialOfferPropPakageOk, currentPackageData.packageName);
        }

        // Sent for dollar purchases and successful diamond purchases. The short-of-diamonds branch
        // returns before reaching it.
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryIapEvents, GameManger.FlurrySpecialOfferClick, currentPackageData.packageName);
    }

    /// <summary>
    /// Matches on package name. Any dollarCost above -1, including zero, disables the button.
    /// </summary>
    void OnPuscaseSuccess(string item) {
        if (item == currentPackageData.packageName) {
            if (currentPackageData.dollarCost > -1f) {
                ClickButton.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Subscription is paired with OnDisable, so inactive entries stop receiving purchase events.
    /// </summary>
    void OnEnable() {
        SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess += OnPuscaseSuccess;
    }

    void OnDisable() {
        SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess -= OnPuscaseSuccess;
    }

	void Start () {
	
	}

    void Update() {

        if (isUpdateTime) {
            TimeSpan ts = TimeSpan.Zero;
            if (finishTime >= DateTime.UtcNow) {
                ts = finishTime - DateTime.UtcNow;
            }

            sb.Length = 0;
            // Days are folded into hours, and a passed end time shows 00:00:00.
            TimeLimitLabel.text = sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds).ToString();
        }

    }
}
