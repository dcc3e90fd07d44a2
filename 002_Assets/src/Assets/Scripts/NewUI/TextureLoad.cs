/*
 * Loads textures by name through AssetManager and keeps each AssetBase it touched, listed once, so
 * UnloadTexture can release them together. GetTexture loads the asset if needed and returns
 * LoadAsset(name) as a Texture. It returns null for an unknown name or a non-texture result.
 * UnloadTexture calls UnLoad(false) on each kept asset and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureLoad : Singleton<TextureLoad> {
    List<AssetBase> textureList = new List<AssetBase>();

    public Texture GetTexture(string name) {
        AssetBase assetBase = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(name);
        if (assetBase != null) {
            if (!textureList.Contains(assetBase)) {
                textureList.Add(assetBase);
            }
            if (!assetBase.IsLoad) {
                assetBase.Load();
            }
            Texture obj = assetBase.LoadAsset(name) as Texture;
            return obj;
        }
        return null;
    }

    public void UnloadTexture() {
        for (int i = 0; i < textureList.Count; ++i) {
            if (textureList[i] != null) {
                textureList[i].UnLoad(false);
            }
        }
        textureList.Clear();
    }
}
