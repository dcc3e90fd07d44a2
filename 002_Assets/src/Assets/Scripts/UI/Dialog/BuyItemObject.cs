/*
 * Shows a package offer. OpenDialog takes a PackageData from the first extra argument, loads a
 * texture from Resources at "SpecialTexture/" plus the package name, and shows that name as the
 * title. ClickOk runs the yes callback and then closes. Closing runs the close callback, removes
 * the object from UIOjectManager and destroys it, so each instance is shown only once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class BuyItemObject : Dialog
{
    private Action<object> TheYes;
    private Action<object> TheCancel;
    private Action<Dialog> TheClose;

    private PackageData currentPackageData;

    public UITexture showTexture;
    public UILabel packTitleLabel;

    StringBuilder sb = new StringBuilder(256);

    public UILabel buttonNameLabel;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        currentPackageData= ((PackageData)objects[0]);
        InitDialog(currentPackageData);
    }

    void InitDialog(PackageData packageData)
    {
        // When no texture asset has that name, Resources.Load returns null and the cast leaves the
        // texture empty.
        showTexture.mainTexture = Resources.Load("SpecialTexture/" + packageData.packageName) as Texture;
        packTitleLabel.text = packageData.packageName;
    }

    public void ClickOk()
    {
        if (TheYes != null)
        {
            TheYes(0);
        }
        CloseDialog();
    }

    public override void CloseDialog()
    {
        if (TheClose != null)
        {
            TheClose(this);
        }
        SingletonUnity<UIOjectManager>.Instance.Remove(gameObject);
        Destroy(gameObject);
    }
}
