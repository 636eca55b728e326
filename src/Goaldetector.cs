using UnityEngine;

public class Goaldetector : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTriggerEnter(Collider col){
		// Only objects tagged "Chip" count; the goal logic sits on the root TouchdownGoal
		// component.
		if (col.tag == "Chip") {
			transform.root.GetComponent<TouchdownGoal> ().OnTriggered (col);
		}
	}
}
