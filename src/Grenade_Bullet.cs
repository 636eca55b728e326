/*
 * Times a thrown grenade: it waits startdelay seconds, then counts Nade_Lifetime down. With 0.1 s
 * left it spawns one copy of the PixelExplosion child, plays a sound and enables the BOOM and
 * Splash children, then destroys itself once the time goes negative. With the defaults of 1 and
 * 2.5, the blast comes about 3.4 s after spawn and the object is gone about 0.1 s later.
 */
using UnityEngine;
using UnityEngine.Networking;



public class Grenade_Bullet : MonoBehaviour
{

    public GameObject explosionPrefab;
    public float Nade_Lifetime = 2.5f;
    public bool BOOM = true;

    public float speed = 100;

    public float startdelay = 1f;


    // Use this for initialization
    void Start()
    {
        // Overwrites any inspector value with the child named PixelExplosion.
        explosionPrefab = transform.Find("PixelExplosion").gameObject;
    }


    // Update is called once per frame
    void Update()
    {
        if (startdelay > 0)
        {
            startdelay -= 1 * Time.deltaTime;
            return;
        }

        Nade_Lifetime -= Time.deltaTime;


        if (Nade_Lifetime < 0.1)
        {
            if (BOOM)
            {
                GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.Euler(-90, 0, 0));
                explosion.SetActive(true);
                AudioManager.Instance.PlayRandomAtLocation("WPN", "NadeExplode", 3, gameObject.transform.position, 1f);
                // Clearing BOOM keeps later frames in the last 0.1 s from spawning more
                // explosions.
                BOOM = false;
            }


            transform.Find("BOOM").gameObject.SetActive(true);
            transform.Find("Splash").gameObject.SetActive(true);


            if (Nade_Lifetime < 0)
            {
                Explode();
            }
        }
    }

    void Explode()
    {
        Destroy(gameObject);
    }

}
