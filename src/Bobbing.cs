using UnityEngine;

/// <summary>
/// Bobs its object up and down around where it is. Only the change of the offset is applied each
/// frame, so other movement still adds up, and disabling the component leaves the object where it
/// is.
/// </summary>
public class Bobbing : MonoBehaviour
{
    public float height = 0.25f;
    public float speed = 2f;

    private float offset;

    void Update()
    {
        float newoffset = Mathf.Sin(Time.time * speed) * height;
        transform.localPosition += Vector3.up * (newoffset - offset);
        offset = newoffset;
    }
}
