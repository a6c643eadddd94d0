/*
 * When isDrawGizmoz is set, draws a wire box of rectSize at the object's position in the Scene
 * view; a zero size becomes 1×1×1 at Start.
 */
using UnityEngine;
 
public class Floor_GUI : MonoBehaviour
{
    public Transform myTransform;
    public Vector3 rectSize; 
    public bool isDrawGizmoz;

    void Start()
    {
        this.myTransform = this.transform;
        if (rectSize == Vector3.zero)
        {
            rectSize = new Vector3(1, 1, 1);
        }
    }

    void OnDrawGizmos()
    {
        if (isDrawGizmoz)
        {
            Gizmos.DrawWireCube(myTransform.position, rectSize);
        }
    }


}
