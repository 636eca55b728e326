/*
 * Copies the target transform's position and rotation every LateUpdate, optionally detaching from
 * its parent first, and destroys itself once the target is gone.
 */
using UnityEngine;

public class ParentToObj : MonoBehaviour {
	public bool autodetatch;
	public Transform target;

	void Start () {
		if (autodetatch == true) {
			target = transform.parent;
			transform.parent = null;
		}
	}

	void LateUpdate () {
		if (target == null) {
			die ();
			return;
		}
		transform.position = target.transform.position;
		transform.rotation = target.transform.rotation;

	}

	public void die () {
		Destroy (gameObject);
	}
}
