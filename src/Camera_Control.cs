/*
 * Moves the camera's parent to follow the player across the grid, keeping it inside the grid
 * edges, while the field of view and the horizontal position sway back and forth. Shake and zoom
 * requests arrive through static events on MyDataStorage.MySingleton, which are subscribed only
 * while the component is enabled. OnDoShake sets an intensity that LateUpdate wears down by a
 * fixed step each frame, jittering position and rotation. OnDoZoom runs a coroutine that changes
 * cameraDistance, and both the view-centre lookup and the edge clamp read that value.
 */
using System.Collections;
using UnityEngine;

public class Camera_Control : MonoBehaviour
{
    private MyDataStorage.MySingleton mySingleton;
    public Transform target;
    public Transform cameraParent;
    public GameObject targetGameObject;
    public Camera particleCamera,mainCamera;
    public float dampTime       = 0.15f;
    public float cameraDistance = 10f;

    private float cameraDisClone = 10f;

    public Vector3 delta       = Vector3.zero;
    public Vector3 destination = Vector3.zero;
    public Vector3 temp        = Vector3.zero;
    private Vector3 velocity   = Vector3.zero;
    public float normal = 60f;
    public float zoom = 55f;
    public float speed = 2;
    public float clampDistance = 3;
    public float pingPongDistance;
    private float pingPongClone;
    public float swayDistance;
    private bool isShaking;
    private float shakeDecay;
    public float shakeDecayValue = 0.02f;
    private float shakeIntensity;
    public float shakeIntensityValue = 0.3f;
    private Quaternion originalRot;

    #region start updatechild

    void Start()
    {
        this.mySingleton = new MyDataStorage.MySingleton();
        this.mainCamera = Camera.main;
        // The camera is a child, and its parent transform is what gets moved and shaken, so this
        // object must have a parent.
        this.cameraParent = this.transform.parent.gameObject.transform;
        this.originalRot    = this.cameraParent.rotation;
        this.cameraDisClone = this.cameraDistance;
        this.isShaking = false;
    }

    void OnEnable()
    {
        MyDataStorage.MySingleton.OnDoShake += this.OnDoShake;
        MyDataStorage.MySingleton.OnDoZoom  += this.OnDoZoom;
    }

    void OnDisable()
    {
        MyDataStorage.MySingleton.OnDoShake -= this.OnDoShake;
        MyDataStorage.MySingleton.OnDoZoom  -= this.OnDoZoom;
    }

    void LateUpdate()
    {
        // With normal 60 and zoom 55 the range is 5, so the field of view oscillates between 60
        // and 55.
        this.pingPongDistance    = Mathf.Abs(this.normal - this.zoom);
        this.swayDistance        = this.pingPongDistance / 2.0f;
        this.mainCamera.fieldOfView = this.normal - Mathf.PingPong(Time.time * this.speed, this.pingPongDistance);
        if (particleCamera != null)
        {
            particleCamera.fieldOfView = Camera.main.fieldOfView;
        }

        if (this.target != null && this.target.gameObject.activeSelf)
        {

            // The x margin shrinks with zoom. With clampDistance 3 at full distance 10, x stays in
            // 3..CountCol-3; at distance 3 the factor 0.3 gives 0.9..CountCol-0.9. z is held in
            // 2..CountRow-2.
            this.temp.x = Mathf.Clamp(this.target.position.x,
                this.clampDistance * (this.cameraDistance / this.cameraDisClone),
                this.mySingleton.CountCol - this.clampDistance * (this.cameraDistance / this.cameraDisClone));
            this.temp.y = this.target.position.y;
            this.temp.z = Mathf.Clamp(this.target.position.z, this.clampDistance / 1.5f,
                this.mySingleton.CountRow - this.clampDistance / 1.5f);

            // swayDistance
            this.temp.x += (this.pingPongDistance / 2.0f - Mathf.PingPong(Time.time * this.speed / 2, this.pingPongDistance)) / 2.0f;


            // camera
            this.delta       = this.temp - this.mainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, this.cameraDistance));
            // delta is the offset from the world point under the viewport centre, at
            // cameraDistance, to the target point. Moving the parent by delta would centre the
            // target, and SmoothDamp eases toward that over about dampTime.
            this.destination = this.cameraParent.position + this.delta;
            this.temp        = Vector3.SmoothDamp(this.cameraParent.position, this.destination, ref this.velocity, this.dampTime);
            this.cameraParent.position = this.temp;
        }
        else if (this.targetGameObject == null)
        {
            // The player is looked up by tag only when no object is cached; a cached but inactive
            // target leaves the camera still.
            this.targetGameObject = GameObject.FindGameObjectWithTag("player");
            if (this.targetGameObject != null)
            {
                this.target = this.targetGameObject.transform;
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            this.OnDoShake(5);
        }

        // shake camera
        if (this.shakeIntensity > 0)
        {
            this.shakeIntensity -= this.shakeDecay;
            if (this.shakeIntensity < 0)
            {
                this.shakeIntensity = 0;
            }
            this.cameraParent.position = this.cameraParent.position + Random.insideUnitSphere * this.shakeIntensity;
            this.cameraParent.rotation = new Quaternion(this.originalRot.x + Random.Range(-this.shakeIntensity, this.shakeIntensity) * .2f,
                                                this.originalRot.y + Random.Range(-this.shakeIntensity, this.shakeIntensity) * .2f,
                                                this.originalRot.z + Random.Range(-this.shakeIntensity, this.shakeIntensity) * .2f,
                                                this.originalRot.w + Random.Range(-this.shakeIntensity, this.shakeIntensity) * .2f);
        }
        else if (this.isShaking)
        {
            this.isShaking = false;
        }
    }
    #endregion


    public void OnDoShake(float distance)
    {
        // Closer events shake harder. Up to 2 uses double strength, from 2 to 10 the multiplier 2
        // - distance/10 falls from 1.8 to 1, and beyond 10 the call is ignored. Decay scales with
        // intensity, so every shake lasts 15 frames (for example 0.45 / 0.03 at distance 5).
        if (distance <= 2)
        {
            this.shakeIntensity = this.shakeIntensityValue * 2;
            this.shakeDecay     = this.shakeDecayValue * 2;
            this.isShaking      = true;
        }
        else if (distance <= 10)
        {
            distance            = 2 - (distance / 10);
            this.shakeIntensity = this.shakeIntensityValue * distance;
            this.shakeDecay     = this.shakeDecayValue * distance;
            this.isShaking      = true;
        }
    }

    public void OnDoZoom(bool zoomOut)
    {
        // Stopping by name first cancels a zoom that is still running, so the latest request wins
        // and two loops never fight over cameraDistance.
        StopCoroutine("SmoothZoom");
        StartCoroutine("SmoothZoom", zoomOut);
    }


    IEnumerator SmoothZoom(bool zoomOut)
    {
        // Zooming out grows the distance by 2.5 per second, one step per physics update, then
        // snaps it to the stored starting value. Zooming in shrinks it at 5 per second, down to
        // exactly 3.
        if (zoomOut)
        {
            while (this.cameraDistance < this.cameraDisClone)
            {
                this.cameraDistance += Time.deltaTime * 2.5f;
                yield return new WaitForFixedUpdate();
            }

            this.pingPongClone   = pingPongDistance;
            this.cameraDistance = this.cameraDisClone;
        }
        else
        {
            this.pingPongDistance = this.pingPongClone;
            this.pingPongDistance = 0;
            while (this.cameraDistance > 3)
            {
                this.cameraDistance -= Time.deltaTime * 5f;
                yield return new WaitForFixedUpdate();
            }

            this.cameraDistance = 3;
        }
    }
}
