/*
 * Swaps the info panel's text to this trigger's message while an object tagged MyPlayer is inside,
 * and restores the text read at start when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoTextchange : MonoBehaviour {
    public Text infopanel;
    public string info;
    private string OGinfo;

	// Use this for initialization
	void Start () {
        // Stores the panel's starting text so OnTriggerExit can restore it.
        OGinfo = infopanel.text;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "MyPlayer")
        {
            infopanel.text = info;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "MyPlayer")
        {
            infopanel.text = OGinfo;
        }
    }
}
