using UnityEngine;

/// <summary>
/// A row of the achievement list, with its claim button.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public UILabel TitleLabel;

    public UILabel DescriptionLabel;

    public UILabel ProgressLabel;

    public UISprite ProgressSprite;

    public UILabel RewardLabel;

    //where the claim effect plays
    public UISprite GradeSprite;

    //the claim button, sends ClickGet
    public GameObject GetButtonObject;

    //every grade claimed
    public GameObject FinishObject;

    private AchievementData achievementData;

    private UIAchievementMenuObject menuObject;

    public void InitItem(AchievementData data, UIAchievementMenuObject menu)
    {
        achievementData = data;
        menuObject = menu;
        UpdateItem();
    }

    void UpdateItem()
    {
        AchievementManager manager = Singleton<AchievementManager>.Instance;
        AchievementManager.AchievementState state = manager.GetAchievementState(achievementData);
        int[] gradeValue = achievementData.GradeValue;
        int target = gradeValue[Mathf.Clamp(achievementData.getGrade + 1, 0, gradeValue.Length - 1)];

        TitleLabel.text = achievementData.title;
        DescriptionLabel.text = achievementData.Description;
        ProgressLabel.text = Mathf.Min(achievementData.count, target) + "/" + target;
        ProgressSprite.fillAmount = target > 0 ? Mathf.Clamp01((float)achievementData.count / target) : 1f;
        RewardLabel.text = manager.GetReward(achievementData).ToString();
        NGUITools.SetActive(GetButtonObject, state == AchievementManager.AchievementState.WAIT_GET);
        NGUITools.SetActive(FinishObject, state == AchievementManager.AchievementState.FINISH);
    }

    public void ClickGet()
    {
        AchievementManager manager = Singleton<AchievementManager>.Instance;
        if (manager.GetAchievementState(achievementData) != AchievementManager.AchievementState.WAIT_GET)
        {
            return;
        }
        //one claim at a time: the menu is still playing the last effect
        if (!menuObject.PlayGetEffect(transform, GradeSprite.transform.localPosition))
        {
            return;
        }

        int reward = manager.GetAchievementReward(achievementData);
        AddReward(achievementData.rewardType, reward);
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryAchievementEvent, GameManger.FlurrAchievementClickGet, achievementData.achievementName);

        UpdateItem();
        menuObject.UpdateGetList(1f);
    }

    void AddReward(AchievementData.RewardType type, int value)
    {
        switch (type)
        {
            case AchievementData.RewardType.MONEY:
                PlayerDataManager.AddCoinsOne(value);
                break;
            case AchievementData.RewardType.DIAMOND:
                PlayerDataManager.AddConisTwo(value);
                break;
            case AchievementData.RewardType.DRINK:
                PlayerDataManager.AddDrink(value);
                break;
            case AchievementData.RewardType.SUMMONER:
                PlayerDataManager.AddSummoner(value);
                break;
            case AchievementData.RewardType.BATTERY:
                PlayerDataManager.AddBattery(value);
                break;
            case AchievementData.RewardType.AIM_SHOOT:
                PlayerDataManager.AddAutoShot(value);
                break;
        }
    }
}
