using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the running votes; GameMaster counts them. The end-game vote goes out as the chat
/// command /next, so every player's GameMaster counts it like a typed one.
/// </summary>
public class Vote : MonoBehaviour
{
    public Text votetext;
    public float showtime = 5f;

    // Called by GameMaster.Kick for each vote against a listed player.
    public void kick(string username)
    {
        show("Vote to kick " + username);
    }

    public void voteendgame()
    {
        GameMaster.GM.chatText.send("/next");
        show("Vote to end the game");
    }

    void show(string message)
    {
        votetext.text = message;
        votetext.gameObject.SetActive(true);
        CancelInvoke("hide");
        Invoke("hide", showtime);
    }

    void hide()
    {
        votetext.gameObject.SetActive(false);
    }
}
