using UnityEngine;

/// <summary>
/// Hands the named gun to a player only when its access key is in the GameMaster's clearance list,
/// or when test is set.
/// </summary>
public class Pickup : MonoBehaviour {
    public GameObject Player;
    public string gunname;
    public bool test;
    public string access;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        // Only the tag matters here; if the object also lacks an Equipment component, GetComponent
        // returns null and pickup throws.
        if (other.gameObject.tag == "MyPlayer")
        {
            if (GameMaster.GM.clearance.Contains(access) || test)
            {
                other.GetComponent<Equipment>().pickup(gunname);

            }
            else
            {
                return;
            }
        }
    }
}
