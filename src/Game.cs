/*
 * Builds a square grid of island objects and then runs it in one of two ways: an editor picks
 * islands and links and saves them, or a saved level is loaded and its links become hint records.
 * Awake loads the level named in SaveManager, or switches to editor mode if there is none. Update
 * shows or hides islands for the current mode and drives one pulsing alpha that every hint line
 * reads. LateUpdate sets levelDone at the end of each frame and checks it at the start of the
 * next; the finish screen is shown once, and progress is saved. All islands, grid lines and hint
 * lines are children of one Main object, which each new grid destroys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One grid cell: its column x, its row y, its island object, and whether the island belongs to the
/// level. In editor mode, clicks toggle selected; in play mode, unselected islands are hidden.
/// </summary>
[System.Serializable]
public class ObjectData
{
    public int x;
    public int y;
    public bool selected;
    public GameObject IslandObject;
    public ObjectData(int X, int Y, bool Selected, GameObject obj)
    {
        x = X;
        y = Y;
        selected = Selected;
        IslandObject = obj;
    }
}
/// <summary>
/// A link from one island to connectedIsland with its LineRenderer; doubleLine marks a link drawn
/// as two parallel strokes.
/// </summary>
[System.Serializable]
public class ConnectionInfo
{
    public LineRenderer line;
    public bool doubleLine;
    public GameObject connectedIsland;
    public ConnectionInfo(GameObject Object, LineRenderer Line)
    {
        connectedIsland = Object;
        line = Line;
    }
    public ConnectionInfo() { }
}
/// <summary>
/// Link record built by LoadLevel for play; done and showHint keep the record out of
/// ShowRandomHint's picks.
/// </summary>
public class GameConnectionInfo : ConnectionInfo
{
    public bool done;
    public bool showHint;
    public LineRenderer hintLine;
}
public class Game : MonoBehaviour
{
    public static Game Instance;
    [Header("Island")]
    public GameObject pref;
    public Shader shaderLine;
    public Material lineMaterial;
    /// <summary>
    /// Island colours: CreateGridObject picks one at random for each island, and GetRandomColor
    /// draws from the same array.
    /// </summary>
    public Color[] AvailableColours;
    public Material lineConnectMaterial;
    public Material lineConnectMaterial2;
    public Material HintMaterial;
    /// <summary>
    /// How far each stroke of a doubled hint line sits from the line through the two islands, so
    /// the strokes are twice this apart.
    /// </summary>
    public float DistanceBetweenConnections;
    [Header("Editor")]
    public bool editorIsAvtive;
    [HideInInspector]
    private GameObject mainObject;
    [HideInInspector]
    public ObjectData[] gridObject;
    /// <summary>
    /// Grid side length from the last CreateNewGame; it is written into saved levels.
    /// </summary>
    private int numberObj;
    [Header("Other")]
    public Text LevelName;
    private string groupLevelName;
    /// <summary>
    /// Half the grid's width: island centres span from -2.3 to +2.3 on both axes.
    /// </summary>
    private float FirstPosition = 2.3f;
    /// <summary>
    /// The last two indices GetRandomColor returned, newest first; both start at 0.
    /// </summary>
    private int[] oldColor = new int[2];
    public bool levelDone;
    public bool showFinishWindow;
    public GameObject exitWindows;
    public GameObject standartHUD;
    public GameObject finishHUD;
    public GameObject darkScreenHUD;
    public ParticleSystem particle;
    public GameObject rewardScreenPref;
    public GameObject AdsButton;
    public GameObject music;
    public GameObject musicPref;
    /// <summary>
    /// With a level ID in SaveManager, the level is built and its label set at once; an empty ID
    /// switches to editor mode. Without a SaveManager, neither happens.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        if (SaveManager.Instance != null)
        {
            if (!string.IsNullOrEmpty(SaveManager.Instance.levelID))
            {
                LoadLevel(SaveManager.Instance.levelID);
                LevelName.text = "Level-" + SaveManager.Instance.levelName;
                groupLevelName = SaveManager.Instance.groupLevelName;
            }
            else
            {
                editorIsAvtive = true;
            }
        }
        // The rewarded-ad button is hidden when there is no internet connection.
        if (!AdsUtility.InternetConnect()) AdsButton.SetActive(false);
        // Music survives scene loads: an existing GameMusic object is reused, otherwise a new one
        // is created and kept alive. BackToMenu destroys it.
        GameMusic g = FindObjectOfType<GameMusic>();
        if (g != null)
        {
            music = g.gameObject;
        }
        else
        {
            music = Instantiate(musicPref);
            DontDestroyOnLoad(music);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) BackToMenu();
        // Editor mode disables Player, toggles the clicked island's selection, and shows every
        // island, selected ones opaque and others at 0.1 alpha. Play mode enables Player and shows
        // only selected islands.
        if (editorIsAvtive)
        {
            GetComponent<Player>().enabled = false;
            if (Mouse.Phase == Mouse.CursorPhase.ClickDown)
            {
                GameObject select = Mouse.GetSelectedObject();
                if (select != null)
                {
                    ObjectInfo i = select.GetComponent<ObjectInfo>();
                    if (gridObject[i.index].selected == false) gridObject[i.index].selected = true;
                    else gridObject[i.index].selected = false;
                }
            }
            foreach (var item in gridObject)
            {
                item.IslandObject.SetActive(true);
                if (item.selected) item.IslandObject.GetComponent<ObjectInfo>().SetAlfaColor(1);
                else item.IslandObject.GetComponent<ObjectInfo>().SetAlfaColor(0.1f);
            }
        }
        else
        {
            GetComponent<Player>().enabled = true;
            foreach (var item in gridObject)
            {
                if (item.selected) item.IslandObject.SetActive(true);
                else item.IslandObject.SetActive(false);
            }
        }
        // Pulses colorAlphaHint: it eases toward 0 until it reaches 0.3, then toward 1 until it
        // reaches 0.5, so it swings roughly between 0.3 and 0.5. At 60 fps each step covers about
        // 0.8% of the remaining distance, e.g. 0.5 → 0.496.
        if (decreasing)
        {
            colorAlphaHint = Mathf.Lerp(colorAlphaHint, 0.0f, 0.5f * Time.deltaTime);
            if (colorAlphaHint <= 0.3f)
                decreasing = false;
        }
        else
        {
            colorAlphaHint = Mathf.Lerp(colorAlphaHint, 1, 0.5f * Time.deltaTime);
            if (colorAlphaHint >= 0.5f)
                decreasing = true;
        }
    }
    private void LateUpdate()
    {
        if (levelDone)
        {
            // showFinishWindow stops this block from repeating until RestartLevelAfterFinish
            // clears it.
            if (showFinishWindow == false)
            {
                finishHUD.SetActive(true);
                standartHUD.SetActive(false);
                darkScreenHUD.SetActive(true);
                particle.Play();
                showFinishWindow = true;
                SoundUtility.Instance.PlayWin();
                // A replay started from the finish screen saves no progress.
                if (!replay)
                {
                    foreach (var item in SaveManager.Instance.data.levelProgress)
                    {
                        if (item.n == groupLevelName)
                        {
                            int value = 0;
                            int.TryParse(SaveManager.Instance.levelName, out value);
                            // Only finishing the next level in sequence advances the count, which
                            // is capped at 20. For example, c = 4 and level "5" gives c = 5, while
                            // replaying level "3" leaves c at 4.
                            if (item.c + 1 == value && item.c < 20)
                            {
                                item.c++;
                                foreach (var i in SaveManager.Instance.lvlGroup)
                                {
                                    // The first group with this name that is still under 20 has
                                    // its countLevelDone copied from c.
                                    if (i.LvlName == groupLevelName && i.countLevelDone < 20)
                                    {
                                        i.countLevelDone = item.c;
                                        break;
                                    }
                                }
                            }
                            // Achievements are checked and data saved for every matching progress
                            // entry, even when the count did not change.
                            GooglePlayUtility.instance.CheckAchievements();
                            SaveManager.Instance.SaveGameData();
                        }
                    }
                }
            }
        }
        // Islands clear it again in their Update; nothing finishes while the editor is on.
        levelDone = !editorIsAvtive;
    }
    /// <summary>
    /// Spacing spreads number cells over the 4.6-unit span: number 5 gives 4.6 / 4 = 1.15 between
    /// centres. number must be at least 2 for the spacing to be finite.
    /// </summary>
    public void CreateNewGame(int number)
    {
        CreateGridObject(number, (FirstPosition * 2) / (number - 1));
        DrawGrid(number, (FirstPosition * 2) / (number - 1));
        numberObj = number;
    }
    private void CreateGridObject(int number, float deltaPosition)
    {
        // Destroying the old Main object removes the previous islands, grid lines and hint lines,
        // since all are its children; it also ends running hint coroutines.
        Destroy(mainObject);
        mainObject = new GameObject("Main");
        gridObject = new ObjectData[number * number];
        int i = 0;
        for (int n = 0; n < number; n++)
        {
            for (int k = 0; k < number; k++)
            {
                GameObject g = Instantiate(pref);
                g.transform.name = n + " | " + k;
                g.transform.SetParent(mainObject.transform);
                // n runs left to right from x = -2.3, and k runs top to bottom from y = 2.3.
                g.transform.position = new Vector2(-FirstPosition + (n * deltaPosition), FirstPosition - (k * deltaPosition));
                // Scale follows spacing but never exceeds 1: spacing 1.15 gives 1.32 → 1, and
                // spacing 0.511 (number 10) gives 0.59.
                g.transform.localScale = new Vector3(Mathf.Clamp01(deltaPosition * 1.15f), Mathf.Clamp01(deltaPosition * 1.15f), Mathf.Clamp01(deltaPosition * 1.15f));
                // Each island gets an independent random colour, so neighbours may share one;
                // GetRandomColor is not used here.
                int colorIndex = Random.Range(0, AvailableColours.Length);
                g.GetComponent<ObjectInfo>().islandColor = AvailableColours[colorIndex];
                g.GetComponent<ObjectInfo>().SetData(n, k, i);
                gridObject[i] = new ObjectData(n, k, false, g);
                i++;
            }
        }
    }
    /// <summary>
    /// The first loop draws number horizontal lines through the island rows, from the left edge to
    /// the right edge, moving the start down one spacing per line. The second loop draws the
    /// vertical lines, moving the start right. All lines sit at z = 1.
    /// </summary>
    private void DrawGrid(int number, float deltaPosition)
    {
        Vector3 startPositionLevel = new Vector3(-FirstPosition, FirstPosition, 1);
        Vector3 firstPositionLevel = startPositionLevel;
        for (int m = 0; m < number; m++)
        {
            GameObject lineObj = new GameObject();
            lineObj.transform.SetParent(mainObject.transform);
            LineRenderer newLine = lineObj.AddComponent<LineRenderer>();
            Vector3 endPositionLevel = Vector3.zero;
            endPositionLevel.x = firstPositionLevel.x + ((number - 1) * deltaPosition);
            endPositionLevel.y = firstPositionLevel.y - m * deltaPosition;
            endPositionLevel.z = 1;
            newLine.widthMultiplier = 0.02f;
            newLine.SetPosition(0, startPositionLevel);
            newLine.SetPosition(1, endPositionLevel);
            newLine.numCornerVertices = 2;
            newLine.numCapVertices = 2;
            newLine.material = lineMaterial;
            startPositionLevel.y = startPositionLevel.y - deltaPosition;
        }
        // Reset to the top-left corner before drawing the vertical lines.
        startPositionLevel = firstPositionLevel;

        for (int m = 0; m < number; m++)
        {
            GameObject lineObj = new GameObject();
            lineObj.transform.SetParent(mainObject.transform);
            LineRenderer newLine = lineObj.AddComponent<LineRenderer>();
            Vector3 endPositionLevel = Vector3.zero;
            endPositionLevel.x = firstPositionLevel.x + m * deltaPosition;
            endPositionLevel.y = firstPositionLevel.y - ((number - 1) * deltaPosition);
            endPositionLevel.z = 1;
            newLine.widthMultiplier = 0.02f;
            newLine.SetPosition(0, startPositionLevel);
            newLine.SetPosition(1, endPositionLevel);
            newLine.numCornerVertices = 2;
            newLine.numCapVertices = 2;
            newLine.material = lineMaterial;
            startPositionLevel.x = startPositionLevel.x + deltaPosition;
        }
    }
    /// <summary>
    /// Redraws until the index differs from both of the last two returned, then shifts the history.
    /// Because the history starts at {0, 0}, the first call never returns colour 0; a match needs
    /// at least three colours.
    /// </summary>
    public Color GetRandomColor()
    {
        int colorIndex;
        while (true)
        {
            colorIndex = Random.Range(0, AvailableColours.Length);
            if (colorIndex != oldColor[0] && colorIndex != oldColor[1])
            {
                oldColor[1] = oldColor[0];
                oldColor[0] = colorIndex;
                return AvailableColours[colorIndex];
            }
        }
    }

    /// <summary>
    /// Writes only selected islands, each with its grid x, y, index and connections. The file is
    /// saved under "lvl/ID_" + name together with the grid size, so loading can rebuild the same
    /// grid.
    /// </summary>
    public void SaveLevel(string name)
    {
        List<SaveObject> o = new List<SaveObject>();
        foreach (var item in gridObject)
        {
            if (item.selected)
            {
                SaveObject i = new SaveObject();
                i.x = item.IslandObject.GetComponent<ObjectInfo>().x;
                i.y = item.IslandObject.GetComponent<ObjectInfo>().y;
                i.index = item.IslandObject.GetComponent<ObjectInfo>().index;
                i.connects = item.IslandObject.GetComponent<ObjectInfo>().GetConnects().ToArray();
                o.Add(i);
            }
        }
        SaveData s = new SaveData(o.ToArray(), numberObj);
        SaveUtility.SaveResources("lvl/ID_" + name, s);
        DevConsole.instance.Print("File '" + name + "' saved!!!");
    }

    /// <summary>
    /// Rebuilds the grid at the saved size, reselects islands matched by x and y, and recreates
    /// their editor connections through ObjectInfo. A missing file leaves editor mode on and the
    /// current grid untouched.
    /// </summary>
    public void LoadLevelEditor(string name)
    {
        editorIsAvtive = true;
        SaveData s = SaveUtility.LoadResources<SaveData>("lvl/ID_" + name);
        if (s == null)
        {
            DevConsole.instance.Print("File '" + name + "' doesn't exist!!!");
            return;
        }
        CreateNewGame(s.numberObjects);
        foreach (var item in s.obj)
        {
            foreach (var elem in gridObject)
            {
                if (item.x == elem.x && item.y == elem.y)
                {
                    elem.selected = true;
                    foreach (var connect in item.connects)
                    {
                        ObjectInfo currentObj = elem.IslandObject.GetComponent<ObjectInfo>();
                        // indexConnected is a gridObject index, which is valid because the grid
                        // was just rebuilt at the saved size.
                        GameObject connectedObject = gridObject[connect.indexConnected].IslandObject;
                        ConnectionInfo value = null;
                        // A target already in connect is skipped, so a link that is already
                        // present is not created again.
                        if (!currentObj.connect.TryGetValue(connectedObject, out value))
                        {
                            currentObj.CreateNewConnect(connectedObject);
                            if (connect.doubleLine)
                            {
                                currentObj.CreateDoubleLine(connectedObject);
                            }
                        }
                    }
                }
            }
        }
        DevConsole.instance.Print("File '" + name + "' loaded!!!");
    }
    /// <summary>
    /// Same rebuild as LoadLevelEditor, but connections become GameConnectionInfo hint records
    /// instead of drawn links. RestartLevel and RestartLevelAfterFinish call it to reset the board.
    /// </summary>
    public void LoadLevel(string name)
    {
        SaveData s = SaveUtility.LoadResources<SaveData>("lvl/ID_" + name);
        if (s == null)
        {
            DevConsole.instance.Print("File '" + name + "' doesn't exist!!!");
            return;
        }
        CreateNewGame(s.numberObjects);
        foreach (var item in s.obj)
        {
            foreach (var elem in gridObject)
            {
                if (item.x == elem.x && item.y == elem.y)
                {
                    elem.selected = true;
                    foreach (var connect in item.connects)
                    {
                        ObjectInfo currentObj = elem.IslandObject.GetComponent<ObjectInfo>();
                        GameObject connectedObject = gridObject[connect.indexConnected].IslandObject;
                        GameConnectionInfo value = null;
                        if (!currentObj.HintConnect.TryGetValue(connectedObject, out value))
                        {
                            // One record is stored under both islands, so the two ends share done,
                            // showHint and doubleLine.
                            GameConnectionInfo g = new GameConnectionInfo();
                            g.connectedIsland = connectedObject;
                            currentObj.HintConnect[connectedObject] = g;
                            // After this line the shared record's connectedIsland is currentObj
                            // for both entries. The entry keyed by currentObj therefore has a key
                            // equal to its connectedIsland; ShowRandomHint's loop rejects that
                            // entry and draws from the other.
                            g.connectedIsland = currentObj.gameObject;
                            connectedObject.GetComponent<ObjectInfo>().HintConnect[currentObj.gameObject] = g;
                            if (connect.doubleLine)
                            {
                                currentObj.HintConnect[connectedObject].doubleLine = true;
                                connectedObject.GetComponent<ObjectInfo>().HintConnect[currentObj.gameObject].doubleLine = true;
                            }
                        }
                    }
                }
            }
        }
        DevConsole.instance.Print("File '" + name + "' loaded!!!");
    }
    /// <summary>
    /// Destroys the persistent music object and passes the group name back to SaveManager before
    /// loading scene 0.
    /// </summary>
    public void BackToMenu()
    {
        Destroy(music);
        SoundUtility.Instance.PlayClick();
        SaveManager.Instance.groupLevelName = groupLevelName;
        FindObjectOfType<HoleImage>().LoadScene(0);

    }
    public void RestartLevel()
    {
        SoundUtility.Instance.PlayClick();
        LoadLevel(SaveManager.Instance.levelID);
    }
    /// <summary>
    /// Clearing showFinishWindow lets the finish screen show again; replay = true stops this finish
    /// and later ones from updating progress.
    /// </summary>
    public void RestartLevelAfterFinish()
    {
        finishHUD.SetActive(false);
        standartHUD.SetActive(true);
        darkScreenHUD.SetActive(false);
        showFinishWindow = false;
        replay = true;
        SoundUtility.Instance.PlayClick();
        LoadLevel(SaveManager.Instance.levelID);
    }
    /// <summary>
    /// Finds the current ID in its group's LvlID list and moves to the next one. Level names are
    /// one-based, so the ID at index i is level i+1 and the next is level i+2 (index 0 → "2"). The
    /// loop stops before the last entry, which has no successor. Scene 1 is then reloaded, and
    /// Awake loads the new ID.
    /// </summary>
    public void GoToNextLvl()
    {
        SoundUtility.Instance.PlayClick();
        if (SaveManager.Instance.levelName == "20")
        {
            BackToMenu();
        }
        foreach (var item in SaveManager.Instance.lvlGroup)
        {
            if (item.LvlName == SaveManager.Instance.groupLevelName)
            {
                for (int i = 0; i < item.LvlID.Length - 1; i++)
                {
                    if (item.LvlID[i] == SaveManager.Instance.levelID)
                    {
                        SaveManager.Instance.levelID = item.LvlID[i + 1];
                        SaveManager.Instance.levelName = (i + 2).ToString();
                        Application.LoadLevel(1);
                        break;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Collects every hint entry that is neither done nor shown, picks one at random, and picks
    /// again while its connectedIsland has the same name as its key. With no candidates it returns
    /// without using a hint. Otherwise it marks the record shown, starts its hint line, and spends
    /// and saves one hint.
    /// </summary>
    public void ShowRandomHint()
    {
        SoundUtility.Instance.PlayClick();
        if (SaveManager.Instance.data.AmountHints <= 0) return;
        ObjectInfo[] objectsInfo = FindObjectsOfType<ObjectInfo>();
        List<GameConnectionInfo> hintConnections = new List<GameConnectionInfo>();
        List<GameObject> hintObject = new List<GameObject>();
        int randomNumber;
        do
        {
            foreach (var item in objectsInfo)
            {
                foreach (var hint in item.HintConnect)
                {
                    if (!hint.Value.done && !hint.Value.showHint)
                    {
                        hintConnections.Add(hint.Value);
                        hintObject.Add(hint.Key);
                    }
                }
            }
            if (hintConnections.Count == 0) return;
            randomNumber = Random.Range(0, hintConnections.Count);
        } while (hintConnections[randomNumber].connectedIsland.name == hintObject[randomNumber].name);
        if (hintConnections.Count != 0)
        {
            hintConnections[randomNumber].showHint = true;
            StartCoroutine(CreateHintLine(hintConnections[randomNumber].connectedIsland.transform.position, hintObject[randomNumber].transform.position, hintConnections[randomNumber].doubleLine));
        }
        SaveManager.Instance.data.AmountHints--;
        SaveManager.Instance.SaveGameData();
    }
    public void WatchAD()
    {
        SoundUtility.Instance.PlayClick();
        AdsUtility.ShowRewardedAd();
    }
    /// <summary>
    /// Set by RestartLevelAfterFinish; while it is true, LateUpdate skips progress updates.
    /// </summary>
    public bool replay;
    /// <summary>
    /// Shared alpha for all hint lines, driven by Update.
    /// </summary>
    public float colorAlphaHint;
    /// <summary>
    /// Direction of the alpha pulse: true while easing toward 0.
    /// </summary>
    public bool decreasing;
    /// <summary>
    /// Draws a hint line that pulses with the shared alpha from Update; the line belongs to the
    /// grid, so a new grid removes it and its coroutine ends.
    /// </summary>
    private IEnumerator CreateHintLine(Vector3 posA, Vector3 posB, bool isDouble)
    {
        GameObject newHintLine = new GameObject();
        newHintLine.transform.name = "Hint";
        newHintLine.transform.SetParent(mainObject.transform);
        newHintLine.transform.position = newHintLine.transform.position + new Vector3(0, 0, 1);
        LineRenderer newRenderer = newHintLine.AddComponent<LineRenderer>();
        newRenderer.widthMultiplier = 0.14f;
        newRenderer.material = HintMaterial;
        if (!isDouble)
        {
            newRenderer.SetPosition(0, posA);
            newRenderer.SetPosition(1, posB);
        }
        else
        {
            // A doubled hint is one U-shaped four-point path: out along one side at
            // -DistanceBetweenConnections and back along the other at +DistanceBetweenConnections.
            // The offset is vertical when x differs and horizontal when only y differs.
            Vector3[] newPoints = new Vector3[4];
            if (posA.x != posB.x)
            {
                newRenderer.positionCount = 4;
                newPoints[0] = posA + new Vector3(0, -DistanceBetweenConnections, 0);
                newPoints[1] = posB + new Vector3(0, -DistanceBetweenConnections, 0);
                newPoints[2] = posB + new Vector3(0, DistanceBetweenConnections, 0);
                newPoints[3] = posA + new Vector3(0, DistanceBetweenConnections, 0);
                newRenderer.SetPositions(newPoints);
            }
            else if (posA.y != posB.y)
            {
                newRenderer.positionCount = 4;
                newPoints[0] = posA + new Vector3(-DistanceBetweenConnections, 0, 0);
                newPoints[1] = posB + new Vector3(-DistanceBetweenConnections, 0, 0);
                newPoints[2] = posB + new Vector3(DistanceBetweenConnections, 0, 0);
                newPoints[3] = posA + new Vector3(DistanceBetweenConnections, 0, 0);
                newRenderer.SetPositions(newPoints);
            }
        }
        // The wait is shorter than a frame, so the colour is refreshed about once per frame.
        while (newRenderer != null)
        {
            newRenderer.endColor = new Color(1, 1, 1, colorAlphaHint);
            newRenderer.startColor = new Color(1, 1, 1, colorAlphaHint);
            yield return new WaitForSeconds(0.0001f);
        }
    }
}
