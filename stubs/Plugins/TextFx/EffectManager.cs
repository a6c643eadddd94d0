// Stand-in for the TextFx package's EffectManager (text animations): the asset-store package is not
// available here. The animation is drawing only; the stand-in only counts the plays (what would show).
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	/// <summary>Stand-in only: how many times the animation has been played.</summary>
	public int PlayCount { get; private set; }

	/// <summary>Would rewind the text animation.</summary>
	public void ResetAnimation()
	{
	}

	/// <summary>Would play the text animation from its start after delay seconds.</summary>
	public void PlayAnimation(float delay)
	{
		PlayCount++;
	}
}
