/*
 * Static file and storage helpers for a Unity client. They create and delete files and folders,
 * read whole files and hash them with MD5, and copy bundled data from the streaming-assets folder
 * into writable folders. They also save JSON to plain files, to gzip or zip archives, or to
 * PlayerPrefs. The archive writers serialize with MiniJSON and turn the text into UTF-16 bytes
 * through GetBytes, and the archive readers decode with Encoding.Unicode, so the two sides stay
 * paired. Copies from streaming assets run as coroutines started through Common: copyfile reads a
 * list file of relative paths and hands each path to copy_impl, which fetches the file through WWW
 * and writes it to disk.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;

namespace Client.Utils
{
    public class FileHelper
    {
        /// <summary>
        /// Copies the string's UTF-16 code units into bytes in the machine's byte order, two bytes
        /// per char, with no byte-order mark, so "ab" gives 4 bytes. The zip and gzip writers below
        /// use this.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static void CreateFile(string fileName, string buffer)
        {
            string strMsg = buffer;
            // A null or empty name returns without writing anything.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // Path.GetDirectoryName gives an empty string for a bare file name, so no folder is
            // created in that case; otherwise any missing parent folders are created first.
            string destDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
            }

            // Any existing file is removed before the new one is created.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            FileStream fs = new FileStream(fileName, FileMode.Create);
            // A StreamWriter built without an encoding writes UTF-8, and closing it also closes
            // fs.
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(strMsg);
            sw.Close();
        }

        //统一路径格式
        public static string FormatPath(string path)
        {
            // Null or empty input yields an empty string, never null.
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // Backslashes become forward slashes, so "a\b\c.txt" turns into "a/b/c.txt".
            string file_path = path.Replace('\\', '/');
            file_path = file_path.Replace('/', '/');
            return file_path;
        }

        public static string PathCombine(params string[] components)
        {
            // A null array returns null, and a single component is returned unchanged.
            if (components == null)
            {
                return null;
            }
            if (components.Length == 1)
            {
                return components[0];
            }
            string result = components[0];
            // Components are folded left to right with Path.Combine, so ("a","b","c") becomes
            // a/b/c with the platform separator; a rooted component later in the list discards
            // everything before it.
            for (int i = 1; i < components.Length; i++)
            {
                result = Path.Combine(result, components[i]);
            }
            return result;
        }
        
        public static string ReadString(BinaryReader reader)
        {
            string result = string.Empty;
            char c;
            // Reads chars one at a time until a NUL char, which is consumed but not kept. The
            // reader's own encoding decides how many bytes each char takes, and reaching the end
            // of the stream first makes ReadChar throw.
            while ((c = reader.ReadChar()) != '\0')
            {
                result += c;
            }
            return result;
        }

        //直接写入字节流
        public static void WriteFile(string fileName, byte[] msg)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            // Missing parent folders are created, as in CreateFile.
            string destDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
            }
            // WriteAllBytes creates the file or overwrites an existing one.
            File.WriteAllBytes(fileName, msg);
        }
        
        /// <summary>
        /// 获取文件MD5
        /// </summary>
        /// <param name="fileName">文件全路径名</param>
        /// <param name="strMD5">文件的md5</param>
        /// <param name="length">文件长度</param>
        /// <returns>成功，失败</returns>
        public static bool GetMD5HashFromFile(string fileName,ref string strMD5,ref long length)
        {
            // All the work is inside the try, so any exception is logged and reported as false,
            // leaving strMD5 as it was.
            try
            {
                // The whole file is loaded into memory; a missing or unreadable file comes back as
                // null and is reported as false.
                byte[] buffer = GetNormalBuffer(fileName);
                
                if (buffer == null)
                {
                    return false;
                }

                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(buffer);
                // length is the number of bytes actually loaded.
                length = buffer.Length;
                
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Each of the 16 hash bytes becomes two lowercase hex digits, so strMD5 is always
                // 32 characters; a byte of 0x0A gives "0a".
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                strMD5 = sb.ToString();
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogError("GetMD5HashFromBuffer() fail,error : " + e.ToString());
            }

            return false;
        }

        public static byte[] GetNormalBuffer(string fileName)
        {
            try
            {
                // A missing file is logged through LogManager and returns null instead of
                // throwing.
                if (!File.Exists(fileName))
                {
                     LogManager.GetInstance().error("{0} is null",fileName);
                     return null;
                }
                
                FileStream f = File.OpenRead(fileName);

                if (f == null)
                {
                    throw new Exception(string.Format("FileStream is null {0} file",fileName));
                }
                
                long size = f.Length;

                // The array is sized to the whole file length, and the length is cast because Read
                // takes an int count.
                byte[] msg = new byte[size];

                f.Read(msg, 0, (int)size);
                f.Close();
                return msg;
            }
            catch (Exception e)
            {
                // Any I/O error is logged and null is returned, so callers see only null on
                // failure.
                LogManager.GetInstance().error("GetNormalBuffer is error :{0}",e.ToString());    
            }
            return null;
        }

		
		//从sourceFolder拷贝到destFolder文件夹，并保留sourceFolder文件夹
        public static void CopyFolder(string sourceFolder, string destFolder,string type)
        {
			// Recursively mirrors sourceFolder into destFolder. Matching files at each level are
			// copied with overwrite, then each subfolder is handled by a recursive call, so the
			// folder tree is rebuilt even where it holds no matching files. Files already in
			// destFolder that are not in the source are kept.
			Debug.Log("sourceFolder=="+sourceFolder+"  destFolder="+destFolder);
			
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            //拷贝文件  
            string[] fileList = Directory.GetFiles(sourceFolder, type);

            foreach (var file in fileList)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                File.Copy(file, dest,true);
            }

            //拷贝子目录文件  
            string[] dirList = Directory.GetDirectories(sourceFolder);

            foreach (var dir in dirList)
            {
                // Removing the parent path from the subfolder path leaves the separator and the
                // subfolder's name: for dir "src/cfg" the parent is "src", so destDir becomes
                // destFolder + "/cfg".
                string sourceDir = Path.GetDirectoryName(dir);
                string destDir = destFolder + dir.Replace(sourceDir, string.Empty);
                CopyFolder(dir, destDir, type);
            }
        }

        /// <summary>
        /// 拷贝数据到本地储存目录  
        /// </summary>
        public static void CopyData(string DirName)
        {
            string destdir =string.Format("{0}/{1}", CommonVariable.PersistentsDataPath, DirName);
           
            // The target is PersistentsDataPath/DirName, and both branches copy the same source
            // folder. Existing files are overwritten and extra files already in the target are
            // kept.
            if (Directory.Exists(destdir))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(destdir);
                CopyFolder(string.Format("{0}/{1}", Application.streamingAssetsPath, DirName), destdir, "*.*");
            }
            else
            {
                Directory.CreateDirectory(destdir);
                CopyFolder(string.Format("{0}/{1}", Application.streamingAssetsPath, DirName), destdir, "*.*");
            }
        }

        public static void CopyDataCurrentPath(string DirName)
        {
			string destdir =string.Format("{0}/{1}", CommonVariable.ConfigDataPath, DirName);	
			// Unlike CopyData, an existing target folder is first deleted with everything in it,
			// so afterwards the target holds only what the streaming-assets folder has.
			if (Directory.Exists(destdir))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(destdir);
				dirInfo.Delete(true);
			}
			Directory.CreateDirectory(destdir);
			CopyFolder(string.Format("{0}/{1}", Application.streamingAssetsPath, DirName), destdir, "*.*");
        }

        public static bool CopySecurityKey(string path)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);

                Debug.Log("新目录不存在Sk文件");

                // Only the last name in path is used: the file is looked for under
                // LocalAppDataDirPersonal/PrivateDirectory/that name.
                string localsKPath = string.Format("{0}/{1}/{2}", CommonVariable.LocalAppDataDirPersonal, CommonVariable.PrivateDirectory, dirInfo.Name);
                // Returns false when the older location has no file either.
                if (!File.Exists(localsKPath))
                {
                    Debug.Log("新目录与旧目录均不存在Sk文件");
                    return false;
                }
                string back_path = Path.GetDirectoryName(path);
                if (!Directory.Exists(back_path))
                {
                    Directory.CreateDirectory(back_path);
                }
                // Copying and then deleting acts as a move that overwrites the target. If the copy
                // throws, the source stays in place and the catch returns false.
                File.Copy(localsKPath, path, true);
                File.Delete(localsKPath);
                Debug.Log("从原始Sk目录Copy成功,并且删除成功：");
                return true;
            }
            catch (Exception)
            {
                // Any exception, including one from the copy or the delete, yields false without
                // logging.
                return false;
            }          
        }

        //私有数据初始化拷贝
        public static Coroutine CopyPersistentsData()
        {
            // Runs copyfile in its non-waiting mode: the returned Coroutine ends once every copy
            // has been started, not when the files have been written.
            return Common.StartCoroutine(copyfile(CommonVariable.persistensListFileName, CommonVariable.PersistentsDataPath, false, null));
        }

        /// <summary>
        /// Invoked by copyfile after it has gone through the list, whether or not the list loaded.
        /// </summary>
        public delegate void OnCopyCallOver();

        //cfg配置表初始化拷贝
		public static Coroutine CopyConfigData(bool isfirst,OnCopyCallOver method)
		{
			//系统启动时，删除每次异常的。
			bool destConfigDir = Directory.Exists(CommonVariable.PersistentConfigDataPath);
			// On a first run, the persistent config folder, the hand-data folder under
			// ConfigDataPath and the persistent table folder are each deleted if present, so the
			// copy starts from empty folders.
			if(isfirst && destConfigDir)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(CommonVariable.PersistentConfigDataPath);
                dirInfo.Delete(true);
			}

			destConfigDir = Directory.Exists(string.Format("{0}/{1}", CommonVariable.ConfigDataPath, CommonVariable.HandDataDirectory));
			if(isfirst && destConfigDir)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(string.Format("{0}/{1}", CommonVariable.ConfigDataPath, CommonVariable.HandDataDirectory));
                dirInfo.Delete(true);
			}

			destConfigDir = Directory.Exists(CommonVariable.PersistentTableDataPath);
				if(isfirst && destConfigDir)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(CommonVariable.PersistentTableDataPath);
                dirInfo.Delete(true);
			}

			// A copy runs when isfirst is set or when any of the three folders is missing; that
			// copy waits for each file in turn and calls method after the whole list. Otherwise
			// method is called at once and null is returned, so callers may get no Coroutine to
			// wait on.
			if (isfirst||!Directory.Exists(CommonVariable.PersistentConfigDataPath)||!Directory.Exists(string.Format("{0}/{1}", CommonVariable.ConfigDataPath, CommonVariable.HandDataDirectory))||!Directory.Exists(CommonVariable.PersistentTableDataPath))
			{
				return Common.StartCoroutine(copyfile(CommonVariable.configListFileName, CommonVariable.ConfigDataPath, true, method));
			}
			else
			{
				if (method != null)
					method();
			}
			return null;
		}

        public static Coroutine CopyPrivateData()
        {
            // Uses the same non-waiting mode as CopyPersistentsData, with the private list file
            // and PrivateDataPath.
            return Common.StartCoroutine(copyfile(CommonVariable.privateListFileName, CommonVariable.PrivateDataPath, false, null));
        }

        private static IEnumerator copyfile(string fileName, string destFolderName, bool isAll, OnCopyCallOver mehtod)
        {
            string configfile = "file:///" + Application.streamingAssetsPath + "/" + fileName;
			Debug.LogError("configfile "+configfile);
            using (WWW w = new WWW(configfile))
            {
                yield return w;

                if (string.IsNullOrEmpty(w.error))
                {
                    string str = w.text;
                    // The list holds one relative path per line, split on '\n'; empty lines are
                    // skipped.
                    string[] strs = str.Split('\n');

                    foreach (string fc in strs)
                    {
                        if (string.IsNullOrEmpty(fc))
                        {
                            continue;
                        }

                        // Each line is appended directly to both roots, so entries must begin with
                        // a separator: "/cfg/a.txt" maps streamingAssetsPath/cfg/a.txt to
                        // destFolderName/cfg/a.txt.
                        string sources = FileHelper.FormatPath(Application.streamingAssetsPath + fc);
                        string dest = FileHelper.FormatPath(destFolderName + fc);
						Debug.LogError("CopyFile  sources"+sources+"\ndest:"+dest);

                        // The destination's parent folder is created before the copy writes the
                        // file.
                        string dicroot = Path.GetDirectoryName(dest);
                        if (!Directory.Exists(dicroot))
                        {
                            Directory.CreateDirectory(dicroot);
                        }
                        sources = "file:///" + sources;
                        // With isAll the loop waits for each copy before starting the next, so
                        // files are written in list order and the callback runs after all of them.
                        // Otherwise each copy runs on its own coroutine and may finish after the
                        // callback.
                        if (isAll)
                        {
                            yield return copy(sources, dest);
                        }
                        else
                        {
                            Common.StartCoroutine(copy_impl(sources, dest));
                        }
                    }
                }
                else
                {
                    Debug.LogError(w.error);
                }
                // Called even when the list failed to load, so the callback does not mean that
                // anything was copied.
                if (mehtod != null)
                    mehtod();
            }
        }

        private static Coroutine copy(string sources,string dest)
        {
            // Returns the Coroutine so that copyfile can yield on it and resume only when
            // copy_impl has finished.
            return Common.StartCoroutine(copy_impl(sources, dest));
        }

        private static IEnumerator copy_impl(string sources, string des)
        {
            using (WWW w = new WWW(sources))
            {
                yield return w;
                // On success the fetched bytes replace the destination through FileMode.Create. On
                // failure the error is only logged, and any existing destination file is left as
                // it was.
                if (string.IsNullOrEmpty(w.error))
                {
                    while (!w.isDone)
                        yield return null;
                    FileStream fs = new FileStream(des, FileMode.Create);
                    fs.Write(w.bytes, 0, w.bytes.Length);
                    fs.Flush();                   
                    fs.Close();
                }
                else
                {
                    Debug.LogError(w.error);
                }
            }
        }
		
		//删除单个文件
        public static void DelFile(string sourceFile)
        {
			// A missing file is ignored.
			if (File.Exists(sourceFile))
            {
                File.Delete(sourceFile);
            }
		}
		
		//删除指定文件夹下所有指定类型的文件
        public static void DelFiles(string sourceFolder, string type)
        {
			if (!Directory.Exists(sourceFolder))
            {				
                return;
            }
			
            // Only files directly inside sourceFolder are matched; subfolders and the folder
            // itself stay.
            string[] fileList = Directory.GetFiles(sourceFolder, type);
			
            foreach (string file in fileList)
            {
                File.Delete(file);
            }
		}

        //删除所有文件夹下所有指定类型的文件
        public static void DelAllFiles(string sourceFolder, string type)
        {
            if (!Directory.Exists(sourceFolder))
            {
                return;
            }

            string[] fileList = Directory.GetFiles(sourceFolder, type);
            foreach (string file in fileList)
            {
                File.Delete(file);
            }

            // Recurses into every subfolder with the same pattern; only files are removed and all
            // folders remain.
            string[] dirList = Directory.GetDirectories(sourceFolder);
            foreach (string dir in dirList)
            {
                DelAllFiles(dir, type);
            }
        }

        //从PlayerPre那读取string
        public static string ReadStringFromPref(string key)
        {
            // A missing key yields an empty string.
            return PlayerPrefs.GetString(key, string.Empty);
        }

        //直接将字符串写入到PlayerPre
        public static void WriteStringToPref(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            // Save writes the prefs to disk immediately.
            PlayerPrefs.Save();
        }

        //从PlayerPre那读取
        public static int ReadIntegerFromPref(string key)
        {
            // A missing key returns -1, so a stored -1 looks the same as an absent key.
            return PlayerPrefs.GetInt(key, -1);
        }

        //直接将整数写入到PlayerPre
        public static void WriteIntegerToPref(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        //直接写入json到文件
        public static void WriteJsonToFile(string fileName, object json)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            string destDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
            }

            string json_str = MiniJSON.Json.Serialize(json);
            // A StreamWriter opened on a path overwrites any existing file and writes UTF-8.
            StreamWriter sw = new StreamWriter(fileName);
            sw.Write(json_str);
            sw.Close();
        }

        public static object JsonParse(string jsonString)
        {
            return MiniJSON.Json.Deserialize(jsonString);
        }

        //从PlayerPre那读取json
        public static object ReadJsonFromPref(string key)
        {
            string json_str = ReadStringFromPref(key);
            // A missing key and a stored empty string both give null.
            if (json_str == string.Empty)
            {
                return null;
            }
            return MiniJSON.Json.Deserialize(json_str);
        }

        //直接将json写入到PlayerPre
        public static void WriteJsonToPref(string key, object json)
        {
            string json_str = MiniJSON.Json.Serialize(json);
            WriteStringToPref(key, json_str);
        }

        //从文件中读出json数据
        public static object ReadJsonFromFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // There is no existence check here, so a missing file throws from the StreamReader
            // constructor.
            StreamReader sr = new StreamReader(fileName); //读取的文件目录
            string json_str = sr.ReadToEnd();
            sr.Close();

            // Only a JSON object survives the as-cast; a top-level array or plain value gives
            // null.
            return MiniJSON.Json.Deserialize(json_str) as Dictionary<string, object>;
        }

        //从文件中读出文本数据
        public static string ReadJsonFromFileString(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            StreamReader sr = new StreamReader(fileName); //读取的文件目录
            string json_str = sr.ReadToEnd();
            sr.Close();

            // Returns the raw text without parsing. StreamReader honours a byte-order mark if the
            // file has one and otherwise reads UTF-8.
            return json_str;
        }

        //从Zip包中读出json数据 
        public static object ReadJsonFromZipFile_Mac(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // Null, empty or missing paths return null.
            if (!File.Exists(fileName))
            {
                return null;
            }

            ZipInputStream zip = new ZipInputStream(File.OpenRead(fileName));

            // Only the first entry of the archive is read.
            ZipEntry entry = zip.GetNextEntry();

            long size = zip.Length;
            byte[] data = new byte[size];

            zip.Read(data, 0, (int)size);

            zip.Close();

            // The bytes are decoded as UTF-16 little-endian, which matches what GetBytes produces
            // for WriteJsonToZipFile_mac on little-endian machines.
            string json_str = System.Text.Encoding.Unicode.GetString(data);

            return MiniJSON.Json.Deserialize(json_str) as Dictionary<string, object>;
        }

        //从Zip包中读出json数据
        public static object ReadJsonFromZipFile_Windows(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            GZipInputStream gZipInputStream = new GZipInputStream(File.OpenRead(fileName));

            StringBuilder sb = new StringBuilder();

            // Reads in chunks of up to 1 MB until Read returns 0. size serves both as the request
            // count and as the count just read, so after a 300-byte read the next call asks for at
            // most 300 bytes.
            int size = 1024 * 1024;
            byte[] data = new byte[size];

            while (size > 0)
            {
                size = gZipInputStream.Read(data, 0, size);
                // Each chunk is decoded as UTF-16 little-endian, the counterpart of GetBytes in
                // WriteJsonToZipFile_windows.
                sb.Append(System.Text.Encoding.Unicode.GetString(data, 0, size));
            }

            gZipInputStream.Close();

            // Only a JSON object survives the as-cast; any other top-level value gives null.
            return MiniJSON.Json.Deserialize(sb.ToString()) as Dictionary<string, object>;
        }

        //从Zip包中读出json数据
        public static string ReadJsonFromZipFile_String(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            // Uses the same gzip chunk loop as ReadJsonFromZipFile_Windows but returns the decoded
            // text without parsing it.
            GZipInputStream gZipInputStream = new GZipInputStream(File.OpenRead(fileName));

            StringBuilder sb = new StringBuilder();

            int size = 1024 * 1024;
            byte[] data = new byte[size];

            while (size > 0)
            {
                size = gZipInputStream.Read(data, 0, size);
                sb.Append(System.Text.Encoding.Unicode.GetString(data, 0, size));
            }

            gZipInputStream.Close();

            return sb.ToString();
        }

        public static object ReadJsonFromZipFile(string fileName)
        {
            // The default reader is the gzip one, which matches the format WriteJsonToZipFile
            // writes.
            return ReadJsonFromZipFile_Windows(fileName);
        }

        //直接将json写入到Zip,参数格式可以是数组和对象 
        public static void WriteJsonToZipFile(string fileName, object json)
        {
            // Writes gzip, the format that ReadJsonFromZipFile expects.
            WriteJsonToZipFile_windows(fileName, json);
        }

        public static void WriteJsonToZipFile_mac(string fileName, object json)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            string destDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
            }

            string json_str = MiniJSON.Json.Serialize(json);

            // The JSON text is stored as UTF-16 bytes, which ReadJsonFromZipFile_Mac decodes with
            // Encoding.Unicode.
            byte[] data = GetBytes(json_str);

            string dirName = Path.GetFileNameWithoutExtension(fileName);

            FileStream fs = new FileStream(fileName, FileMode.Create);
            ZipOutputStream zOut = new ZipOutputStream(fs);
            // The archive's single entry is named after the file without its extension plus ".hd",
            // so "save/player.dat" holds "player.hd".
            ZipEntry entry = new ZipEntry(string.Format("{0}.hd", dirName));
            entry.DateTime = DateTime.Now;
            entry.Size = data.Length;
            zOut.PutNextEntry(entry);
            zOut.Write(data, 0, data.Length);

            zOut.Close();
            fs.Close();
        }

        public static void WriteJsonToZipFile_windows(string fileName, object json)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            string destDir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
            }

            string json_str = MiniJSON.Json.Serialize(json);
            byte[] data = GetBytes(json_str);

            string dirName = Path.GetFileNameWithoutExtension(fileName);

            // FileMode.Create truncates any existing file, and the gzip stream holds the UTF-16
            // bytes directly.
            GZipOutputStream gZipOutputStream = new GZipOutputStream(File.Open(fileName, FileMode.Create));
            gZipOutputStream.Write(data, 0, data.Length);
            // Closing the gzip stream finishes the compressed data, including its trailer.
            gZipOutputStream.Close();
        }


    }
}
