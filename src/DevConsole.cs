/*
 * In-game developer console that opens and closes on the "Console" input button, sends typed
 * commands to DevCommands.Instance.ExecuteCmd and shows log lines from Print. Commands are split
 * on spaces into a name and arguments. While typing, ChangedValueInputField shows every hintList
 * entry that starts with the lowercased text, each with its argument text from
 * DevCommands.Instance.commands. In Update, the up and down arrows walk historyCmd through
 * historyIndex. Print keeps the newest line at local position zero, pushes older lines upward and
 * moves a repeated message to the bottom with a higher count instead of adding a copy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DevConsole : MonoBehaviour
{
    #region Variables
    
    /// <summary>
    /// Only the first DevConsole to run Awake is stored here, and later ones leave it unchanged.
    /// </summary>
    public static DevConsole instance = null;
    [SerializeField] GameObject LogPref;
    [SerializeField] GameObject logContainer;
    [SerializeField] GameObject hintContainer;
    [SerializeField] GameObject console;
    
    [SerializeField] InputField commandInputField;
    [SerializeField] bool openConsole;
    
    List<LogInfo> logs = new List<LogInfo>();
    [Space(10)]
    [SerializeField] Color logColor = Color.green;
    [SerializeField] float DistanceBetweenLog = 10;
    /// <summary>
    /// Running total of the heights of distinct log entries. A repeated message does not add to it.
    /// </summary>
    float ContainerHeight;
    [HideInInspector] public List<string> hintList = new List<string>();
    /// <summary>
    /// Index into historyCmd, where a value equal to historyCmd.Count means a blank line past the
    /// newest command.
    /// </summary>
    public int historyIndex;
    public List<string> historyCmd = new List<string>();
    string hintText;
    #endregion

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        if (commandInputField.text.Length > 0)
        {
            // A leading space clears the whole field, so input can never begin with a space.
            if (commandInputField.text[0] == ' ')
            {
                commandInputField.text = string.Empty;
            }
        }
        else if (hintContainer.activeSelf)
        {
            // CreateHint only runs on non-empty text, so hints are hidden here when the field is
            // emptied.
            hintContainer.SetActive(false);
            WriteHint(string.Empty);
        }
        if (Input.GetButtonDown("Console"))
        {
            openConsole = !openConsole;
            console.SetActive(openConsole);
            if (openConsole)
            {
                commandInputField.Select();
                commandInputField.ActivateInputField();
            }
        }
        if (commandInputField != null)
        {
            if (commandInputField.isFocused)
            {
                // Keeps the caret at the end every frame, so recalled history text can be appended
                // to.
                commandInputField.MoveTextEnd(false);
                // With three history entries and historyIndex 3, Up sets it to 2 and shows
                // historyCmd[2] with a trailing space.
                if (Input.GetKeyDown(KeyCode.UpArrow) && historyIndex > 0)
                {
                    historyIndex--;
                    commandInputField.text = historyCmd[historyIndex] + " ";
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow) && historyIndex < historyCmd.Count)
                {
                    // Stepping from the last entry to historyCmd.Count clears the field rather
                    // than reading past the list.
                    historyIndex++;
                    if (historyIndex == historyCmd.Count)
                        commandInputField.text = string.Empty;
                    else
                    {
                        commandInputField.text = historyCmd[historyIndex] + " ";
                    }
                }
            }
        }
    }
    public void EnteredCmd()
    {
        string enteredCmd = commandInputField.text;
        if (string.IsNullOrEmpty(enteredCmd))
        {
            return;
        }

        // "give gold 5" gives Command "give" and args ["gold","5"]. A trailing or doubled space
        // yields an empty argument, so "help " gives args [""].
        string[] splittedCmd = enteredCmd.Split(' ');
        string Command = splittedCmd[0];

        string[] args = new string[splittedCmd.Length - 1];
        for (int i = 1; i <= splittedCmd.Length - 1; i++)
        {
            args[i - 1] = splittedCmd[i];
        }

        // The field is cleared and refocused before the command runs, so the console is ready for
        // the next input.
        commandInputField.text = string.Empty;
        commandInputField.Select();
        commandInputField.ActivateInputField();
        DevCommands.Instance.ExecuteCmd(Command, args);
    }
    public void Print(string log)
    {
        // A message equal to an existing one raises that entry's count and makes it the newest
        // entry. The foreach is only safe to leave after changing logs because of the return that
        // follows.
        foreach (var item in logs)
        {
            if (string.Equals(item.logMessage, log))
            {
                item.amount++;
                item.Refresh();

                int index = logs.IndexOf(item);
                logs.RemoveAt(index);
                logs.Add(item);

                item.GetComponent<RectTransform>().localPosition = Vector3.zero;
                Vector3 sum = new Vector3(0, item.GetComponent<Text>().preferredHeight + DistanceBetweenLog, 0);

                // Example with logs [A,B,C] when B repeats: the list becomes [A,C,B], B goes to
                // zero and C moves up by B's height into B's old slot, while A stays where it is.
                for (int i = logs.Count - 2; i >= index; i--)
                {
                    RectTransform rt = logs[i].GetComponent<RectTransform>();
                    rt.localPosition += sum;
                }
                return;
            }
        }

        GameObject go = Instantiate(LogPref, logContainer.transform);
        LogInfo logInfo = go.AddComponent<LogInfo>();
        logInfo.logMessage = log;
        logInfo.amount = 1;

        logInfo.Refresh();
        // Entry height is the text's preferred height plus the spacing, and it is used both as the
        // entry's size and as the upward shift.
        float PrefHeight = go.GetComponent<Text>().preferredHeight + DistanceBetweenLog;

        go.GetComponent<Text>().color = logColor;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(go.GetComponent<RectTransform>().sizeDelta.x, PrefHeight);
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;
        go.transform.name = log;

        Vector3 additon = new Vector3(0, PrefHeight, 0);
        // Every existing entry moves up by the new entry's height, leaving position zero for the
        // new one.
        foreach (var item in logs)
        {
            RectTransform rt = item.GetComponent<RectTransform>();
            rt.localPosition += additon;
        }

        logs.Add(logInfo);

        ContainerHeight += PrefHeight;
        // Growing the container by each new entry keeps all lines inside its rect.
        logContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(logContainer.GetComponent<RectTransform>().sizeDelta.x, ContainerHeight);
    }

    public void ChangedValueInputField()
    {
        if (commandInputField.text.Length > 0)
        {
            CreateHint(commandInputField.text.ToLower());
        }
    }
    /// <summary>
    /// For each hint, checks that cmd is a prefix, character by character. cmd "he" matches "help"
    /// and "heal" but not "h", because input longer than a hint rejects it. The comparison is
    /// case-sensitive against the lowercased input.
    /// </summary>
    void CreateHint(string cmd)
    {
        bool createHint = true;

        string newtext = string.Empty;
        for (int j = 0; j <= hintList.Count - 1; j++)
        {
            createHint = true;
            for (int i = 0; i <= cmd.Length - 1; i++)
            {
                if (i < hintList[j].Length)
                {
                    if (hintList[j][i] != cmd[i])
                    {
                        createHint = false;
                        break;
                    }
                }
                else
                {
                    createHint = false;
                    break;
                }
            }

            if (createHint)
            {
                // Each match becomes one line of the form " name arg".
                newtext += " " + GetHint(hintList[j]) + "\n";
            }
        }
        if (newtext.Length != 0)
        {
            if (!hintContainer.activeSelf)
            {
                hintContainer.SetActive(true);
            }
            // Drops the final newline so the container does not size for an empty last line.
            newtext = newtext.Remove(newtext.Length - 1);
            WriteHint(newtext);
        }
        else if (hintContainer.activeSelf)
        {
            hintContainer.SetActive(false);
            WriteHint(string.Empty);
        }

    }
    /// <summary>
    /// Every hintList entry that can match must have an entry under the same name in
    /// DevCommands.Instance.commands.
    /// </summary>
    string GetHint(string name)
    {
        string result = name + " ";
        result += DevCommands.Instance.commands[name].arg;
        return result;
    }
    /// <summary>
    /// Sets the hint text and resizes the container's height to the text's preferred height,
    /// keeping the current width.
    /// </summary>
    void WriteHint(string hint)
    {
        hintContainer.GetComponentInChildren<Text>().text = hint;

        Vector2 containerSize = Vector2.zero;
        containerSize.x = hintContainer.GetComponent<RectTransform>().sizeDelta.x;
        containerSize.y = hintContainer.GetComponentInChildren<Text>().preferredHeight;
        hintContainer.GetComponent<RectTransform>().sizeDelta = containerSize;
    }
}
