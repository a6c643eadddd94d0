/*
 * Shifts this object's material render queue up by 1001 so it draws later.
 */
using UnityEngine;

public class Props_Mat_Queue : MonoBehaviour
{
	void Start ()
	{
		renderer.material.renderQueue += 1001;	
	}
}
