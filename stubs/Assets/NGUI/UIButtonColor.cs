// Stand-in for NGUI's UIButtonColor (the NGUI asset is not available here): colors the button's widget by its state (normal, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	protected Color mDefaultColor;
	protected bool mInitDone = false;
	protected UIWidget mWidget;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		mDefaultColor = (mWidget != null) ? mWidget.color : Color.white;
	}

	protected virtual void Awake()
	{
		if (!mInitDone)
		{
			OnInit();
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			if (!mInitDone)
			{
				OnInit();
			}
			SetState(isPressed ? State.Pressed : State.Normal, false);
		}
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone)
		{
			OnInit();
		}
		mState = state;
		switch (state)
		{
			case State.Hover:
				ApplyColor(hover);
				break;
			case State.Pressed:
				ApplyColor(pressed);
				break;
			case State.Disabled:
				ApplyColor(disabledColor);
				break;
			default:
				ApplyColor(mDefaultColor);
				break;
		}
	}

	void ApplyColor(Color c)
	{
		if (mWidget != null)
		{
			mWidget.color = c;
		}
	}
}
