/*
 * Tests whether a file can be opened for writing: it returns -1 if the file is absent, 1 if
 * opening throws, and 0 otherwise.
 */
using System;
using System.IO;
using UnityEngine;

public class FileStatus
{
	public FileStatus ()
	{
	}

	public static int FileIsOpen(string fileFullName)
	{
		if(!File.Exists(fileFullName))
		{
			return -1;
		}
		
		try									//尝试执行
		{
			// The stream is closed at once, because only the ability to open it matters.
			FileStream fs = File.Open(fileFullName,FileMode.Open,FileAccess.Write);
			fs.Close();
		}
		catch(Exception  e)					//异常捕获
		{
			UnityEngine.Debug.LogError(e.Message);
			return 1;
		}
		return 0;
	}
}
