using System.Collections.Generic;

/// <summary>
/// The current language's texts, from StreamingAssets/KEY.json: {"texts":[{"key":..,"value":..}]}.
/// </summary>
public static class LocalizationManager
{
    [System.Serializable]
    public class TextEntry { public string key, value; }

    [System.Serializable]
    public class TextFile { public TextEntry[] texts; }

    private static Dictionary<string, string> texts;

    /// <summary>The text for key; an unknown key comes back as it is.</summary>
    public static string GetText(string key)
    {
        if (texts == null) LoadTexts();
        return texts.TryGetValue(key, out string text) ? text : key;
    }

    public static void LoadTexts()
    {
        texts = new Dictionary<string, string>();
        foreach (TextEntry e in JsonGetter.Read<TextFile>(JsonGetter.GetCurrentLC().key + ".json").texts) texts[e.key] = e.value;
    }
}
