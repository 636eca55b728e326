/*
 * Each frame moves this object to the head's position, then shifts it 0.1 down and 0.1 forward in
 * parent space.
 */
using UnityEngine;

public class Camsway : MonoBehaviour
{
    public Transform head;
    public bool fps;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = head.transform.position;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.1f, transform.localPosition.z + .1f);
    }
}
