/*
 * Hides the coin object at start. After activate shows it and clears pickedup, the first
 * player-tagged collider to enter claims it. That parents this object to the player's chest bone
 * at a fixed local offset and rotation.
 */
using UnityEngine;

public class TheCoin : MonoBehaviour {

	public GameObject Attachedplayer;
	public GameObject Coin;
	public bool pickedup = true;


	void Start () {
		Coin.SetActive (false);
	}

	public void activate()
	{
		Coin.SetActive (true);
		pickedup = false;
	}

	public void OnTriggerEnter(Collider collision)
	{
		if(collision.gameObject.tag == "MyPlayer" && pickedup == false) {
			Attachedplayer = collision.gameObject;
			transform.parent = Attachedplayer.transform.Find ("Player/Soldier/Hips/Abdomen/Spine/Chest");
			transform.localPosition = new Vector3 (0.0018f,-0.0155f, -0.0041F);
			transform.localRotation = (Quaternion.Euler (3.136f, 96.886f, -166.337f));
			pickedup = true;
		}
	}

}
