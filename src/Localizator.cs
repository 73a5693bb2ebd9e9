using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string table. Resources/Localization holds a header line of language names, then a key and
/// its texts per line, separated by tabs; Init takes the system language's column, else English.
/// </summary>
public static class Localizator
{
    public static bool isInited;
    public static SystemLanguage defaultLanguage = SystemLanguage.English;
    static Dictionary<string, string> table = new Dictionary<string, string>();

    public static void Init()
    {
        TextAsset file = (TextAsset)Resources.Load("Localization");
        string[] lines = file.text.Replace("\r", string.Empty).Split('\n');
        string[] languages = lines[0].Split('\t');
        int column = Array.IndexOf(languages, Application.systemLanguage.ToString());
        if (column < 1)
        {
            column = Array.IndexOf(languages, SystemLanguage.English.ToString());
        }
        defaultLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languages[column]);

        table.Clear();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length > column)
            {
                table[cells[0]] = cells[column];
            }
        }
        isInited = true;
    }

    /// <summary>
    /// Loads the table outside play, as the editor does for its preview.
    /// </summary>
    public static void ForceInit()
    {
        if (!isInited)
        {
            Init();
        }
    }

    public static string GetString(string key)
    {
        string text;
        return key != null && table.TryGetValue(key, out text) ? text : key;
    }

    public static string Localize(string text)
    {
        return GetString(text);
    }
}
