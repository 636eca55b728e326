/*
 * Pushes the rigidbody in a repeating cycle. The timer runs down to 0 and restarts at 1.2. For the
 * first 0.2 s of each 1.2 s cycle, gravity is off and velocity is set to local (1, 0, speed); the
 * rest of the time gravity acts.
 */
using UnityEngine;

public class Sway : MonoBehaviour
{
    private Rigidbody shield;

    public float speed = 5f;
    public float sway_timer = 1f;

    void Start()
    {
        shield = GetComponent<Rigidbody>();
    }

    void Update()
    {

        sway_timer -= Time.deltaTime;

        if (sway_timer <= 0f)
        {
            sway_timer = 1.2f;
        }

        // On the frame of the reset the timer equals 1.2 and fails the strict check, so the push
        // starts the next frame.
        if (sway_timer < 1.2 && sway_timer > 1)
        {
            shield.useGravity = false;
            shield.velocity = transform.TransformDirection(new Vector3(1, 0, speed));
        }
        else
        {
                shield.useGravity = true;
        }

    }
}
