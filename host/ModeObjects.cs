using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The round modes' objects that score and the lobby's play: the touchdown goal's
    /// detector; in the lobby, a pad for each lobby mode, the course and the toys.</summary>
    public static class ModeObjects
    {
        public static void Build(GameMaster master)
        {
            GameObject detector = Obj("Goaldetector", master.Goal.transform);
            Box(detector, new Vector3(6f, 4f, 6f), true);
            detector.Add<Goaldetector>();
        }

        /// <summary>The lobby's GameMaster runs no round until a pad starts a mode, and counts its
        /// empty arena as 1 (the count that RpcArenaleave falls back to). The course: a marker
        /// (GameMaster.Waypoint) that moves along three waypoints high above the floor, each with a
        /// platform, spawning a guard at each and a hunter behind the player; the toys are cleared
        /// away at its end. The arena: walking into it takes a seat in a duel.</summary>
        public static void Lobby(GameMaster master)
        {
            master.roundTimer = 0f;
            master.playernumberarena = 1;
            foreach (int mode in new[] { 1, 2, 3 })
            {
                GameObject pad = Obj("Startmode" + mode, null, new Vector3(20f, 1f, 10f * (mode - 2)));
                Box(pad, new Vector3(2f, 2f, 2f), true);
                pad.Add<startmode>(s => s.mode = mode);
            }

            Waypointarray course = Obj("Course").Add<Waypointarray>();
            course.waypoints = Enumerable.Range(0, 3).Select(i => Obj("Point", course.transform, new Vector3(30f + 20f * i, 15f, 30f)).transform).ToArray();
            foreach (Transform point in course.waypoints) Box(Obj("Platform", point, new Vector3(0f, -1.5f, 0f)), new Vector3(8f, 1f, 8f));
            GameObject marker = master.Waypoint;
            Box(marker, new Vector3(2f, 2f, 2f), true);
            marker.Add<Theway>(t =>
            {
                t.waypoints = course;
                t.score = marker.Add<ParticleSystem>();
                t.Guard = Guard();
                t.Hunter = master.NVMap.GetComponent<DroneMaster>().drone;
            });

            foreach (int i in new[] { -1, 1 }) Box(Obj("Toy", null, new Vector3(-20f * i, 0.5f, 20f), "Toys"), Vector3.one);

            // The duel arena, away from the spawn points, inside the wall that closes around it.
            master.Arena.transform.position = master.Arenawall.transform.position = new Vector3(0f, 1f, -80f);
            master.Arena.layer = 2;
            Box(master.Arena, new Vector3(20f, 4f, 20f), true);
        }

        /// <summary>The course's guard: a hovering triangle that roams between three points beside
        /// the marker where it appeared, and leaves its explosion behind when it goes.</summary>
        static GameObject Guard()
        {
            GameObject guard = StandIn.Engine.Prefab("Guard");
            GameObject triangle = Obj("Triangle", guard.transform);
            Box(triangle, new Vector3(1.5f, 1.5f, 1.5f), true);
            triangle.Add<Triangle_Guard>(t =>
            {
                t.Triangle = triangle.transform;
                t.rbody = triangle.Add<Rigidbody>(r => r.useGravity = false);
                t.Explosion = Obj("Explosion", triangle.transform, null, false).Add<ParticleSystem>();
                t.movetopoints = new[] { new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f), new Vector3(0f, 0f, 10f) }
                    .Select(p => Obj("Roam", guard.transform, p).transform).ToArray();
            });
            return guard;
        }
    }
}
