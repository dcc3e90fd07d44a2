/*
 * Fills one upgrade row: a name chosen by index from a fixed ten-entry table, plus level text.
 * With isShowCurrent it shows only "Lv n", or a blank once level reaches count. Otherwise it shows
 * current and next levels, with "MAX" on the last level. For example, count 5 and level 3 give "Lv
 * 3" → "Lv 4", and level 4 gives "Lv 4" → "MAX".
 */
using UnityEngine;

public class LevelInofShow : MonoBehaviour {

	public GameObject LevelShowSingleObject;

	public UILabel LevelShowCurretInfoLabel;

	public UILabel LevelCurrentLabel;
	public UILabel LevelNextLabel;
	public UILabel LevelInfoName;

	private string[] updateName = new string[10]{"Damage","Stability","Zoom",
		"Capacity","Reload Time","Quality","Duration","Activate Speed","Damper","Spring"};

	public void InitLevelInfo(int index,int level,int count,bool isShowCurrent)
	{

		// index must be 0–9, or the array access throws.
		LevelInfoName.text = updateName[index];

		if(isShowCurrent)
		{
			// This branch never touches the current/next labels, so they keep their earlier text.
			NGUITools.SetActive(LevelShowSingleObject,true);

			if(level < count)
			{
				LevelShowCurretInfoLabel.text = "Lv " + level.ToString();
			}
			else
			{
				LevelShowCurretInfoLabel.text = string.Empty;
			}
		}
		else
		{
			if(level < count)
			{
				NGUITools.SetActive(LevelShowSingleObject,false);
				LevelCurrentLabel.text = "Lv " + level.ToString();

				if(level < count - 1)
				{
					LevelNextLabel.text = "Lv " + (level + 1).ToString();
				}
				else
				{
					LevelNextLabel.text = "MAX";
				}
			}
			else
			{
				NGUITools.SetActive(LevelShowSingleObject,true);
				LevelShowCurretInfoLabel.text = string.Empty;
			}


		}
	}

	void Start () {
	
	}
	

	void Update () {
	
	}
}
