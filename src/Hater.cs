using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Pushes its rigidbody along axes copied from the ball's input, so it moves as the player steers.
/// </summary>
public class Hater : MonoBehaviour
{
    //Enable this if you want another object to be a trigger for the hater
    public bool OnTrigger = false;

    //Quick debug to check if the hater has been triggered
    public bool Triggered = false;

    //Enable this for constant movement
    public bool AutoConstraints = false;

    //Controls how the object moves on a certain axis
    public Vector3 VerticalCopy;
    public Vector3 HorizontalCopy;

    //Initial way to control how the object moves on each axis
    private Vector3 InitialVerticalCopy;
    private Vector3 InitialHorizontalCopy;

    //Initial constraints setup
    RigidbodyConstraints InitialRBConstrains;

    //Reference to the Bowl script
    private Bowl Bowl;

    //Particle System Initial Rotations
    Quaternion[] AxisParticlesInitRotations;

    //Inputs - Vertical and Horizontal movements (axis), read from the Bowl
    private float VerticalAxis;
    private float HorizontalAxis;

    //Speed factor to adjust how the object moves
    public float Speed;

    //The rigidbody attached to the hater
    private Rigidbody RB;

    //Used to see if an object is grounded or not
    private bool IsGrounded;

    // Use this for initialization
    void Start()
    {
        RB = GetComponent<Rigidbody>();
        // Needs a scene object named exactly "Boll" that carries a Bowl component.
        Bowl = GameObject.Find("Boll").GetComponent<Bowl>();

        // Kept so ResetAxis can restore the inspector values after TriggerAllAxis has overwritten
        // them.
        InitialVerticalCopy = VerticalCopy;
        InitialHorizontalCopy = HorizontalCopy;

        InitialRBConstrains = RB.constraints;

        // Children 4 to 7 must be the axis particle systems, so the hater needs at least eight
        // children. Their world rotations are recorded here and set again every physics step.
        AxisParticlesInitRotations = new Quaternion[4];
        AxisParticlesInitRotations[0] = transform.GetChild(4).rotation;
        AxisParticlesInitRotations[1] = transform.GetChild(5).rotation;
        AxisParticlesInitRotations[2] = transform.GetChild(6).rotation;
        AxisParticlesInitRotations[3] = transform.GetChild(7).rotation;

        // Zero counts as unset. With the default of 1000, a copy of (0,0,1) and an input of 0.5
        // push with (0,0,500).
        if(Speed == 0)
        {
            Speed = 1000;
        }
    }
	
    void FixedUpdate()
    {
        VerticalAxis = Bowl.VerticalAxis;
        HorizontalAxis = Bowl.HorizontalAxis;

        Vector3 VerticalMove = VerticalCopy * VerticalAxis * Speed;
        Vector3 HorizontalMove = HorizontalCopy * HorizontalAxis * Speed;

        //If a triggered is set for the Hater and it has not been triggered,
        //then there is no movement
        if (OnTrigger && !Triggered)
        {
           VerticalMove = Vector3.zero;
           HorizontalMove = Vector3.zero;
        }

        // Vertical wins: when both inputs are non-zero, only the vertical force is applied for
        // that step.
        if (VerticalMove != Vector3.zero)
        {
            RB.AddForce(VerticalMove);
            if (AutoConstraints)
            {
                // Assigning constraints replaces every flag, so inspector freezes stay lost until
                // ResetAxis.
                RB.constraints = RigidbodyConstraints.FreezePositionX;
            }
        }
        else if (HorizontalMove != Vector3.zero)
        {
            RB.AddForce(HorizontalMove);
            if (AutoConstraints)
            {
                RB.constraints = RigidbodyConstraints.FreezePositionZ;
            }
        }
        else
        {
            if (AutoConstraints)
            {
                RB.constraints = RigidbodyConstraints.None;
            }
        }

        //Fixes the position of the particle systems so they stay in the same
        //place no matter the rotation of the hater
        for (int i = 0; i < AxisParticlesInitRotations.Length; ++i)
        {
            // Slot i maps to child i + 4, matching the order recorded in Start.
            transform.GetChild(i + 4).rotation = AxisParticlesInitRotations[i];
        }
    }

    public void ResetAxis()
    {
        VerticalCopy = InitialVerticalCopy;
        HorizontalCopy = InitialHorizontalCopy;

        RB.constraints = InitialRBConstrains;
    }

    public void TriggerAllAxis()
    {
        // Vertical input now pushes along Z and horizontal along X, with all constraints lifted.
        VerticalCopy = new Vector3(0, 0, 1);
        HorizontalCopy = new Vector3(1, 0, 0);
        RB.constraints = RigidbodyConstraints.None;

        DisplayAxis();
    }

    public void DisplayAxis()
    {
        // Absolute values let negative copies such as (0,0,-1) still match Vector3.forward. These
        // locals hide the fields of the same name.
        Vector3 VerticalAxis = VerticalCopy;
        VerticalAxis.x = Mathf.Abs(VerticalCopy.x);
        VerticalAxis.y = Mathf.Abs(VerticalCopy.y);
        VerticalAxis.z = Mathf.Abs(VerticalCopy.z);

        Vector3 HorizontalAxis = HorizontalCopy;
        HorizontalAxis.x = Mathf.Abs(HorizontalCopy.x);
        HorizontalAxis.y = Mathf.Abs(HorizontalCopy.y);
        HorizontalAxis.z = Mathf.Abs(HorizontalCopy.z);

        // Children 4 and 5 show the horizontal axis. Only a single unit axis matches here.
        if (HorizontalAxis == Vector3.forward || HorizontalAxis == Vector3.right)
        {
            transform.GetChild(4).GetComponent<ParticleSystem>().Play();
            transform.GetChild(5).GetComponent<ParticleSystem>().Play();
        }

        if (VerticalAxis == Vector3.forward || VerticalAxis == Vector3.right)
        {
            transform.GetChild(6).GetComponent<ParticleSystem>().Play();
            transform.GetChild(7).GetComponent<ParticleSystem>().Play();
        }

        // Diagonal copies on both inputs light all four systems.
        if (VerticalAxis.x != 0 && VerticalAxis.z != 0 &&
            HorizontalAxis.x != 0 && HorizontalAxis.z != 0)
        {
            transform.GetChild(4).GetComponent<ParticleSystem>().Play();
            transform.GetChild(5).GetComponent<ParticleSystem>().Play();
            transform.GetChild(6).GetComponent<ParticleSystem>().Play();
            transform.GetChild(7).GetComponent<ParticleSystem>().Play();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Triggered is never cleared here, so once set the hater keeps moving.
        if(OnTrigger && !Triggered && col.name == "Boll")
        {
            Triggered = true;
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Any contact counts as grounded. An exit from one collider clears the flag even if
        // another contact remains.
        IsGrounded = true;
    }

    void OnCollisionExit(Collision collision)
    {
        IsGrounded = false;
    }

    public void Brake()
    {
        if (IsGrounded)
        {
            // Each call keeps 1 - 5·deltaTime of the velocity; at deltaTime 0.02 that is 90%. It
            // only slows the hater if called repeatedly.
            RB.velocity = Vector3.Lerp(RB.velocity, Vector3.zero, Time.deltaTime * 5);
        }
    }
}
