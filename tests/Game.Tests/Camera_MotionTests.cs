using UnityEngine;
using Xunit;

public class Camera_MotionTests
{
	// Camera_Motion runs through the engine loop: Start picks up Camera.main, and each LateUpdate
	// sets the field of view from simulated time and sways the rig's local x.
	[Fact]
	public void FieldOfViewPulsesWithTimeAndTheSwayStaysWithinItsBand()
	{
		Simulation.Reset();
		Random.seed = 1;
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		GameObject rig = new GameObject("Camera Rig");
		rig.AddComponent<Camera_Motion>();

		// 60 - PingPong(time * 2, 5): 58 after one second, 56 after three.
		Simulation.Advance(1f);
		Assert.Equal(58f, camera.fieldOfView, 3);
		// The sway target (PingPong(time * 2 / 3, 2.5) - 1.25) / 15 starts at -1.25 / 15 and rises to
		// about -0.039 by now; the smoothed x trails behind it.
		Assert.InRange(rig.transform.localPosition.x, -0.084f, -0.039f);
		Simulation.Advance(2f);
		Assert.Equal(56f, camera.fieldOfView, 3);

		// Over one sway period x swings to both sides but never past 1.25 / 15.
		float min = 0f, max = 0f;
		for (int frame = 0; frame < 400; frame++) {
			Simulation.Step();
			Vector3 p = rig.transform.localPosition;
			min = Mathf.Min(min, p.x);
			max = Mathf.Max(max, p.x);
			Assert.Equal(0f, p.y);
			Assert.Equal(0f, p.z);
			Assert.InRange(camera.fieldOfView, 55f, 60f);
		}
		Assert.InRange(min, -0.084f, -0.07f);
		Assert.InRange(max, 0.07f, 0.084f);
	}
}
