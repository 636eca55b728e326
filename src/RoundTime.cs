/*
 * Shows GameMaster's round timer as minutes:seconds in the Text on this object each frame. The
 * text is blanked when there is no GameMaster or when stop is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundTime : MonoBehaviour
{
    public float roundTimer;
    public bool stop;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
        if (GameMaster._GM == null || stop)
        {
            turnofftimer();
            return;
        }
        roundTimer = GameMaster.GM.roundTimer;

        string minutes = ((int)roundTimer / 60).ToString();
        // Seconds are not zero-padded and show one decimal, so 125.3 reads "2:5.3".
        string seconds = (roundTimer % 60).ToString("f1");

        // In the lobby, an expired timer shows an empty string instead of a zero or negative time.
        if (roundTimer <= 0 && GameMaster.GM.Lobby)
        {

            transform.GetComponent<Text>().text = string.Empty;

        }

        else
            transform.GetComponent<Text>().text = minutes + ":" + seconds;
	}
    public void turnofftimer()
    {


        // Writes a single space, unlike the empty string used for the lobby case.
        transform.GetComponent<Text>().text = " ";

    }
}
