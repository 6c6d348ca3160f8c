using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One island: its grid place, the lines built from it and the level's solution around it.
/// </summary>
public class ObjectInfo : MonoBehaviour
{
    public int x;
    public int y;
    public int index;
    public Color islandColor;
    /// <summary>
    /// Lines built from this island, keyed by the other island.
    /// </summary>
    public Dictionary<GameObject, ConnectionInfo> connect = new Dictionary<GameObject, ConnectionInfo>();
    /// <summary>
    /// The level's solution, keyed by the other island; each record is shared with that island.
    /// </summary>
    public Dictionary<GameObject, GameConnectionInfo> HintConnect = new Dictionary<GameObject, GameConnectionInfo>();

    /// <summary>
    /// An island with no solution lines (editor work) or one not yet built keeps the level
    /// unfinished.
    /// </summary>
    void Update()
    {
        if (HintConnect.Count == 0) Game.Instance.levelDone = false;
        foreach (var item in HintConnect.Values)
        {
            if (!item.done) Game.Instance.levelDone = false;
        }
    }
    public void SetData(int X, int Y, int I)
    {
        x = X;
        y = Y;
        index = I;
        GetComponent<SpriteRenderer>().color = islandColor;
    }
    public void SetAlfaColor(float a)
    {
        Color c = islandColor;
        c.a = a;
        GetComponent<SpriteRenderer>().color = c;
    }
    public void CreateNewConnect(GameObject other)
    {
        LineRenderer line = CreateLine(Game.Instance.lineConnectMaterial, transform.position, other.transform.position);
        connect[other] = new ConnectionInfo(other, line);
        other.GetComponent<ObjectInfo>().connect[gameObject] = new ConnectionInfo(gameObject, line);
    }
    /// <summary>
    /// Moves the single line aside and draws a second one, DistanceBetweenConnections apart:
    /// above and below for a horizontal connection, left and right for a vertical one.
    /// </summary>
    public void CreateDoubleLine(GameObject other)
    {
        float half = Game.Instance.DistanceBetweenConnections / 2;
        Vector3 offset = transform.position.x != other.transform.position.x ? new Vector3(0, half, 0) : new Vector3(half, 0, 0);
        LineRenderer line = connect[other].line;
        line.material = Game.Instance.lineConnectMaterial2;
        line.SetPosition(0, transform.position + offset);
        line.SetPosition(1, other.transform.position + offset);
        CreateLine(Game.Instance.lineConnectMaterial2, transform.position - offset, other.transform.position - offset).transform.SetParent(line.transform);
        connect[other].doubleLine = true;
        other.GetComponent<ObjectInfo>().connect[gameObject].doubleLine = true;
    }
    private LineRenderer CreateLine(Material material, Vector3 start, Vector3 end)
    {
        GameObject lineObj = new GameObject("Line");
        lineObj.transform.SetParent(transform);
        LineRenderer line = lineObj.AddComponent<LineRenderer>();
        line.widthMultiplier = 0.08f;
        line.material = material;
        Color color = Game.Instance.GetRandomColor();
        line.startColor = color;
        line.endColor = color;
        line.SetPosition(0, start);
        line.SetPosition(1, end);
        return line;
    }
    public List<SaveConnect> GetConnects()
    {
        List<SaveConnect> connects = new List<SaveConnect>();
        foreach (var item in connect)
        {
            connects.Add(new SaveConnect(item.Key.GetComponent<ObjectInfo>().index, item.Value.doubleLine));
        }
        return connects;
    }
}
