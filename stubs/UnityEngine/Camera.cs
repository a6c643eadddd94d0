// Stand-in for UnityEngine's Camera: keeps the view settings and maps viewport points to the world
// (nothing is rendered). Camera.main is the first enabled camera on an active object
// tagged "MainCamera".
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		const float Aspect = 16f / 9f;
		public float fieldOfView = 60f;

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

		// x, y in 0..1 across a 16:9 perspective view, z = distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float halfH = v.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), halfW = halfH * Aspect;
			Vector3 local = new Vector3((v.x * 2f - 1f) * halfW, (v.y * 2f - 1f) * halfH, v.z);
			return transform.position + transform.rotation * local;
		}
	}
}
