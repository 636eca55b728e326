using UnityEngine;

/// <summary>
/// Health and death of a turret, on the turret's root (Turret_Hornet / Turret_Turtle clones).
/// Railgun hits name their shooter in killer; a sword or punch hit names nobody and sets
/// nadedamage, which takes the credit away from an earlier railgun hit. The shooter's own client
/// scores the kill.
/// </summary>
public class Turret_Core : MonoBehaviour
{
    public float Health = 300f;
    public bool nadedamage;
    public string killer;
    public int points = 100;
    public ParticleSystem Explosion;

    private bool dead;

    void Update()
    {
        if (nadedamage)
        {
            killer = string.Empty;
            nadedamage = false;
        }

        if (Health <= 0f)
        {
            Die();
        }
    }

    public void Die()
    {
        // A splash can reach the core through several colliders in one frame; it dies once.
        if (dead)
        {
            return;
        }
        dead = true;

        if (!string.IsNullOrEmpty(killer) && killer == GameMaster.GM.pName)
        {
            GameMaster.GM.pbase.CmdRegisterScore(killer, points);
        }

        Explosion.gameObject.SetActive(true);
        // Detached so the explosion is not destroyed with the turret.
        Explosion.transform.parent = null;
        Destroy(gameObject);
    }
}
