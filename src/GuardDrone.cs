using UnityEngine;

/// <summary>
/// Called by an alarm; flies to where the player was seen.
/// </summary>
public class GuardDrone : MonoBehaviour
{
    public float speed = 25f;
    private Vector3 target;

    public void AlarmAtPos(Vector3 pos)
    {
        target = pos;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
