// Stand-in for the virtual controls package's VCButtonBase: the asset-store package is not available
// here. Registered by its GameObject's name when it wakes; the host presses it.
using UnityEngine;

public class VCButtonBase : MonoBehaviour
{
	private int m_pressFrame = -1;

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

	void Awake()
	{
		VCRegistry<VCButtonBase>.Add(this);
	}

	/// <summary>The button registered under name, or null.</summary>
	public static VCButtonBase GetInstance(string name)
	{
		return VCRegistry<VCButtonBase>.Get(name);
	}
}
