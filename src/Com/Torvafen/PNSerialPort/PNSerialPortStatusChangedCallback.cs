using System;

namespace Com.Torvafen.PNSerialPort
{
    //
    // Serial port status changed event.
    //
    // Parameters:
    //   port : 
    //   User data.
    //
    //   status : 
    //   The new status of port.
    //
    //   message : 
    //   Message from serial port.
    //
    public delegate void PNSerialPortStatusChangedCallback(UIntPtr port, SerialPortStatus status, string message);
}
