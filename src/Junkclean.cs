/*
 * Every 60 seconds, starting 60 seconds after Start, destroys every object tagged Todelete.
 */
using UnityEngine;

public class Junkclean : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        InvokeRepeating("cleanup", 60, 60);
	}
	
    void cleanup()
    {
        GameObject[] Toclean = GameObject.FindGameObjectsWithTag("Todelete");
        if (Toclean.Length != 0)
        {
            foreach (GameObject item in Toclean)
            {
                Destroy(item);
            }
        }
    }
}
