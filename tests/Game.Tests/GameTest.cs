using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on a fresh engine, a fresh data folder and the sheet data loaded.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Engine.Reset();
            Application.persistentDataPath = DataDir;
            Deserializer.Deserialize(Resources.Load<SerializableSet>("SerializableSet"));
        }

        /// <summary>A new engine on the same data folder, as when the game is started again.</summary>
        protected static void Restart() => Engine.Reset();

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
