// Stand-in for UnityEngine's renderers and meshes (the Unity engine is not available here): plain holders, nothing is drawn.
using System;

namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        private bool mEnabled = true;
        private Material[] mMaterials = new Material[0];
        // The instance id of the renderer whose own copies mMaterials are (renderer.material copies the shared one once, as Unity does).
        private int mInstancesOwnerId;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public bool isVisible
        {
            get { return mEnabled && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
            set
            {
                Material[] list = (Material[])mMaterials.Clone();
                if (list.Length == 0)
                {
                    list = new Material[1];
                }
                list[0] = value;
                mMaterials = list;
                mInstancesOwnerId = 0;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mMaterials.Clone(); }
            set
            {
                mMaterials = value != null ? (Material[])value.Clone() : new Material[0];
                mInstancesOwnerId = 0;
            }
        }

        // This renderer's own copy of its first material (a blank one where the art is missing).
        public Material material
        {
            get
            {
                Material[] list = materials;
                return list[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (mInstancesOwnerId != GetInstanceID())
                {
                    Material[] list = mMaterials.Length > 0 ? (Material[])mMaterials.Clone() : new Material[1];
                    for (int i = 0; i < list.Length; i++)
                    {
                        if (list[i] == null)
                        {
                            list[i] = new Material((Shader)null);
                            list[i].name = "Default-Material (Instance)";
                        }
                        else
                        {
                            string baseName = list[i].name;
                            list[i] = new Material(list[i]);
                            list[i].name = baseName + " (Instance)";
                        }
                    }
                    mMaterials = list;
                    mInstancesOwnerId = GetInstanceID();
                }
                return (Material[])mMaterials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return transform.localToWorldMatrix; }
        }

        // No mesh here: the bounds are a unit box through the transform (position, rotation, scale).
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 min = t.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f));
                Vector3 max = min;
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = t.TransformPoint(new Vector3(
                        (i & 1) != 0 ? 0.5f : -0.5f,
                        (i & 2) != 0 ? 0.5f : -0.5f,
                        (i & 4) != 0 ? 0.5f : -0.5f));
                    min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
                    max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] mBones = new Transform[0];

        public Mesh sharedMesh;

        public Transform[] bones
        {
            get { return (Transform[])mBones.Clone(); }
            set { mBones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] mVertices = new Vector3[0];
        private Bounds mBounds;

        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Color[] colors = new Color[0];

        public Mesh()
        {
        }

        // Setting the vertices recalculates the bounds, as in Unity.
        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set
            {
                mVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public Bounds bounds
        {
            get { return mBounds; }
            set { mBounds = value; }
        }

        public void RecalculateBounds()
        {
            if (mVertices.Length == 0)
            {
                mBounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = mVertices[0];
            Vector3 max = mVertices[0];
            for (int i = 1; i < mVertices.Length; i++)
            {
                Vector3 v = mVertices[i];
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            mBounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void Clear()
        {
            mVertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
            colors = new Color[0];
            mBounds = new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }

        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
        }
    }
}
