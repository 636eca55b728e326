using UnityEngine;

/// <summary>
/// The armed chip's virus. While the chip lies loose it takes the nearest player within range as
/// its target (objectinlist is that player's index in GameMaster.players) and lets it go when it
/// leaves the range. Touchdownchip counts down, then sends attackprotocol to every client each
/// frame until the chip is disarmed, touched or picked up. Each client damages only its own
/// player, every attackrate seconds.
/// </summary>
public class AttackVirus : MonoBehaviour
{
    public Transform target;
    public int objectinlist;
    public Touchdownchip chip;
    public float range = 30f;
    public int damage = 10;
    public float attackrate = 1f;

    private float nextattack;

    void Update()
    {
        if (chip.pickedup)
        {
            return;
        }

        // A target that gets out of range is let go, and the nearest player in range is taken.
        if (target != null)
        {
            if (Vector3.Distance(target.position, transform.position) <= range)
            {
                return;
            }
            target = null;
        }

        float nearest = range;
        for (int i = 0; i < GameMaster.GM.players.Count; i++)
        {
            Transform player = GameMaster.GM.players[i];
            if (player == null)
            {
                continue;
            }

            float distance = Vector3.Distance(player.position, transform.position);
            if (distance < nearest)
            {
                nearest = distance;
                target = player;
                objectinlist = i;
            }
        }
    }

    public void attackprotocol(int playerindex)
    {
        target = GameMaster.GM.players[playerindex];
        objectinlist = playerindex;

        // Attacking is what lets a bullet disarm the chip.
        if (!chip.attacking)
        {
            chip.attacking = true;
            chip.attack.enabled = true;
            chip.defense.enabled = false;
            chip.neutral.enabled = false;
        }

        // Time-based, as the call can arrive more than once a frame with several players.
        if (Time.time < nextattack)
        {
            return;
        }
        nextattack = Time.time + attackrate;

        if (target.gameObject == GameMaster.GM.player)
        {
            target.GetComponent<PlayerStats>().TakeDamage(damage, "Map", "Lazerbeam");
        }
    }
}
