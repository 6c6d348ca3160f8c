using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu: one HUD shown at a time, the level groups with their progress and the level buttons
/// of the open group.
/// </summary>
public class Home : MonoBehaviour
{
    public enum TypesHUD
    {
        Menu,
        Groups,
        Levels,
        Settings
    }
    public static Home Instance;
    public List<HUDs> huds;
    public LvlInfo[] lvlButtons;
    /// <summary>
    /// SaveManager's list itself, so the progress Game writes shows in GroupInfo.
    /// </summary>
    [HideInInspector]
    public List<LvlGroup> lvlGroups;

    private void Awake()
    {
        Instance = this;
        lvlGroups = SaveManager.Instance.lvlGroup;
    }
    /// <summary>
    /// Returning from a level (Game.BackToMenu sets groupLevelName) opens that group's levels.
    /// </summary>
    private void Start()
    {
        if (!string.IsNullOrEmpty(SaveManager.Instance.groupLevelName)) OpenGroup(SaveManager.Instance.groupLevelName);
        else ShowHUD(TypesHUD.Menu);
    }
    public void ShowHUD(TypesHUD type)
    {
        foreach (var item in huds)
        {
            item.obj.SetActive(item.type == type);
        }
    }
    /// <summary>
    /// Gives each level button the ID of its level in the group, in order.
    /// </summary>
    public void OpenGroup(string name)
    {
        SaveManager.Instance.groupLevelName = name;
        foreach (var item in lvlGroups)
        {
            if (item.LvlName == name)
            {
                for (int i = 0; i < lvlButtons.Length; i++)
                {
                    lvlButtons[i].lvlID = item.LvlID[i];
                }
            }
        }
        ShowHUD(TypesHUD.Levels);
    }
    /// <summary>
    /// levelName is the level's 1-based place in its group, as Game reads it.
    /// </summary>
    public void OpenLevel(LvlInfo lvl)
    {
        SaveManager.Instance.levelID = lvl.lvlID;
        SaveManager.Instance.levelName = (System.Array.IndexOf(lvlButtons, lvl) + 1).ToString();
        FindObjectOfType<HoleImage>().LoadScene(1);
    }
}
