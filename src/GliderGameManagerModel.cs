using UnityEngine;

/// <summary>
/// State of one glider round: the view the drones ask for the player, clouds and guards, and the
/// round's alarm.
/// </summary>
public class GliderGameManagerModel
{
    private bool alarmRaised;

    public GliderGameManagerModel(GliderGameManagerView view)
    {
        View = view;
    }

    public GliderGameManagerView View { get; private set; }

    /// <summary>
    /// A random yes/no for one random obstacle.
    /// </summary>
    public bool ActivateRandomObstacle()
    {
        return Random.Range(0, 2) == 1;
    }

    /// <summary>
    /// Only the first alarm of a round calls a guard drone to the player's position.
    /// </summary>
    public void RaiseAlarm(Vector3 playerPosition)
    {
        if (alarmRaised) { return; }
        alarmRaised = true;
        View.RequestGuardDrone(playerPosition);
    }

    public void Reset()
    {
        alarmRaised = false;
    }
}
