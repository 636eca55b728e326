/*
 * Only holds hit and heal values and two material slots; it has no behavior.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public float Hits = 100f;
	public float Heals;
	public Material REDMaterialRef;
	public Material GREENMaterialRef;
	
	private void Start()
	{

	}

	private void Update() {
	}
}
