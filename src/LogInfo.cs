/*
 * Holds one log line and its repeat count; Refresh writes them into this object's Text as " >>>
 * message (count)".
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class LogMessage
{
    public string log;
    public int amount;
}
public class LogInfo : MonoBehaviour
{
    public string logMessage;
    public int amount;
    public void Refresh()
    {
        GetComponent<Text>().text = " >>> " + logMessage + " (" + amount.ToString() + ")";
    }
}
