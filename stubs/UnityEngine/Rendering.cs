// Stand-in for UnityEngine's renderers, Material and LensFlare: they keep the state the game sets and
// reads back; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;

		// Stand-in constructors: a blank material (with a name).
		public Material() { }
		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material[] shared = new Material[0];
		[NonSerialized] bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}

		// As in Unity, the first use gives this renderer copies of its own.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; instanced = true; }
		}

		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
			{
				if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen;
	}

	public class ParticleSystemRenderer : Renderer { }

	public sealed class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = Color.white;
	}
}
