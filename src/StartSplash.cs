/*
 * Waits 5 s, then either loads scene 1 or, when the Steam component has set stahp and no player
 * name is saved, shows the panel instead. restart runs the same check after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSplash : MonoBehaviour {
    public bool STAHP;
    public SteamUnetMiddleman steamy;
    public Transform mailpanel;


	// Use this for initialization
	void Start () {
        StartCoroutine(MyLoadLevel(5,1));
	}
    IEnumerator MyLoadLevel(float delay, int level)
    {
        yield return new WaitForSeconds(delay);
        // stahp is read only after the wait, not at Start.
        STAHP = steamy.stahp;
        string name = PlayerPrefs.GetString("PlayerName");
        if (STAHP && name == string.Empty)
        {
            mailpanel.gameObject.SetActive(true);
         
        }
        else
        {
            SceneManager.LoadScene(level);
        }
    }
    public void restart()
    {
        StartCoroutine(MyLoadLevel(1, 1));
    }
	// Update is called once per frame
	void Update () {
		
	}
}
