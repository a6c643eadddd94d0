// Stand-in for NGUI's TweenScale: the asset-store package is not available here. Scales the
// GameObject's transform from its current localScale to the given scale over the given time.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from, to;
	public float duration;
	private float m_elapsed;

	/// <summary>Starts (or restarts) the tween on go and returns it.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.m_elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f) tween.Update();
		return tween;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(m_elapsed / duration) : 1f;
		transform.localScale = Vector3.Lerp(from, to, t);
		if (t >= 1f) enabled = false;
	}
}
