using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from an empty engine, unit time steps and a fresh save folder.
    public abstract class EngineFixture : IDisposable
    {
        protected readonly string dataPath;

        protected EngineFixture()
        {
            Engine.Reset();
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Application.SetPersistentDataPath(dataPath);
        }

        // The scene singleton without its scene: MyGame sits on an inactive object, so its Awake (which finds the
        // main scene's objects by name) does not run; a test sets the fields its job reads.
        protected static MyGame NewMyGame()
        {
            var go = new GameObject("MyGame");
            go.SetActive(false);
            MyGame.m = go.AddComponent<MyGame>();
            return MyGame.m;
        }

        // What the run logs of the given kinds.
        protected static List<string> Logged(Action run, params LogType[] kinds)
        {
            var logged = new List<string>();
            Action<LogType, string> onLog = (type, text) => { if (Array.IndexOf(kinds, type) >= 0) logged.Add(text); };
            Debug.logged += onLog;
            try { run(); }
            finally { Debug.logged -= onLog; }
            return logged;
        }

        public void Dispose()
        {
            Engine.Reset();
            InControl.InputManager.Reset();
            UnityEngine.AddressableAssets.AddressablesCatalog.Clear();
            MyGame.m = null;
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
