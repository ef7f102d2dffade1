// Starts the game as the Player does, in a fresh data folder, and keeps what it logs.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Game
    {
        static StringWriter log;

        public static string Log { get { return log.ToString(); } }

        /// <summary>A fresh start from the Loading scene, run for the given frames.</summary>
        public static void Start(int frames = 120, Action beforeStart = null)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
            log = new StringWriter();
            Console.SetOut(log);
            EngineHost.Reset();
            ZenvirixCMS.Instance = null;
            GlobalVariablesMain.useLastSave = false;
            if (beforeStart != null) beforeStart();
            Player.Scenes.Register();
            EngineHost.LoadScene(0);
            EngineHost.RunFrames(frames);
        }

        public static void Run(params string[] commands)
        {
            foreach (string c in commands) Player.Program.Run(c);
        }

        public static GameObject Find(string path) { return Player.Program.Find(path); }

        public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
    }
}
