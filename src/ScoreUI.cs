using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The points popup on a player: PlayerStats.RpcscoreUI sets score for a kill and turns this
/// object on; it shows "+score" and turns itself off after showtime seconds.
/// </summary>
public class ScoreUI : MonoBehaviour
{
    public int score;
    public Text points;
    public float showtime = 2f;

    void OnEnable()
    {
        CancelInvoke("hide");
        Invoke("hide", showtime);
    }

    // Written every frame, so a second kill while the popup is up shows its own score.
    void Update()
    {
        points.text = "+" + score;
    }

    void hide()
    {
        gameObject.SetActive(false);
    }
}
