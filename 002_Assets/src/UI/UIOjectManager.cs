/*
 * Caches UI root objects by name. On the first request, the prefab is loaded from Resources under
 * "UI/", instantiated under this transform and renamed to the requested name, so later requests
 * find it in the list instead of loading it again.
 */
using Dorvotra.UI;
using UnityEngine;
using System.Collections.Generic;

public class UIOjectManager : SingletonUnity<UIOjectManager>
{
    private string path = "UI/";
    public List<GameObject> mGameObejcts;

    protected override void Awake()
    {
        base.Awake();

        Debug.Log("UIOjectManager");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public T FindComponent<T>(string name) where T : Component
    {
        GameObject mUIRoot = FindGameObject(name,mGameObejcts);
        if (mUIRoot != null)
        {
            return mUIRoot.GetComponent(typeof(T)) as T;
        }
        GameObject mPre = Resources.Load(path + name) as GameObject;
        GameObject mObj = Instantiate(mPre) as GameObject;
        // The rename removes Unity's "(Clone)" suffix so that FindGameObject matches this name on
        // the next lookup.
        mObj.name = name;
        mObj.transform.parent = transform;
        mObj.transform.localScale = Vector3.one;
        mGameObejcts.Add(mObj);
        return mObj.GetComponent(typeof(T)) as T;
    }

    public void Remove(GameObject obj)
    {
        mGameObejcts.Remove(obj);
    }

    public static GameObject FindGameObject(string name, List<GameObject> list)
    {
        GameObject mUIRoot = null;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject mObj = list[i];
            // Destroyed entries, which compare equal to null in Unity, are skipped, and the first
            // object with a matching name wins.
            if (mObj != null && !string.IsNullOrEmpty(mObj.name) && mObj.name.Equals(name))
            {
                mUIRoot = mObj;
                break;
            }
        }
        return mUIRoot;
    }
}
