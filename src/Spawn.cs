using UnityEngine;

/// <summary>
/// Marks a spawn location for the team given by teamId.
/// </summary>
public class Spawn : MonoBehaviour {
    public int teamId;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
}
