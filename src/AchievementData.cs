/*
 * Serializable record that holds a name, an ID and a number for one achievement.
 */
using System;
[System.Serializable]
public class AchievementData
{
    public string name;
    public string ID;
    public int number;
}
