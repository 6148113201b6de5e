using UnityEngine;

/// <summary>
/// Flies from cloud to cloud, nearest first, harvesting (destroying) each, and pulls a nearby
/// player toward itself.
/// </summary>
public class HarvesterDrone : MonoBehaviour
{
    public float speed = 10f;
    public float suckRange = 30f;
    public float suckForce = 15f;
    private GliderGameManagerModel model;
    private PlayerMovementPhysBoosts player;
    private CS_Cloud cloud;

    public void StartHarvester(GliderGameManagerModel gameModel)
    {
        model = gameModel;
        player = model.View.GetPlayer().GetComponent<PlayerMovementPhysBoosts>();
    }

    void Update()
    {
        // The next cloud is picked a frame after the harvest, once the destroyed one is gone.
        if (cloud == null)
        {
            cloud = model.View.GetClosestCloud(transform.position, model.View.GetCloudList());
        }
        if (cloud != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, cloud.transform.position, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, cloud.transform.position) < 0.1f)
            {
                Destroy(cloud.gameObject);
                cloud = null;
            }
        }

        Vector3 toHarvester = transform.position - player.transform.position;
        if (toHarvester.magnitude < suckRange)
        {
            player.HarvesterSucking(toHarvester.normalized, suckForce);
        }
    }
}
