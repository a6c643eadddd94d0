// Stand-in for UnityEngine's Camera: keeps the view settings and maps viewport points to the world
// and back (nothing is rendered). Camera.main is the first enabled camera on an active object
// tagged "MainCamera".
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Simulation.cameras)
				{
					if (!c.destroyed && c.isEnabled && c.go.activeState && c.go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get { return Simulation.cameras.FindAll(c => !c.destroyed && c.isEnabled && c.go.activeState).ToArray(); }
		}

		void HalfSize(float distance, out float halfW, out float halfH)
		{
			halfH = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfW = halfH * aspect;
		}

		// x, y in 0..1 across the view, z = distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			HalfSize(v.z, out float hw, out float hh);
			Vector3 local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			HalfSize(local.z, out float hw, out float hh);
			if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
		}
	}
}
