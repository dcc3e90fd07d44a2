using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动物身体的命中检测：射线打在身体碰撞盒上，按命中点在盒里的位置得出贴图坐标，再由贴图坐标找出部位。
/// 碰撞盒的本地坐标：z 由尾到头，y 由脚到背，x 左右。
/// 贴图坐标左半边 (u &lt; 0.5) 是体表：u * 2 为由尾到头的位置，v 为高度；
/// 右半边三块是体内的器官（脑、心、肺），射线穿过器官所在的区域时另记一次命中。
/// </summary>
public class SkinnedCollisionHelper : MonoBehaviour
{
    public struct HitInfo
    {
        public float distance;
        public Vector3 point;
        public Vector2 uv;
    }

    /// <summary>
    /// 参与检测的碰撞体；为空时用本物体上所有非触发器的碰撞体
    /// </summary>
    public Collider[] colliders;

    // 器官：名字、在碰撞盒里的范围（0..1），贴图右半边各占 1/6
    static readonly string[] organNames = new string[] { "Brain", "Heart", "Lung" };
    static readonly Vector3[] organMin = new Vector3[] {
        new Vector3(0.35f, 0.7f, 0.88f),
        new Vector3(0.38f, 0.4f, 0.6f),
        new Vector3(0.2f, 0.55f, 0.45f) };
    static readonly Vector3[] organMax = new Vector3[] {
        new Vector3(0.65f, 0.92f, 0.97f),
        new Vector3(0.62f, 0.58f, 0.7f),
        new Vector3(0.8f, 0.85f, 0.7f) };
    const float organWidth = 1f / 6f;

    public bool RayCast(Ray ray, ref List<HitInfo> list)
    {
        bool isHit = false;
        Collider[] array = GetColliders();
        for (int i = 0; i < array.Length; i++)
        {
            Collider collider = array[i];
            RaycastHit enter;
            if (collider == null || !collider.Raycast(ray, out enter, float.MaxValue))
            {
                continue;
            }
            isHit = true;

            // 从盒子另一边反向打回来，得到穿出点
            Vector3 exitPoint = enter.point;
            float span = collider.bounds.size.magnitude + 1f;
            Ray back = new Ray(enter.point + ray.direction * span, -ray.direction);
            RaycastHit exit;
            if (collider.Raycast(back, out exit, span))
            {
                exitPoint = exit.point;
            }

            Vector3 n0 = ToBoxCoordinate(collider, enter.point);
            Vector3 n1 = ToBoxCoordinate(collider, exitPoint);

            HitInfo info = new HitInfo();
            info.distance = enter.distance;
            info.point = enter.point;
            info.uv = new Vector2(Mathf.Clamp01(n0.z) * 0.5f, Mathf.Clamp01(n0.y));
            list.Add(info);

            for (int k = 0; k < organNames.Length; k++)
            {
                float t;
                if (SegmentInBox(n0, n1, organMin[k], organMax[k], out t))
                {
                    HitInfo organ = new HitInfo();
                    organ.point = Vector3.Lerp(enter.point, exitPoint, t);
                    organ.distance = enter.distance + (organ.point - enter.point).magnitude;
                    organ.uv = new Vector2(0.5f + organWidth * (k + 0.5f), 0.5f);
                    list.Add(organ);
                }
            }
        }
        return isHit;
    }

    public string FindRegionByTextureCoordinate(Vector2 uv)
    {
        if (uv.x >= 0.5f)
        {
            int k = Mathf.Clamp((int)((uv.x - 0.5f) / organWidth), 0, organNames.Length - 1);
            return organNames[k];
        }

        float along = uv.x * 2f;
        float height = uv.y;
        if (along >= 0.85f)
        {
            return "Head";
        }
        if (height < 0.35f)
        {
            return "Leg";
        }
        if (along >= 0.72f)
        {
            return "Neck";
        }
        if (along < 0.06f)
        {
            return "Tail";
        }
        return "Body";
    }

    private Collider[] GetColliders()
    {
        if (colliders != null && colliders.Length > 0)
        {
            return colliders;
        }
        List<Collider> list = new List<Collider>();
        Collider[] own = GetComponents<Collider>();
        for (int i = 0; i < own.Length; i++)
        {
            if (!own[i].isTrigger)
            {
                list.Add(own[i]);
            }
        }
        return list.ToArray();
    }

    // 世界坐标 -> 碰撞体所围盒子里的 0..1 坐标
    private static Vector3 ToBoxCoordinate(Collider collider, Vector3 point)
    {
        Vector3 center;
        Vector3 size;
        BoxCollider box = collider as BoxCollider;
        SphereCollider sphere = collider as SphereCollider;
        CapsuleCollider capsule = collider as CapsuleCollider;
        if (box != null)
        {
            center = box.center;
            size = box.size;
        }
        else if (sphere != null)
        {
            center = sphere.center;
            size = Vector3.one * sphere.radius * 2f;
        }
        else if (capsule != null)
        {
            center = capsule.center;
            size = Vector3.one * capsule.radius * 2f;
            float length = Mathf.Max(capsule.height, capsule.radius * 2f);
            if (capsule.direction == 0)
            {
                size.x = length;
            }
            else if (capsule.direction == 1)
            {
                size.y = length;
            }
            else
            {
                size.z = length;
            }
        }
        else
        {
            // 其它碰撞体按世界包围盒算
            Bounds bounds = collider.bounds;
            return Divide(point - bounds.min, bounds.size);
        }
        Vector3 local = collider.transform.InverseTransformPoint(point);
        return Divide(local - (center - size * 0.5f), size);
    }

    private static Vector3 Divide(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x != 0f ? a.x / b.x : 0.5f,
                           b.y != 0f ? a.y / b.y : 0.5f,
                           b.z != 0f ? a.z / b.z : 0.5f);
    }

    // 线段 p0->p1 是否穿过盒子 [min, max]，t 为进入处（0..1）
    private static bool SegmentInBox(Vector3 p0, Vector3 p1, Vector3 min, Vector3 max, out float t)
    {
        float tNear = 0f;
        float tFar = 1f;
        t = 0f;
        for (int axis = 0; axis < 3; axis++)
        {
            float start = p0[axis];
            float delta = p1[axis] - start;
            if (Mathf.Abs(delta) < 1E-06f)
            {
                if (start < min[axis] || start > max[axis])
                {
                    return false;
                }
                continue;
            }
            float t1 = (min[axis] - start) / delta;
            float t2 = (max[axis] - start) / delta;
            if (t1 > t2)
            {
                float temp = t1;
                t1 = t2;
                t2 = temp;
            }
            tNear = Mathf.Max(tNear, t1);
            tFar = Mathf.Min(tFar, t2);
            if (tNear > tFar)
            {
                return false;
            }
        }
        t = tNear;
        return true;
    }
}
