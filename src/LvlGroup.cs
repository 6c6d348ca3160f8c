/*
 * Serializable level group: a name, size text, level IDs and a completed-level count.
 */
using UnityEngine;

[System.Serializable]
public class LvlGroup {

    public string LvlName;
    public string size;
    public string[] LvlID;
    public int countLevelDone;
}
