/*
 * Builds binary Language and Prompt table files in the persistent table folder, then reads them
 * with the project's table classes. The Language table must load both rows and their text, while
 * the Prompt table, which carries the Language fingerprint, must be refused by its version check.
 * The helpers write the header, the column pairs and then each row as an int id followed by
 * zero-terminated UTF-8 strings.
 */
using System;
using System.IO;
using System.Text;
using Client.TableConversion;
using Xunit;

namespace zalroVexPro.Tests
{
    public class TableTests
    {
        [Fact]
        public void TableLoadsItsRowsAndRefusesAnotherFingerprint()
        {
            // Guards against writing into a real data folder: the table path must lie inside this
            // run's temporary folder.
            Assert.StartsWith(TestData.Folder, Path.GetFullPath(CommonVariable.PersistentTableDataPath));
            Directory.CreateDirectory(CommonVariable.PersistentTableDataPath);
            // MD5 of the Language columns "ID:int,Name:string,Value_English:string,Value_Japanese:string,Value_ChineseSimplified:string".
            WriteLanguageTable("Language", "79E10B7BCE9E5DE09E54D602FD5CB4E4");
            // The Prompt file gets the same Language fingerprint, so the Prompt table's check
            // later meets columns it does not expect.
            WriteLanguageTable("Prompt", "79E10B7BCE9E5DE09E54D602FD5CB4E4");

            // Read here rather than through TableManager, whose tables the program's own (copied at its start) fill.
            MT_Table_Language language = new MT_Table_Language("Language", 0);
            // The fingerprint check comes before Initialize reads any rows.
            language.CheckVersion();
            language.Initialize();
            Assert.Equal(2, language.Count());
            // Finds the row written with id 2, so its Name and Chinese text come from the second
            // WriteRow call.
            Assert.Equal("Common.Start", language.GetElement(2).Name);
            Assert.Equal("开始", language.GetElement(2).Value_ChineseSimplified);

            // Only the exact Exception type passes Assert.Throws, not a subclass.
            Assert.Throws<Exception>(() => new MT_Table_Prompt("Prompt", 0).CheckVersion());
        }

        // The layout MT_Table reads: counts, fingerprint, a pair of ints per column, then the rows.
        private static void WriteLanguageTable(string name, string fingerprint)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(CommonVariable.PersistentTableDataPath, name + ".txt")), Encoding.UTF8))
            {
                // Row count 2, then column count 5; both must match the rows and columns written
                // below.
                writer.Write(2);
                writer.Write(5);
                WriteString(writer, fingerprint);
                for (int column = 0; column < 5; column++)
                {
                    // The column index and a 0 make up each column's pair of ints.
                    writer.Write(column);
                    writer.Write(0);
                }
                // The id, then four strings in the column order Name, English, Japanese and
                // ChineseSimplified.
                WriteRow(writer, 1, "Common.Ok", "OK", "OK", "确定");
                WriteRow(writer, 2, "Common.Start", "Start", "スタート", "开始");
            }
        }

        private static void WriteRow(BinaryWriter writer, int id, params string[] texts)
        {
            writer.Write(id);
            foreach (string text in texts)
            {
                WriteString(writer, text);
            }
        }

        private static void WriteString(BinaryWriter writer, string text)
        {
            // Writing a byte array adds no length prefix, so the zero byte after it is what ends
            // the string.
            writer.Write(Encoding.UTF8.GetBytes(text));
            writer.Write((byte)0);
        }
    }
}
