using UnityEngine;

/// <summary>
/// A cloud: while the player is inside its trigger it adds water (tenths of a litre per second).
/// </summary>
public class CS_Cloud : MonoBehaviour
{
    public float waterPerSecond = 10f;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            GetScripts.GetGameMasterModel().StatsManager.WaterManager.ChangeCurrentWater(waterPerSecond * Time.deltaTime);
        }
    }
}
