// Stand-in for NGUI's UICamera (the NGUI asset is not available here): the UI's event state.
// Nothing is ray cast from the screen here: the host presses, releases and clicks objects by name through
// SimulatePress / SimulateClick, which send NGUI's OnPress(true), OnPress(false), OnClick as NGUI's touch handling does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	/// <summary>
	/// A mouse button or a finger, as NGUI tracks it.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public Camera pressedCam;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float clickTime = 0f;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool touchBegan = true;
		public bool pressStarted = false;
		public bool dragStarted = false;
	}

	/// <summary>
	/// Enabled UI cameras.
	/// </summary>
	static public List<UICamera> list = new List<UICamera>();

	/// <summary>
	/// Touch id the host's presses use: NGUI's id of the left mouse button (fingers are 0 and up).
	/// </summary>
	public const int SimulatedTouchID = -1;

	static public Vector2 lastTouchPosition = Vector2.zero;
	static public RaycastHit lastHit;
	static public UICamera current = null;
	static public Camera currentCamera = null;
	static public int currentTouchID = -1;
	static public MouseOrTouch currentTouch = null;
	static public GameObject hoveredObject;
	static public GameObject selectedObject;

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>
	/// Layers whose objects receive events from this camera.
	/// </summary>
	public LayerMask eventReceiverMask = -1;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null)
			{
				mCam = GetComponent<Camera>();
			}
			return mCam;
		}
	}

	/// <summary>
	/// The first enabled UI camera.
	/// </summary>
	static public UICamera eventHandler
	{
		get { return (list.Count > 0) ? list[0] : null; }
	}

	/// <summary>
	/// The camera of the first enabled UI camera.
	/// </summary>
	static public Camera mainCamera
	{
		get
		{
			UICamera c = eventHandler;
			return (c != null) ? c.cachedCamera : null;
		}
	}

	protected virtual void Awake()
	{
		// NGUI requires a Camera beside the UICamera.
		if (GetComponent<Camera>() == null)
		{
			gameObject.AddComponent<Camera>();
		}
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// Send the message to the object if it is active (no receiver needed).
	/// </summary>
	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go))
		{
			if (obj == null)
			{
				go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Not in NGUI: the game asks it for each screen touch before using the touch to aim or turn the view.
	/// True when the touch (by finger id) is held on a UI object, i.e. the UI took it.
	/// </summary>
	static public bool UseTouch(int touchID)
	{
		MouseOrTouch touch;
		return mTouches.TryGetValue(touchID, out touch) && touch.pressed != null;
	}

	/// <summary>
	/// Whether a press on the object would reach it, as NGUI's ray cast decides: the object is active,
	/// its collider (if any) enabled, its UIButton (if any) enabled, its layer among a UI camera's
	/// event layers (when there is a UI camera), and it lies in its panel's visible area.
	/// </summary>
	static public bool CanReceive(GameObject go)
	{
		if (!NGUITools.GetActive(go))
		{
			return false;
		}
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
		{
			return false;
		}
		UIButton btn = go.GetComponent<UIButton>();
		if (btn != null && !btn.isEnabled)
		{
			return false;
		}
		if (list.Count > 0 && FindCameraFor(go) == null)
		{
			return false;
		}
		UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
		if (panel != null && !panel.IsVisible(go.transform.position))
		{
			return false;
		}
		return true;
	}

	static UICamera FindCameraFor(GameObject go)
	{
		int layerBit = 1 << go.layer;
		for (int i = 0; i < list.Count; ++i)
		{
			UICamera cam = list[i];
			if (cam != null && cam.enabled && (cam.eventReceiverMask.value & layerBit) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	/// <summary>
	/// Press (true) or release (false) the object with the host's pointer, as a finger on it would:
	/// a press sends OnPress(true); a release sends OnPress(false) to the pressed object and then OnClick,
	/// the finger being still on it. A press the object can't receive (see CanReceive) sends nothing and answers false.
	/// </summary>
	static public bool SimulatePress(GameObject go, bool pressed)
	{
		return SimulatePress(go, pressed, SimulatedTouchID);
	}

	static public bool SimulatePress(GameObject go, bool pressed, int touchID)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(touchID, out touch))
		{
			touch = new MouseOrTouch();
			mTouches[touchID] = touch;
		}

		if (pressed)
		{
			if (!CanReceive(go))
			{
				return false;
			}
			UICamera cam = FindCameraFor(go);
			current = cam;
			currentCamera = (cam != null) ? cam.cachedCamera : Camera.main;
			currentTouchID = touchID;
			currentTouch = touch;

			touch.pos = ScreenPosition(go, currentCamera);
			touch.lastPos = touch.pos;
			touch.delta = Vector2.zero;
			touch.totalDelta = Vector2.zero;
			touch.current = go;
			touch.pressedCam = currentCamera;
			touch.touchBegan = true;
			lastTouchPosition = touch.pos;
			lastHit = HitOn(go, currentCamera, touch.pos);
			hoveredObject = go;

			if (touch.pressed != null && touch.pressed != go)
			{
				Notify(touch.pressed, "OnPress", false);
			}
			touch.pressStarted = true;
			touch.pressed = go;
			touch.dragged = go;
			touch.dragStarted = false;
			touch.clickNotification = ClickNotification.Always;
			Notify(go, "OnPress", true);
			selectedObject = go;

			currentTouch = null;
			current = null;
			return true;
		}

		if (touch.pressed == null || (go != null && touch.pressed != go))
		{
			return false;
		}
		currentTouchID = touchID;
		currentTouch = touch;
		currentCamera = touch.pressedCam;
		GameObject target = touch.pressed;

		Notify(target, "OnPress", false);

		if (touch.clickNotification != ClickNotification.None && touch.pressed == touch.current)
		{
			float time = RealTime.time;
			Notify(target, "OnClick", null);
			if (touch.clickTime + 0.35f > time)
			{
				Notify(target, "OnDoubleClick", null);
			}
			touch.clickTime = time;
		}

		touch.pressStarted = false;
		touch.dragStarted = false;
		touch.pressed = null;
		touch.dragged = null;
		touch.current = null;
		currentTouch = null;

		// The pointer is lifted: nothing of the UI is under it any more.
		lastHit = new RaycastHit();
		hoveredObject = null;
		return true;
	}

	/// <summary>
	/// A click: press and release on the object. False if the object can't receive it (see CanReceive).
	/// </summary>
	static public bool SimulateClick(GameObject go)
	{
		if (!SimulatePress(go, true))
		{
			return false;
		}
		SimulatePress(go, false);
		return true;
	}

	static Vector2 ScreenPosition(GameObject go, Camera cam)
	{
		if (cam == null)
		{
			return Vector2.zero;
		}
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static RaycastHit HitOn(GameObject go, Camera cam, Vector2 screenPos)
	{
		RaycastHit hit = new RaycastHit();
		Collider col = go.GetComponent<Collider>();
		if (col != null && cam != null)
		{
			Ray ray = cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
			if (col.Raycast(ray, out hit, float.MaxValue))
			{
				return hit;
			}
			hit = new RaycastHit();
		}
		hit.point = go.transform.position;
		return hit;
	}
}
