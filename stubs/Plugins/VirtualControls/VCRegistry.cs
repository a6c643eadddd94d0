// Part of the virtual controls package's stand-in (the asset-store package is not available here):
// the registry by GameObject name that VCAnalogJoystickBase and VCButtonBase fill when they wake.
using System.Collections.Generic;
using UnityEngine;

static class VCRegistry<T> where T : MonoBehaviour
{
	private static readonly Dictionary<string, T> s_instances = new Dictionary<string, T>();

	static VCRegistry()
	{
		Simulation.OnReset += s_instances.Clear;
	}

	public static void Add(T control)
	{
		s_instances[control.gameObject.name] = control;
	}

	/// <summary>The control registered under name, or null.</summary>
	public static T Get(string name)
	{
		T control;
		return s_instances.TryGetValue(name, out control) && control != null ? control : null;
	}
}
