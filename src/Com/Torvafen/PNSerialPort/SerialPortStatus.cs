/*
 * Each status has an explicit number from 0 to 3, so reordering members keeps its value.
 */
namespace Com.Torvafen.PNSerialPort
{
    //
    // Status of serial port.
    //
    public enum SerialPortStatus
    {
        PortClosed = 0,
        PortOpened = 1,
        PortError = 2,
        PortInvalid = 3,
    }
}
