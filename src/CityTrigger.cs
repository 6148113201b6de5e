using UnityEngine;

/// <summary>
/// The city in the map: the player entering it ends the tutorial.
/// </summary>
public class CityTrigger : MonoBehaviour
{
    public static event System.Action OnEndTutorial;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            OnEndTutorial?.Invoke();
        }
    }
}
