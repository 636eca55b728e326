/*
 * A Unity component whose Start and Update callbacks are empty and run no code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayerLabel : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
