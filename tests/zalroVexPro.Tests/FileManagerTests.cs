/*
 * Checks that FileManager reads back what it writes, in two formats: a dictionary written through
 * the encrypted zip path, and a plain JSON text read asynchronously. Both reads must give the same
 * name, float and integer list. The async calls report through handlers that arrive only as engine
 * frames run, so StepUntil advances EngineHost until the handler's variable changes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Client.MiniJson.Extension;
using Client.Utils;
using UnityEngine;
using Xunit;

namespace zalroVexPro.Tests
{
    public class FileManagerTests
    {
        [Fact]
        public void EncryptedZipAndPlainJsonFilesReadBackEqual()
        {
            EngineHost.Reset();
            FileManager files = MonoSingleton<FileManager>.Instance;
            Dictionary<string, object> swing = new Dictionary<string, object>();
            swing.SetInteger("DataVersionCode", 1);
            swing.SetString("name", "Ann");
            swing.SetFloat("speed", 31.25f);
            swing.SetIntegerList("peakData", new List<int> { 4, 9 });

            string encrypted = TestData.In("swing.ts");
            // Waiting acts as the "not yet" mark; the handler overwrites it with the final status,
            // and any other value ends the wait before Success is asserted.
            FileTaskStatus written = FileTaskStatus.Waiting;
            files.AsyncWriteEncryptZipJsonObject(encrypted, swing, (name, type, status) => written = status);
            StepUntil(() => written != FileTaskStatus.Waiting);
            Assert.Equal(FileTaskStatus.Success, written);
            // The name must not appear in the file's bytes as UTF-8 text, so a plain JSON write
            // would fail here.
            Assert.DoesNotContain("Ann", Encoding.UTF8.GetString(File.ReadAllBytes(encrypted)));
            AssertSwing(files.ReadEncryptZipJsonObject(encrypted));

            string plain = TestData.In("swing.txt");
            files.WriteString(plain, "{\"DataVersionCode\":1,\"name\":\"Ann\",\"speed\":31.25,\"peakData\":[4,9]}");
            // Null is the "not yet" mark; the handler replaces it with the parsed data.
            object read = null;
            files.AsyncReadJsonObject(plain, (name, type, status, data) => read = data);
            StepUntil(() => read != null);
            AssertSwing((Dictionary<string, object>)read);
        }

        private static void AssertSwing(Dictionary<string, object> swing)
        {
            Assert.Equal("Ann", swing.GetString("name"));
            Assert.Equal(31.25f, swing.GetFloat("speed"));
            Assert.Equal(new List<int> { 4, 9 }, swing.GetIntegerList("peakData"));
        }

        // The async handlers are called from FileManager's Update, so frames run until one arrives.
        private static void StepUntil(System.Func<bool> done)
        {
            // At most 500 rounds of 10 ms sleep and a 0.02 s step, about 5 s of wall clock; if the
            // condition never holds, the loop returns quietly and the caller's assert fails.
            for (int i = 0; i < 500 && !done(); i++)
            {
                // The sleep gives the file work running off the frame loop wall-clock time to
                // finish before the next step.
                System.Threading.Thread.Sleep(10);
                EngineHost.Step(0.02f);
            }
        }
    }
}
