using System;

namespace Com.Torvafen.PNSerialPort
{
    /// <summary>
    /// Serial port device contract. Expected order: choose a port from GetAvailableDevices, call
    /// OpenConnection with the port first and the baud rate second, then use the read and write
    /// calls, and finally call CloseDevice followed by DestroyDevice.
    /// </summary>
    public interface IComDevice
    {
        //
        // Gets the available serial port devices.
        //
        // Returns
        //   String[]
        //     Available serial port devices.
        //
        string[] GetAvailableDevices();

        //
        // Opens the device.
        //
        void OpenDevice();

        //
        // Opens the connection.
        //
        // Parameters:
        //   parameters : 
        //   Arguments used to open connection. The first argument must be the 
        //   available serial port device, and the second argument must be the baud rate.
        //
        // Returns
        //   SerialPortStatus
        //     Status of serial port.
        SerialPortStatus OpenConnection(params object[] parameters);

        //
        // Devices the write.
        //
        // Returns
        //   Int32
        //     The length of actual written data, if the result less than zero,
        //     the operation is fail.
        //
        // Parameters:
        //   data : 
        //   Data to write.
        //
        //   len : 
        //   Length of data.
        //
        int DeviceWrite(byte[] data, int len);

        //
        // Devices the read.
        //
        // Returns
        //   Int32
        //     The length of actual read data, zero or more is success, otherwise fail.
        //
        // Parameters:
        //   buffer : 
        //   The buffer variable for received data.
        //
        //   bufferLen : 
        //   The length of buffer.
        //
        int DeviceRead(ref byte[] buffer, int bufferLen);

        //
        // Asks the device whether is ready state.
        //
        // Returns
        //   SerialPortStatus
        //     Device status.
        //
        SerialPortStatus IsDeviceOpenning();

        //
        // Closes the device.
        //
        // Returns
        //   Boolean
        //     If true, the operation is success, otherwise fail.
        //
        bool CloseDevice();

        //
        // Destroys the device.
        //
        // Returns
        //   Boolean
        //     If true, the operation is success, otherwise fail.
        //
        bool DestroyDevice();

        //
        // Registers the received data callback.
        //
        // Returns
        //   Boolean
        //     If true, the operation is success, otherwise fail.
        //
        // Parameters:
        //   handle : 
        //   The function pointer of received data callback.
        //
        bool RegisterReceivedDataCallback(PNSerialPortReceivedDataCallback handle);

        //
        // Registers the serial port status changed callback.
        //
        // Returns
        //   Boolean
        //     If true, the operation is success, otherwise fail.
        //
        // Parameters:
        //   handle : 
        //   The function pointer of serial port status changed callback.
        //
        bool RegisterSerialPortStatusChangedCallback(PNSerialPortStatusChangedCallback handle);
    }
}
