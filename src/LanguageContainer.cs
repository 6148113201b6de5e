/// <summary>
/// One language: its display name and key; its texts are in StreamingAssets/key.json.
/// </summary>
[System.Serializable]
public class LanguageContainer
{
    public string name;
    public string key;
}
