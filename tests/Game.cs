// Starts the game as the Player does, in a fresh data folder, and keeps what it logs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
            // Each start gets its own empty data folder, so no save or setting from another test
            // is seen.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
            log = new StringWriter();
            // Console output goes into this start's log, which is read through Log.
            Console.SetOut(log);
            EngineHost.Reset();
            // Both game assemblies get their statics reset before any scene runs, so no state
            // carries over from the last test.
            FreshStatics(typeof(LoadLevelMenager).Assembly);
            FreshStatics(typeof(ZenvirixCMS).Assembly);
            // This runs after the reset and before the first scene, so what it sets is there when
            // the Loading scene starts.
            if (beforeStart != null) beforeStart();
            Player.Scenes.Register();
            EngineHost.LoadScene(0);
            EngineHost.RunFrames(frames);
        }

        /// <summary>Static fields as a new process has them: defaults, then each type's initializer again.</summary>
        static void FreshStatics(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
            {
                // Only fields declared on this type are reset; inherited ones are handled with
                // their own type.
                FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                // Open generic types have no static storage to set, and types with a readonly
                // static are left as they are, so their state carries over.
                if (t.ContainsGenericParameters || fields.Any(f => f.IsInitOnly)) continue;
                foreach (FieldInfo f in fields)
                    if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer == null) continue;
                // The type initializer is private, so it is called through a dynamic method that
                // skips visibility checks.
                DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = init.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)init.CreateDelegate(typeof(Action)))();
            }
        }

        public static void Run(params string[] commands)
        {
            foreach (string c in commands) Player.Program.Run(c);
        }

        public static GameObject Find(string path) { return Player.Program.Find(path); }

        public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
    }
}
