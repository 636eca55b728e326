using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>A corner of the match floor away from the spawn points: a wall to jump off and two
    /// gun pickups, a free one and one that names the "r1" clearance.</summary>
    public static class PracticeRange
    {
        public static void Build()
        {
            Box(Obj("Wall", null, new Vector3(60f, 5f, 0f), "Map"), new Vector3(1f, 10f, 20f));
            Pickup(new Vector3(-60f, 1.5f, 0f), "shotgun", "");
            Pickup(new Vector3(-60f, 1.5f, 10f), "railgun", "r1");
        }

        static void Pickup(Vector3 at, string gun, string access)
        {
            GameObject p = Obj("Pickup_" + gun, null, at);
            Box(p, new Vector3(2f, 3f, 2f), true);
            p.Add<Pickup>(k => { k.gunname = gun; k.access = access; });
        }
    }
}
