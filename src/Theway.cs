/*
 * Moves a scoring trigger along a waypoint list. Enabling it places it at the first waypoint. Each
 * player touch plays a particle effect, registers a time-based score, spawns a hunter one second
 * later and advances to the next waypoint. At each stop it faces the following waypoint and spawns
 * a guard there. When the index reaches the last waypoint, it destroys every object tagged Toys.
 * Five seconds later it sets the round timer to 1 and disables itself.
 */
using UnityEngine;

public class Theway : MonoBehaviour {
	public ParticleSystem score;
	/// <summary>
	/// Starts at -1 so the move run by OnEnable lands on index 0; OnDisable restores it so
	/// re-enabling starts the route over.
	/// </summary>
	private int waypointindex = -1;
	public Waypointarray waypoints;

	public GameObject Hunter;
	public GameObject Guard;
	public string pname;
	public float timer;

	private void Update()
	{
		timer += 1f * Time.deltaTime;
	}

	private void OnEnable()
	{
		movetoarea();
	}

	private void OnDisable()
	{
		waypointindex = -1;
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "MyPlayer")
		{
			Invoke("spawnHunter", 1f);
			pname = col.name;
			score.Play();
			Score();
			movetoarea();
		}
	}

	private void spawnHunter()
	{
		Instantiate(Hunter, transform.position, transform.rotation);

	}

	public void movetoarea()
	{
		waypointindex++;

		int lastindex = waypoints.waypoints.Length - 1;
		int nextindex = waypointindex + 1;

		// With 4 waypoints, lastindex is 3: the trigger visits indices 0, 1 and 2, and the call
		// that reaches 3 ends the run, so the final waypoint serves only as an aim point.
		if (waypointindex >= lastindex)
		{
			shutdownlava();
			Invoke("Off", 5f);
			return;
		}

		Vector3 area = waypoints.waypoints[waypointindex].transform.position;
		transform.position = area;
		timer = 1f;

		if (nextindex <= lastindex)
		{
			Vector3 nextarea = waypoints.waypoints[nextindex].transform.position;
			lookat(nextarea);
		}
	}

	public void lookat(Vector3 area)
	{
		Vector3 aimpoint = new Vector3(area.x, area.y + 20f, area.z);
		transform.LookAt(aimpoint);
		Instantiate(Guard, transform.position, transform.rotation);
	}
	 
	public void Score()
	{		
		float floortimer = GameMaster.GM.gmode.floortouchtimer;
		// The score falls as time since arriving grows and rises with the mode's floortouchtimer:
		// with timer 3 and floortimer 3, (200 / 2) * 2 = 200.
		float endscore = (200f / (timer / 1.5f)) * (floortimer / 1.5f);

		GameMaster.GM.pbase.CmdRegisterScore(pname, (int)endscore); // this is the player that is touching the floor, register a score and what the score value is
		GameMaster.GM.gmode.floortouchtimer = 1f;
	}

	public void shutdownlava()
	{
		var toys = GameObject.FindGameObjectsWithTag("Toys");

		foreach (GameObject item in toys)
		{
			Destroy(item);
		}
	}

	public void Off()
	{
		GameMaster.GM.roundTimer = 1f;
		gameObject.SetActive(false);
	}
}
