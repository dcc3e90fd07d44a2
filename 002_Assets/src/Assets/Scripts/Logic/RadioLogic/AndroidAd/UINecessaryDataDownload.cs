using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The main menu's dialog for the data the player's gear needs (UIMainMenuObject.CheckNecessaryData):
/// downloads what AssetManager.DownLoadFileCheck finds missing and shows the progress; closes when it is there.
/// On a failure YesOrNoDialog offers a retry; without the data there is no playing, so its cancel quits.
/// </summary>
public class UINecessaryDataDownload : Dialog
{
    public UILabel DownLoadInfo;
    public UISprite DownLoadProgress;

    private Action<Dialog> TheClose;
    private List<AssetBase> assetBaseList;
    private bool isDownLoading;
    private StringBuilder sb = new StringBuilder(64);

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheClose = Close;
        DownLoad();
    }

    void DownLoad()
    {
        assetBaseList = SingletonDontDestoryUnity<AssetManager>.Instance.DownLoadFileCheck();
        if (assetBaseList.Count == 0)
        {
            CloseDialog();
            return;
        }
        isDownLoading = true;
        SingletonDontDestoryUnity<AssetManager>.Instance.DownLoadLoseFiles(assetBaseList, DownLoadFinish);
        ShowProgress();
    }

    void DownLoadFinish(AssetManager.PackDownLoadState state)
    {
        isDownLoading = false;
        ShowProgress();
        if (state == AssetManager.PackDownLoadState.SUCCEED)
        {
            CloseDialog();
        }
        else
        {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("YesOrNoDialog", YesClick, CancelClick, 0);
        }
    }

    void YesClick(object type)
    {
        DownLoad();
    }

    void CancelClick(object type)
    {
        Application.Quit();
    }

    void Update()
    {
        if (isDownLoading)
        {
            ShowProgress();
        }
    }

    void ShowProgress()
    {
        float totalSize = SingletonDontDestoryUnity<AssetManager>.Instance.GetToTalSize(assetBaseList) / 1024f;
        float totalProgress = SingletonDontDestoryUnity<AssetManager>.Instance.GetToTalProgress(assetBaseList) / 1024f;
        sb.Length = 0;
        sb.AppendFormat("{0:F1}KB / {1:F1}KB", totalProgress, totalSize);
        DownLoadInfo.text = sb.ToString();
        DownLoadProgress.fillAmount = totalSize > 0 ? totalProgress / totalSize : 0;
    }

    public override void CloseDialog()
    {
        isDownLoading = false;
        if (TheClose != null)
        {
            TheClose(this);
        }
        NGUITools.SetActive(gameObject, false);
    }
}
