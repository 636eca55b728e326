using UnityEngine;

public class TheArcade : MonoBehaviour {

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "coin")
		{
			turnon();
			// Read only in the frame the coin enters, so the key must be down in that same frame.
			if (Input.GetKeyDown(KeyCode.E))
			{

			}
		}
	}

	public void turnon()
	{

	}
}
