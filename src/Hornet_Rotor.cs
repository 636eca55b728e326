using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Spins its transform about local up at rotate degrees per second, independent of frame rate.
/// </summary>
public class Hornet_Rotor : MonoBehaviour
{

    public float rotate = 10;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, rotate * Time.deltaTime, Space.Self);
    }

 
}
