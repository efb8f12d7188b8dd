/*
 * Drives the player's NavMeshAgent from the horizontal and vertical input axes every frame, and
 * lets other code switch input and both camera rotators off or on together. While disabled, Move
 * still runs with zero input, so the agent's velocity is set to zero rather than left as it was.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerMovement : MonoBehaviour
{
    public float walkSpeed = 4.0f;
    public float runSpeed = 8.0f;
    private float speed;

    private NavMeshAgent agent;

    public CameraRotator rotator1;
    public CameraRotator rotator2;
    [HideInInspector]
    public bool disabled;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        speed = walkSpeed;
        Move();
    }

    // Update is called once per frame
    void Update()
    {
            Move();
    }

    void Move()
    {
        float hAxis = 0f;
        float vAxis = 0f;
        if (!disabled)
        {
            hAxis = Input.GetAxis("Horizontal");
            vAxis = Input.GetAxis("Vertical");
        }

        // Forward input goes in x and strafe input in z, matching the transform.forward and
        // transform.right terms below.
        Vector3 direction = new Vector3(vAxis, 0f, hAxis);

        if(direction.magnitude > 1)
        {
            direction.Normalize();
        }
        


        // Running needs forward input above 0.4, so strafing or backing up always uses walkSpeed.
        if(Input.GetButton("Run") && direction.x > .4)
        {
            speed = runSpeed;
        }else
        {
            speed = walkSpeed;
        }

        direction *= speed;


        agent.velocity = transform.forward * direction.x + transform.right * direction.z;

    }

    public void DisableControls()
    {
        rotator1.enabled = false;
        rotator2.enabled = false;
        disabled = true;
    }

    public void EnableControls()
    {
        rotator1.enabled = true;
        rotator2.enabled = true;
        disabled = false;
    }
}
