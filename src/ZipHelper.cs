using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Zip archives of swing folders (history export and import) and of downloaded firmware.
/// </summary>
public static partial class ZipHelper
{
    /// <summary>
    /// Adds the folder dir, with everything under it, to zip as the entry folder
    /// parentPath + the folder's own name, so unpacking recreates the folder.
    /// </summary>
    public static void ZipDirectoryExportSwingData(string dir, ZipOutputStream zip, string parentPath)
    {
        DirectoryInfo directory = new DirectoryInfo(dir);
        string entryPath = parentPath + directory.Name + "/";
        foreach (FileInfo file in directory.GetFiles())
        {
            zip.PutNextEntry(new ZipEntry(entryPath + file.Name) { DateTime = file.LastWriteTime, Size = file.Length });
            using (FileStream stream = file.OpenRead())
            {
                stream.CopyTo(zip);
            }
            zip.CloseEntry();
        }
        foreach (DirectoryInfo child in directory.GetDirectories())
        {
            ZipDirectoryExportSwingData(child.FullName, zip, entryPath);
        }
    }

    /// <summary>
    /// Unpacks zipFile into targetDir; false when the archive can't be read (or the password is
    /// wrong).
    /// </summary>
    public static bool UnZip(string zipFile, string targetDir, string password = null)
    {
        try
        {
            using (ZipInputStream zip = new ZipInputStream(File.OpenRead(zipFile)))
            {
                zip.Password = password;
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    string path = Path.Combine(targetDir, entry.Name);
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (FileStream stream = File.Create(path))
                    {
                        zip.CopyTo(stream);
                    }
                }
            }
            return true;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("UnZip " + zipFile + ": " + e.Message);
            return false;
        }
    }
}
