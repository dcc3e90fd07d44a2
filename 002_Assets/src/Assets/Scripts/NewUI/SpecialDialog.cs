/*
 * Shows a modal offer for one PackageData. OpenDialog stores the Close, Yes and No callbacks,
 * takes the package from objects[0], fills the texture, price and timer, and logs a show event.
 * ClickOk runs Yes and closes, then starts an IAP purchase for dollar-priced packages. That
 * purchase uses slot 12 for names containing "Newbie" and slot 13 otherwise. ClickCancel runs No
 * and closes. ClickView closes and opens the store on the package's weapon. CloseDialog notifies
 * Close, removes the object from UIOjectManager and destroys it. Update redraws the countdown
 * while a limit applies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class SpecialDialog : Dialog {
    public UILabel LimitTimeLabel;
    public UILabel UIbuttonValuelabel;

    public UITexture showTexture;

    System.Action<object> TheYes;
    System.Action<object> TheCancel;
    System.Action<Dialog> TheClose;

    PackageData currentPackageData;
    StringBuilder sb = new StringBuilder(256);

    System.DateTime finishTime;
    bool isUpdateTime = false;



    public override void OpenDialog(System.Action<Dialog> Close, System.Action<object> Yes, System.Action<object> No, params object[] objects) {

        NGUITools.SetActive(gameObject, true);

        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // objects must hold at least one element, and the first must be a PackageData, or the cast
        // or index throws.
        currentPackageData = (PackageData)objects[0];

        InitDialog(currentPackageData);

        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryIapEvents, GameManger.FlurrySpecialOfferDialogShow, currentPackageData.packageName);
    }

    private void InitDialog(PackageData packageData) {
        currentPackageData = packageData;
        showTexture.mainTexture = Resources.Load("SpecialTexture/" + packageData.packageName) as Texture;
        UIbuttonValuelabel.text = "$" + packageData.dollarCost;

        // A negative limitTime means the offer is not timed, so the label is hidden and Update
        // skips the countdown.
        if (packageData.limitTime < 0) {
            LimitTimeLabel.enabled = false;
            isUpdateTime = false;
        }
        else {
            LimitTimeLabel.enabled = true;
            isUpdateTime = true;
            // Update compares this end time against DateTime.UtcNow.
            finishTime = PlayerDataManager.GetFirstStartGameTime(packageData.limitTime);
        }
    }


    /// <summary>
    /// Folds every weapon type whose numeric value is above 7 into Other, and lower values pass
    /// through unchanged. This overloads the inherited GetType with a parameter rather than
    /// replacing it.
    /// </summary>
    public WeaponData.WeaponType GetType(WeaponData.WeaponType type) {
        if ((int)type > 7) {
            type = WeaponData.WeaponType.Other;
        }
        return type;
    }
    public void ClickView() {
        string weaponName = currentPackageData.weaponName;

        if (!string.IsNullOrEmpty(weaponName)) {
            WeaponTableData weaponTableData = DataManager.GetWeaponTableData(weaponName);
            WeaponData.WeaponType type = GetType(weaponTableData.BaseData.weaponType);
            List<string> wepList = DataManager.GetWeaponNameList(type);

            // If the weapon is not in the list, j stays 0 and the store opens on the first item.
            int j = 0;
            for (int i = 0; i < wepList.Count; ++i) {
                if (wepList[i] == weaponName) {
                    j = i;
                    break;
                }
            }

            // The dialog is closed and its callbacks run before navigating. weaponName and type
            // are already held in locals.
            ClickCancel();

            SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext("UIStore", new object[] { (int)type, j });
        }
    }

    public void ClickOk() {

        if (TheYes != null) {
            TheYes(0);
        }

        // Unity's Destroy takes effect at the end of the frame, so currentPackageData is still
        // usable for the purchase after closing.
        CloseDialog();
        // Packages with no dollar cost only run the callback and close.
        if (currentPackageData.dollarCost > 0f) {
            if (currentPackageData.packageName.Contains("Newbie")) {
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(12);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[12]);
            }
            else {
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(13);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[13]);
            }


            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryIapEvents, GameManger.FlurrySpecialOfferDialogClick, currentPackageData.packageName);
        }
    }

    public void ClickCancel() {
        if (TheCancel != null) {
            TheCancel(0);
        }
        CloseDialog();
    }

    public override void CloseDialog() {
        if (TheClose != null) {
            TheClose(this);
        }
        SingletonUnity<UIOjectManager>.Instance.Remove(gameObject);
        Destroy(gameObject);
    }
    void Update() {
        if (isUpdateTime) {
            TimeSpan ts = TimeSpan.Zero;
            // Once the end time has passed, ts stays zero and the label shows 00:00:00.
            if (finishTime >= DateTime.UtcNow) {
                ts = finishTime - DateTime.UtcNow;
            }

            sb.Length = 0;
            // Days are folded into hours. For example, 1 day 2 h 3 m 4 s shows as "26:03:04". The
            // builder is cleared and reused each frame.
            LimitTimeLabel.text = sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds).ToString();
        }
    }
}
