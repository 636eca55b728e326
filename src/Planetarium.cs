/*
 * Toggles a planetarium on trigger entry by a MyPlayer-tagged collider when "z1" clearance is
 * held: walls, glass and stars switch one way and each toturnoff object the other.
 */
using UnityEngine;

public class Planetarium : MonoBehaviour {
	public GameObject Walls;
	public GameObject Glass;
	public GameObject Stars;
	public GameObject[] toturnoff;
	public bool on, locked;
	
	void Start () {
	
	}

	void Update () {
	
	}
	public void OnTriggerEnter(Collider col){
		if (col.tag == "MyPlayer" && locked == false && GameMaster.GM.clearance.Contains("z1") == true) {
			if(on == false){
				PlanetariumOn ();
				on = true;
				// locked blocks further toggles until the player leaves the trigger, so standing
				// inside flips the state only once.
				locked = true;
			}else{
				PlanetariumOff ();
				on = false;
				locked = true;
			}
		}
	}
	public void OnTriggerExit(Collider col){
		if (col.tag == "MyPlayer" && locked == true){
			locked = false;
		}
	}

	public void PlanetariumOn(){
		Walls.SetActive (true);
		Stars.SetActive (true);
		Glass.SetActive (true);
		foreach(GameObject item in toturnoff){
			item.SetActive(false);
		}
	}
	public void PlanetariumOff(){
		Walls.SetActive (false);
		Stars.SetActive (false);
		Glass.SetActive (false);
		foreach(GameObject item in toturnoff){
			item.SetActive(true);
		}
	}
}
