/*
 * One result row that GameOverObject creates from a prefab: InitItem fills its title, amount,
 * count and icon and dims it to alpha 0.2, and SetItemAlpha later raises it to full opacity when
 * the row is revealed.
 */
using UnityEngine;

public class GameOverItem : MonoBehaviour
{
    public UIWidget ItemWidget;
    public UILabel ItemName;
    public UILabel ItemReward;
    public UILabel ItemRewardNum;
    public UISprite ItemIcon;

    public void InitItem(string name, int reward,int rewardNum,int type)
    {
        ItemWidget.alpha = 0.2f;
        ItemName.text = name;
        ItemReward.text = reward.ToString();
        ItemRewardNum.text = rewardNum.ToString();
        // Type selects the icon and, for 0 to 5, prefixes the count with "x"; e.g. InitItem("BRAIN
        // DAMAGE", 150, 1, 2) shows "150", "x1" and the brain sprite. Any other type keeps the
        // plain count written above and leaves the icon's sprite as it was. Types line up with the
        // indexes of GameOverObject's name array.
        switch (type)
        {
            case 0:
                ItemIcon.spriteName = "UI_MissionResult_MissionComplete";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
            case 1:
                ItemIcon.spriteName = "UI_MissionResult_MissionFail";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
            case 2:
                ItemIcon.spriteName = "UI_MissionResult_Brain";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
            case 3:
                ItemIcon.spriteName = "UI_MissionResult_Heart";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
            case 4:
                ItemIcon.spriteName = "UI_MissionResult_Lung";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
            case 5:
                ItemIcon.spriteName = "EF_Highlight_quality";
                ItemReward.text = reward.ToString();
                ItemRewardNum.text = "x" + rewardNum.ToString();
                break;
        }
    }

    public void SetItemAlpha()
    {
        ItemWidget.alpha = 1f;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
