/*
 * Shows the engine, wing and vessel mesh variant that matches the first item in each glider
 * inventory. The number after the last underscore in the item name picks the variant, so "Wing_3"
 * activates index 2. The view refreshes whenever one of the three inventories raises
 * InventoryChanged. In the tutorial, the first variant of each part is forced instead.
 */
using UnityEngine;

public class GliderManagerView : MonoBehaviour {

    public GameObject[] engineObjects;
    public GameObject[] wingObjects;
    public GameObject[] vesselObjects;

    private IGameMasterModel gmm;
    private InventoryManager im;
    

    public void Awake()
    {
        gmm = GetScripts.GetGameMasterModel();
        im = gmm.StatsManager.InventoryManager;
        // Runs before OnEnable subscribes, so the meshes are set once here and again in OnEnable.
        SetMesh();
	}

    public void OnEnable()
    {
        // The body inventory drives engineObjects, the wing inventory drives wingObjects, and the
        // net inventory drives vesselObjects.
        im.GliderBodyInventory.InventoryChanged += SetMesh;
        im.GliderNetInventory.InventoryChanged += SetMesh;
        im.GliderWingInventory.InventoryChanged += SetMesh;
        SetMesh();
    }

    public void OnDisable()
    {
        im.GliderBodyInventory.InventoryChanged -= SetMesh;
        im.GliderNetInventory.InventoryChanged -= SetMesh;
        im.GliderWingInventory.InventoryChanged -= SetMesh;
        
    }

    public void SetMesh()
    {
        if (gmm.IsTutorial)
        {
            SetTutorialMeshes();
           
            return;
        }

        // When an inventory is empty, the part shown earlier is left unchanged.
        if(im.GliderBodyInventory.ItemsInInventory.Count > 0)
        {
           GetRightMesh(im.GliderBodyInventory.ItemsInInventory[0].itemName, engineObjects);  
        }

        

        if (im.GliderWingInventory.ItemsInInventory.Count > 0)
        {
            GetRightMesh(im.GliderWingInventory.ItemsInInventory[0].itemName, wingObjects);
        }
        

        // Some gliders have no vessel variants, so the array length is checked before any index is
        // used.
        if(vesselObjects.Length>0 && im.GliderNetInventory.ItemsInInventory.Count > 0)
        {
            GetRightMesh(im.GliderNetInventory.ItemsInInventory[0].itemName, vesselObjects);
        }
    }

    private void GetRightMesh(string itemName, GameObject[] objectArray)
    {
        // For "Wing_2" the split gives ["Wing","2"], and 2 becomes index 1. int.Parse throws if
        // the last part is not a number.
        string[] splitted = itemName.Split('_');

        SetObjectActive((int.Parse(splitted[splitted.Length - 1]) - 1), objectArray); 
    }

    private void SetObjectActive(int index, GameObject[] objectArray)
    {
        // Every variant is hidden first, so exactly one stays active afterwards.
        for(int i=0;i<objectArray.Length; i++)
        {
            objectArray[i].SetActive(false);
        }

        objectArray[index].SetActive(true);
    }

    private void SetTutorialMeshes()
    {
        SetObjectActive(0, engineObjects);
        SetObjectActive(0, wingObjects);

        if(vesselObjects.Length > 0)
        {
            SetObjectActive(0, vesselObjects);
        }
        
    }


}
