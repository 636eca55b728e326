using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sits on the networked player. Registering names the player object, lists it in
/// GameMaster.GM.players and gives it a line in GameMaster.GM.Scores; every score goes through a
/// Command to the server and a ClientRpc to all clients, so each GameMaster keeps the same table
/// and shows it on its scoreboard text.
/// </summary>
public class PlayerBase : NetworkBehaviour
{
    public RoundTime roundtima;
    public GameObject Playerlist;

    // Points per drone handed over by GameMaster.dronescoring, the same as a plain kill.
    public int dronepoints = 10;

    public void RegisterPlayer(string username)
    {
        CmdRegisterPlayer(username);
    }

    [Command]
    public void CmdRegisterPlayer(string username)
    {
        RpcRegisterPlayer(username);
    }

    /// <summary>
    /// Other scripts find players by object name and credit bullets by the shooter's name, so the
    /// name goes on the object and on its shooters.
    /// </summary>
    [ClientRpc]
    public void RpcRegisterPlayer(string username)
    {
        gameObject.name = username;
        GetComponent<Shoot>().playername = username;
        GetComponent<MovementGadget>().playername = username;

        if (!GameMaster.GM.Scores.ContainsKey(username))
        {
            GameMaster.GM.Scores.Add(username, 0);
        }

        if (!GameMaster.GM.players.Contains(transform))
        {
            GameMaster.GM.players.Add(transform);
        }

        // The local player is ready for the spawns that the rounds hand out once it is registered.
        if (isLocalPlayer)
        {
            GameMaster.GM.myNymber = GameMaster.GM.players.IndexOf(transform);
            GameMaster.GM.startreadyforspawn = true;
        }

        showscores();
    }

    public void updatescore(string username, int score)
    {
        GameMaster.GM.Scores[username] = score;
        showscores();
    }

    /// <summary>
    /// A new round starts every player at zero.
    /// </summary>
    public void ResetScorePanel()
    {
        foreach (string username in new List<string>(GameMaster.GM.Scores.Keys))
        {
            GameMaster.GM.Scores[username] = 0;
        }
        showscores();
    }

    /// <summary>
    /// Clears the round timer and leaves the final ranking on the scoreboard; the scores stay
    /// until NextGame resets them.
    /// </summary>
    public void EndGameScore()
    {
        roundtima.stop = true;
        GameMaster.GM.scoreboard.text = "Final scores\n" + scorelist();
    }

    public void registerdronepoints(int deaddrones)
    {
        CmdRegisterScore(GameMaster.GM.pName, deaddrones * dronepoints);
    }

    [Command]
    public void CmdRegisterScore(string username, int score)
    {
        RpcRegisterScore(username, score);
    }

    [ClientRpc]
    public void RpcRegisterScore(string username, int score)
    {
        addscore(username, score);
    }

    [Command]
    public void CmdRegisterKill(string username, bool ricochet, bool combo, bool survival)
    {
        RpcRegisterKill(username, ricochet, combo, survival);
    }

    /// <summary>
    /// Same points as the popup in PlayerStats.RpcscoreUI: 10, plus 30 for a ricochet, 20 for a
    /// combo and 50 for survival.
    /// </summary>
    [ClientRpc]
    public void RpcRegisterKill(string username, bool ricochet, bool combo, bool survival)
    {
        float multiplier = 1;
        if (ricochet)
        {
            multiplier = multiplier + 3;
        }
        if (combo)
        {
            multiplier = multiplier + 2;
        }
        if (survival)
        {
            multiplier = multiplier + 5;
        }
        addscore(username, (int)Mathf.Round(10 * multiplier));
    }

    /// <summary>
    /// In the lava mode a death scores one point per second the player stayed alive.
    /// </summary>
    [Command]
    public void CmdRegisterdeathscore(string username, float livetimer)
    {
        RpcRegisterScore(username, Mathf.RoundToInt(livetimer));
    }

    // Relays a chat line to every client's chat (see Chat).
    [Command]
    public void CmdChat(string text)
    {
        RpcChat(text);
    }

    [ClientRpc]
    public void RpcChat(string text)
    {
        GameMaster.GM.chatText.receive(gameObject.name, text);
    }

    void addscore(string username, int points)
    {
        int score;
        GameMaster.GM.Scores.TryGetValue(username, out score);
        GameMaster.GM.Scores[username] = score + points;
        showscores();
    }

    void showscores()
    {
        GameMaster.GM.scoreboard.text = scorelist();
    }

    // One line per player, highest score first.
    string scorelist()
    {
        List<KeyValuePair<string, int>> ranking = new List<KeyValuePair<string, int>>(GameMaster.GM.Scores);
        ranking.Sort((a, b) => b.Value.CompareTo(a.Value));

        string list = string.Empty;
        for (int i = 0; i < ranking.Count; i++)
        {
            list += (i + 1) + ". " + ranking[i].Key + "  " + ranking[i].Value + "\n";
        }
        return list;
    }
}
