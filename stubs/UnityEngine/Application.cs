// Stand-in for UnityEngine's Application and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath;

		public static bool isPlaying { get { return true; } }

		// Settable (stand-in only); by default a folder under the user's local application data,
		// created if missing.
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AntGame");
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set { dataPath = value; }
		}
	}

	public struct LayerMask
	{
		// The fixed layer table: the layers the game names.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "UI", 5 }, { "EnemyCollider", 8 }, { "BombsCollider", 9 }, { "Particles", 10 }
		};

		public static int NameToLayer(string layerName)
		{
			return layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}
	}
}
