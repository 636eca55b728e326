using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announcer of the lobby's duel arena: tells who stepped in and who was knocked out. reset() runs
/// after every leave and clears the announcement once it has been shown for showtime seconds. The
/// local player walking in or out sends its Gamemodes' CmdArena or CmdArenaleave with its name.
/// </summary>
public class Arena : MonoBehaviour
{
    public Text announcement;
    public float showtime = 3f;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == GameMaster.GM.player)
        {
            col.GetComponent<Gamemodes>().CmdArena(col.name);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject == GameMaster.GM.player)
        {
            col.GetComponent<Gamemodes>().CmdArenaleave(col.name);
        }
    }

    public void fightannounce(string challenger)
    {
        CancelInvoke("clear");
        announcement.gameObject.SetActive(true);
        announcement.text = challenger + " enters the arena";
    }

    public void KO(string loser)
    {
        CancelInvoke("clear");
        announcement.gameObject.SetActive(true);
        announcement.text = loser + " K.O.";
    }

    public void reset()
    {
        Invoke("clear", showtime);
    }

    void clear()
    {
        announcement.text = string.Empty;
        announcement.gameObject.SetActive(false);
    }
}
