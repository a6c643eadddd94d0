// Stand-in for the virtual controls package's VCAnalogJoystickBase: the asset-store package is not
// available here. Registered by its GameObject's name when it wakes; the host sets the axes.
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
	/// <summary>The knob; the game switches its collider on and off.</summary>
	public GameObject movingPart;

	/// <summary>-1..1, set by the host (stand-in only setter).</summary>
	public float AxisX { get; set; }
	public float AxisY { get; set; }

	void Awake()
	{
		VCRegistry<VCAnalogJoystickBase>.Add(this);
	}

	/// <summary>The joystick registered under name, or null.</summary>
	public static VCAnalogJoystickBase GetInstance(string name)
	{
		return VCRegistry<VCAnalogJoystickBase>.Get(name);
	}
}
