using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Networking.Hub;

/// <summary>
/// When the player stands in this trigger and presses Melee, tells the game mode the host is
/// leaving. Two seconds later it shuts down the hub, parents the player here, destroys GameControl
/// and loads scene by build index.
/// </summary>
public class EnterMainframe : MonoBehaviour {

	public int scene;
	public HubManager hub;
	public GameObject player;
	public bool heshere = false;
	public bool noclick = false;
	// Update is called once per frame
	public void Update () {

		// The player is fetched lazily because GameMaster may not have spawned it yet when this
		// object starts.
		if(player == null && GameMaster.GM.player != null){
			player = GameMaster.GM.player;
		}
	
		if (Input.GetButtonDown ("Melee") && heshere == true) {
			moveme ();
			heshere = false;
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.transform.root.gameObject == player) {
			heshere = true;
		}
	}

	void OnTriggerExit(Collider col){
		if (col.transform.root.gameObject == player) {
			heshere = false;
		}
	}

	public void moveme(){
		GameMaster.GM.gmode.hostleave ();
		Invoke ("themove", 2f);

	}

	public void themove(){
		GameMaster.GM.hub.OnDestroy ();
		player.transform.parent = this.transform;
		// Destroying GameControl by name before loading keeps it from surviving into the new
		// scene.
		Destroy(GameObject.Find ("GameControl"));
		SceneManager.LoadScene(scene);
	}
}
