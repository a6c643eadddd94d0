// Stand-in for the virtual controls package's VCAnalogJoystickBase: the asset-store package is not
// available here. A registry of joysticks by name, filled when each wakes; the host sets the axes.
using System.Collections.Generic;
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
	/// <summary>Registry name; when empty, the GameObject's name.</summary>
	public string vcName;
	/// <summary>The knob; the game switches its collider on and off.</summary>
	public GameObject movingPart;

	/// <summary>-1..1, set by the host (stand-in only setter).</summary>
	public float AxisX { get; set; }
	public float AxisY { get; set; }

	private static readonly Dictionary<string, VCAnalogJoystickBase> s_instances = new Dictionary<string, VCAnalogJoystickBase>();

	static VCAnalogJoystickBase()
	{
		Simulation.OnReset += s_instances.Clear;
	}

	protected void Awake()
	{
		s_instances[string.IsNullOrEmpty(vcName) ? gameObject.name : vcName] = this;
	}

	/// <summary>The joystick registered under name, or null.</summary>
	public static VCAnalogJoystickBase GetInstance(string name)
	{
		VCAnalogJoystickBase joystick;
		return s_instances.TryGetValue(name, out joystick) && joystick != null ? joystick : null;
	}
}
