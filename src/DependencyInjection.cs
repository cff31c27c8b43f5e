/*
 * At startup, this loads optional extension arguments from a JSON text file. It then picks a
 * serial-port device implementation for the running platform, assigns it to the shared
 * PNSerialPortSocket singleton, and overrides SenserManager's firmware download address if one was
 * supplied. ReadExtensionArgus must run first, because both the simulation switch and the address
 * are read from ApplicationExtensionArgus.
 */
using UnityEngine;
using Com.Torvafen.PNSerialPort;
using Client.Utils;
using zalroVex;
using System.IO;
using System.Collections.Generic;

public class DependencyInjection : MonoBehaviour {

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		// 读取额外参数
		ReadExtensionArgus();

        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsWebPlayer:
				// On the Windows player, editor and web player, the SerialPortSimu flag chooses a
				// simulated device instead of the Windows one. Both branches write the same
				// message through the error log channel.
				if(ApplicationExtensionArgus.SerialPortSimu)
					MonoSingleton<PNSerialPortSocket>.Instance.myDevice = new PNSerialPortDeviceSimu();
				else
                	MonoSingleton<PNSerialPortSocket>.Instance.myDevice = new PNSerialPortDeviceWin();
				MonoSingleton<LogManager>.Instance.error("Initilize PNSerialPortDeviceWin");
                break;

			// Any platform not listed here, such as iOS or macOS, matches no case, so myDevice
			// keeps whatever value it already had.
			case RuntimePlatform.Android:
				MonoSingleton<PNSerialPortSocket>.Instance.myDevice = new PNSerialPortDeviceAndroid();
				MonoSingleton<LogManager>.Instance.error("Initilize PNSerialPortDeviceAndroid");
				break;
        }

		// 设置固件下载地址
		if(!string.IsNullOrEmpty(ApplicationExtensionArgus.FirmwareDownloadAddr))
		{
			// If the address is null or empty, SenserManager's existing address stays in place.
			SenserManager.FirmwareDownloadAddr = ApplicationExtensionArgus.FirmwareDownloadAddr;
		}
	}

	private void ReadExtensionArgus()
	{
		string extensionPath = Path.Combine(ApplicationExtensionArgus.EXTENSION_DIRECTORY, "extension_argus.txt");
		// With no extension file, every ApplicationExtensionArgus field keeps its default, so the
		// simulation flag and the firmware address come from there.
		if(!File.Exists(extensionPath))
			return;
		
		Dictionary<string, object> extensionArgus = MonoSingleton<FileManager>.Instance.ReadJsonObject(extensionPath);
		ApplicationExtensionArgus.Deserialize(extensionArgus, 0);
	}
	

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
	
	}
}
