using System;
using System.IO;
using Client.Utils;
using Player;
using Xunit;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// One run of the program through the player's session, as from a fresh start: no listeners are
    /// left over from an earlier run in this test process, and none are left after.
    /// </summary>
    sealed class ProgramRun : IDisposable
    {
        public readonly Session Session;

        public ProgramRun()
        {
            TestData.Wipe();
            Session = new Session(Path.Combine(TestData.Folder, "Data"), TextWriter.Null);
            Session.Start();
        }

        public void RunUntil(Func<bool> done, string what)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                Session.Execute("wait 0.05");
            }
            Assert.True(done(), what);
        }

        public void Dispose()
        {
            Session.Close();
            Forget();
        }

        // A new session empties the listeners' table; this leaves none to the tests after the run.
        static void Forget()
        {
            MessengerInternal.eventTable.Clear();
        }
    }
}
