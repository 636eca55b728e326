using UnityEngine;

public class Reflectionprobebake : MonoBehaviour
{
    public ReflectionProbe probe;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Re-renders the assigned probe on demand rather than every frame.
    /// </summary>
    public void reflection()
    {
        probe.RenderProbe();
    }
}
