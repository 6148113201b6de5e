/// <summary>
/// The save file's content; the health arrays are ordered Francisco, Amelia, Glider.
/// </summary>
[System.Serializable]
public class SaveData
{
    public int desertNumber;
    public GeneratManager.DesertType desertType;
    public int[] health;
    public bool[] fracture, sick, immune;
    public float water, speedBoost;
    public string[] bodyItems, netItems, wingItems;
    public bool atPreGlider;
}
