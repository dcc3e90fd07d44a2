// Stand-in for NGUI's UIButtonMessage (the NGUI asset is not available here): forwards its object's clicks as messages.
// A press, release or click (by trigger) is sent on as the message functionName, with the object as argument,
// to the target, or to its own object when there is none.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public string functionName = "";
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	// Not a serialized field, so an unset target stays null (the own object) rather than a placeholder.
	GameObject mTarget;

	/// <summary>
	/// The object the message goes to (null: this object).
	/// </summary>
	public GameObject target
	{
		get { return mTarget; }
		set { mTarget = value; }
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
			{
				Send();
			}
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
			{
				Send();
			}
		}
	}

	protected virtual void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	protected virtual void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
		{
			Send();
		}
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		if (mTarget == null)
		{
			mTarget = gameObject;
		}

		if (includeChildren)
		{
			Transform[] transforms = mTarget.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				transforms[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			mTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
