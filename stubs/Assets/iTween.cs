// Stand-in for iTween (the iTween asset is not available here): MoveTo / RotateTo as a component on the target that eases over frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// The eases the scripts use (and iTween's default, easeOutExpo).
	/// </summary>
	public enum EaseType
	{
		easeOutQuad,
		easeOutExpo,
		linear,
	}

	/// <summary>
	/// "move" or "rotate".
	/// </summary>
	public string type;
	public float time = 1f;
	public float delay = 0f;
	public EaseType easeType = EaseType.easeOutExpo;
	public bool isLocal = false;
	public bool isRunning = false;
	public bool isPaused = false;

	Hashtable mArgs;
	Vector3 mFrom;
	Vector3 mTo;
	float mRunningTime = 0f;
	bool mStopped = false;

	/// <summary>
	/// Move the object to "position" (Vector3 or Transform) in "time" seconds (default 1), after "delay",
	/// eased by "easeType"; "islocal" moves its local position.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	/// <summary>
	/// Rotate the object to the euler angles "rotation" (Vector3 or Transform), each angle the shortest way round.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	/// <summary>
	/// Stop and remove every tween on the object.
	/// </summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].Dispose();
		}
	}

	public static void Pause(GameObject target)
	{
		SetPaused(target, true);
	}

	public static void Resume(GameObject target)
	{
		SetPaused(target, false);
	}

	static void SetPaused(GameObject target, bool paused)
	{
		if (target == null)
		{
			return;
		}
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].isPaused = paused;
		}
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		if (target == null || args == null)
		{
			return;
		}
		// A new tween of a kind replaces the running one of that kind.
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			if (tweens[i].type == type)
			{
				tweens[i].Dispose();
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.mArgs = CleanArgs(args);
		tween.RetrieveArgs();
	}

	// A copy with lower-case keys (the callers reuse and clear their Hashtable).
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			clean[item.Key.ToString().ToLowerInvariant()] = item.Value;
		}
		return clean;
	}

	void RetrieveArgs()
	{
		if (mArgs.Contains("time"))
		{
			time = System.Convert.ToSingle(mArgs["time"]);
		}
		if (mArgs.Contains("delay"))
		{
			delay = System.Convert.ToSingle(mArgs["delay"]);
		}
		if (mArgs.Contains("islocal"))
		{
			isLocal = (bool)mArgs["islocal"];
		}
		if (mArgs.Contains("easetype"))
		{
			object e = mArgs["easetype"];
			if (e is EaseType)
			{
				easeType = (EaseType)e;
			}
			else if (e is string)
			{
				easeType = (EaseType)System.Enum.Parse(typeof(EaseType), (string)e, true);
			}
		}
	}

	void Dispose()
	{
		mStopped = true;
		isRunning = false;
		Destroy(this);
	}

	void Update()
	{
		if (mStopped || isPaused)
		{
			return;
		}
		if (!isRunning)
		{
			if (delay > 0f)
			{
				delay -= Time.deltaTime;
				if (delay > 0f)
				{
					return;
				}
			}
			TweenStart();
		}

		mRunningTime += Time.deltaTime;
		if (mRunningTime >= time)
		{
			Apply(1f);
			Dispose();
		}
		else
		{
			Apply(mRunningTime / time);
		}
	}

	// The start values are taken when the tween starts (after the delay), as iTween does.
	void TweenStart()
	{
		isRunning = true;
		mRunningTime = 0f;
		if (type == "move")
		{
			mFrom = isLocal ? transform.localPosition : transform.position;
			mTo = mFrom;
			object p = mArgs["position"];
			if (p is Transform)
			{
				mTo = isLocal ? ((Transform)p).localPosition : ((Transform)p).position;
			}
			else if (p is Vector3)
			{
				mTo = (Vector3)p;
			}
		}
		else
		{
			mFrom = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 to = mFrom;
			object r = mArgs["rotation"];
			if (r is Transform)
			{
				to = isLocal ? ((Transform)r).localEulerAngles : ((Transform)r).eulerAngles;
			}
			else if (r is Vector3)
			{
				to = (Vector3)r;
			}
			mTo = new Vector3(Clerp(mFrom.x, to.x), Clerp(mFrom.y, to.y), Clerp(mFrom.z, to.z));
		}
	}

	// At the end the target itself, as iTween does.
	void Apply(float percentage)
	{
		Vector3 v = mTo;
		if (percentage < 1f)
		{
			v = new Vector3(Ease(mFrom.x, mTo.x, percentage), Ease(mFrom.y, mTo.y, percentage), Ease(mFrom.z, mTo.z, percentage));
		}
		if (type == "move")
		{
			if (isLocal)
			{
				transform.localPosition = v;
			}
			else
			{
				transform.position = v;
			}
		}
		else
		{
			if (isLocal)
			{
				transform.localRotation = Quaternion.Euler(v);
			}
			else
			{
				transform.rotation = Quaternion.Euler(v);
			}
		}
	}

	// The end angle reached the shortest way round from the start.
	static float Clerp(float start, float end)
	{
		float diff = end - start;
		if (diff < -180f)
		{
			return end + 360f;
		}
		if (diff > 180f)
		{
			return end - 360f;
		}
		return end;
	}

	// iTween's (Robert Penner's) easing equations.
	float Ease(float start, float end, float value)
	{
		float d = end - start;
		switch (easeType)
		{
			case EaseType.easeOutQuad:
				return -d * value * (value - 2f) + start;
			case EaseType.easeOutExpo:
				return d * (-Mathf.Pow(2f, -10f * value) + 1f) + start;
			default:
				return start + d * value;
		}
	}
}
