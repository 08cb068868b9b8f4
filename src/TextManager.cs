using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// English texts by key, read from Resources/Texts/English.txt, one key=value a line, the first
/// time any caller reads them.
/// </summary>
public static class TextManager
{
    public static Dictionary<string, string> translate = Load();

    private static Dictionary<string, string> Load()
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load("Texts/English", typeof(TextAsset)) as TextAsset;
        foreach (string line in file.text.Split('\n'))
        {
            // Only the first '=' splits, so a text may hold '=' itself.
            int i = line.IndexOf('=');
            if (i > 0)
                texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
        }
        return texts;
    }
}
