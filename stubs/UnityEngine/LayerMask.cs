// Stand-in for UnityEngine.LayerMask (the Unity engine is not available here).
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, and names for the layer numbers the scripts use by number (the project's names are not in the commit):
		// 9 animals, 10 what animals walk around, 11 the ground, 12 animals with a shadow, 13 the weapon on show.
		static readonly string[] sNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "Animal", "Obstacle", "Ground", "AnimalShadow", "WeaponShow", "", "",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", ""
		};

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= sNames.Length)
				return "";
			return sNames[layer];
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			for (int i = 0; i < sNames.Length; i++)
			{
				if (sNames[i] == layerName)
					return i;
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			for (int i = 0; i < layerNames.Length; i++)
			{
				int layer = NameToLayer(layerNames[i]);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
