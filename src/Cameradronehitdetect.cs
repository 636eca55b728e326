using UnityEngine;

/// <summary>
/// The hitbox of a player's camera drone. The owner's client sees a bullet of someone else hit it
/// and reports it through Relay, which plays hit() on every copy: the drone is down (hitbox off,
/// graphic hidden) until turnon() when the owner respawns. Relay drops camgraphic on the owner's
/// own copy, so there it is null.
/// </summary>
public class Cameradronehitdetect : MonoBehaviour
{
    public Renderer camgraphic;
    public Collider hitbox;
    public Relay relay;

    void Awake()
    {
        hitbox = GetComponent<Collider>();
        relay = transform.root.GetComponent<Relay>();
    }

    void OnTriggerEnter(Collider col)
    {
        bullethit(col.gameObject);
    }

    void OnCollisionEnter(Collision col)
    {
        bullethit(col.gameObject);
    }

    void bullethit(GameObject bullet)
    {
        // Only the owner may send Relay's command; every client sees its own copy of the bullet.
        // The death camera's copy of the drone has no Relay and reports nothing.
        if (relay == null || !relay.isLocalPlayer || bullet.tag != "Bullet")
        {
            return;
        }

        // The owner's own shots pass their drone.
        if (bullet.GetComponent<BulletName>().playerobject == relay.gameObject)
        {
            return;
        }

        relay.camhit();
    }

    public void hit()
    {
        hitbox.enabled = false;
        if (camgraphic != null)
        {
            camgraphic.enabled = false;
        }
    }

    public void turnon()
    {
        hitbox.enabled = true;
        if (camgraphic != null)
        {
            camgraphic.enabled = true;
        }
    }
}
