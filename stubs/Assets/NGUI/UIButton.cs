// Stand-in for NGUI's UIButton (the NGUI asset is not available here): a button's enabled state, state colors and sprites.
// A disabled button takes no press or click (NGUI turns its collider off; see UICamera.CanReceive).
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// Sprite names by state (empty: keep the sprite's own).
	/// </summary>
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";

	protected string mNormalSprite;
	protected UISprite mSprite;

	/// <summary>
	/// Whether the button takes presses and clicks. As NGUI: the collider's enabled state when there is a
	/// collider (setting it turns the collider on or off), else the component's.
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled != value)
			{
				Collider col = GetComponent<Collider>();
				if (col != null)
				{
					col.enabled = value;
					SetState(value ? State.Normal : State.Disabled, false);
				}
				else
				{
					enabled = value;
				}
			}
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null)
		{
			mNormalSprite = mSprite.spriteName;
		}
	}

	protected virtual void OnEnable()
	{
		if (!mInitDone)
		{
			OnInit();
		}
		SetState(isEnabled ? State.Normal : State.Disabled, true);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone)
		{
			SetState(State.Normal, true);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover:
				SetSprite(hoverSprite);
				break;
			case State.Pressed:
				SetSprite(pressedSprite);
				break;
			case State.Disabled:
				SetSprite(disabledSprite);
				break;
			default:
				SetSprite(mNormalSprite);
				break;
		}
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
		{
			mSprite.spriteName = sp;
		}
	}
}
