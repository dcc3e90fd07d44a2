// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Values as Unity's.
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	// Set by the host (SetMouse, SetKey). A press or release shows as Down/Up for the next frame only;
	// a press and release before one frame runs are seen on two frames, as a device would report them.
	// The mouse (left button) is also touch 0.
	public sealed class Input
	{
		static Vector3 sMousePosition;
		static bool sMouseHeld;
		static bool sMouseDown;
		static bool sMouseUp;
		static bool sMouseUpPending;
		// The position at the end of the last frame (for the touch's delta and phase).
		static Vector3 sFramePosition;

		static readonly HashSet<KeyCode> sKeysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sKeysUpPending = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return sMousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && sMouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && sMouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && sMouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return sKeysDown.Contains(key) || (key == KeyCode.Mouse0 && sMouseDown);
		}

		public static bool anyKey
		{
			get { return sKeysHeld.Count > 0 || sMouseHeld; }
		}

		public static int touchCount
		{
			get { return (sMouseHeld || sMouseDown || sMouseUp) ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get
			{
				if (touchCount == 0)
					return new Touch[0];
				return new Touch[] { GetTouch(0) };
			}
		}

		public static Touch GetTouch(int index)
		{
			Touch touch = new Touch();
			if (index != 0 || touchCount == 0)
				return touch;
			touch.fingerId = 0;
			touch.tapCount = 1;
			touch.deltaTime = Time.deltaTime;
			touch.position = sMousePosition;
			if (sMouseDown)
			{
				touch.phase = TouchPhase.Began;
				touch.deltaPosition = Vector2.zero;
			}
			else
			{
				touch.deltaPosition = (Vector2)(sMousePosition - sFramePosition);
				if (sMouseUp && !sMouseHeld)
					touch.phase = TouchPhase.Ended;
				else if (touch.deltaPosition != Vector2.zero)
					touch.phase = TouchPhase.Moved;
				else
					touch.phase = TouchPhase.Stationary;
			}
			return touch;
		}

		// The host's touch or left mouse button: where it is and whether it is held.
		public static void SetMouse(Vector3 position, bool down)
		{
			sMousePosition = position;
			if (down)
			{
				sMouseUpPending = false;
				if (!sMouseHeld)
				{
					sMouseHeld = true;
					sMouseDown = true;
				}
			}
			else if (sMouseHeld)
			{
				if (sMouseDown)
				{
					// Pressed since the last frame: release after the next one.
					sMouseUpPending = true;
				}
				else
				{
					sMouseHeld = false;
					sMouseUp = true;
				}
			}
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				sKeysUpPending.Remove(key);
				if (sKeysHeld.Add(key))
					sKeysDown.Add(key);
			}
			else if (sKeysHeld.Contains(key))
			{
				if (sKeysDown.Contains(key))
				{
					sKeysUpPending.Add(key);
				}
				else
				{
					sKeysHeld.Remove(key);
				}
			}
		}

		// Called by the frame loop at the end of each frame.
		internal static void EndFrame()
		{
			sMouseDown = false;
			sMouseUp = false;
			if (sMouseUpPending)
			{
				sMouseUpPending = false;
				sMouseHeld = false;
				sMouseUp = true;
			}
			sFramePosition = sMousePosition;

			sKeysDown.Clear();
			foreach (KeyCode key in sKeysUpPending)
			{
				sKeysHeld.Remove(key);
			}
			sKeysUpPending.Clear();
		}
	}
}
