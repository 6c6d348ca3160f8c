using UnityEngine;

/// <summary>
/// Draws lines in play: a press on an island and a release on another island in the same row or
/// column joins them, first with a single line, then with a double one.
/// </summary>
public class Player : MonoBehaviour
{
    private GameObject pressedObject;

    void Update()
    {
        Mouse.CursorPhase phase = Mouse.Phase;
        if (phase == Mouse.CursorPhase.ClickDown)
        {
            pressedObject = Mouse.GetSelectedObject();
        }
        else if (phase == Mouse.CursorPhase.ClickUp && pressedObject != null)
        {
            GameObject releasedObject = Mouse.GetSelectedObject();
            if (releasedObject != null && releasedObject != pressedObject) Connect(pressedObject.GetComponent<ObjectInfo>(), releasedObject);
            pressedObject = null;
        }
    }
    /// <summary>
    /// A double line stays as it is. After a change the shared solution record is done when the
    /// built line matches it, single or double.
    /// </summary>
    private void Connect(ObjectInfo first, GameObject second)
    {
        ObjectInfo secondInfo = second.GetComponent<ObjectInfo>();
        if (first.x != secondInfo.x && first.y != secondInfo.y) return;
        ConnectionInfo line;
        if (!first.connect.TryGetValue(second, out line)) first.CreateNewConnect(second);
        else if (!line.doubleLine) first.CreateDoubleLine(second);
        GameConnectionInfo solution;
        if (first.HintConnect.TryGetValue(second, out solution))
        {
            solution.done = solution.doubleLine == first.connect[second].doubleLine;
        }
    }
}
