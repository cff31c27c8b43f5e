/*
 * Holds process-wide static settings for the serial-port simulator and the firmware download
 * address, and copies them to and from a string-keyed dictionary. Serialize and Deserialize use
 * the same three keys, so a dictionary produced by one can be passed back to the other to restore
 * the values.
 */
using System.Collections.Generic;
using UnityEngine;

using Client.MiniJson.Extension;

public class ApplicationExtensionArgus
{
    public const string CALIBRATIONDATA_FILE = "calibrationdata.txt";

    public const string EXTENSION_ARGUS_FILE = "extension_argus.txt";

    // 扩展目录
    public static string EXTENSION_DIRECTORY
    {
        get
        {
            // The Windows editor, player and web player share one fixed directory, and Android
            // uses a path on the sd card.
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                return @"C:\programdata\zalroVexProSimu\";
            }
            else if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                return @"/mnt/sdcard/zalroVexProSimu";
            }
            else
            {
                // Any other platform gets an empty string rather than null.
                return string.Empty;
            }
        }
    }

    //模拟器开启
    public static bool SerialPortSimu { get; set; }
    //模拟器保存串口数据
    public static bool SaveSerialPortData { get; set; }

    //固件下载地址
    public static string FirmwareDownloadAddr {get;set;}


    public static Dictionary<string, object> Serialize(int vercode)
    {
        var jsonData = new Dictionary<string, object>();
        // Values are read from the static properties when this is called, so the dictionary is a
        // snapshot.
        jsonData.SetBoolean("SerialPortSimu", ApplicationExtensionArgus.SerialPortSimu);
        jsonData.SetBoolean("SaveSerialPortData", ApplicationExtensionArgus.SaveSerialPortData);
        jsonData.SetString("FirmwareDownloadAddr", ApplicationExtensionArgus.FirmwareDownloadAddr);
        return jsonData;
    }

    public static void Deserialize(Dictionary<string, object> json, int vercode)
    {
        // Keys must match the names written by Serialize.
        ApplicationExtensionArgus.SerialPortSimu = json.GetBoolean("SerialPortSimu");
        ApplicationExtensionArgus.SaveSerialPortData = json.GetBoolean("SaveSerialPortData");
        ApplicationExtensionArgus.FirmwareDownloadAddr = json.GetString("FirmwareDownloadAddr");
    }


}
