/*
 * Files are read and written in four payload forms: raw bytes, UTF-8 text, MiniJSON object, and
 * text or JSON zipped and encrypted. Read and Write dispatch on FileDataType, and the synchronous
 * methods call them directly on the caller's thread. Each Async method enqueues a FileTask in
 * pendingTasks. One background worker, started on demand, drains that queue in order, runs Read or
 * Write, and moves the task to finishedTasks. Update, running on the main thread, then drains
 * finishedTasks and calls the task's handlers. The two queues are shared across threads under
 * locks, and the pendingTasks lock also guards the worker field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using MiniJSON;

namespace Client.Utils
{
    /// <summary>
    /// Reads and writes the data files: plain text and JSON, and the encrypted zip form (UTF-8 text
    /// zipped as one entry, then AES-128-CBC with PKCS7 padding, zero key and IV, as
    /// BgNetManagerSimple's AES routines use). The Async forms run on a worker thread, one task after
    /// another in the order given, and call their handler on the main thread from Update. A failed
    /// read gives null, a failed write false.
    /// </summary>
    public class FileManager : MonoSingleton<FileManager>
    {
        /// <summary>
        /// One queued request: data carries the payload for a write and receives the result of a
        /// read; status moves from Waiting to Progressing to Success or Failed on the worker
        /// thread, and only the handler that was set is called.
        /// </summary>
        private class FileTask
        {
            public string filename;
            public FileDataType dtype;
            public FileTaskType ttype;
            public object data;
            public FileTaskStatus status = FileTaskStatus.Waiting;
            public FileReadTaskEventHandler readHandler;
            public FileWriteTaskEventHandler writeHandler;
        }

        private const string ZIP_ENTRY_NAME = "data";
        /// <summary>
        /// Both arrays are 16 bytes, matching the 128-bit key and block sizes CreateAes sets.
        /// </summary>
        private static readonly byte[] AES_KEY = new byte[16];
        private static readonly byte[] AES_IV = new byte[16];

        /// <summary>
        /// pendingTasks is locked by AddTask and RunTasks and also guards worker; finishedTasks is
        /// locked by RunTasks and Update.
        /// </summary>
        private Queue<FileTask> pendingTasks = new Queue<FileTask>();
        private Queue<FileTask> finishedTasks = new Queue<FileTask>();
        private Thread worker;

        #region plain
        public string ReadString(string filename)
        {
            // Read returns the decoded text as object for DataString, and a null from a failed
            // read passes through the cast unchanged.
            return (string)Read(filename, FileDataType.DataString);
        }

        public bool WriteString(string filename, string text)
        {
            return Write(filename, FileDataType.DataString, text);
        }

        public Dictionary<string, object> ReadJsonObject(string filename)
        {
            // Read uses an as-cast to Dictionary, so a file whose top-level JSON is an array or a
            // scalar also gives null here.
            return (Dictionary<string, object>)Read(filename, FileDataType.DataJsonObject);
        }
        #endregion

        #region encrypted zip
        public string ReadEncryptZipString(string filename)
        {
            return (string)Read(filename, FileDataType.DataEncryptZipString);
        }

        public bool WriteEncryptZipString(string filename, string text)
        {
            return Write(filename, FileDataType.DataEncryptZipString, text);
        }

        public Dictionary<string, object> ReadEncryptZipJsonObject(string filename)
        {
            return (Dictionary<string, object>)Read(filename, FileDataType.DataEncryptZipJsonObject);
        }

        public bool WriteEncryptZipJsonObject(string filename, Dictionary<string, object> json)
        {
            return Write(filename, FileDataType.DataEncryptZipJsonObject, json);
        }

        /// <summary>
        /// Decodes an encrypted zip JSON object that came as bytes (e.g. from the server).
        /// </summary>
        public Dictionary<string, object> ReadEncryptZipJsonObjectBytes(byte[] bytes)
        {
            try
            {
                // The bytes are decrypted, unzipped, decoded as UTF-8 and parsed. Bad padding, a
                // non-zip payload or broken JSON are logged and give null, and a top-level
                // non-object gives null without a log.
                return Json.Deserialize(Encoding.UTF8.GetString(DecryptAndDecompress(bytes))) as Dictionary<string, object>;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("ReadEncryptZipJsonObjectBytes failed: " + e.Message);
                return null;
            }
        }

        public byte[] DecryptAndDecompress(byte[] bytes)
        {
            byte[] zipped;
            using (RijndaelManaged aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // TransformFinalBlock decrypts the whole buffer in one call and removes the PKCS7
                // padding. A length that isn't a multiple of 16, or padding that doesn't check,
                // throws CryptographicException; this method doesn't catch it, and its callers
                // Read and ReadEncryptZipJsonObjectBytes do.
                zipped = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
            using (ZipInputStream zip = new ZipInputStream(new MemoryStream(zipped)))
            using (MemoryStream plain = new MemoryStream())
            {
                // Only the first entry is read and any later ones are ignored; CompressAndEncrypt
                // writes exactly one.
                zip.GetNextEntry();
                zip.CopyTo(plain);
                return plain.ToArray();
            }
        }

        private static byte[] CompressAndEncrypt(byte[] bytes)
        {
            MemoryStream zipped = new MemoryStream();
            // Disposing the ZipOutputStream finishes the archive and closes the MemoryStream under
            // it; MemoryStream.ToArray still works after close, which is why the bytes are taken
            // after the using block.
            using (ZipOutputStream zip = new ZipOutputStream(zipped))
            {
                zip.PutNextEntry(new ZipEntry(ZIP_ENTRY_NAME));
                zip.Write(bytes, 0, bytes.Length);
                zip.CloseEntry();
            }
            byte[] zipBytes = zipped.ToArray();
            using (RijndaelManaged aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                // PKCS7 always adds padding, so 100 zip bytes encrypt to 112, and 96 get a whole
                // extra block and also become 112.
                return encryptor.TransformFinalBlock(zipBytes, 0, zipBytes.Length);
            }
        }

        private static RijndaelManaged CreateAes()
        {
            // The sizes are set before Key and IV because setting KeySize or BlockSize discards
            // the current key or IV; assigning them in the other order would leave generated
            // values in place.
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.Key = AES_KEY;
            aes.IV = AES_IV;
            return aes;
        }
        #endregion

        #region async
        public void AsyncReadJsonObject(string filename, FileReadTaskEventHandler handler)
        {
            // Only readHandler is set, so the handler gets the parsed dictionary, or null on
            // failure.
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataJsonObject, ttype = FileTaskType.Read, readHandler = handler });
        }

        public void AsyncReadEncryptZipJsonObject(string filename, FileReadTaskEventHandler handler)
        {
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataEncryptZipJsonObject, ttype = FileTaskType.Read, readHandler = handler });
        }

        public void AsyncReadEncryptZipString(string filename, FileReadTaskEventHandler handler)
        {
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataEncryptZipString, ttype = FileTaskType.Read, readHandler = handler });
        }

        public void AsyncWriteEncryptZipJsonObject(string filename, Dictionary<string, object> json, FileWriteTaskEventHandler handler = null)
        {
            // The dictionary is stored by reference and serialized later on the worker thread, so
            // changes made to it after this call can end up in the file.
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataEncryptZipJsonObject, ttype = FileTaskType.Write, data = json, writeHandler = handler });
        }

        public void AsyncWriteByteStream(string filename, byte[] bytes, FileWriteTaskEventHandler handler)
        {
            // Write checks for byte[] first, so the bytes are written unchanged; DataByteStream
            // isn't an encrypted type, so nothing is zipped.
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataByteStream, ttype = FileTaskType.Write, data = bytes, writeHandler = handler });
        }

        /// <summary>
        /// Appends the text as one line.
        /// </summary>
        public void AsyncAppendString(string filename, string text)
        {
            // No handler is kept, so a failed append shows only in the log.
            AddTask(new FileTask { filename = filename, dtype = FileDataType.DataString, ttype = FileTaskType.Append, data = text });
        }

        private void AddTask(FileTask task)
        {
            // Enqueue and the worker check share one lock with RunTasks' empty check. Either the
            // running worker will dequeue the new task, or it has already set worker to null and a
            // new thread starts here.
            lock (pendingTasks)
            {
                pendingTasks.Enqueue(task);
                if (worker == null)
                {
                    worker = new Thread(RunTasks);
                    // As a background thread, the worker doesn't keep the process alive, so tasks
                    // still queued at exit are not run.
                    worker.IsBackground = true;
                    worker.Start();
                }
            }
        }

        private void RunTasks()
        {
            while (true)
            {
                FileTask task;
                lock (pendingTasks)
                {
                    if (pendingTasks.Count == 0)
                    {
                        // worker is cleared inside the same lock that found the queue empty, which
                        // keeps AddTask's check consistent.
                        worker = null;
                        return;
                    }
                    task = pendingTasks.Dequeue();
                }
                // The file work runs outside the lock, so AddTask isn't blocked by I/O. Tasks run
                // one at a time in queue order, so an append queued after a write lands after it.
                task.status = FileTaskStatus.Progressing;
                bool success;
                if (task.ttype == FileTaskType.Read)
                {
                    task.data = Read(task.filename, task.dtype);
                    // Only a non-null result counts as success; a missing file, a parse error and
                    // a non-object JSON root all end as Failed.
                    success = task.data != null;
                }
                else
                {
                    // Append is the only write that skips encoding, since Write goes straight to
                    // AppendAllText for it.
                    success = Write(task.filename, task.dtype, task.data, task.ttype == FileTaskType.Append);
                }
                task.status = success ? FileTaskStatus.Success : FileTaskStatus.Failed;
                lock (finishedTasks)
                {
                    finishedTasks.Enqueue(task);
                }
            }
        }

        private void Update()
        {
            // Every finished task is drained each frame.
            while (true)
            {
                FileTask task;
                lock (finishedTasks)
                {
                    if (finishedTasks.Count == 0)
                    {
                        return;
                    }
                    task = finishedTasks.Dequeue();
                }
                // Handlers run outside the lock, so a handler may queue new tasks, which lock only
                // pendingTasks.
                if (task.readHandler != null)
                {
                    // Data is passed only on success, so a failed read hands null even if
                    // task.data held something.
                    task.readHandler(task.filename, task.dtype, task.status, task.status == FileTaskStatus.Success ? task.data : null);
                }
                if (task.writeHandler != null)
                {
                    task.writeHandler(task.filename, task.dtype, task.status);
                }
            }
        }
        #endregion

        #region encoding
        private object Read(string filename, FileDataType dtype)
        {
            try
            {
                // A missing file gives null without logging, unlike the other failures below.
                if (!File.Exists(filename))
                {
                    return null;
                }
                byte[] bytes = File.ReadAllBytes(filename);
                if (dtype == FileDataType.DataByteStream)
                {
                    return bytes;
                }
                if (dtype == FileDataType.DataEncryptZipString || dtype == FileDataType.DataEncryptZipJsonObject)
                {
                    bytes = DecryptAndDecompress(bytes);
                }
                // A StreamReader detects and drops a UTF-8 byte order mark, which
                // Encoding.UTF8.GetString would keep as a leading character.
                string text = new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd();
                if (dtype == FileDataType.DataJsonObject || dtype == FileDataType.DataEncryptZipJsonObject)
                {
                    return Json.Deserialize(text) as Dictionary<string, object>;
                }
                return text;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(string.Format("Reading {0} failed: {1}", filename, e.Message));
                return null;
            }
        }

        private bool Write(string filename, FileDataType dtype, object data, bool append = false)
        {
            try
            {
                // A bare file name such as "a.txt" has an empty directory part, so CreateDirectory
                // is skipped.
                string folder = Path.GetDirectoryName(filename);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                if (append)
                {
                    // The append path casts data to string and ignores dtype, so it never zips or
                    // encrypts.
                    File.AppendAllText(filename, (string)data + Environment.NewLine);
                    return true;
                }
                // The payload is chosen by type: a byte[] is used as is, a string is UTF-8
                // encoded, and anything else, such as a dictionary, is serialized by MiniJSON
                // first.
                byte[] bytes = data as byte[] ?? Encoding.UTF8.GetBytes(data as string ?? Json.Serialize(data));
                if (dtype == FileDataType.DataEncryptZipString || dtype == FileDataType.DataEncryptZipJsonObject)
                {
                    // The order is zip, then encrypt, the reverse of Read's decrypt, then unzip.
                    bytes = CompressAndEncrypt(bytes);
                }
                File.WriteAllBytes(filename, bytes);
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(string.Format("Writing {0} failed: {1}", filename, e.Message));
                return false;
            }
        }
        #endregion
    }
}
