using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the save values in memory, loaded from the save file on first use. Every value is held
/// as text, so an entry may be read as int, bool, float or string: a bool is 1 or 0, which is why
/// a skin bought as a count of 1 reads as owned.
/// </summary>
public static class SaveFileManager
{
    private const string SAVE_FILE_NAME = "SaveGame.txt";

    private static string[] values;

    private static string SaveFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
    }

    private static string[] Values
    {
        get
        {
            if (values == null)
            {
                LoadGame();
            }
            return values;
        }
    }

    public static int GetIntAtIndex(SaveFileConstants.SAVECONSTS index)
    {
        // A value that is not a whole number (edited by hand) reads as 0.
        int.TryParse(Values[(int)index], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
        return value;
    }

    public static bool GetBoolAtIndex(SaveFileConstants.SAVECONSTS index)
    {
        return GetIntAtIndex(index) != 0;
    }

    public static float GetFloatAtIndex(SaveFileConstants.SAVECONSTS index)
    {
        float.TryParse(Values[(int)index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        return value;
    }

    public static string GetStringAtIndex(SaveFileConstants.SAVECONSTS index)
    {
        return Values[(int)index];
    }

    public static void SetIntAtIndex(int value, SaveFileConstants.SAVECONSTS index)
    {
        Values[(int)index] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetBoolAtIndex(bool value, SaveFileConstants.SAVECONSTS index)
    {
        Values[(int)index] = value ? "1" : "0";
    }

    public static void SetFloatAtIndex(float value, SaveFileConstants.SAVECONSTS index)
    {
        Values[(int)index] = value.ToString("R", CultureInfo.InvariantCulture);
    }

    public static void SetStringAtIndex(string value, SaveFileConstants.SAVECONSTS index)
    {
        Values[(int)index] = value;
    }

    /// <summary>
    /// Replaces the values in memory with the save file's, one "NAME=value" line per entry.
    /// Entries missing from the file keep their defaults; lines of unknown names are skipped.
    /// </summary>
    public static void LoadGame()
    {
        values = DefaultValues();
        if (!File.Exists(SaveFilePath))
        {
            return;
        }

        foreach (string line in File.ReadAllLines(SaveFilePath))
        {
            int separator = line.IndexOf('=');
            if (separator < 0)
            {
                continue;
            }
            string name = line.Substring(0, separator).Trim();
            // The name check keeps numbers from passing as entry names.
            if (Enum.TryParse(name, out SaveFileConstants.SAVECONSTS entry) && entry.ToString() == name)
            {
                values[(int)entry] = line.Substring(separator + 1).Trim();
            }
        }
    }

    public static void SaveGame()
    {
        string[] lines = new string[Values.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = (SaveFileConstants.SAVECONSTS)i + "=" + values[i];
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(SaveFilePath, lines);
    }

    /// <summary>
    /// Starts a new game: the values go back to their defaults and are saved at once.
    /// </summary>
    public static void ClearSaveData()
    {
        values = DefaultValues();
        SaveGame();
    }

    /// <summary>
    /// A new game: shop level 1, the first skin owned, full volumes and empty storage chests.
    /// </summary>
    private static string[] DefaultValues()
    {
        string[] defaults = new string[Enum.GetValues(typeof(SaveFileConstants.SAVECONSTS)).Length];
        for (int i = 0; i < defaults.Length; i++)
        {
            defaults[i] = "0";
        }
        defaults[(int)SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL] = "1";
        defaults[(int)SaveFileConstants.SAVECONSTS.PLAYER_SKIN_0] = "1";
        defaults[(int)SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_SOUND] = "1";
        defaults[(int)SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_MUSIC] = "1";
        return defaults;
    }
}
