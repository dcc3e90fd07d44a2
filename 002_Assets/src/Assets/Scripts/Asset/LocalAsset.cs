using UnityEngine;
using System.IO;

/// <summary>
/// An asset shipped in the game's Resources: loaded from there, never downloaded.
/// </summary>
public class LocalAsset : AssetBase
{
    private const string ResourcesFolder = "Resources/";

    //the path Resources.Load takes: below the Resources folder, no extension
    public string ResourcePath { get; private set; }

    public override bool IsDownLoaded
    {
        get
        {
            return true;
        }
    }

    public override void Init()
    {
        FullName = FullName.Replace('\\', '/');
        Name = Path.GetFileNameWithoutExtension(FullName);
        PathName = string.Empty;

        string path = FullName;
        int index = path.LastIndexOf(ResourcesFolder);
        if (index != -1)
        {
            path = path.Substring(index + ResourcesFolder.Length);
        }
        int dot = path.LastIndexOf('.');
        if (dot > path.LastIndexOf('/'))
        {
            path = path.Substring(0, dot);
        }
        ResourcePath = path;
    }

    public override bool Load()
    {
        if (IsLoad)
        {
            return true;
        }
        AssetObject = Resources.Load(ResourcePath);
        return IsLoad;
    }

    //one asset a file: the name asks for the asset itself
    public override object LoadAsset(string name)
    {
        Load();
        return AssetObject;
    }

    public override object LoadAsset()
    {
        return LoadAsset(Name);
    }

    public override void UnLoad(bool isForce)
    {
        AssetObject = null;
    }
}
