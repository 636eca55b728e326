/*
 * Retags its own object as Map on start, then destroys any colliding object tagged Bullet or
 * OtherBullet.
 */
using UnityEngine;

public class PulseClear_Bullet : MonoBehaviour 
{

  void Start()
  {
    transform.gameObject.tag = "Map";
  }

  void Update()
  {

  }  
  void OnCollisionEnter(Collision collision)
  {
    if(collision.gameObject.tag == "Bullet" || collision.gameObject.tag == "OtherBullet")
    {
      Destroy(collision.gameObject);
    }
  }
}
