// Stand-in for NGUI's NGUITools (the NGUI asset is not available here): only the helpers the scripts call.
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// Activate or deactivate the object as NGUI 3 does: activating also activates the children
	/// when none of them is active (Unity 3.5's non-nested active state); deactivating touches only the object.
	/// </summary>
	static public void SetActive(GameObject go, bool state)
	{
		if (go)
		{
			if (state)
			{
				Activate(go.transform);
			}
			else
			{
				SetActiveSelf(go, false);
			}
		}
	}

	static void Activate(Transform t)
	{
		SetActiveSelf(t.gameObject, true);

		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}

		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			Activate(t.GetChild(i));
		}
	}

	static public void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	static public bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	static public bool GetActive(Behaviour mb)
	{
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Add a new empty child to the specified object.
	/// </summary>
	static public GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>
	/// Instantiate the prefab as a child of the specified object.
	/// </summary>
	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			go.name = prefab.name;
			Attach(parent, go);
		}
		return go;
	}

	/// <summary>
	/// Not in NGUI: the game's own variant of AddChild that takes an existing object (no copy is made):
	/// it becomes a child of the parent, with the local transform and layer AddChild gives a new child.
	/// </summary>
	static public GameObject AddMyChild(GameObject parent, GameObject child)
	{
		if (child != null)
		{
			Attach(parent, child);
		}
		return child;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
	}

	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			Transform t = go.transform.parent;
			while (t != null && comp == null)
			{
				comp = t.gameObject.GetComponent<T>();
				t = t.parent;
			}
		}
		return comp;
	}

	static public T FindInParents<T>(Transform trans) where T : Component
	{
		if (trans == null)
		{
			return null;
		}
		return FindInParents<T>(trans.gameObject);
	}

	/// <summary>
	/// The object was re-parented: its widgets look up their panel again.
	/// </summary>
	static public void MarkParentAsChanged(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; ++i)
		{
			widgets[i].ParentHasChanged();
		}
	}
}
