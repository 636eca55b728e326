using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Commands: /map 1-3 (VoteMapChange), /mode 1-3 (VoteGameChange), /next (VoteNextGame), /kick on NAME (Kick), /start after a round (PostGameStart, own player only).

/// <summary>
/// Sits on the chat text (GameMaster.ChatText). Return opens a line, typed into the text under
/// GameMaster.playerchat, and Return sends it through the local player to every client's chat,
/// where commands go to GameMaster (so every GameMaster counts the same votes) and other lines
/// are shown.
/// </summary>
public class Chat : MonoBehaviour
{
    public Text chatlog;
    public int maxlines = 8;
    public bool typing;
    public string line = string.Empty;

    private List<string> lines = new List<string>();

    void Update()
    {
        if (!typing)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                typing = true;
                line = string.Empty;
                chatvisibility();
                showline();
            }
            return;
        }

        foreach (char c in Input.inputString)
        {
            if (c == '\b')
            {
                if (line.Length > 0)
                {
                    line = line.Substring(0, line.Length - 1);
                }
            }
            else if (c != '\n' && c != '\r')
            {
                line += c;
            }
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            typing = false;
            chatvisibility();
            send(line);
            return;
        }
        showline();
    }

    /// <summary>
    /// The typed line is shown only while typing; blockalloff turns it on and this sets it back.
    /// </summary>
    public void chatvisibility()
    {
        GameMaster.GM.playerchat.gameObject.SetActive(typing);
    }

    public void send(string text)
    {
        if (text == string.Empty)
        {
            return;
        }

        // Spawning again only concerns the one who typed it.
        if (text == "/start")
        {
            if (GameMaster.GM.gameOver)
            {
                GameMaster.GM.PostGameStart();
            }
            return;
        }

        GameMaster.GM.pbase.CmdChat(text);
    }

    public void receive(string sender, string text)
    {
        string[] words = text.Split(' ');
        int number;

        if (text.StartsWith("/kick on ") && text.Length > 9)
        {
            GameMaster.GM.Kick(text);
        }
        else if (words.Length == 2 && words[0] == "/map" && int.TryParse(words[1], out number) && number >= 1 && number <= 3)
        {
            GameMaster.GM.VoteMapChange(number);
        }
        else if (words.Length == 2 && words[0] == "/mode" && int.TryParse(words[1], out number) && number >= 1 && number <= 3)
        {
            GameMaster.GM.VoteGameChange(number);
        }
        else if (text == "/next")
        {
            GameMaster.GM.VoteNextGame();
        }
        else
        {
            lines.Add(sender + ": " + text);
            if (lines.Count > maxlines)
            {
                lines.RemoveAt(0);
            }
            chatlog.text = string.Join("\n", lines.ToArray());
        }
    }

    void showline()
    {
        GameMaster.GM.playerchat.GetComponentInChildren<Text>().text = line;
    }
}
