using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>What the grenades and gadgets need beyond a plain projectile: thrown grenades fall,
    /// the blasts and clouds are triggers, the area gadgets touch their thrower, the booster's
    /// projectile tows its owner with a tractor beam, and the boost pad comes to rest where it lands.</summary>
    public partial class WeaponPrefabs
    {
        void Gadgets()
        {
            foreach (System.Type nade in new[] { typeof(Grenade), typeof(Jump_Nade), typeof(Smoke_Nade), typeof(Push_Nade) })
                byWeapon[nade].GetComponent<Rigidbody>().useGravity = true;

            // The grenade: BOOM (direct blast) and Splash wake in the last 0.1 s of the fuse, each
            // as wide as the radius it damages.
            GameObject grenade = byWeapon[typeof(Grenade)];
            Blast<Grenade_Explosion>(grenade, "BOOM", 10f);
            Blast<Grenade_SplashExplosion>(grenade, "Splash", 25f);

            // The telenade's sparkles, which it finds on itself, and the blast it sets off where its
            // thrower is about to appear.
            byWeapon[typeof(Jump_Nade)].Add<ParticleSystem>();
            GameObject boom = byWeapon[typeof(Jump_Nade)].GetComponent<Jump_Nade_Bullet>().boom;
            boom.SetActive(false);
            Blast<Telekill>(boom.transform.parent.gameObject, boom.name, 3f);

            // The smoke cloud around the smoke grenade.
            GameObject smoke = byWeapon[typeof(Smoke_Nade)].transform.Find("Smoke").gameObject;
            smoke.SetActive(true);
            smoke.Add<SphereCollider>(c => { c.radius = 6f; c.isTrigger = true; });

            // The push grenade's push zone, armed when it lands or its fuse runs out.
            Pushnade push = byWeapon[typeof(Push_Nade)].GetComponent<Pushnade>();
            push.trigger.size = Vector3.one * 10f;
            push.trigger.isTrigger = true;
            push.trigger.enabled = false;
            push.effect.gameObject.SetActive(false);

            // Fired with no speed in front of the thrower, so their own collider sets them off.
            GameObject gravity = byWeapon[typeof(GravityMultiplier)];
            gravity.GetComponent<SphereCollider>().radius = 2f;
            gravity.GetComponent<SphereCollider>().isTrigger = true;
            gravity.GetComponent<GravityMulti_Bullet>().Muzzleflare.gameObject.SetActive(false);
            Obj("Pulse", byWeapon[typeof(PulseClear)].transform).Add<PulseClear_Bullet>().gameObject.Add<SphereCollider>();

            byWeapon[typeof(Grapplehook)].Add<AudioSource>(a => a.playOnAwake = false);
            byWeapon[typeof(Grapplehook)].transform.Find("Particles").gameObject.SetActive(true);

            // The booster's projectile flies ahead with its beam on and pulls its owner after it.
            GameObject boost = Bullet("Boost", typeof(TractorBeam));
            boost.Add<AudioSource>(a => a.playOnAwake = false);
            boost.Add<SphereCollider>(c => { c.radius = 5f; c.isTrigger = true; });
            TractorBeam beam = boost.GetComponent<TractorBeam>();
            beam.on = true;
            beam.moveSpeed = 40f;
            byWeapon[typeof(Booster)] = boost;

            // The boost pad: thrown ahead, it drops and comes to rest where it lands.
            GameObject pad = StandIn.Engine.Prefab("Boostpad");
            pad.Add<Rigidbody>(r => r.drag = 2f);
            pad.Add<SphereCollider>(c => c.radius = 0.1f);
            pad.Add<BulletName>();
            byWeapon[typeof(Boostpad)] = pad;
        }

        /// <summary>The player's grenade thrower and movement gadgets fire from the gear's spawn
        /// point; the booster's flare shows once it fires.</summary>
        public static void GadgetGear(GameObject player)
        {
            Transform spawn = player.transform.Find("Gear/BulletSpawnPoint");
            player.GetComponent<Gadget>().bulletspawn = spawn;
            foreach (MonoBehaviour gadget in player.transform.Find("MovementGear").GetComponentsInChildren<MonoBehaviour>(true))
                Offer(gadget, "bulletspawn", spawn);
            player.GetComponentInChildren<Booster>(true).Boostflare.SetActive(false);
        }

        static void Blast<T>(GameObject grenade, string child, float size) where T : Component
        {
            GameObject blast = grenade.transform.Find(child).gameObject;
            blast.Add<T>();
            blast.Add<SphereCollider>(c => { c.radius = size; c.isTrigger = true; });
        }
    }
}
