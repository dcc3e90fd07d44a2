/*
 * Runs the achievement screen for the UI state machine. Enter and Resume show the screen with an
 * intro animation, reset the get-effect objects and set the camera still with blur. They also hide
 * the weapon store, register the action handler and fill the grid with one pooled AchievementItem
 * per achievement. PreExit and PreSuspend play outro animations, and Exit and Suspend recycle the
 * items, hide the screen and unregister. Items request a one-at-a-time "get" effect through
 * PlayGetEffect, which Update plays as a timed sequence keyed by currentType. UpdateGetList
 * scrolls, after a delay, to the index AchievementManager reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIAchievementMenuObject : UIObject {
    List<AchievementData> achievementDataList;
    public UIGrid uiGrid;
    public UIScrollView uiScrollView;
    private ItemPool myItemPool;
    public UICenterOnChild uiCenterOnChild;
    private int lineCount;

    public GameObject gradeAnimalObject;
    public GameObject scanLineObject;
    public GameObject partileSystemObject;

    float time;

    List<GameObject> ItemList = new List<GameObject>();

    /// <summary>
    /// A value of -1 means no effect is running. 0 means an effect was requested, and 1 and 3 are
    /// its timed stages.
    /// </summary>
    int currentType = -1;

    Transform currentParent;
    Vector3 currentPosition;

    public GameObject CenterContainer;

    /// <summary>
    /// Type 0 plays on Enter and 1 on Resume, and both fade the top menu and backdrop in. Type 2
    /// plays on PreExit and 3 on PreSuspend, and both fade them out.
    /// </summary>
    private void PlayAnim(int type) {
        switch (type) {
            case 0:
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;

        }
    }
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);
        // Reset so the first scroll after showing the screen always runs.
        preIndex = -1;

        PlayAnim(0);

        // Parks the effect objects and clears any half-finished effect before new items are
        // created.
        CloseGetEffectObject();

        // Places the camera on its path without enabling drag or automatic sweep.
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);

        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);

        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        // Safe to refill here because Exit and Suspend empty ItemList, so items are not
        // duplicated.
        InitItem();



        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }

    public override void Resume(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);

        preIndex = -1;

        PlayAnim(1);

        CloseGetEffectObject();

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);

        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);

        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitItem();
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();

    }

    public override void PreExit(Dorvotra.UI.UIState state, params object[] objects) {

        PlayAnim(2);
    }
    public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects) {

        PlayAnim(3);
    }
    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects) {
        // Items go back to the pool before the list is cleared, so the next InitItem can reuse
        // them.
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        Debug.Log("Suspend");
    }

    public override void  Exit(Dorvotra.UI.UIState state, params object[] objects) {
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        NGUITools.SetActive(gameObject, false);

        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

        Debug.Log("Exit");

    }

    /// <summary>
    /// Only reads the clicked object's name, so clicks have no effect here.
    /// </summary>
    public override void  OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue) {
        if (uiEvent == null) {
            return;
        }
        string uiEventName = uiEvent.gameObject.name;
    }

    /// <summary>
    /// Accepts a request only when idle and returns false while another effect runs. It only
    /// records where to play, and Update starts the effect on its next frame.
    /// </summary>
    public bool PlayGetEffect(Transform parent, Vector3 position) {
        if (currentType > -1) {
            return false;
        }

        currentType = 0;
        currentParent = parent;
        currentPosition = position;

        return true;
    }

    /// <summary>
    /// Pulls all three effect objects back under the grid from whatever parent Update attached them
    /// to, hides them and marks the sequence idle.
    /// </summary>
    public void CloseGetEffectObject() {

        currentType = -1;
        gradeAnimalObject.transform.parent = uiGrid.transform;
        gradeAnimalObject.SetActiveRecursively(false);

        scanLineObject.transform.parent = uiGrid.transform;
        scanLineObject.SetActiveRecursively(false);

        partileSystemObject.transform.parent = uiGrid.transform;
        partileSystemObject.SetActiveRecursively(false);


    }

    /// <summary>
    /// A negative index turns off centering. Otherwise, any pending scroll (every coroutine on this
    /// behaviour) is cancelled and a new delayed one starts.
    /// </summary>
    public void UpdateGetList(float time) {
        int index = Singleton<AchievementManager>.Instance.GetAchievementIndex();

        if (index<0) {
            if (uiCenterOnChild.enabled) {
                uiCenterOnChild.enabled = false;
            }
        }
        else {
            StopAllCoroutines();
            StartCoroutine(WaitTime(time, index));
        }
    }

	/// <summary>
	/// After the delay, this rounds an odd index down to the even index before it, for example 5 to
	/// 4, and centers on that item. The index must be within ItemList.
	/// </summary>
	private IEnumerator WaitTime(float time, int index) {
        yield return new WaitForSeconds(time);

        if (!uiCenterOnChild.enabled) {
            uiCenterOnChild.enabled = true;
        }

        if (uiCenterOnChild.enabled && index != preIndex) {

            if (index % 2 == 1) {
                index -= 1;
            }
            preIndex = index;
            uiCenterOnChild.LeftOn(ItemList[index].transform,uiGrid.cellWidth);

        }
    }

    private int preIndex = -1;
    /// <summary>
    /// Plays the get effect in stages. Stage 0 shows the grade animation at the requested position
    /// and the scan line at the parent's origin. Stage 1 waits 0.6 s, then swaps the animation for
    /// particles. Stage 3 waits 0.3 s, then hides everything and goes idle, about 0.9 s in total.
    /// </summary>
    void Update() {

        switch (currentType) {
            case 0:
                gradeAnimalObject.SetActiveRecursively(true);
                gradeAnimalObject.GetComponent<UISpriteAnimation>().MyReset();
                gradeAnimalObject.transform.parent = currentParent;
                gradeAnimalObject.transform.localPosition = currentPosition;

                scanLineObject.SetActiveRecursively(true);
                scanLineObject.transform.parent = currentParent;
                scanLineObject.transform.localPosition = Vector3.zero;
                currentType = 1;
                time = 0.6f;
                break;
            case 1:
                time -= Time.deltaTime;

                if (time <= 0f) {
                    gradeAnimalObject.SetActiveRecursively(false);

                    partileSystemObject.SetActiveRecursively(true);
                    partileSystemObject.transform.parent = currentParent;
                    partileSystemObject.transform.localPosition = currentPosition;
                    currentType = 3;
                    time = 0.3f;
                }
                break;
            case 2:
                time -= Time.deltaTime;

                if (time <= 0f) {
                    scanLineObject.SetActiveRecursively(true);
                    scanLineObject.transform.parent = currentParent;
                    scanLineObject.transform.localPosition = Vector3.zero;
                    currentType = 3;
                    time = 0.6f;
                }
                break;
            case 3:
                time -= Time.deltaTime;
                if (time <= 0f) {
                    partileSystemObject.SetActiveRecursively(false);
                    scanLineObject.SetActiveRecursively(false);
                    currentType = -1;
                }
                break;
        }

    }

    void Awake() {
        // The pool must exist before Enter or Resume, which create items through it.
        myItemPool = new ItemPool();
    }
    /// <summary>
    /// Creates one item per achievement under the grid. Even indices are named "a_" and odd ones
    /// "b_", with indices below 10 zero-padded. For example, i = 3 gives "AchievementItemb_03" and
    /// i = 12 gives "AchievementItema_12".
    /// </summary>
    private void InitItem() {

        string itemName = "AchievementItem";
        achievementDataList = DataManager.GetAchievementList();
        int count = 0;

        for (int i = 0; i < achievementDataList.Count; ++i) {
            GameObject item = NGUITools.AddMyChild(uiGrid.gameObject, myItemPool.GetItem(itemName));
            if (i % 2 == 0) {
                if (i > 9) {
                    item.name = itemName + "a_" + i;
                }
                else {
                    item.name = itemName + "a_0" + i;
                }
            }
            else {
                if (i > 9) {
                    item.name = itemName + "b_" + i;
                }
                else {
                    item.name = itemName + "b_0" + i;
                }
            }




            ItemList.Add(item);
            AchievementItem achievementItem = item.GetComponent<AchievementItem>();
            achievementItem.InitItem(achievementDataList[i], this);


        }

        // Integer division, so 15 achievements give 7 per line and the grid lays out 3 lines.
        lineCount = achievementDataList.Count / 2;

        uiGrid.maxPerLine = lineCount;

        uiGrid.Reposition();

        uiScrollView.ResetPosition();

        // Runs after Reposition so the delayed scroll targets items that are already laid out.
        UpdateGetList(0.1f);
    }

}
