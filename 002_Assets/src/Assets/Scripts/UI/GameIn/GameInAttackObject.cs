/*
 * Runs the tap sequence shown while an animal attacks. Enter reads the button count and the hang
 * time from the game manager, stores the attacking animal, and lays out buttons on a three-by-two
 * grid with staggered start delays. ButtonClick lowers the remaining count. AttackSucceed reports
 * success to the animal's current Attack state once the count is zero and then moves to
 * GameInObject. AttackFailure reports failure. Both end the attack guide when it is active and
 * stop the attack sound. Enter registers OnDoAction with the event handler and Exit unregisters
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInAttackObject : UIObject
{

    int count = 2;

    bool isClick = true;


    float startTime;
    static Dictionary<string, int> lj =new Dictionary<string, int>();

    float waitTime;
    public GameObject ButtonSpriteObject;

    float everyShowTime;

    UIAnchor uiAnchor;

    UISprite uiSprite;

    float intervalTime;

    int currentCount;

    public UIAttackButton[] uiAttackButtons;

    bool isHelp;

    int numButton;

    Animal animal;

    /// <summary>
    /// Grid cell n (0 to 5) sits at column posX[n % 3] and row posY[n / 3]. For example, cell 4 is
    /// x 0, y 100, before a random jitter of -10 to 9 on each axis.
    /// </summary>
    float[] posY = { -100, 100 };

    float[] posX = { -200, 0, 200 };

    public Animal AttackAnimal
    {
        get { return animal; }
    }

    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        Debug.Log("Enter");
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        numButton = SingletonDontDestoryUnity<GameManger>.Instance.NumButton;
        waitTime = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData.attackHangTime;

        isHelp = false;

        ShowClickButton(waitTime);
        // objects[0] must be the attacking Animal; AttackSucceed and AttackFailure read it later.
        animal = (Animal)objects[0];

        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.AnimalAttack);
    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {

        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

    }

    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        string name = uiEvent.gameObject.name;

        switch (name)
        {
            case "settting_close":

                break;
            default:
                break;
        }
    }

    void ShowClickButton(float time)
    {

        // While the attack guide has not been completed, the first button is pinned to cell 4
        // (middle column, upper row).
        if (!PlayerDataManager.GetAttackGuideState())
        {
            isHelp = true;
        }
        // All buttons are closed first, so buttons beyond numButton stay hidden.
        for (int i = 0; i < uiAttackButtons.Length; i++)
        {
            uiAttackButtons[i].CloseDialog();
        }

        // Each chosen cell is removed from this list, so no two buttons share a cell. numButton
        // must not exceed the six cells or the length of uiAttackButtons.
        List<int> index = new List<int>();
        index.Add(0);
        index.Add(1);
        index.Add(2);
        index.Add(3);
        index.Add(4);
        index.Add(5);



        float atime = 0;
        float btime = time ;
        for (int i = 0; i < numButton; i++  )
        {
            int currentIndex = Random.Range(0, index.Count);
            if (isHelp&&i==0)
            {
                currentIndex = 4;
            }

            int theIndex = index[currentIndex];
            index.RemoveAt(currentIndex);
            Vector3 pos = new Vector3(posX[theIndex % 3]+Random.Range(-10,10), posY[theIndex / 3] + Random.Range(-10, 10), 0);
            // Each button gets its own start delay plus two halves of the hang time.
            uiAttackButtons[i].ShowDialog(pos, atime, btime* 0.5f, btime * 0.5f);
            // Delays accumulate. For example, three buttons might start at 0, 0.7 and 1.5 seconds.
            atime +=Random.Range(0.5f,1f);
        }

    }

    public void AttackSucceed()
    {
        // Success counts only once every button has been tapped. Earlier calls only end the guide
        // when it is active.
        if (numButton == 0)
        {
            Attack state = animal.CurrentFSMState as Attack;
            if (state != null)
            {
                state.AttackSucceed();
                SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.MeleeUse, 0);
                for (int i = 0; i < uiAttackButtons.Length; i++)
                {
                    uiAttackButtons[i].CloseDialog();
                }
                GoNextState("GameInObject");
            }
            SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.AnimalAttack, 0.5f);

        }
        if (isHelp)
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.AttackGuide>();
            PlayerDataManager.SetAttackGuideState(true);
        }
    }

   public void ButtonClick()
    {
        // Counts down the remaining buttons. AttackSucceed acts only when this value is exactly
        // zero.
        numButton--;
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.AnimalAttackButton);
    }

    public void AttackFailure()
    {
        // If the animal is no longer in an Attack state, only the guide and sound cleanup run.
        Attack state = animal.CurrentFSMState as Attack;
        if (state != null)
        {
            state.AttackFailure();

            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.AnimalBite, 1);

            for (int i = 0; i < uiAttackButtons.Length; i++)
            {
                uiAttackButtons[i].CloseDialog();
            }
        }
        if (isHelp)
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.AttackGuide>();
            PlayerDataManager.SetAttackGuideState(true);
        }

        SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.AnimalAttack, 0.5f);
    }

}
