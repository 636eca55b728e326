using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty world with the start program's scene table, a data
    /// folder of its own and the game run as in the editor.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> log = new List<string>();
        readonly string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Engine.Reset();
            Engine.Log = log.Add;
            Engine.DataPath = data;
            Engine.Editor = true;
            Host.Scenes.Register();
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }

        protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        protected static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

        protected static void Click(string path) => Find<Button>(path).onClick.Invoke();

        /// <summary>Holds a button or key for one frame, then lets it go.</summary>
        protected static void Press(string button)
        {
            Engine.Button(button, true);
            Engine.Step();
            Engine.Button(button, false);
        }

        protected static void Press(KeyCode key)
        {
            Engine.Key(key, true);
            Engine.Step();
            Engine.Key(key, false);
        }

        protected void NoExceptions() => Assert.Empty(Engine.Exceptions);

        protected static GameMaster GM => GameMaster.GM;

        protected static bool Shown(GameObject player) => player.transform.Find("Player").gameObject.activeSelf;

        /// <summary>Runs until the player has spawned (the first frame in the Mainframe ends the
        /// round; the next round spawns it).</summary>
        protected static GameObject Spawned(GameObject player)
        {
            Engine.Step();
            Assert.True(Engine.RunUntil(() => Shown(player), 70f));
            return player;
        }

        /// <summary>Another player as the host sees it, registered under its name.</summary>
        protected static GameObject Join(string name, Vector3 at)
        {
            GameObject player = Network.AddPlayer(Host.MainframeScene.Player, false, at);
            Engine.Step();
            player.GetComponent<PlayerBase>().RpcRegisterPlayer(name);
            return player;
        }

        /// <summary>The host's player in the lobby, shown by leaving the free camera (O, O).</summary>
        protected static GameObject Lobby(string name)
        {
            GameObject player = Match.Host(name, null, 3);
            Assert.True(Engine.RunUntil(() => GM.startreadyforspawn, 10f));
            Press(KeyCode.O);
            Engine.Step();
            Engine.Run(2.1f);
            Press(KeyCode.O);
            Engine.Step();
            Assert.True(Engine.RunUntil(() => Shown(player), 5f));
            return player;
        }
    }
}
