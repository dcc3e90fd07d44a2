/*
 * Shows a scrolling panel of package items built from DataManager.GetPackageDataList. Enter and
 * Resume activate the panel, set up the show camera and top menu, and register OnDoAction with
 * UIEventHandler. They then create one SpecialItem prefab per package inside uiGrid and play an
 * in-animation. PreExit and PreSuspend only play out-animations. Exit and Suspend then hide the
 * panel, unregister the handler and destroy the created items, so every Enter or Resume starts
 * from an empty grid.
 */
using Dorvotra.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UISpecialMenuObject : UIObject
{
    public GameObject BottomContainer;
    public GameObject CenterContainer;
    public UIGrid uiGrid;
    public UIScrollView uiScrollView;
    public UICenterOnChild uiCenterOnChild;

    List<PackageData> packageDataList;

    /// <summary>
    /// Holds each item InitItem creates, in package order, so Exit and Suspend can destroy them.
    /// </summary>
    List<GameObject> ItemList = new List<GameObject>();

    /// <summary>
    /// Maps a lifecycle code to clips: 0 enter, 1 resume, 2 pre-exit, 3 pre-suspend, and any other
    /// value plays nothing; the top menu and fade overlay get true for the in codes and false for
    /// the out codes.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            //Enter
            case 0:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            //Resume
            case 1:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            //PreExit
            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            //PreSuspend
            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);


        InitItem();
        PlayAnim(0);
    }

    public override void Resume(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        // Suspend destroyed the items, so Resume rebuilds them from freshly read package data.
        InitItem();
        PlayAnim(1);
    }

    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    /// <summary>
    /// Runs after PreExit's out-animation and undoes Enter, unregistering the handler and
    /// destroying the created items.
    /// </summary>
    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);

        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);

        //离开特惠礼包 注销事件
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

        for (int i = 0; i < ItemList.Count; i++)
        {
            // A Unity object that is already destroyed, for example along with its parent,
            // compares equal to null and is skipped.
            if (ItemList[i] != null)
            {
                Destroy(ItemList[i]);
            }
        }

        ItemList.Clear();
    }

    /// <summary>
    /// Does the same as Exit, including destroying the items, so no item survives suspension.
    /// </summary>
    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);

        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);

        //离开特惠礼包 注销事件
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i] != null)
            {
                Destroy(ItemList[i]);
            }
        }

        ItemList.Clear();
    }

    /// <summary>
    /// Builds one grid child per package. With three packages, the children are named SpecialItem0
    /// to SpecialItem2, and each child's SpecialItemObject gets the PackageData at the same index.
    /// An empty list creates no children, but the grid is still laid out.
    /// </summary>
    void InitItem()
    {
        //读取表格
        packageDataList = DataManager.GetPackageDataList();

        int countValue = packageDataList.Count;
        // Only drops references; the earlier items are destroyed by Exit and Suspend, not here.
        ItemList.Clear();
        GameObject specialItemObj = Resources.Load("SpecialItem") as GameObject;

        for (int i = 0; i < countValue; i++)
        {
            GameObject itemObj = NGUITools.AddChild(uiGrid.gameObject, specialItemObj);
            itemObj.name = "SpecialItem" + i;
            ItemList.Add(itemObj);
            PackageData packageData = packageDataList[i];
            SpecialItemObject tempItemObj = itemObj.GetComponent<SpecialItemObject>();
            tempItemObj.InitItems(packageData);
        }

        // Layout must run after every child exists; the scroll view then returns to its start and
        // centers on a child.
        uiGrid.Reposition();
        uiScrollView.ResetPosition();
        uiCenterOnChild.Recenter();
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        // Events without a UIEvent are ignored; otherwise the name of the object that raised the
        // event picks the case.
        if (uiEvent == null)
        {
            return;
        }

        string name = uiEvent.gameObject.name;
        switch (name)
        {
            //1
            case "gold_button_item1":
                break;
            //2
            case "gold_button_item2":
                break;
            //3
            case "gold_button_item3":
                break;
            //4
            case "gold_button_item4":
                break;
            //5
            case "gold_button_item5":
                break;
            //6
            case "gold_button_item6":
                break;
            default:
                break;
        }


    }
}
