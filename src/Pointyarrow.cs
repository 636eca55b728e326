/*
 * Each frame, turns this arrow toward the objective unless On is set; north mode first zeroes its
 * rotation, and an arrow with neither deactivates itself.
 */
using UnityEngine;

public class Pointyarrow : MonoBehaviour {
	public Transform objective;
	public bool On;
	public bool north;
	void Update () {
		
		if (north == true){
		transform.eulerAngles = Vector3.zero;
		}
		if (objective == null && north == false) {
		gameObject.SetActive(false);
		}
		
		if (objective != null)
		{
			if(On == false){
				// The target uses the arrow's own height, so the arrow turns only around the
				// vertical axis.
				transform.LookAt(new Vector3(objective.position.x, transform.position.y, objective.position.z));
				
            }
        }
		
		
	}
}
