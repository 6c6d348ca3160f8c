/*
 * Serializable save model: SaveData holds SaveObject entries and a count, each entry holds integer
 * x, y and index, and its SaveConnect links hold a connected index and a doubleLine flag.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public SaveObject[] obj;
    public int numberObjects;

    public SaveData(SaveObject[] saveObject, int number)
    {
        this.obj = saveObject;
        this.numberObjects = number;
    }
}

[System.Serializable]
public class SaveObject
{
    public int x, y, index;
    public SaveConnect[] connects;

    /// <summary>
    /// Parameterless constructor; fields keep their zero and null defaults.
    /// </summary>
    public SaveObject()
    { }

    public SaveObject(int X, int Y, int I, SaveConnect[] Connects)
    {
        this.x = X;
        this.y = Y;
        this.index = I;
        this.connects = Connects;
    }
}

[System.Serializable]
public class SaveConnect
{
    public int indexConnected;
    public bool doubleLine;

    public SaveConnect(int islandIndex, bool DoubleLine)
    {
        this.indexConnected = islandIndex;
        this.doubleLine = DoubleLine;
    }
}
