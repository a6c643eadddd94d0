/*
 * Drives a pooled HUD text object that follows a world target. Each public setup method points
 * UIFollowTarget at the target with both cameras, then stores the pool parent and whether the
 * target itself should be despawned. It then starts a coroutine: either a delayed despawn after a
 * score popup, or a countdown that ticks once per second. Each coroutine ends in DestroyObject,
 * which returns this object to the "Objects" pool, and OnDespawned then reparents it.
 */
using UnityEngine;
using System.Collections;

public class UI_HudText_Link : MonoBehaviour
{
	public HUDText hudTxt;
	public UIFollowTarget uiFT;
	public UILabel uiLabel;
	private Transform poolParent;
	private bool isToDespawn;
	
	public void SetUIFTParam(Transform target, Camera gameCamera, Camera uiCamera, Transform parent, bool isDespawnable)
	{
		uiFT.target = target;
		uiFT.gameCamera = gameCamera;
		uiFT.uiCamera = uiCamera;
		uiFT.Spawned();
		poolParent = parent;
		isToDespawn = isDespawnable;
	}
	
	 
	/// <summary>
	/// This waits five times the duration, while SetScore waits four times.
	/// </summary>
	public void SetDespawnDelay(float duration)
	{
		StartCoroutine("DespawnDelay",duration*5f);
	}
	
	public void SetScore(Transform target, Camera gameCamera, Camera uiCamera, float points, Color color, float duration, Transform parent, bool isDespawnable)
	{
		uiFT.target = target;
		uiFT.gameCamera = gameCamera;
		uiFT.uiCamera = uiCamera;
		uiFT.Spawned();
		poolParent = parent;
		isToDespawn = isDespawnable;
		
		hudTxt.Add(points,color,0.25f);
		StartCoroutine("DespawnDelay",duration*4f);
	}
	
	public void SetScore(Transform target, Camera gameCamera, Camera uiCamera, string points, Color color, float duration, Transform parent, bool isDespawnable)
	{
		uiFT.target = target;
		uiFT.gameCamera = gameCamera;
		uiFT.uiCamera = uiCamera;
		uiFT.Spawned();
		poolParent = parent;
		isToDespawn = isDespawnable;
		
		hudTxt.Add(points,color,0.25f);
		StartCoroutine("DespawnDelay",duration*4f);
	}
	
	public void GUICountDown(Transform target,Camera gameCamera, Camera uiCamera, int time, Transform parent)
	{
		uiFT.target = target;
		uiFT.gameCamera = gameCamera;
		uiFT.uiCamera = uiCamera;
		uiFT.Spawned();
		poolParent = parent;
		isToDespawn = true;
		
		StartCoroutine("CountDown",time);
	}
	
	public void GUITrapCountDown(Transform target,Camera gameCamera, Camera uiCamera, int time, Transform parent)
	{
		uiFT.target = target;
		uiFT.gameCamera = gameCamera;
		uiFT.uiCamera = uiCamera;
		uiFT.Spawned();
		poolParent = parent;
		isToDespawn = true;
		
		StartCoroutine("TrapCountDown",time);
	}
	
	/// <summary>
	/// Only the trap countdown is stopped and restarted from the new time; a running CountDown is
	/// left alone.
	/// </summary>
	public void ResetCountDown(int time)
	{
		StopCoroutine("TrapCountDown");
		StartCoroutine("TrapCountDown",time);
	}
	
	IEnumerator TrapCountDown(int time)
	{
		// The label stays blank for the first two ticks. With time 6, it is empty at 6 and 5, then
		// shows "* 4 *" down to "* 0 *", and despawns after seven ticks in total.
		int timeDelay = time-2;
		while(time>=0)
		{
			if(time<=timeDelay) uiLabel.text="* "+time+" *";
			else uiLabel.text=string.Empty;
			// Green at 5 or more, yellow at 3 or 4, red below.
			if(time>=5) uiLabel.color=Color.green;
			else if(time>=3) uiLabel.color=Color.yellow;
			else uiLabel.color=Color.red;
			
			--time;
			yield return new WaitForSeconds(1f);
		}
		
		DestroyObject();
	}
	
	IEnumerator CountDown(int time)
	{
		// This runs time+1 ticks: a time of 3 shows 3, 2, 1, 0 over four seconds.
		while(time>=0)
		{
			uiLabel.text="( "+time+" )";
			if(time>=5) uiLabel.color=Color.green;
			else if(time>=3) uiLabel.color=Color.yellow;
			else uiLabel.color=Color.red;
			
			--time;
			yield return new WaitForSeconds(1f);
		}
		
		DestroyObject();
	}
	
	IEnumerator DespawnDelay(float duration)
	{
		yield return new WaitForSeconds(duration);
		// The followed target is despawned too only when flagged and still active.
		if(isToDespawn && uiFT.target.gameObject.activeSelf) PoolManager.Pools["Objects"].Despawn(uiFT.target);
		DestroyObject();
	}
	
	void DestroyObject()
	{
		// The despawn is skipped once this object is inactive.
		if(gameObject.activeSelf) PoolManager.Pools["Objects"].Despawn(transform);
	}
	
	void OnDespawned()	
	{
		// A null poolParent leaves the object under its current parent.
		if(poolParent != null) transform.parent = poolParent;
	}
}
