/*
 * Drives a recallable needle. Start reads its BulletName and registers the needle on its Shoot as
 * needle1, or as needle2 when it is the akimbo needle. LateUpdate ages the needle, lets the
 * owner's fire button ask Shoot for a recall once, and while recall is set flies it back to its
 * muzzle, destroying it on arrival. A collision damages a player hit box once and sticks the
 * needle to it, or stops the needle against the map.
 */
using UnityEngine;

public partial class NeedleBullet : MonoBehaviour {

    public float Bullet_Lifetime = 5f;
    public float damage = 35f;
    public float speed = 500f;

    public Shoot shootie;

    public GameObject hitPrefab;

    public string Username;
    public Rigidbody rb;
    public bool bounce;
    public bool ricochet;
    public bool damagedone;
    public bool survival;
    public bool combo;
    public GameObject bulletmesh;
    public TrailRenderer trail;
    public bool recall;
    public bool islocal;
    public bool clicked;

    int whichneedle;
    Vector3 direction;

    void Start () {

        BulletName bullname = transform.GetComponent<BulletName>();
        shootie = bullname.shootscript;
        rb = GetComponent<Rigidbody>();
        Username = bullname.Name;
        combo = bullname.combo;
        survival = bullname.survival;

        if (bullname.Akimbo == true)
        {
            whichneedle = 2;
            shootie.needle2 = transform;
        }
        else
        {
            whichneedle = 1;
            shootie.needle1 = transform;
        }
        // Only the copy fired by the local player reads input, so remote copies do not request a
        // recall.
        if (shootie.isLocalPlayer == true)
        {
            islocal = true;
        }
        else
        {
            islocal = false;
        }
    }

    void LateUpdate () {

        Bullet_Lifetime -= Time.deltaTime;
        if (Bullet_Lifetime <= 0)
        {
            die();
        }

        // Under akimbo the buttons are crossed: Fire1 recalls needle 2 and Fire2 recalls needle 1;
        // otherwise Fire1 recalls needle 1. clicked limits each needle to one request.
        if (shootie.stat.akimbo == true)
        {
            if ((Input.GetButtonDown("Fire1") && islocal == true && clicked == false && whichneedle == 2) || (Input.GetButtonDown("Fire2") && islocal == true && clicked == false && whichneedle == 1))
            {
                shootie.needlebulletrecall(whichneedle);
                clicked = true;
            }
        }
        else if (Input.GetButtonDown("Fire1") && islocal == true && clicked == false && whichneedle == 1)
        {
            shootie.needlebulletrecall(whichneedle);
            clicked = true;
        }

        if (recall == true)
        {

            if (rb.isKinematic == true)
            {
                rb.isKinematic = false;
            }
            // Example: speed 500 and a 0.02 s frame give a 10-unit step, and MoveTowards never
            // overshoots, so the needle lands on the muzzle rather than passing it.
            float step = speed * Time.deltaTime; // calculate distance to move
            float distance = 0;
            if (whichneedle == 1)
            {
                 rb.MovePosition(Vector3.MoveTowards(transform.position, shootie.bulletspawn.position, step));
                distance = Vector3.Distance(transform.position, shootie.bulletspawn.position);

            }
            if (whichneedle == 2)
            {
                rb.MovePosition(Vector3.MoveTowards(transform.position, shootie.Akimbobulletspawn.position, step));
                distance = Vector3.Distance(transform.position, shootie.Akimbobulletspawn.position);
            }

            // On arrival, cooldowns are cleared for each needle slot still set on Shoot, not only
            // for this needle.
            if (distance <= 1f)
            {
                if (shootie.needle1 != null)
                {
                    shootie.reloadCooldown = 0;
                    shootie.reloadCD = false;
                }
                if (shootie.needle2 != null)
                {
                    shootie.AkimboreloadCooldown = 0;
                    shootie.AkimboreloadCD = false;
                }
                die();
            }

        }
    }

    public void startrecall()
    {
        // Recall grants five more seconds of life and clears damagedone, so the returning needle
        // can hit again; LateUpdate then clears any kinematic flag left by a map hit.
        Bullet_Lifetime = 5;
        rb.velocity = Vector3.zero;
        damagedone = false;
        recall = true;
    }

    void OnCollisionEnter(Collision collision)
    {

        if (collision.transform.root.gameObject == shootie.gameObject)
        {
            return;
        }
        // && binds tighter than ||, so this reads as either tag on layer 22 while damagedone is
        // still false.
        if (collision.collider.tag == "Enemy" && damagedone == false && collision.collider.gameObject.layer == 22 || collision.collider.tag == "MyPlayer" && damagedone == false && collision.collider.gameObject.layer == 22)
        {

            // Hit boxes are named by zone number, and Convert.ToInt32 throws on any name that is
            // not an integer.
            var targethit = System.Convert.ToInt32(collision.collider.name);

            // Zone 1 doubles damage and zones above 2 divide it by 1.5, e.g. 35 becomes 70 or
            // about 23, for this hit alone, so a recall hit starts again from the needle's damage.
            float hitdamage = damage;
            if (targethit == 1)
            {
                hitdamage = damage * 2.0f;
            }
            if (targethit > 2)
            {
                hitdamage = damage / 1.5f;
            }

            if (transform.GetComponent<BulletName>().shootscript != null)
            {
                transform.GetComponent<BulletName>().shootscript.hitmark();
            }
            var playerstat = collision.collider.transform.root.gameObject.GetComponent<PlayerStats>();
            if (playerstat != null)
            {
                playerstat.ricochet = false;
                playerstat.combo = combo;
                playerstat.survival = survival;
                // The cast truncates, so 35/1.5 is dealt as 23.
                playerstat.TakeDamage((int)hitdamage, Username, gameObject.name);
                playerstat.AddImpact(direction, hitdamage);
                // The needle snaps to the hit box and is parented to it, so it rides along with
                // the body.
                transform.position = collision.collider.transform.position;
                transform.parent = collision.collider.transform;
                damagedone = true;
            }
        }
        // A map hit freezes the needle for five more seconds and marks damagedone, so it deals no
        // damage until recalled.
        if (collision.collider.tag == "Map")
        {
            Bullet_Lifetime = 5;
            damagedone = true;
            hitPrefab.GetComponent<ParticleSystem>().Play();
            rb.isKinematic = true;
        }

    }

    public void die()
    {
        Destroy(gameObject);

    }

}
