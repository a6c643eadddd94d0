// Stand-in for NGUI's TweenScale: the asset-store package is not available here. Scales the
// GameObject's transform from its current localScale to the given scale over the given time.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	private Vector3 m_from, m_to;
	private float m_duration, m_elapsed;

	/// <summary>Starts (or restarts) the tween on go.</summary>
	public static void Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.m_from = go.transform.localScale;
		tween.m_to = scale;
		tween.m_duration = duration;
		tween.m_elapsed = 0f;
		tween.enabled = true;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(m_elapsed / m_duration);
		transform.localScale = Vector3.Lerp(m_from, m_to, t);
		if (t >= 1f) enabled = false;
	}
}
