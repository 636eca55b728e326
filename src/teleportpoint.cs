using UnityEngine;

/// <summary>
/// Toggles a player between two points on entry, only when the access string is in GameMaster's
/// clearance. While teleport is true, it hides obj[0], shows obj[1], disables the listed colliders
/// and renderers and moves the player to point1. Otherwise it reverses each change and moves the
/// player to point2. The flag flips after each allowed entry and is shared by every player using
/// this trigger.
/// </summary>
public class teleportpoint : MonoBehaviour {
	public Transform point1;
	public Transform point2;
	public bool teleport;
	public string access;
	public BoxCollider[] Colliders;
	public MeshRenderer[] Mesh;
	public GameObject[] obj;

	public void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "MyPlayer") {

			if(!GameMaster.GM.clearance.Contains(access)) {
				return;
			}


			if (teleport) {
				// A non-empty obj array needs at least two entries, since both indices are used.
				if (obj.Length > 0) {
					obj[0].gameObject.SetActive(false);
					obj[1].gameObject.SetActive(true);
				}

				if(Colliders.Length > 0) {
					foreach (BoxCollider itemC in Colliders) {
						itemC.enabled = false;
					}
				}

				if(Mesh.Length > 0) {
					foreach (MeshRenderer itemM  in Mesh) {
						itemM.enabled = false;
					}
				}

				col.transform.position = point1.position;
			} else {
				if (obj.Length > 0) {
					obj[0].gameObject.SetActive(true);
					obj[1].gameObject.SetActive(false);
				}

				if(Colliders.Length > 0) {
					foreach (BoxCollider itemC in Colliders) {
						itemC.enabled = true;
					}
				}

				if(Mesh.Length > 0) {
					foreach (MeshRenderer itemM  in Mesh) {
						itemM.enabled = true;
					}
				}

				col.transform.position = point2.position;
			}
			teleport = !teleport;
		}
	}
}
