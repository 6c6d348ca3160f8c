/*
 * On start, writes the completed-level count as "n/20" into star for the Home group whose name
 * matches lvlName's text.
 */
using UnityEngine;
using UnityEngine.UI;
public class GroupInfo : MonoBehaviour
{
    public Text lvlName;
    public Text size;
    public Text star;
    public string[] lvls;
    void Start()
    {
        foreach (var item in Home.Instance.lvlGroups)
        {
            if (item.LvlName == lvlName.text)
            {
                star.text = item.countLevelDone.ToString()+"/20";
            }
        }
    }
}
