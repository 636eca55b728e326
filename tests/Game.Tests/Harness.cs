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

        protected void NoExceptions() => Assert.Empty(Engine.Exceptions);
    }
}
