using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Translates text keys such as "@SoldOut" into the language saved in the settings (0 English,
/// 1 German). The table is StreamingAssets/Localization.txt: one key a line followed by its
/// English and German text, separated by tabs; empty lines and lines starting with '#' are skipped.
/// </summary>
public static class LocaManager
{
    private const string LOCA_FILE_NAME = "Localization.txt";

    // The loaded table: key -> texts by language. Set to null to have it loaded again.
    public static Dictionary<string, string[]> GLOBALCURRENTLOCAFILE;

    /// <summary>
    /// The text of key in the saved language; the key itself when the table does not know it.
    /// The language is read on every call, so a change applies at once.
    /// </summary>
    public static string TranslateText(string key)
    {
        if (GLOBALCURRENTLOCAFILE == null)
        {
            LoadLocaFile();
        }

        int language = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_LANGUAGE);
        string[] texts;
        if (GLOBALCURRENTLOCAFILE.TryGetValue(key, out texts) && language >= 0 && language < texts.Length)
        {
            return texts[language];
        }
        return key;
    }

    private static void LoadLocaFile()
    {
        GLOBALCURRENTLOCAFILE = new Dictionary<string, string[]>();
        foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, LOCA_FILE_NAME)))
        {
            if (line.Length == 0 || line[0] == '#')
            {
                continue;
            }
            string[] columns = line.Split('\t');
            string[] texts = new string[columns.Length - 1];
            System.Array.Copy(columns, 1, texts, 0, texts.Length);
            GLOBALCURRENTLOCAFILE[columns[0]] = texts;
        }
    }
}
