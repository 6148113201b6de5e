/// <summary>
/// Where the journey is: the desert number (1-based, 0 = none) and its type.
/// </summary>
public class GeneratManager
{
    /// <summary>Its values index PreGliderScreen.pregliderScreens and GliderGameManagerView.mapPrefabs.</summary>
    public enum DesertType { DUNES, CANYON, SALTFLAT }

    public int CurrentDesertNumber { get; set; }
    public DesertType CurrentDesertType { get; set; }
}
