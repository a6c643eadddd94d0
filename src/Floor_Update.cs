/*
 * Fits a grid's floor and its four border pieces to the grid size whenever MySingleton raises
 * OnFloorUpdate. The floor is scaled to the column and row counts and centred. The four borders,
 * found under the shared parent when not assigned, are shuffled onto the four corners, so each
 * update may put a different border on each side. The particle object is then moved over the floor
 * centre, and the border that lands in the last slot has its obstacle renderers hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Floor_Update : MonoBehaviour
{
    // variables
    public Transform myTransform;
    public Transform myParticles;
    public Transform borderLeft, borderRight, borderUp, borderDown;
    private Transform allocated;
    private Vector3 borderVector;
    public List<int> randomBorders;
    public PathGridComponent pathGrid;

    // on
    void OnEnable()
    {
        MyDataStorage.MySingleton.OnFloorUpdate += this.OnFloorUpdate;
    }



    void OnDisable()
    {
        MyDataStorage.MySingleton.OnFloorUpdate -= this.OnFloorUpdate;
    }




    // awake
    void Awake()
    {
        this.randomBorders = new List<int>();
        // The parent must carry a PathGridComponent, because its column and row counts drive every
        // size and position here.
        this.pathGrid      = this.transform.parent.GetComponent<PathGridComponent>();
        this.myTransform   = this.transform;
        CheckBorders();
    }



    private void CheckBorders()
    {
        if (this.borderLeft == null)
        {
            this.borderLeft = this.myTransform.parent.Find("BorderLeft");
        }
        if (this.borderRight == null)
        {
            this.borderRight = this.myTransform.parent.Find("BorderRight");
        }
        if (this.borderUp == null)
        {
            this.borderUp = this.myTransform.parent.Find("BorderUp");
        }
        if (this.borderDown == null)
        {
            this.borderDown = this.myTransform.parent.Find("BorderDown");
        }
    }

    // on floor update
    private void OnFloorUpdate()
    {
        // A 10 by 8 grid gives scale (10, 1, 8) and local position (5, 0, 4), which centres the
        // floor on the grid.
        this.myTransform.localScale = new Vector3(pathGrid.m_numberOfColumns, 1, pathGrid.m_numberOfRows);
        this.myTransform.localPosition = new Vector3(pathGrid.m_numberOfColumns / 2.0f, 0,
            pathGrid.m_numberOfRows / 2.0f);
        AlignBorders();
        AlignParticles();
        MeshHide(this.borderLeft.GetComponentsInChildren<Props_Child_Collider_All>());
        MeshHide(this.borderRight.GetComponentsInChildren<Props_Child_Collider_All>());
        MeshHide(this.borderUp.GetComponentsInChildren<Props_Child_Collider_All>());
        MeshHide(this.borderDown.GetComponentsInChildren<Props_Child_Collider_All>());
    }

    void MeshHide(Props_Child_Collider_All[] pCCAll)
    {
        foreach (var child in pCCAll)
        {
            // randomBorders[3] is the border placed in slot 3, at (columns, 0, 0). Every child
            // whose borderNum equals that index has all of its renderers turned off.
            if (randomBorders[3] == child.borderNum)
            {
                foreach (var renderer in child.obsRenderer)
                {
                    renderer.enabled = false;
                }
            }
        }
    }


    private void AlignParticles()
    {
        if (myParticles != null)
        {
            myParticles.position = new Vector3(this.myTransform.position.x,
                myParticles.position.y, this.myTransform.position.z);
        }
    }

    private void AlignBorders()
    {
        // randomBorders is rebuilt as 0..3 and then shuffled by swapping each slot with a random
        // slot at or after it, which gives an even random order. For example, if slot 0 draws 2,
        // the list becomes 2,1,0,3 after the first swap.
        randomBorders.Clear();
        int slot = 0, border = 0, rand = 0;
        for (slot = 0; slot < 4; slot++)
        {
            randomBorders.Add(slot);
        }

        for (slot = 0; slot < 4; slot++)
        {
            border        = randomBorders[slot];
            // The upper bound of the integer Random.Range is exclusive, so rand is in slot..3.
            rand          = Random.Range(slot, 4);
            randomBorders[slot]    = randomBorders[rand];
            randomBorders[rand] = border;
        }

        for (slot = 0; slot < 4; slot++)
        {
            this.allocated = null;
            // Border indices map 0 to left, 1 to up, 2 to right and 3 to down. PlaceBorder reads
            // the allocated field set here, so the two steps must stay in this order.
            switch (randomBorders[slot])
            {
                case 0:
                    this.allocated = this.borderLeft;
                    break;
                case 1:
                    this.allocated = this.borderUp;
                    break;
                case 2:
                    this.allocated = this.borderRight;
                    break;
                case 3:
                    this.allocated = this.borderDown;
                    break;
            }
            this.PlaceBorder(slot);
        }
    }

    public void PlaceBorder(int slot)
    {
        if (this.allocated != null)
        {
            // The slots are the four grid corners: 0 at the origin, 1 at (columns, 0, rows), 2 at
            // (0, 0, rows) and 3 at (columns, 0, 0), with a yaw of 0, 180, 90 and 270
            // respectively.
            switch (slot)
            {
                case 0:
                    allocated.position          = Vector3.zero;
                    allocated.localEulerAngles = new Vector3(270, 0, 0);
                    break;
                case 1:
                    this.allocated.position = new Vector3(this.pathGrid.m_numberOfColumns, 0, this.pathGrid.m_numberOfRows);
                    allocated.localEulerAngles = new Vector3(270, 180, 0);
                    break;
                case 2:
                    this.allocated.position = new Vector3(0, 0, this.pathGrid.m_numberOfRows);
                    allocated.localEulerAngles = new Vector3(270, 90, 0);
                    break;
                case 3:
                    this.allocated.position = new Vector3(this.pathGrid.m_numberOfColumns, 0, 0);
                    allocated.localEulerAngles = new Vector3(270, 270, 0);
                    break;
                default:
                    this.allocated = null;
                    break;
            }
        }
    }
}
