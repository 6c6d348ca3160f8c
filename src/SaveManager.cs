/*
 * Keeps the save data and the level picked in the menu across scenes. The first SaveManager claims
 * Instance, survives scene loads and reads the data file, or starts fresh data with a startup
 * language. It then gives every level group a progress record and copies that record's done count
 * into the group. Later instances return at once, and SaveGameData writes data back.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelProgress
{
    /// <summary>
    /// The group's LvlName and how many of its levels are done.
    /// </summary>
    public string n;
    public int c;
}

[System.Serializable]
public class GameData
{
    public List<LevelProgress> levelProgress = new List<LevelProgress>();
    /// <summary>
    /// A new save starts with three hints.
    /// </summary>
    public int AmountHints = 3;
    public string language;
    public int loginType;
}

/// <summary>
/// Keeps the save file and the level chosen in the menu across scenes; the first instance stays.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;
    public List<LvlGroup> lvlGroup;
    public GameData data;
    [HideInInspector]
    public string levelID;
    [HideInInspector]
    public string levelName;
    [HideInInspector]
    public string groupLevelName;
    private const string fileName = "data";

    private void Awake()
    {
        if (Instance != null) return;
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (SaveUtility.Exist(fileName))
        {
            data = SaveUtility.Load<GameData>(fileName);
        }
        else
        {
            data = new GameData();
            data.language = GetComponent<LocalizationManager>().ChoiceStartupLanguage();
        }
        foreach (var item in lvlGroup)
        {
            // Records match by group name, so a renamed group starts again at zero with a new
            // record.
            LevelProgress progress = data.levelProgress.Find(p => p.n == item.LvlName);
            if (progress == null)
            {
                progress = new LevelProgress();
                progress.n = item.LvlName;
                data.levelProgress.Add(progress);
            }
            item.countLevelDone = progress.c;
        }
    }
    public void SaveGameData()
    {
        SaveUtility.Save(fileName, data);
    }
}
