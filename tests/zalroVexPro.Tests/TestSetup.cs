using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the project's singletons are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace zalroVexPro.Tests
{
    /// <summary>
    /// A temporary folder for the whole test run; the player's data folder is its Data child, so the
    /// project's own paths (c:/zalroVex/..., dataPath/../zalroVex/...) land inside it too. It is set up as the
    /// test assembly loads, before anything reads those paths: CommonVariable keeps the first value it computes.
    /// </summary>
    static class TestData
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "zalroVexPro.Tests." + Guid.NewGuid().ToString("N"));

        // Runs as the test assembly loads, whichever class the random order takes first: a test that reads no
        // path itself may still reach CommonVariable through the code it calls.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Setup()
        {
            EngineHost.DataFolder = Path.Combine(Folder, "Data");
            Directory.CreateDirectory(EngineHost.DataFolder);
            // The player's working folder too, where the code's relative c:/... paths land.
            Environment.CurrentDirectory = EngineHost.DataFolder;
        }

        public static string In(string name)
        {
            return Path.Combine(Folder, name);
        }

        /// <summary>
        /// Empties the data folder and the program's folder beside it, so that a test's program starts with
        /// nothing an earlier test saved: no users, swings or settings.
        /// </summary>
        public static void Wipe()
        {
            foreach (string folder in new[] { "Data", "zalroVex" })
            {
                if (Directory.Exists(In(folder)))
                {
                    Directory.Delete(In(folder), true);
                }
            }
            Directory.CreateDirectory(In("Data"));
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // .NET Framework 4.8 has no such attribute; the compiler looks for it by name.
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
