using UnityEngine;

/// <summary>
/// Hint component with no behaviour yet.
/// </summary>
public class Hints : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
