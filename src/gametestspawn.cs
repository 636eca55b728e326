/*
 * Test toggle for nine spawn objects and an enemies object. Pressing K renames every spawn to
 * spawnNone and deactivates them along with the enemies. Pressing L renames them to spawn and
 * activates everything again.
 */
using UnityEngine;

public class gametestspawn : MonoBehaviour {

	public GameObject spawnOne;
	public GameObject spawnTwo;
	public GameObject spawnThree;
	public GameObject spawnFour;
	public GameObject spawnFive;
	public GameObject spawnSix;
	public GameObject spawnSeven;
	public GameObject spawnEight;
	public GameObject spawnNine;
	public GameObject enemies;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only in the frame the key is pressed, so holding K does not repeat
		// this block.
		if (Input.GetKeyDown (KeyCode.K)) {

			spawnOne.name = "spawnNone";
			spawnOne.gameObject.SetActive(false);

			spawnTwo.name = "spawnNone";
			spawnTwo.gameObject.SetActive(false);


			spawnThree.name = "spawnNone";
			spawnThree.gameObject.SetActive(false);

			spawnFour.name = "spawnNone";
			spawnFour.gameObject.SetActive(false);


			spawnFive.name = "spawnNone";
			spawnFive.gameObject.SetActive(false);

			spawnSix.name = "spawnNone";
			spawnSix.gameObject.SetActive(false);


			spawnSeven.name = "spawnNone";
			spawnSeven.gameObject.SetActive(false);

			spawnEight.name = "spawnNone";
			spawnEight.gameObject.SetActive(false);


			spawnNine.name = "spawnNone";
			spawnNine.gameObject.SetActive(false);

			enemies.gameObject.SetActive(false);
		}

		// If both keys go down in the same frame, K's block runs first and L's block then
		// reactivates everything.
		if (Input.GetKeyDown (KeyCode.L)) {

			// Every spawn is renamed to spawn, whatever name it had before K was first pressed.
			spawnOne.name = "spawn";
			spawnOne.gameObject.SetActive(true);

			spawnTwo.name = "spawn";
			spawnTwo.gameObject.SetActive(true);


			spawnThree.name = "spawn";
			spawnThree.gameObject.SetActive(true);

			spawnFour.name = "spawn";
			spawnFour.gameObject.SetActive(true);


			spawnFive.name = "spawn";
			spawnFive.gameObject.SetActive(true);

			spawnSix.name = "spawn";
			spawnSix.gameObject.SetActive(true);


			spawnSeven.name = "spawn";
			spawnSeven.gameObject.SetActive(true);

			spawnEight.name = "spawn";
			spawnEight.gameObject.SetActive(true);


			spawnNine.name = "spawn";
			spawnNine.gameObject.SetActive(true);

			enemies.gameObject.SetActive(true);
		}
	}
}
