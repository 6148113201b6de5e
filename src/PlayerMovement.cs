using UnityEngine;

/// <summary>
/// Base of the glider's movement: control flags, turn state for the camera, and the landing
/// autopilot that ends the round at the landing zone.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public Animator myAnimation;
    public GameObject groundCrashEffect;
    public AudioClip groundCrashAudio;
    public float landingTurnSpeed = 5f;
    public float landingDistance = 10f;

    protected GameMasterModel gameMasterModel;
    protected bool canControl = true, canMove = true, isLanding, turnLeft, turnRight;
    protected Vector3 oldPosition;
    private Transform landingZone;
    private bool landed;

    public bool IsTurningLeft { get { return turnLeft; } }
    public bool IsTurningRight { get { return turnRight; } }

    public virtual void OnEnable()
    {
        gameMasterModel = GetScripts.GetGameMasterModel();
    }

    public virtual void OnDisable()
    {
    }

    /// <summary>
    /// Entering the landing zone takes control away; the autopilot takes over.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "LandingZone")
        {
            isLanding = true;
            canControl = false;
            landingZone = other.transform;
        }
    }

    /// <summary>
    /// Turns the craft and its flight toward the landing zone; reaching it ends the round once.
    /// </summary>
    protected void CalculateAutoTurn()
    {
        Vector3 toZone = landingZone.position - transform.position;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(toZone), Time.fixedDeltaTime * landingTurnSpeed);
        Rigidbody body = GetComponent<Rigidbody>();
        // The flight follows the nose, so the craft does not slide past the zone.
        body.velocity = transform.forward * body.velocity.magnitude;

        if (!landed && toZone.magnitude < landingDistance)
        {
            landed = true;
            gameMasterModel.StopGliderGame();
        }
    }
}
