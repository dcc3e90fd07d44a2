// Stand-in for NGUI's UIAtlas and UISpriteData (the NGUI asset is not available here): the atlas material and its list of sprites.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	/// <summary>
	/// The atlas material (the art is missing here: a blank one when none was given).
	/// </summary>
	public Material spriteMaterial
	{
		get
		{
			if (material == null)
			{
				material = new Material(Shader.Find("Unlit/Transparent Colored"));
			}
			return material;
		}
		set { material = value; }
	}

	public Texture texture
	{
		get { return spriteMaterial.mainTexture; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || mSprites == null)
		{
			return null;
		}
		for (int i = 0; i < mSprites.Count; ++i)
		{
			UISpriteData s = mSprites[i];
			if (s != null && s.name == name)
			{
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Names of the sprites, in the atlas order.
	/// </summary>
	public List<string> GetListOfSprites()
	{
		List<string> names = new List<string>();
		if (mSprites != null)
		{
			for (int i = 0; i < mSprites.Count; ++i)
			{
				if (mSprites[i] != null)
				{
					names.Add(mSprites[i].name);
				}
			}
		}
		return names;
	}
}
