using System;
using NorreBex;
using NorreBex.Edid;

/// <summary>
/// Connects to the first USB-I2C adapter, reads the monitor's EDID over DDC, then puts the scaler
/// into ISP mode to write and read back one register.
/// </summary>
class Program
{
    static void Main()
    {
        var devices = I2C.ScanDevices();
        if (devices == null || !I2C.Connect(devices[0]))
            return;
        Console.WriteLine($"Adapter: {devices[0]}");

        var bytes = I2C.ReadEdid();
        if (bytes != null)
            Console.WriteLine($"EDID: {bytes.Count} bytes, product {new Edid(bytes).DisplayProductName}");

        Console.WriteLine($"Scaler: {ISP.ScalerIspOn()}");
        ISP.WriteReg(0x1234, 0x5A);
        ISP.ReadReg(0x1234, out var value);
        Console.WriteLine($"Register 0x1234 = 0x{value:X2}");
        Console.WriteLine($"ISP off: {ISP.ScalerIspOff()}");
        I2C.DisConnect();
    }
}
