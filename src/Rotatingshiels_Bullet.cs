/*
 * Keeps a shield on its owner's position and yaw in LateUpdate. It reads the owner from the
 * BulletName on the same object. While the owner has rotateshield equipped, it blocks firing by
 * clearing Shoot.Canfire. The shield destroys itself when its timer runs out or when the owner's
 * health reaches zero.
 */
using UnityEngine;

public class Rotatingshiels_Bullet : MonoBehaviour
{
    public GameObject player;
    public string pName;

    /// <summary>
    /// Counts down in seconds, so the default lasts 150 seconds.
    /// </summary>
    public float timer = 150;
    public Shoot shootie;
    public float health;
    public ParticleSystem shieldparticle;
	// Use this for initialization
	void Start ()
    {
        shieldparticle.Play(true);
        pName = GetComponent<BulletName>().Name;
        player = GetComponent<BulletName>().playerobject;
        shootie = player.GetComponent<Shoot>();
	}
    void LateUpdate()
    {
        health = player.GetComponent<PlayerStats>().currentHealth;

        if (timer > 0)
        {
            timer -= 1f * Time.deltaTime;

        }
        else
        {
            die();
        }
        if(player.GetComponent<Equipment>().equippedweapon == "rotateshield")
        {
            shootie.Canfire = false;
        }
        if(health <= 0)
        {
            // Firing is restored on this path, where the owner's health has reached zero.
            shootie.Canfire = true;
            die();
        }
        transform.position = player.transform.position;
        // Only the owner's y angle is copied, so the shield stays upright while turning with the
        // player.
        transform.rotation = Quaternion.Euler(new Vector3(0, player.transform.eulerAngles.y, 0));

    }
    public void die()
    {
        Destroy(gameObject);
    }
}
