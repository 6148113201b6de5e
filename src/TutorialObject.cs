using UnityEngine;

/// <summary>
/// A tutorial waypoint in the map: raises TutorialEvent the first time the player enters it.
/// </summary>
public class TutorialObject : MonoBehaviour
{
    public static event System.Action TutorialEvent;
    private bool triggered;

    void OnTriggerEnter(Collider other)
    {
        if (!triggered && other.tag == "Player")
        {
            triggered = true;
            TutorialEvent?.Invoke();
        }
    }
}
