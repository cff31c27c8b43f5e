using System.Collections;
using System.IO;
using System.Collections.Generic;
using Client.Utils;
using Player;
using UnityEngine;
using Xunit;

namespace zalroVexPro.Tests
{
    public class TimeCallManagerTests
    {
        [Fact]
        public void CallsBackOnceAfterItsTime()
        {
            // A new run: the engine and the program's singletons as a new process has them.
            new Session(Path.Combine(TestData.Folder, "Data"), TextWriter.Null);
            List<object> calls = new List<object>();
            TimeCallManager.GetInstance().addGameTimeCall(1f, args => Record(calls, args), "due");

            Frame(0.5f);
            Assert.Empty(calls);
            Frame(0.6f);
            Frame(0.5f);
            Assert.Equal(new object[] { "due" }, calls);
        }

        private static IEnumerator Record(List<object> calls, object args)
        {
            calls.Add(args);
            yield break;
        }

        // One frame of the player: the engine's loop, then the update the start makes every frame.
        private static void Frame(float deltaTime)
        {
            EngineHost.Step(deltaTime);
            Singleton<UpdateComponentManager>.Instance.update(deltaTime, Time.fixedDeltaTime, deltaTime);
        }
    }
}
