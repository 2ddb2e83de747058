using System;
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

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
