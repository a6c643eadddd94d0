/*
 * Each LateUpdate turns the object so that its forward matches the camera's up and its up leans
 * toward the camera's back.
 */
using UnityEngine;

public class Item_Billboard_Mode : MonoBehaviour {
	public Camera	m_Camera;
	public Transform myTransform;
	public Transform cameraTransform;

	void Start ()
	{	myTransform = transform;
		cameraTransform = m_Camera.transform;
	}

	void LateUpdate ()
	{	if (m_Camera != null) {
			myTransform.LookAt (myTransform.position + cameraTransform.rotation * Vector3.up, 
				cameraTransform.rotation * Vector3.back);
		}
	}
}
