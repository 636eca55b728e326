using UnityEngine;

/// <summary>
/// Holds an ordered list of patrol points set in the inspector; it has no behaviour of its own.
/// </summary>
public class Waypointarray : MonoBehaviour
{

	public Transform[] waypoints;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

}
