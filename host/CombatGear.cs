using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The player's parts for fighting: the death effects, the sword's strike colliders and
    /// its attack parts, the railgun's laser and the punch; and a map wall to ricochet from.</summary>
    public static class CombatGear
    {
        /// <summary>Called once the player's parts are linked, so that its one audio source and the
        /// spectate camera's rigidbody still link to the scripts that want them.</summary>
        public static void Add(GameObject root, GameObject melee, Animator animator, GameObject aim)
        {
            // One effect for each way to die, played by PlayerStats.Die.
            PlayerStats stats = root.GetComponent<PlayerStats>();
            foreach (string f in new[] { "railgundeath", "Rifledeath", "shotgundeath", "deathflash", "smgdeath", "silencedpistoldeath", "lavadeath" })
                Set(stats, f, Obj(f, root.transform.Find("Particles"), null, false).Add<ParticleSystem>());

            // The sword strikes at chest height in front of its owner while a slash is on.
            Ninjato sword = melee.GetComponentInChildren<Ninjato>(true);
            sword.gameObject.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
            sword.hittrigger = Strike(sword.gameObject, new Vector3(0f, 0.1f, 1.2f), new Vector3(1.2f, 0.6f, 1.6f), true);
            sword.hitbox = Strike(sword.gameObject, new Vector3(0f, 0.1f, 1.2f), new Vector3(1.2f, 0.6f, 1.6f), false);
            sword.Player = root.transform;

            // The eight attack parts: grounded combo 1-3, wrist blade 1-3, jump and slide.
            Melee fighter = root.GetComponent<Melee>();
            fighter.meleecolobj = Obj("MeleeColliders", melee.transform).transform;
            fighter.Aim = aim.transform;
            sword.Attacklist = Enumerable.Range(1, 8).Select(i =>
            {
                GameObject part = Obj("Attack" + i, fighter.meleecolobj);
                part.Add<AudioSource>();
                part.Add<ParticleSystem>();
                part.Add<Meleeactivate>(m =>
                {
                    m.attacktype = i;
                    m.playeranim = animator;
                    m.dmg = Obj("Slash", part.transform, null, false);
                    m.detection = Obj("Detection", part.transform).Add<SpriteRenderer>();
                });
                return part.transform;
            }).ToArray();

            // The railgun's charging laser, shown while it charges.
            Railgun rail = root.GetComponentInChildren<Railgun>(true);
            rail.lineRenderer = Obj("Laser", rail.transform, null, false);
            Obj("Beam", rail.lineRenderer.transform).Add<MeshRenderer>();

            GameObject punch = Obj("Punch", root.transform, new Vector3(0f, 0.1f, 0.9f), null, false);
            punch.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
            Box(punch, new Vector3(0.6f, 0.4f, 0.8f), true);
            punch.Add<Punch>();
            fighter.punchiepunch = punch.transform;
        }

        static BoxCollider Strike(GameObject g, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider c = Box(g, size, trigger);
            c.center = center;
            c.enabled = false;
            return c;
        }

        /// <summary>A wall of the map (layer 15, where rounds look for surfaces to ricochet from),
        /// away from the spawn points.</summary>
        public static void Wall()
        {
            GameObject wall = Obj("RicochetWall", null, new Vector3(-50f, 3f, 0f), "Map");
            wall.layer = 15;
            Box(wall, new Vector3(1f, 6f, 80f));
        }
    }
}
