/*
 * Toggles item info between two animations: enabling sets Id to 1 and plays "out", and each
 * ClickChange flips Id between 0 ("in") and 1 ("out").
 */
using UnityEngine;

public class ItemChangeTable : MonoBehaviour {
	private int Id = 0;
	public UIWidget SecondShowWidget;

	public void ClickChange()
	{
		TabSelect(1 - Id);
	}
	void OnEnable()
	{
		Id = 1;
		animation.Play("ItemInfoAim_out");
	}

	void TabSelect(int index)
	{
		Id = index;
		if (index == 0)
		{
			animation.Play("ItemInfoAim_in");
		}
		else
		{
			animation.Play("ItemInfoAim_out");
		}
	}

}
