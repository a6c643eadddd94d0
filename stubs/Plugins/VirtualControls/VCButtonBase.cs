// Stand-in for the virtual controls package's VCButtonBase: the asset-store package is not available
// here. A registry of buttons by name, filled when each wakes; the host presses them.
using System.Collections.Generic;
using UnityEngine;

public class VCButtonBase : MonoBehaviour
{
	/// <summary>Registry name; when empty, the GameObject's name.</summary>
	public string vcName;

	private int m_pressFrame = -1;

	private static readonly Dictionary<string, VCButtonBase> s_instances = new Dictionary<string, VCButtonBase>();

	static VCButtonBase()
	{
		Simulation.OnReset += s_instances.Clear;
	}

	/// <summary>True during the one frame in which a press began.</summary>
	public bool PressBeganThisFrame
	{
		get { return Time.frameCount == m_pressFrame; }
	}

	/// <summary>Stand-in only: press the button; PressBeganThisFrame is true during the next frame only.</summary>
	public void Press()
	{
		m_pressFrame = Time.frameCount + 1;
	}

	protected void Awake()
	{
		s_instances[string.IsNullOrEmpty(vcName) ? gameObject.name : vcName] = this;
	}

	/// <summary>The button registered under name, or null.</summary>
	public static VCButtonBase GetInstance(string name)
	{
		VCButtonBase button;
		return s_instances.TryGetValue(name, out button) && button != null ? button : null;
	}
}
