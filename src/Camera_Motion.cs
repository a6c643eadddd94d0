/*
 * Makes the camera pulse its field of view between normal and zoom while easing its local x back
 * and forth around zero, recomputing both every LateUpdate.
 */
using UnityEngine;
 
public class Camera_Motion : MonoBehaviour
{
    public Camera mainCamera;
    private Transform myTransform;
    public float dampTime = 0.15f;
    public float normal = 60f;
    public float zoom = 55f;
    public float speed = 2;
    public float pingPongDistance;
    public float swayDistance;
    Vector3 targetPosition = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    void Start()
    {
        mainCamera = Camera.main;
        myTransform = transform;
    }
 
    void LateUpdate()
    {
        pingPongDistance = Mathf.Abs(normal - zoom);
        swayDistance = pingPongDistance / 2.0f;
 
        mainCamera.fieldOfView = normal - Mathf.PingPong(Time.time * speed, pingPongDistance);
        targetPosition = myTransform.localPosition;
        // With a range of 5 the sway is 2.5, so target x runs from -1.25/15 to +1.25/15, about
        // ±0.08 units.
        targetPosition.x = (Mathf.PingPong(Time.time * speed / 3, swayDistance) - swayDistance / 2.0f)/15.0f;
        myTransform.localPosition = Vector3.SmoothDamp(myTransform.localPosition, targetPosition, ref velocity, dampTime);
    }
}
