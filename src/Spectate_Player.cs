/*
 * Keeps a list of player objects and attaches a look-at transform to one chosen at random. PageUp
 * rebuilds the list from the names used as keys in GameMaster's Scores. addplayer adds one by
 * name, retrying each frame until the object exists. Whenever nobody is being watched, Update
 * picks a random entry, every frame, as long as the list is not empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spectate_Player : MonoBehaviour {
    public bool spectating;
    public List<GameObject> player = new List<GameObject>();
    public Transform lookat;
    public GameObject playertoadd;
    public GameObject playerbeingwatched;
    public PlayerBase pbase;
    public bool findplayers;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            print("trying");
            player.Clear();
            findplayers = true;
        }
		if (findplayers)
        {
            print("trying");
            // Each score key is used as an object name; a key with no matching object in the scene
            // is skipped.
            foreach( string name in GameMaster.GM.Scores.Keys)
            {
                GameObject found = GameObject.Find(name);
                if (found != null)
                {
                    player.Add(found);
                }
            }
            spectating = false;
            findplayers = false;
        }
		
        // A watched player who has left ends the watching, so a new one is picked below.
        if (spectating && playerbeingwatched == null)
        {
            spectating = false;
        }
        if (spectating)
        {
            // lookat is also parented to the watched player in spectateplayer; this additionally
            // snaps it onto the player's pivot.
            lookat.transform.position = playerbeingwatched.transform.position;
        }
        // A destroyed entry stays in the list; if it is picked, spectateplayer returns without
        // setting spectating, so another pick happens next frame.
        if (player.Count > 0 && !spectating)
        {
            spectateplayer(player[Random.Range(0, player.Count)]);


        }
       
    }
    /// <summary>
    /// Retries on the next frame while the named object is not found.
    /// </summary>
    public void addplayer(string playername)
    {
        print(playername);
        playertoadd = GameObject.Find(playername);
        if (playertoadd != null)
        {
            print("DONE"); 
            player.Add(playertoadd);

        }
        else
        {
            // Retries once per frame until the name resolves; no limit is set.
            StartCoroutine(addplayernextframe(playername));
        }
    }
    IEnumerator addplayernextframe(string playername)
    {
        yield return null;
        addplayer(playername);
    }
    public void spectateplayer(GameObject playerpos)
    {
        
        if (playerpos == null)
        {
            return;
        }
        playerbeingwatched = playerpos;
        lookat.transform.parent = playerpos.transform;
        spectating = true;

    }
}
