using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 热成像视图：挂在场景、武器、手、载具和动物上，切换视图时把子物体渲染器的材质换成热成像材质。
/// 动物的器官网格（名字含 "XNF"：心、脑、肺）只在热成像里显示，身体（Cover）盖在外面；死后换成冷色。
/// </summary>
public class InfraredManager : MonoBehaviour
{
    public enum ShaderType
    {
        Environment,
        AnimalShader,
    }

    public enum ViewMode
    {
        Default,
        Infrared,
    }

    public ShaderType mCurrentShader = ShaderType.Environment;

    /// <summary>
    /// 同种动物共用热成像材质（按原材质缓存），否则每个物体各自生成
    /// </summary>
    public bool IsShare = false;

    const string EnvironmentShaderName = "Thermal/Environment";
    const string LiveShaderName = "Thermal/AnimalLive";
    const string DieShaderName = "Thermal/AnimalDie";
    const string OrganShaderName = "Thermal/AnimalOrgan";
    const string OrganRenderName = "XNF";

    static Dictionary<string, Material> shareMaterials = new Dictionary<string, Material>();

    private Dictionary<string, Material> ownMaterials = new Dictionary<string, Material>();
    private List<Renderer> renderers = new List<Renderer>();
    private List<Material[]> defaultMaterials = new List<Material[]>();
    private List<bool> defaultEnables = new List<bool>();

    private bool isInfrared = false;
    private bool isDie = false;
    private bool isCover = false;
    private bool isShowCover = true;
    private bool isShowLive = true;

    void Awake()
    {
        Messager.SetViewModeAction += OnViewModeChange;
    }

    void Start()
    {
        if (!isInfrared && SingletonUnity<ViewManager>.Exists &&
            SingletonUnity<ViewManager>.Instance.CurrentViewMode == ViewMode.Infrared)
        {
            SetInfrared(true);
        }
    }

    void OnDestroy()
    {
        Messager.SetViewModeAction -= OnViewModeChange;
        foreach (Material material in ownMaterials.Values)
        {
            if (material != null)
            {
                Destroy(material);
            }
        }
        ownMaterials.Clear();
    }

    void OnViewModeChange(bool infrared)
    {
        if (this == null)
        {
            Messager.SetViewModeAction -= OnViewModeChange;
            return;
        }
        SetInfrared(infrared);
    }

    public void SetInfrared(bool infrared)
    {
        if (infrared)
        {
            isInfrared = true;
            CollectRenderers();
            ApplyInfrared();
        }
        else
        {
            isDie = false;
            if (isInfrared)
            {
                isInfrared = false;
                RestoreDefault();
            }
        }
    }

    public void SetAnimalDie()
    {
        isDie = true;
        if (isInfrared)
        {
            ApplyInfrared();
        }
    }

    /// <summary>
    /// 死亡动物贴地显示（与 Animal.SetAimalCover 对原材质的设置相同）
    /// </summary>
    public void SetALlAnimalCover(bool enable)
    {
        isCover = enable;
        if (isInfrared)
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                if (renderers[i] != null)
                {
                    SetCoverOffset(renderers[i], renderers[i].sharedMaterials);
                }
            }
        }
    }

    /// <summary>
    /// 热成像下是否画动物的身体
    /// </summary>
    public void SetAnimalCoverInfraredRender(bool isShow)
    {
        isShowCover = isShow;
        if (isInfrared)
        {
            ApplyInfrared();
        }
    }

    /// <summary>
    /// 热成像下是否画活着的器官
    /// </summary>
    public void EnableAllInfraredLiveRender(bool isShow)
    {
        isShowLive = isShow;
        if (isInfrared)
        {
            ApplyInfrared();
        }
    }

    private bool IsAnimalDie()
    {
        if (isDie)
        {
            return true;
        }
        Animal animal = GetComponent<Animal>();
        return animal != null && !animal.IsALive;
    }

    // 记下各渲染器的原材质（属于子物体上另一个 InfraredManager 的不管）
    private void CollectRenderers()
    {
        Renderer[] all = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < all.Length; i++)
        {
            Renderer renderer = all[i];
            if (renderers.Contains(renderer) || FindOwner(renderer.transform) != this)
            {
                continue;
            }
            renderers.Add(renderer);
            defaultMaterials.Add(renderer.sharedMaterials);
            defaultEnables.Add(renderer.enabled);
        }
    }

    private InfraredManager FindOwner(Transform t)
    {
        while (t != null)
        {
            InfraredManager owner = t.GetComponent<InfraredManager>();
            if (owner != null)
            {
                return owner;
            }
            t = t.parent;
        }
        return null;
    }

    private void ApplyInfrared()
    {
        bool die = mCurrentShader == ShaderType.AnimalShader && IsAnimalDie();
        for (int i = 0; i < renderers.Count; i++)
        {
            Renderer renderer = renderers[i];
            if (renderer == null)
            {
                continue;
            }
            string shaderName = EnvironmentShaderName;
            bool enable = defaultEnables[i];
            if (mCurrentShader == ShaderType.AnimalShader)
            {
                if (renderer.name.Contains(OrganRenderName))
                {
                    shaderName = OrganShaderName;
                    enable = isShowLive && !die;
                }
                else
                {
                    shaderName = die ? DieShaderName : LiveShaderName;
                    enable = isShowCover;
                }
            }

            Material[] source = defaultMaterials[i];
            Material[] materials = new Material[source.Length];
            for (int j = 0; j < source.Length; j++)
            {
                materials[j] = GetInfraredMaterial(source[j], shaderName);
            }
            SetCoverOffset(renderer, materials);
            renderer.sharedMaterials = materials;
            renderer.enabled = enable;
        }
    }

    private void RestoreDefault()
    {
        for (int i = 0; i < renderers.Count; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].sharedMaterials = defaultMaterials[i];
                renderers[i].enabled = defaultEnables[i];
            }
        }
        renderers.Clear();
        defaultMaterials.Clear();
        defaultEnables.Clear();
    }

    private void SetCoverOffset(Renderer renderer, Material[] materials)
    {
        if (mCurrentShader != ShaderType.AnimalShader)
        {
            return;
        }
        float offset;
        if (renderer.name.Contains("XNF_XNF"))
        {
            offset = isCover ? 2.5f : 1.5f;
        }
        else
        {
            offset = isCover ? 1f : 0f;
        }
        for (int j = 0; j < materials.Length; j++)
        {
            if (materials[j] != null)
            {
                materials[j].SetFloat("_Offset", offset);
            }
        }
    }

    private Material GetInfraredMaterial(Material source, string shaderName)
    {
        if (source == null)
        {
            return null;
        }
        Dictionary<string, Material> cache = IsShare ? shareMaterials : ownMaterials;
        string key = shaderName + "#" + source.GetInstanceID();
        Material material;
        if (cache.TryGetValue(key, out material) && material != null)
        {
            return material;
        }
        Shader shader = Shader.Find(shaderName);
        if (shader == null)
        {
            return source;
        }
        material = new Material(source);
        material.name = source.name + " (" + shaderName + ")";
        material.shader = shader;
        cache[key] = material;
        return material;
    }
}
