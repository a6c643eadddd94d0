/*
 * Shows a countdown in the label, one step per second, then restores the stored parent and
 * despawns itself into the "Objects" pool.
 */
using UnityEngine;
using System.Collections;

public class UISeqMove : UIProgressBarBase {

	public UILabel uiLabel;

	private Transform myParent;

	public void GUICountDown( GameObject target , Camera camera , int count,Transform parent) {

	myParent = parent;
	anchorObject = target;
	anchorCamera = camera;

		StartCoroutine("CountDown", count);

		Debug.Log (myParent + " " + anchorObject + " " + anchorCamera + " " + count);
	}
	
	IEnumerator CountDown( int count )
	{
		// Labels run from count down to 1; a count of zero or less despawns at once.
		while (count >0) {
		        uiLabel.text = "( "+count+" )";
				count--;
    		    yield return new WaitForSeconds(1);
			}
	DestroyObject ();
	}

	void DestroyObject()
	{
		 transform.parent = myParent;
        PoolManager.Pools["Objects"].Despawn(this.transform);
	}
}
