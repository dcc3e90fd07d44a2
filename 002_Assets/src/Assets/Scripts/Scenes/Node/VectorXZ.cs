using UnityEngine;

/// <summary>
/// 地面上的二维向量（x,z），动物导航都在水平面上计算
/// </summary>
public struct VectorXZ
{
    public float x;
    public float z;

    public VectorXZ(float x, float z)
    {
        this.x = x;
        this.z = z;
    }

    public VectorXZ(Vector3 v)
    {
        x = v.x;
        z = v.z;
    }

    public static VectorXZ zero
    {
        get { return new VectorXZ(0f, 0f); }
    }

    public float sqrMagnitude
    {
        get { return x * x + z * z; }
    }

    public float magnitude
    {
        get { return Mathf.Sqrt(x * x + z * z); }
    }

    public VectorXZ normalized
    {
        get
        {
            VectorXZ v = this;
            v.Normalize();
            return v;
        }
    }

    public void Normalize()
    {
        float m = magnitude;
        if (m > 1E-05f)
        {
            x /= m;
            z /= m;
        }
        else
        {
            x = 0f;
            z = 0f;
        }
    }

    public Vector3 toVector3()
    {
        return new Vector3(x, 0f, z);
    }

    public Vector3 toVector3(float y)
    {
        return new Vector3(x, y, z);
    }

    public static float Dot(VectorXZ a, VectorXZ b)
    {
        return a.x * b.x + a.z * b.z;
    }

    public static float Distance(VectorXZ a, VectorXZ b)
    {
        return (a - b).magnitude;
    }

    public static float SqrMagnitude(VectorXZ a)
    {
        return a.x * a.x + a.z * a.z;
    }

    public static implicit operator Vector3(VectorXZ v)
    {
        return new Vector3(v.x, 0f, v.z);
    }

    public static implicit operator VectorXZ(Vector3 v)
    {
        return new VectorXZ(v.x, v.z);
    }

    public static VectorXZ operator +(VectorXZ a, VectorXZ b)
    {
        return new VectorXZ(a.x + b.x, a.z + b.z);
    }

    public static VectorXZ operator -(VectorXZ a, VectorXZ b)
    {
        return new VectorXZ(a.x - b.x, a.z - b.z);
    }

    public static VectorXZ operator -(VectorXZ a)
    {
        return new VectorXZ(-a.x, -a.z);
    }

    public static VectorXZ operator *(VectorXZ a, float d)
    {
        return new VectorXZ(a.x * d, a.z * d);
    }

    public static VectorXZ operator /(VectorXZ a, float d)
    {
        return new VectorXZ(a.x / d, a.z / d);
    }

    public static bool operator ==(VectorXZ a, VectorXZ b)
    {
        return (a - b).sqrMagnitude < 9.99999944E-11f;
    }

    public static bool operator !=(VectorXZ a, VectorXZ b)
    {
        return !(a == b);
    }

    // 与 Vector3 混合运算时只取 x,z（两边都能隐式转换，不写会有二义性）
    public static VectorXZ operator +(Vector3 a, VectorXZ b)
    {
        return new VectorXZ(a.x + b.x, a.z + b.z);
    }

    public static VectorXZ operator +(VectorXZ a, Vector3 b)
    {
        return new VectorXZ(a.x + b.x, a.z + b.z);
    }

    public static VectorXZ operator -(Vector3 a, VectorXZ b)
    {
        return new VectorXZ(a.x - b.x, a.z - b.z);
    }

    public static VectorXZ operator -(VectorXZ a, Vector3 b)
    {
        return new VectorXZ(a.x - b.x, a.z - b.z);
    }

    public static bool operator ==(Vector3 a, VectorXZ b)
    {
        return (VectorXZ)a == b;
    }

    public static bool operator !=(Vector3 a, VectorXZ b)
    {
        return !((VectorXZ)a == b);
    }

    public static bool operator ==(VectorXZ a, Vector3 b)
    {
        return a == (VectorXZ)b;
    }

    public static bool operator !=(VectorXZ a, Vector3 b)
    {
        return !(a == (VectorXZ)b);
    }

    public override bool Equals(object other)
    {
        if (!(other is VectorXZ))
        {
            return false;
        }
        VectorXZ v = (VectorXZ)other;
        return x.Equals(v.x) && z.Equals(v.z);
    }

    public override int GetHashCode()
    {
        return x.GetHashCode() ^ (z.GetHashCode() << 2);
    }
}
