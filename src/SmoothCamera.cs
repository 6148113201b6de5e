/*
 * Places the glider camera each frame at a point just ahead of the glider. The camera is raised by
 * a height that grows while the player turns or boosts and shrinks when no side is held. Its
 * offset uses world axes, and its rotation keeps only pitch, so the camera always faces world
 * forward at an angle down toward the glider.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour
{
    
    // CAMERA FOR THE GLIDER MINIGAME
    // following similar to console SSX titles


    private Transform target;

    public float minDistance = 20.0f;
    public float maxDistance = 35.0f;
    private float currentDistance;
    public float lead = 3.0f;
    private float currentLead;
    public float targetLead = 4.0f;
    public float distanceDamping = 1.0f;
    public float positionDamping = 200.0f;
    public float rotationDamping = 10.0f;

    private PlayerMovementPhysBoosts playerMovement;

    public void Awake()
    {
        // Setup starting values
        currentDistance = minDistance;
        currentLead = lead;
    }

    void LateUpdate()
    {

        if (target == null)
        {
            // The glider and player movement script are found lazily, by object name and by tag
            // respectively.
            target = GameObject.Find("GliderV01").transform;
        }


        if (playerMovement == null)
        {
            playerMovement = GameObject.FindGameObjectWithTag("Player").transform.GetComponent<PlayerMovementPhysBoosts>();
        }


        if (!playerMovement.IsTurningLeft && !playerMovement.IsTurningRight)
        {
            // The height changes per frame, not per second. With distanceDamping 1, dropping from
            // 35 to 20 takes 15 frames.
            currentDistance = Mathf.Max(currentDistance - distanceDamping, minDistance);
        }
        else if (playerMovement.IsTurningLeft && playerMovement.IsTurningRight)
        {
            currentDistance = Mathf.Min(currentDistance + distanceDamping, maxDistance);
        }
        else
        {
            // A single-side turn raises the camera at half the boost rate.
            currentDistance = Mathf.Min(currentDistance + distanceDamping * 0.5f, maxDistance);
        }

        // The lead point follows the glider's facing, but the height and lead offsets are in world
        // axes.
        Vector3 newPos = target.TransformPoint(0, 0, targetLead) + new Vector3(0, currentDistance, currentLead);


        transform.position = newPos;

        Vector3 lookTarget = target.position + target.forward * targetLead;
        Quaternion targetRot = Quaternion.LookRotation(lookTarget - transform.position, Vector3.up);
        // Keeps only the pitch and zeroes yaw and roll, so the camera never turns sideways with
        // the glider.
        targetRot = Quaternion.Euler(targetRot.eulerAngles.x, 0, 0);

        transform.rotation = targetRot;

    }
}
