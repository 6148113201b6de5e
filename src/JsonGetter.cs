using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads JSON from StreamingAssets; the languages are in Languages.json, the chosen one's key in
/// PlayerPrefs "Language".
/// </summary>
public static class JsonGetter
{
    [System.Serializable]
    public class LanguageList { public LanguageContainer[] languages; }

    private static List<LanguageContainer> languages;

    public static List<LanguageContainer> CurrentLanguageContainer =>
        languages ??= new List<LanguageContainer>(Read<LanguageList>("Languages.json").languages);

    /// <summary>The current language as the same instance from the list; the first by default.</summary>
    public static LanguageContainer GetCurrentLC()
    {
        string key = PlayerPrefs.GetString("Language");
        return CurrentLanguageContainer.Find(lc => lc.key == key) ?? CurrentLanguageContainer[0];
    }

    public static void SetLocalization(string key)
    {
        PlayerPrefs.SetString("Language", key);
        LocalizationManager.LoadTexts();
    }

    public static T Read<T>(string fileName) =>
        JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, fileName)));
}
