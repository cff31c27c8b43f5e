/*
 * Parses a hub version frame with frame type 0x04 and data type 0x01. On a match it returns a list
 * with exactly one HubVersion, and otherwise it returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_HubVersion : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_HUBVERSION = 0x04;
        public static readonly byte BYTE_DATA_TYPE_HUBVERSION = 0x01;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static List<HubVersion> getHubVersion(List<byte> data, int start, int len)
        {
            List<HubVersion> hubVersions = null;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_HUBVERSION
                && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_HUBVERSION)
            {
                hubVersions = new List<HubVersion>(1);
                // The payload starts at offset 7. The boot version uses bytes 7 to 9 and the app
                // version uses bytes 10 to 12, each in VersionDef.GetVersion's three-byte layout.
                int offset = start + 7;
                HubVersion hubVersion;
                hubVersion.bootVer = VersionDef.GetVersion(data, offset);
                hubVersion.appVer = VersionDef.GetVersion(data, offset + 3);
                hubVersions.Add(hubVersion);
            }

            return hubVersions;
        }
    }
}
