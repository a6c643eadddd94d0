// Stand-in for UnityEngine's renderers, Material and LensFlare: they keep the state the game sets and
// reads back; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 2000;

		// Stand-in constructor: a blank material with a name.
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;
		[NonSerialized] bool instanced;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; instanced = false; }
		}

		// As in Unity, the first use gives this renderer a copy of its own.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) shared = new Material(shared.name + " (Instance)") { renderQueue = shared.renderQueue };
				instanced = true;
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = Color.white;
	}
}
