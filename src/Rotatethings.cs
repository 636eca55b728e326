/*
 * Spins the object every frame around each axis whose flag is set. Start multiplies rotate by 100,
 * so the default 10 turns at 1000 degrees per second.
 */
using UnityEngine;

public class Rotatethings : MonoBehaviour
{
    public bool x;
    public bool y;
    public bool z;
    public float rotate = 10;

	// Use this for initialization
	void Start ()
    {

        rotate = rotate * 100;

    }
	
	// Update is called once per frame
	void Update ()
    {
        // The flag names don't match the axes: x spins around the z axis, and z spins around the x
        // axis.
        if (x)
            transform.Rotate(0f, 0f, rotate * Time.deltaTime);
        if(y)
            transform.Rotate(0f, rotate * Time.deltaTime, 0f);


        if (z)
            transform.Rotate(rotate * Time.deltaTime, 0f, 0f);
        

    }
}
