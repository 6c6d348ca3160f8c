/*
 * Serializable record pairing a name and a Home.TypesHUD value with a GameObject.
 */
using UnityEngine;

[System.Serializable]
public class HUDs {

    public string name;
    public Home.TypesHUD type;
    public GameObject obj;
}
