using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色（动物）的实时影子：登记要投影的渲染器，影子摄像机每帧从上方罩住它们
/// </summary>
public class CharacterShadow : SingletonUnity<CharacterShadow>
{
    // 影子摄像机在包围盒上方的高度
    public float shadowHeight = 20f;

    private List<Renderer> mRenderers = new List<Renderer>();
    private Camera mShadowCamera;

    protected override void Awake()
    {
        base.Awake();
        mShadowCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// 登记投影的渲染器；isReplace 为 true 时替换之前登记的
    /// </summary>
    public void RegisterShadow(Renderer[] renderers, bool isReplace)
    {
        if (isReplace)
        {
            mRenderers.Clear();
        }
        if (renderers == null)
        {
            return;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null && !mRenderers.Contains(renderers[i]))
            {
                mRenderers.Add(renderers[i]);
            }
        }
    }

    public void RemoveShadow()
    {
        mRenderers.Clear();
    }

    public void RemoveShadow(Renderer[] renderers)
    {
        if (renderers == null)
        {
            return;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            mRenderers.Remove(renderers[i]);
        }
    }

    void LateUpdate()
    {
        // 已销毁的渲染器不再投影
        for (int i = mRenderers.Count - 1; i >= 0; i--)
        {
            if (mRenderers[i] == null)
            {
                mRenderers.RemoveAt(i);
            }
        }

        if (mShadowCamera == null)
        {
            return;
        }

        bool hasBounds = false;
        Bounds bounds = new Bounds();
        for (int i = 0; i < mRenderers.Count; i++)
        {
            Renderer renderer = mRenderers[i];
            if (!renderer.enabled || !renderer.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (hasBounds)
            {
                bounds.Encapsulate(renderer.bounds);
            }
            else
            {
                bounds = renderer.bounds;
                hasBounds = true;
            }
        }

        mShadowCamera.enabled = hasBounds;
        if (hasBounds)
        {
            transform.position = bounds.center + Vector3.up * (bounds.extents.y + shadowHeight);
            transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
            mShadowCamera.orthographicSize = Mathf.Max(Mathf.Max(bounds.extents.x, bounds.extents.z), 0.5f);
        }
    }
}
