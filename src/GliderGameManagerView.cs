/*
 * Builds the glider level and spawns the drones that move through it. OnEnable creates a
 * GliderGameManagerModel bound to this view, and OnDisable resets that model and drops it. The
 * drone spawn methods pass that model on, so they rely on the component being enabled. Setup picks
 * a random map for the desert type, creates the player if there is none yet, loads a pathfinding
 * graph from streaming assets and spawns scouts. Update then counts time while spawning is enabled
 * and creates a single harvester once the countdown is reached.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GliderGameManagerView : MonoBehaviour
{
    public Transform[] spawners;
    public Transform guardPrefab;
    public Transform scoutPrefab;
    public Transform harvesterPrefab;
    private float spawnTime;
    public float spawnRate;
    private bool canSpawn;
    private GliderGameManagerModel _model;
    public int scoutCount;
    public float harvesterCountdown;
    private float timeToHarvester;
    private bool harvesterSpawned;
    public Transform playerPrefab;

    /// <summary>
    /// Indexed by the desertType passed to Setup; each entry lists the map variants for that type,
    /// and one of them is picked at random.
    /// </summary>
    public TransformArray[] mapPrefabs;

    public event System.Action OnMapSet;

    private Transform _player;

    public void Awake()
    {
    }

    public void OnEnable()
    {
        _model = new GliderGameManagerModel(this);
    }

    public void OnDisable()
    {
        // Reset runs before the reference is cleared, and the next OnEnable builds a fresh model.
        _model.Reset();
        _model = null;
    }

    public void StartSpawning()
    {
        // Only gates the harvester countdown in Update. StopSpawning pauses that countdown without
        // resetting it.
        canSpawn = true;
        spawnTime = Time.time + spawnRate;
    }

    public void StopSpawning()
    {
        canSpawn = false;
    }

    public List<CS_Cloud> GetCloudList()
    {
        // GetComponentsInChildren skips inactive objects by default, so hidden clouds are left
        // out.
        List<CS_Cloud> clouds = new List<CS_Cloud>(GetComponentsInChildren<CS_Cloud>());

        return clouds;
    }
    public CS_Cloud GetClosestCloud(Vector3 startPos, List<CS_Cloud> cloudList)
    {
        if (cloudList.Count > 0)
        {
            // Sorts the caller's list in place, so the caller sees the new order. Squared
            // distances keep the same order as real distances: clouds at 3 and 4 units compare as
            // 9 and 16.
            cloudList.Sort(delegate (CS_Cloud p1, CS_Cloud p2) {
                float p1Distance = GetDistance(startPos, p1.transform.position);
                float p2Distance = GetDistance(startPos, p2.transform.position);
                return p1Distance.CompareTo(p2Distance);
            });
        }
        else
        {
            return null;
        }
        return cloudList[0];
    }

    public GliderGameManagerModel Model
    {
        get { return _model; }
    }

    
    public void RequestGuardDrone(Vector3 targetPos)
    {
        // The int overload of Random.Range excludes its maximum, so any index from 0 to Length-1
        // can be chosen.
        Transform newGuard = CreateAtSpawner(spawners[UnityEngine.Random.Range(0, spawners.Length)], guardPrefab);

        var gd = newGuard.GetComponent<GuardDrone>();
        gd.AlarmAtPos(targetPos);
    }

    public void SpawnScouts()
    {
        // Each scout draws its own spawner, so several scouts can start at the same one.
        for (int i = 0; i < scoutCount; i++)
        {
            Transform newScout = CreateAtSpawner(spawners[UnityEngine.Random.Range(0, spawners.Length)], scoutPrefab);

            var sd = newScout.GetComponent<ScoutDrone>();
            sd.StartScout(_model);
        }
    }

    public void SpawnHarvester()
    {
        Transform newHarvester = CreateAtSpawner(spawners[UnityEngine.Random.Range(0, spawners.Length)], harvesterPrefab);
        var hd = newHarvester.GetComponent<HarvesterDrone>();
        hd.StartHarvester(_model); 
    }

    public GameObject GetPlayer()
    {
        // Falls back to a scene search by name when Setup has not created the player.
        if(_player==null)
            _player = GameObject.Find("Player").transform;

        return _player.gameObject;
    }

    public void Setup(int desertType)
    {
        Transform mapPrefab = mapPrefabs[desertType].transforms[UnityEngine.Random.Range(0,mapPrefabs[desertType].transforms.Length)];
        var map = Instantiate(mapPrefab, Vector3.zero, Quaternion.identity);
        map.SetParent(transform);

        
        // A repeated Setup call reuses the existing player instead of creating a second one.
        if(_player==null)
        {
            _player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            _player.SetParent(transform);
        }
        
        // The graph file is the same for every desertType and map variant.
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, "AStarPaths/Glider_1_Graph.bytes");
        GraphLoader.LoadGraph(path);

        SpawnScouts();
    }



    public void SetRandomObstacles(bool isTutorial)
    {
        // FindGameObjectsWithTag returns only active objects, so obstacles switched off by an
        // earlier call are not found again.
        var rObstacles = GameObject.FindGameObjectsWithTag("RandomGliderObstacles");

        foreach (var obs in rObstacles)
        {
            
            if (isTutorial)
            {
                obs.SetActive(false);
            }
            else
            {
                obs.SetActive(Model.ActivateRandomObstacle());
                
            }
        }
    }



    private float GetDistance(Vector3 startPos, Vector3 cloudPos)
    {
        Vector3 distance = startPos - cloudPos;

        // The squared length avoids a square root; it is only used for ordering.
        return distance.sqrMagnitude;
    }

    private Transform CreateAtSpawner(Transform mySpawner, Transform prefab)
    {
        // Drones appear 5 units above the chosen spawner, take its rotation, and are parented to
        // this object.
        var drone = Instantiate(prefab, mySpawner.position + Vector3.up * 5.0f, mySpawner.rotation);
        drone.SetParent(transform);

        return drone;
    }
    void Update()
    {

        
        // The timer advances only while spawning is enabled and stops once it reaches the
        // countdown. For example, with harvesterCountdown 30, it fills after 30 seconds of enabled
        // spawning.
        if (canSpawn && timeToHarvester < harvesterCountdown && !harvesterSpawned)
        {
            timeToHarvester += Time.deltaTime;
        }

        // This check is not gated by canSpawn, so a countdown of 0 spawns the harvester on the
        // first frame. harvesterSpawned is never cleared, so only one harvester appears for the
        // lifetime of the component.
        if (timeToHarvester >= harvesterCountdown && !harvesterSpawned)
        {
            SpawnHarvester();
            harvesterSpawned = true;
        }
        
    }

}

[System.Serializable]
public class TransformArray
{
    /// <summary>
    /// Wraps an array so that mapPrefabs can hold nested arrays, which Unity does not serialize
    /// directly.
    /// </summary>
    public Transform[] transforms;
}
