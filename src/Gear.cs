using UnityEngine;

/// <summary>
/// Plain flags for which gear is carried; this class reads none of them itself.
/// </summary>
public class Gear : MonoBehaviour {

	public bool Rifle = false;
	public bool smg = false;
	public bool silencedpistol = false;
	public bool shotgun = false;
	public bool telenade = false;
	public bool nade = false;
	public bool smokenade = false;
	public bool shield = false;
	public bool grapplehook = false;
	public bool gravmulti = false;
	public bool pulseclear = false;
	public bool rotateshield = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
