/*
 * Starts GameMaster's game mode numbered mode when a collider tagged "MyPlayer" enters this
 * trigger.
 */
using UnityEngine;

public class startmode : MonoBehaviour {
    public int mode;
	

    void OnTriggerEnter(Collider triggered)
    {
        if (triggered.tag == "MyPlayer")
        {
            GameMaster.GM.activatemode(mode);
        }
    }
}
