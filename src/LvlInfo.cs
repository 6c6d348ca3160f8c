/*
 * Component that holds a level ID string; sdsd only logs a fixed number.
 */
using UnityEngine;

public class LvlInfo : MonoBehaviour {

    public string lvlID;

    public void sdsd()
    {
        Debug.Log(24234234);
    }
}
