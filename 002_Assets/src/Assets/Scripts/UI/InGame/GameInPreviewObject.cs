/*
 * Shows the pre-level preview screen. On load it either plays the camera showcase with the
 * target's info and bonus, or, when the level has no animal type, starts the level at once and
 * moves to the "GameInObject" state. Awake creates the player with the weapon in use, and Unity
 * runs it before Start reads the level data. Enter and Exit show or hide the panel and register or
 * remove OnDoAction with UIEventHandler as a pair. Enter also starts the target guide while the
 * base guide is unfinished.
 */
using Dorvotra.UI;
using UnityEngine;

public class GameInPreviewObject : UIObject
{
    public UILabel RewardUILabel;
    public UILabel ObjectShowLabel;
    public GameObject TouchEventObject;

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        
        if (!PlayerDataManager.GetBaseGuideState())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.TargetShow>();
        }

        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        // Events without a UIEvent are ignored; the rest are matched by the name of the GameObject
        // that raised them.
        if (uiEvent == null)
        {
            return;
        }
        string name = uiEvent.gameObject.name;
        switch (name)
        {
            case "settting_close":
                break;
        }
    }

    
    private void Init()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer(PlayerDataManager.GetCurrentUseWeapon());
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Polled every frame: any frame with a touch down or a left-button press calls ClickStart.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            ClickStart();
        }
	}

    void Start()
    {
       
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // A level with AnimalData.AnimalType.None skips the preview, so Start itself starts the
        // level with the same three calls ClickStart makes after its guide check.
        if (levelManager.CurrentLevelData.animType != AnimalData.AnimalType.None)
        {
            StartCaseCamera();
            ShowObjectInfo();
        }
        else
        {
            SingletonDontDestoryUnity<GameManger>.Instance.StartLevel();
            SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
            GoNextState("GameInObject");
        }

        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_enter", levelManager.CurrentLevelData.LevelName);
        
    }

    void Awake()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer(PlayerDataManager.GetCurrentUseWeapon());
    }

    public void ClickStart()
    {
        if (!PlayerDataManager.GetBaseGuideState())
        {
            // Ends the target guide that Enter started under the same condition, before the
            // preview is left.
            MainGuideManager.Instance.EndGuide<MainGuideManager.TargetShow>();
        }
        SingletonDontDestoryUnity<GameManger>.Instance.StartLevel();
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        GoNextState("GameInObject");
    }

    public void StartCaseCamera()
    {
        PlayerCamera playerCamera = SingletonUnity<PlayerCamera>.Instance;
        
        playerCamera.StartShowCase();
    }

    public void ShowObjectInfo()
    {
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        ObjectShowLabel.text = StringUtil.GetObjectInfoStr(levelManager);
        RewardUILabel.text = levelManager.CurrentLevelData.bounsValue.ToString();
    }
}
