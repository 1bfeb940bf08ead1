/*
 * Glides this object toward an upper or lower target transform after Move_Up or Move_Down is
 * called, and stops once it arrives.
 */
using UnityEngine;

public class ElevatorSystem : MonoBehaviour
{
    [SerializeField]
    Transform up_position;
    [SerializeField]
    Transform down_position;
    bool Go_Up, Go_Down;
    // Start is called before the first frame update
    void Start()
    {
        Go_Up = Go_Down = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Go_Up)
        {
            // Each frame covers a 0.35 × deltaTime share of the remaining gap, so movement slows
            // near the end; at 60 fps that is about 0.6% per frame. Unity's Vector3 equality is
            // approximate, so the flag clears once the object is within a tiny distance.
            this.transform.position = Vector3.LerpUnclamped(this.transform.position, up_position.position, Time.deltaTime * 0.35f);
            if (this.transform.position == up_position.position)
            {
                Go_Up = false;
            }
        }
        if (Go_Down)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, down_position.position, Time.deltaTime * 0.35f);
            if (this.transform.position == down_position.position)
            {
                Go_Down = false;
            }
        }
    }

    public void Move_Up()
    {
        // The opposite flag is cleared first so the two moves never pull against each other.
        Go_Down = false;
        Go_Up = true;
    }

    public void Move_Down()
    {
        Go_Up = false;
        Go_Down = true;
    }
}
