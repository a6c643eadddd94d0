/*
 * Fades a UIPanel's alpha in or out over frames and toggles the BoxColliders on the panel's direct
 * children. Fading out disables the colliders first and disables the panel at the end. Fading in
 * enables the panel first and the colliders only once alpha reaches 1.
 */
using UnityEngine;
using System.Collections;

public class UI_Fade_Effect : MonoBehaviour
{
	public UIPanel uiPanel;
	private float alpha;
	public float speed = 0.25f;
	public bool isAutoCollider=true;
	private BoxCollider boxCollider;
	
	public void PanelFade(bool fadeIn)
	{
		if(uiPanel != null)
		{
			// Stopping the running fade first lets a new call reverse it instead of two loops
			// fighting over alpha.
			StopCoroutine("StartPanelFade");
			StartCoroutine("StartPanelFade",fadeIn);
		}
	}
	
	public void PanelAlpha(float range)
	{
		if(uiPanel != null) uiPanel.alpha = range;
	}
	
	IEnumerator StartPanelFade(bool fadeIn)
	{
		if(!fadeIn)
		{
			ColliderState(fadeIn);
			while(uiPanel.alpha>0f)
			{
				// Alpha moves by speed per second, so 0.25 takes about four seconds for a full
				// fade.
				alpha = uiPanel.alpha - Time.deltaTime*speed;
				if(alpha<0f) alpha = 0f;
				uiPanel.alpha = alpha;
				yield return new WaitForFixedUpdate();
			}
			uiPanel.enabled = fadeIn;
		}
		else
		{
			uiPanel.enabled = fadeIn;
			while(uiPanel.alpha<1f)
			{
				alpha = uiPanel.alpha + Time.deltaTime*speed;
				if(alpha>1f) alpha = 1f;
				uiPanel.alpha = alpha;
				yield return new WaitForFixedUpdate();
			}
			ColliderState(fadeIn);
		}
	}
	
	void ColliderState(bool isEnabled)
	{
		if(isAutoCollider)
		{
			// Iterating a Transform visits only direct children, so colliders on deeper
			// descendants are left alone.
			foreach(Transform t in transform)
			{
				boxCollider = t.GetComponent<BoxCollider>();
				if(boxCollider != null) boxCollider.enabled = isEnabled;
			}
		}
	}
}
