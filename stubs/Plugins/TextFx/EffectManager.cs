// Stand-in for the TextFx package's EffectManager (text animations): the asset-store package is not
// available here. The animation is drawing only and nothing reads it back, so both calls do nothing.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	/// <summary>Would rewind the text animation.</summary>
	public void ResetAnimation()
	{
	}

	/// <summary>Would play the text animation from its start after delay seconds.</summary>
	public void PlayAnimation(float delay)
	{
	}
}
