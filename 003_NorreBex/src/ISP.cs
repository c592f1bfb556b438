/*
 * Runs an ISP session on a display scaler through the I2C class. A fixed broadcast sequence, sent
 * at a lowered bus speed, switches the scaler into ISP. A DDC/CI exchange at 8-bit address 0x6E
 * then reads its version and sets a channel, and paged register reads and writes go to 8-bit
 * address 0xB0. Two statics hold the shared state: the scaler ID set by ScalerIspOn, which
 * WriteReg and ReadReg require to be E_NOVATEK, and the page last selected. I2C must be connected
 * first, ScalerIspOn must run before any register access, and ScalerIspOff ends the session.
 */
using System;
using System.Linq;
using System.Threading;

namespace NorreBex
{
    public static class ISP
    {
        static ScalerID scalerID = ScalerID.E_NONE;
        /// <summary>
        /// Register page last selected on the scaler. WriteReg and ReadReg send a page-switch write
        /// only when the requested page differs. ScalerIspOn resets it to 0xFF.
        /// </summary>
        static byte Page = 0xFF;

        static void Delay()
        {
            // Fixed 50 ms pause, placed between the scaler commands in ScalerInit and after ISP is
            // entered.
            Thread.Sleep(50);
        }

        static private bool IsDdcciData(byte[] data)
        {
            // data[0] is the payload count. Bytes 0 through data[0] + 1, the last being the
            // checksum, are XORed with the seed 0x6F, and the result must be zero. The frame must
            // fit in the array: with data[0] = 3 in a 4-byte array, 3 + 1 >= 4, so it is rejected.
            byte chk = 0x6F;

            if ((data[0] + 1) >= data.Length)
                return false;

            for (byte i = 0; i <= (data[0] + 1); i++)
                chk ^= data[i];

            if (chk == 0)
                return true;
            else
                return false;
        }

        static private void CalcDdcciChk(ref byte[] buffer)
        {
            // XORs bytes 0 through buffer[0] with the seed 0x6E and stores the result right after
            // them. For { 0x04, 0x78, 0xF0, 0x55, ch, 0 }, indexes 0 to 4 are XORed and index 5
            // receives the checksum, so the array needs buffer[0] + 2 elements.
            byte chk = 0x6E;

            for (byte i = 0; i <= buffer[0]; i++)
                chk ^= buffer[i];

            buffer[buffer[0] + 1] = chk;
        }

        static private string ScalerInit(ScalerID scaler = ScalerID.E_NOVATEK)
        {
            string ver = string.Empty;

            if (scaler == ScalerID.E_NOVATEK)
            {
                byte[] temp = new byte[10];

                // Reads 4 bytes into the 10-byte buffer and rejects a frame whose checksum fails.
                // ver is the hex of the payload bytes; for example, temp[0] = 2 followed by 0x03,
                // 0x00 gives "0300".
                if (!I2C.Read(0x6E, ref temp, 4) || (false == IsDdcciData(temp)))
                    return null;

                for (int i = 1; i <= temp[0]; i++)
                    ver += temp[i].ToString("X2");

                Delay(); // Necessary Delay

                // 0x0004 78 F0 E0 AA A8
                byte[] tempData = new byte[] { 0x04, 0x78, 0xF0, 0xE0, 0xAA, 0xA8 };
                Misc.ASSERT(I2C.Write(0x6E, tempData, tempData.Length), "", "Disable WDT");

                // A version string containing "300" or "500" gets one extra write; "0300" from the
                // example above matches.
                if (ver.Contains("300") || ver.Contains("500"))
                {
                    //NOTE:304M01, 306M01 and 701M11, 703M21 has only one EDID
                    Delay();
                    // 0x0004 78 F0 E2 AA AA
                    tempData = new byte[] { 0x04, 0x78, 0xF0, 0xE2, 0xAA, 0xAA };
                    Misc.ASSERT(I2C.Write(0x6E, tempData, tempData.Length), "", "Disable WDT3");
                }

                Delay();
                // 0x0003 87 F0 49 53
                tempData = new byte[] { 0x03, 0x87, 0xF0, 0x49, 0x53 };
                Misc.ASSERT(I2C.Write(0x6E, tempData, tempData.Length), "", "");

                Delay();
                // 0x0003 F0 XX CS
                Misc.ASSERT(I2C.Read(0x6E, ref temp, 3), "", "Read DDC Channel");

                // The third byte of the reply is masked with 7 to give a channel from 0 to 7. It
                // is sent back with a freshly computed checksum and also appears in the returned
                // text, such as "0300 CH=2".
                byte ch = (byte)(temp[2] & 7);

                tempData = new byte[] { 0x04, 0x78, 0xF0, 0x55, ch, 0 };
                CalcDdcciChk(ref tempData);

                Delay();
                // 0x0004 78 F0 55 CH CS
                Misc.ASSERT(I2C.Write(0x6E, tempData, tempData.Length), "", "Set DDC Channel");

                return $"{ver} CH={ch}";
            }

            return null;
        }

        static private bool IspOn(ScalerID scaler = ScalerID.E_NOVATEK)
        {
            // Each of three rounds sends the four bytes as separate Start-plus-byte steps and ends
            // with one Stop. A failed Start or Stop ends the attempt with false, while byte write
            // results are ignored. Any scaler value other than E_NOVATEK sends nothing and returns
            // true.
            for (byte cnt = 0; cnt < 3; cnt++) // 下位机需要多次连续广播
            {
                if (scaler == ScalerID.E_NOVATEK)
                {
                    foreach (var data in new byte[] { 0x04, 0x34, 0x06, 0x36 /*Broadcast*/ })
                    {
                        if (!I2C.Start())
                            return false;
                        I2C.Write(data, true);
                    }

                    if (!I2C.Stop())
                        return false;
                }
            }
            return true;
        }

        static private bool IspOff(ScalerID scaler = ScalerID.E_NOVATEK)
        {
            // Sends the same pattern once, with 0x3C as the last byte instead of 0x36. Returns
            // true only if the closing Stop succeeds; other scaler values return false.
            if (scaler == ScalerID.E_NOVATEK)
            {
                foreach (var data in new byte[] { 0x04, 0x34, 0x06, 0x3C })
                {
                    if (!I2C.Start())
                        return false;
                    I2C.Write(data, true);
                }

                if (I2C.Stop())
                    return true;
            }

            return false;
        }

        static public string ScalerIspOn()
        {
            // Saves the current speed and drops the bus to 10000 for the whole sequence. The loop
            // tries only ID 0. On a match, the state is reset and ScalerInit's text is returned at
            // once, leaving the lowered speed in place; a null from ScalerInit still leaves
            // scalerID set. When nothing matches or an exception is caught, the saved speed is
            // restored and null returned.
            I2C.GetSpeed(out uint speed);
            I2C.SetSpeed(10000);

            try
            {
                for (int i = 0; i < 1; i++) // 只支持 NT006
                {
                    if (IspOn((ScalerID)i))
                    {
                        scalerID = (ScalerID)i;
                        Delay();
                        Page = 0xFF;
                        return ScalerInit((ScalerID)i);
                    }
                }
            }
            catch (Exception ex)
            { 
                // On an exception, tries to leave ISP again before printing the message.
                ScalerIspOff();
                Print.WriteLine(ex.Message);
            }

            I2C.SetSpeed(speed);

            return null;
        }

        static public bool ScalerIspOff()
        {
            // Clears scalerID only when IspOff succeeds. As in ScalerIspOn, the saved speed is
            // restored only on the failure path.
            I2C.GetSpeed(out uint speed);
            I2C.SetSpeed(10000);

            try
            {
                if (IspOff(scalerID))
                {
                    scalerID = ScalerID.E_NONE;
                    return true;
                }
            }
            catch (Exception msg)
            {
                Print.WriteLine(msg.Message);
            }

            I2C.SetSpeed(speed);

            return false;
        }

        static public bool WriteReg(uint Reg, in int value)
        {
            try
            {
                if (scalerID == ScalerID.E_NOVATEK)
                {
                    // Bits 8 to 15 of Reg select the page and bits 0 to 7 the register, so 0x1234
                    // gives page 0x12 and register 0x34. Writes go to 0x58 << 1 = 0xB0, which
                    // I2C.Write shifts back to 7-bit 0x58. value is truncated to its low byte.
                    // Returns false when scalerID is not E_NOVATEK.
                    byte PageNew = (byte)((0xFF) & (Reg >> 8));
                    byte Addr = (byte)(0xFF & Reg);
                    byte[] tempData;

                    if (Page != PageNew)
                    {
                        tempData = new byte[] { 0xFF, PageNew };
                        Misc.ASSERT(I2C.Write(0x58 << 1, tempData, tempData.Length), "", "Switch Page");
                        Page = PageNew;
                    }

                    tempData = new byte[] { Addr, (byte)value };
                    Misc.ASSERT(I2C.Write(0x58 << 1, tempData, tempData.Length), "", "Write Value");

                    return true;
                }
            }
            catch (Exception ex)
            {
                Print.WriteLine(ex.Message);
            }
            return false;
        }

        static public bool ReadReg(uint Reg, out int value)
        {
            value = 0;

            try
            {
                if (scalerID == ScalerID.E_NOVATEK)
                {
                    byte PageNew = (byte)((0xFF) & (Reg >> 8));
                    byte Addr = (byte)(0xFF & Reg);

                    if (Page != PageNew)
                    {
                        var tempData = new byte[] { 0xFF, PageNew };
                        Misc.ASSERT(I2C.Write(0x58 << 1, tempData, tempData.Length), "", "Switch Page");
                        Page = PageNew;
                    }

                    // Sends the register number as a one-byte write, then reads one byte from the
                    // same address as the value.
                    Misc.ASSERT(I2C.Write(0x58 << 1, new byte[] { Addr }), "", "Set Addr");

                    var temp = new byte[1];
                    Misc.ASSERT(I2C.Read(0x58 << 1, ref temp, temp.Length), "", "Read Value");

                    value = temp[0];
                    return true;
                }
            }
            catch (Exception ex)
            {
                Print.WriteLine(ex.Message);
            }
            return false;
        }

        static public string Help()
        {
            return "----------------------------------------------" + "\r\n" +
                "ISP: A Class to control Scaler ISP" + "\r\n" +
                "    ScalerIspOn   - Turn on Scaler ISP" + "\r\n" +
                "    ScalerIspOff  - Turn off Scaler ISP" + "\r\n" +
                "    WriteReg      - Write a register" + "\r\n" +
                "    ReadReg       - Read a register" + "\r\n";
        }

    }
}
