using UnityEngine;

/// <summary>
/// Patrols the graph's waypoints in order and raises the round's alarm when the player is in sight.
/// </summary>
public class ScoutDrone : MonoBehaviour
{
    public float speed = 10f;
    public float sightRange = 40f;
    private GliderGameManagerModel model;
    private int node;

    /// <summary>
    /// Starts the patrol at the nearest waypoint.
    /// </summary>
    public void StartScout(GliderGameManagerModel gameModel)
    {
        model = gameModel;
        for (int i = 1; i < GraphLoader.Nodes.Count; i++)
        {
            if (Vector3.Distance(transform.position, GraphLoader.Nodes[i]) < Vector3.Distance(transform.position, GraphLoader.Nodes[node]))
            {
                node = i;
            }
        }
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, GraphLoader.Nodes[node], speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, GraphLoader.Nodes[node]) < 0.1f)
        {
            node = (node + 1) % GraphLoader.Nodes.Count;
        }

        Vector3 playerPos = model.View.GetPlayer().transform.position;
        if (Vector3.Distance(transform.position, playerPos) < sightRange)
        {
            model.RaiseAlarm(playerPos);
        }
    }
}
