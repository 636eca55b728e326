/*
 * Empty behaviour: its Start and Update methods contain no code.
 */
using UnityEngine;

public class Pulsespritecolor : MonoBehaviour
{
  void Start()
  {

  }

  void Update()
  {

  }
}
