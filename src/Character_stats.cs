/*
 * Holds health and stamina. Each collision with a Turret_Bullet-tagged object subtracts 10 health.
 * Range limits only the inspector, so health can fall below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character_stats : MonoBehaviour
{
    [Range(0f, 100f)]
    public float Health = 100f;
    public float Stamina = 100f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Turret_Bullet")
        {
            Health -= 10f;
        }

    }
    public void SetHealth(float Health)
    {
        this.Health = Health;
    }
}
