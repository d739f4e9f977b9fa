/*
 * Gives each test its own temporary folder, a reset engine host and platform, and a cleared SDK
 * singleton, so the next access builds a new one; tests run one at a time because these are
 * statics.
 */
using System;
using System.IO;
using System.Reflection;
using com.dordano.solvomex;
using JalmeVan;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Every test starts on a fresh engine, a fresh platform (Android) and a new SDK instance.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Dir = Directory.CreateTempSubdirectory("game-test").FullName;

        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Dir, "persistent");
            GSDKJNI.Reset();
            typeof(SOLVOMEX).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            // Deletes the persistent data and everything else the test wrote.
            Directory.Delete(Dir, true);
        }
    }
}
