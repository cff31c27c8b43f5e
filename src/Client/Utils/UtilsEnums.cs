/*
 * Client-side enums and delegates for client platforms, the stages of JSON file reads and writes,
 * model and wear modes, and stored file formats, plus the handlers that report a file read or
 * write with its name, format and status.
 */
namespace Client.Utils
{
	public enum ClientType
	{
		WinPC = 0,
		WinPad = 1
	}

	public enum EnumClientType
	{
		NONE = 0,
		PC = 1,
		WEB = 2,
		WINPAD = 3,
		ANDROID_PAD = 4
	}

	public enum EnumJsonFileReaderStatus
	{
		FileReading = 0,
		JsonParsing = 1,
		Finished = 2,
		Failed = 3
	}

	public enum EnumJsonFileWriterStatus
	{
		JsonParsing = 0,
		FileWriting = 1,
		Finished = 2,
		Failed = 3
	}

	public enum EnumModelType
	{
		None = 0,
		/// <summary>
		/// None and FullBody both equal 0, so a value of 0 compares equal to both and ToString can
		/// print either name.
		/// </summary>
		FullBody = 0,
		UpperBody = 1,
		KinematicSequence = 2,
		Spine = 3
	}

	public enum EnumWearMode
	{
		None = 0,
		UpperBody_Left = 1,
		UpperBody_Right = 2
	}

	public enum FileDataType
	{
		DataByteStream = 0,
		DataString = 1,
		DataJsonObject = 2,
		DataZipString = 3,
		DataZipJsonObject = 4,
		DataEncryptZipString = 5,
		DataEncryptZipJsonObject = 6
	}

	public delegate void FileReadTaskEventHandler (string filename, FileDataType dtype, FileTaskStatus status, object data);

	public enum FileTaskStatus
	{
		Waiting = 0,
		Progressing = 1,
		Success = 2,
		Failed = 3
	}

	public enum FileTaskType
	{
		Read = 0,
		Write = 1,
		Append = 2
	}

	/// <summary>
	/// Unlike the read handler, a write report carries no data.
	/// </summary>
	public delegate void FileWriteTaskEventHandler (string filename, FileDataType dtype, FileTaskStatus status);

	public enum MessengerMode
	{
		DONT_REQUIRE_LISTENER = 0,
		REQUIRE_LISTENER = 1
	}
}
