/*
 * Turns this object each frame to face whichever of three assigned target objects is nearest,
 * acting as a guide pointer for the player. While In_Pool is true it ignores the three targets and
 * faces the pool exit point instead. Other scripts switch between the two modes through the
 * In_Pool property.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    GameObject arrow_1;
    [SerializeField]
    GameObject arrow_2;
    [SerializeField]
    GameObject arrow_3;
    [SerializeField]
    GameObject Pool_Exit_Point;

    float a1, a2, a3;
    private bool InPool = false;
    // Update is called once per frame
    void Update()
    {
        // Distances are measured again every frame, so the pointer follows the nearest target as
        // this object moves. When all three distances are equal, no LookAt runs and the rotation
        // stays as it was.
        if (!In_Pool)
        {
            a1 = Vector3.Distance(this.transform.position, arrow_1.transform.position);
            a2 = Vector3.Distance(this.transform.position, arrow_2.transform.position);
            a3 = Vector3.Distance(this.transform.position, arrow_3.transform.position);

            if (a1 < a2)
            {
                if (a1 < a3)
                {
                    this.transform.LookAt(arrow_1.transform);
                }
                else
                {
                    this.transform.LookAt(arrow_3.transform);
                }
            }
            else if (a2 < a1)
            {
                if (a2 < a3)
                {
                    this.transform.LookAt(arrow_2.transform);
                }
                else
                {
                    this.transform.LookAt(arrow_3.transform);
                }
            }
            else if (a3 < a1)
            {
                if (a3 < a2)
                {
                    this.transform.LookAt(arrow_3.transform);
                }
                else
                {
                    this.transform.LookAt(arrow_2.transform);
                }
            }
        }
        else
        {
            this.transform.LookAt(Pool_Exit_Point.transform);
        }

    }

    /// <summary>
    /// Public switch read by Update; setting it to true sends the pointer toward Pool_Exit_Point.
    /// </summary>
    public bool In_Pool
    {
        get
        {
            return InPool;
        }
        set
        {
            InPool = value;
        }
    }

}
