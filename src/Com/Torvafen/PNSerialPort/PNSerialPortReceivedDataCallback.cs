using System;

namespace Com.Torvafen.PNSerialPort
{
    //
    // Received data event.
    //
    // Parameters:
    //   port : 
    //   User data.
    //
    //   data : 
    //   Receive data.
    //
    //   len : 
    //   Length of receive data.
    //
    public delegate void PNSerialPortReceivedDataCallback(UIntPtr port, IntPtr data, int len);
}
