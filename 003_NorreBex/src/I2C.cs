/*
 * Wraps a native I2C adapter library behind one shared static handle, and gives callers boolean or
 * null results instead of exceptions: most public methods catch their own exceptions, print them
 * through Print.WriteLine and report failure. DllInit creates the handle lazily when ScanDevices,
 * Connect, InstallDriver or GetSupportedDevices finds it zero, and every later call reuses it. A
 * caller scans for adapters, which caches the first name as the default, then connects to one and
 * runs transfers. Each transfer first asks IsConnected, which queries the native open status on
 * every call. Methods that take a device address take it in 8-bit form and shift it right by one
 * for the native layer, so 0xA0 is sent as 0x50.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

/// <summary>
/// 返回值解释
/// TRUE   :  成功， 如果带有参数，参数是返回值
/// FALSE  :  失败
/// </summary>

namespace NorreBex
{
    static public class I2C
    {
        /// <summary>
        /// Native adapter handle shared by all methods. IntPtr.Zero means none exists, either
        /// because it was never created or because ScanDevices released it just before creating a
        /// new one.
        /// </summary>
        static IntPtr handle = IntPtr.Zero;
        /// <summary>
        /// Device name that Connect uses when given null. ScanDevices fills it with the first name
        /// found, or SetDefaultDevices sets it; until then it is empty.
        /// </summary>
        static string DefaultDev = string.Empty;

        /// <summary>
        /// 分配 I2C 句柄， 失败返回 FALSE
        /// </summary>
        static private bool DllInit()
        {
            // Creates the native handle and stores it in the shared field. A zero handle is turned
            // into an exception, so the single catch prints it and returns false. The field stays
            // zero, so the next caller tries again.
            try
            {
                handle = I2CDevApi.i2c_driver_init(I2CDevApi.MAGIC);
                if (handle == IntPtr.Zero)
                    throw new Exception($"i2c_driver_init failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.DllInit: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 扫描设备
        /// 返回空表示扫描失败
        /// </summary>
        /// <param name="bForceReInit">是否强制重新分配句柄后再扫描</param>
        /// <returns>返回扫描到的设备</returns>
        static public List<string> ScanDevices(bool bForceReInit = false)
        {
            List<string> buf = new List<string>();

            // Every failure returns null, not an empty list: no handle, no names found, or a
            // native call throwing. On success the list holds at least one name, and the first
            // becomes DefaultDev.
            try
            {
                // 带参数 释放句柄再执行
                if (bForceReInit && handle != IntPtr.Zero)
                {
                    // Releases the old handle and zeroes the field, so the check below builds a
                    // fresh one through DllInit.
                    I2CDevApi.i2c_driver_deinit(handle);
                    handle = IntPtr.Zero;
                }

                // 检查句柄
                if (handle == IntPtr.Zero && !DllInit())
                    return null;

                // 扫描
                I2CDevApi.i2c_driver_scan(handle, out IntPtr count);

                // 获取详情
                for (int i = 0; i < count.ToInt32(); i++)
                {
                    // The scan's boolean result is not checked; count alone decides how many
                    // entries are fetched. Each name is read into its own 256-byte buffer, decoded
                    // as UTF-8 and trimmed of NUL padding at both ends. An index whose fetch fails
                    // is skipped rather than ending the loop.
                    byte[] tmp = new byte[256];

                    if (I2CDevApi.i2c_driver_get_scan_result(handle, i, tmp, tmp.Length))
                        buf.Add(Encoding.UTF8.GetString(tmp).Trim('\0'));
                }

                // 空表示设备都没有
                if (buf.Count() == 0)
                    throw new Exception("no support driver");

                // 缓存第一个设备
                DefaultDev = buf[0];
            }
            catch (Exception msg)
            {
                Print.WriteLine($"I2CDev.Scan: {msg.Message}");
                return null;
            }

            return buf;
        }

        /// <summary>
        /// 检测是否已经连接到设备
        /// </summary>
        static public bool IsConnected()
        {
            // Prints and returns false when no handle exists yet. Otherwise it returns the native
            // status, or false if the status query itself fails. Every transfer method below calls
            // this first, so each transfer costs one extra native status query.
            try
            {
                if (handle == IntPtr.Zero)
                    throw new Exception("handle is null");

                if (!I2CDevApi.i2c_driver_get_status(handle, out bool status))
                    return false;

                return status;
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.IsOpen: {msg.Message}"); return false; }
        }

        /// <summary>
        /// Only replaces the cached name used by Connect(null); it does not open or check the
        /// device.
        /// </summary>
        static public void SetDefaultDevices(string dev)
        {
            DefaultDev = dev;
        }

        /// <summary>
        /// 请先扫描，并且使用默认设备（第一个设备）
        /// </summary>
        /// <returns></returns>
        static public bool Connect(string device = null, int speed = 100)
        {
            // With no device argument, the name cached by ScanDevices or SetDefaultDevices is
            // used. If neither has run, that name is the empty string.
            try
            {
                if (device == null)
                    device = DefaultDev;

                // 检测句柄
                if (handle == IntPtr.Zero && !DllInit())
                    throw new Exception($"DllInit failed");

                // 连接设备
                if (!I2CDevApi.i2c_driver_open(handle, device))
                    throw new Exception($"i2c_driver_open failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Open: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns>关闭成功返回 TRUE，失败返回 FALSE</returns>
        static public bool DisConnect()
        {
            // Closes the device but keeps the handle, so a later Connect reuses it without calling
            // DllInit.
            try
            {
                if (handle == IntPtr.Zero)
                    throw new Exception("handle is null");

                if (!I2CDevApi.i2c_driver_close(handle))
                    throw new Exception($"i2c_driver_close failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Close: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 扫描总线
        /// </summary>
        /// <returns>有 ACK 返回 TRUE，失败返回 FALSE</returns>
        static public bool ScanBus(byte devAddr)
        {
            // Probes one address by reading a single byte from it. For example, devAddr 0xA0
            // becomes 7-bit 0x50. True means the native read succeeded, which the summary treats
            // as an ACK; the byte read is discarded.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                byte[] buf = new byte[1];
                IntPtr len = new IntPtr(buf.Length);
                if (!I2CDevApi.i2c_driver_read(handle, (byte)(devAddr >> 1), buf, ref len))
                    throw new Exception($"i2c_driver_scan_bus failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.ScanBus: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <returns>设置成功返回 TRUE，失败返回 FALSE</returns>
        static public bool SetSpeed(uint speed)
        {
            // The value goes to the native layer unchanged. ISP passes 10000 here and later
            // restores the value that GetSpeed returned.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                if (!I2CDevApi.i2c_driver_set_speed(handle, speed))
                    throw new Exception($"i2c_driver_scan_bus failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.SetSpeeed: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 获取频率
        /// </summary>
        /// <returns>获取成功返回 TRUE，失败返回 FALSE</returns>
        static public bool GetSpeed(out uint speed)
        {
            // On any failure, including not being connected, speed is set to 100_000 and false is
            // returned. Callers that ignore the result, as ISP does, still get a value to restore.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                if (!I2CDevApi.i2c_driver_get_speed(handle, out speed))
                    throw new Exception($"i2c_driver_scan_bus failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.GetSpeeed: {msg.Message}"); speed = 100_000; return false; }

            return true;
        }

        /// <summary>
        /// NACK时候返回成功
        /// </summary>
        /// <returns>成功返回 TRUE，失败返回 FALSE</returns>
        static public bool WriteReg(byte devAddr, uint reg, in byte[] buf, out int len, byte regWidth = 1)
        {
            // len is zeroed first so it has a value on every failure path.
            len = 0;

            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                // iLen goes in as the number of bytes to send, and the native call can change it;
                // len reports the returned count. regWidth is passed to the native call as the
                // register address width, and defaults to 1.
                IntPtr iLen = new IntPtr(buf.Length);
                if (!I2CDevApi.i2c_driver_write_reg(handle, (byte)(devAddr >> 1), reg, regWidth, buf, ref iLen))
                    throw new Exception($"i2c_driver_write_reg failed");

                len = iLen.ToInt32();
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.WriteReg: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// 读寄存器
        /// </summary>
        /// <returns>成功返回 TRUE，失败返回 FALSE</returns>
        static public bool ReadReg(byte devAddr, uint reg, ref byte[] buf, out int len, byte regWidth = 1)
        {
            len = 0;

            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                // The request length is the whole buffer. Buffers over 128 bytes are refused
                // before the native call, and len reports the count the native call returns.
                IntPtr iLen = new IntPtr(buf.Length);
                if (buf.Count() > 128)
                    throw new Exception($"buf.Length > 128");

                if (!I2CDevApi.i2c_driver_read_reg(handle, (byte)(devAddr >> 1), reg, regWidth, buf, ref iLen))
                    throw new Exception($"i2c_driver_read_reg failed");

                len = iLen.ToInt32();
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.ReadReg: {msg.Message}"); return false; }

            return true;
        }

        /// <summary>
        /// Returns EDID bytes, or null on failure. It first asks the native layer for the whole
        /// EDID in a 1024-byte buffer; rxLen goes in as the capacity and comes back as the count
        /// kept. If that fails, it reads block 0 and then the following bytes register by register
        /// from 8-bit address 0xA0.
        /// </summary>
        static public List<byte> ReadEdid()
        {
            List<byte> buf = new List<byte>();

            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                byte[] rx = new byte[1024];
                IntPtr rxLen = new IntPtr(1024);

                // ok
                if (I2CDevApi.i2c_driver_read_full_edid(handle, 0, rx, ref rxLen))
                {
                    buf.AddRange(rx.Take(rxLen.ToInt32()));
                    return buf;
                }

                // 备用
                byte[] ba = new byte[16];
                // len holds the count returned by each ReadReg and is also the loop step. A zero
                // count throws, so the loop cannot stall on one offset.
                int len = 0;

                // 首先扫描 block 0
                for (byte addr = 0x00; addr < 0x80; addr += (byte)len)
                {
                    // With the 16-byte buffer, this loop normally reads offsets 0x00, 0x10 and so
                    // on up to 0x70. That is eight reads, giving the 128-byte block 0.
                    if (!ReadReg(0xA0, addr, ref ba, out len) || len == 0)
                        throw new Exception($"ReadReg 0xA0 ({addr}) failed");

                    buf.AddRange(ba.Take(len));
                }

                // Block 0 must pass Misc.IsEdidBlock0 before its byte 126 is used below.
                if (!Misc.IsEdidBlock0(buf))
                    throw new Exception("Block0 invalid!");

                // Byte 126 of block 0 is the EDID extension count. Each block is 128 bytes, and
                // the total is capped at 1024. Example: a count of 1 gives (1 + 1) * 128 = 256, so
                // the loop reads offsets 0x80 to 0xFF.
                int desiredLen = Math.Min(((buf[126] + 1) * 128), 1024);
                for (int addr = 0x80; addr < desiredLen; addr += len)
                {
                    // Register offsets here are a single byte, so reading stops at 0x100 whatever
                    // desiredLen is. At most 256 bytes come back from this path.
                    if (addr >= 0x100)
                        break;

                    Array.Clear(ba, 0, ba.Length);

                    // 扫描 EDID
                    if (!ReadReg(0xA0, (byte)(addr % 256), ref ba, out len) || len == 0)
                        throw new Exception($"ReadReg 0xA0 ({(byte)(addr % 256)}) failed");

                    buf.AddRange(ba.Take(len));
                }
            }
            catch (Exception msg)
            {
                Print.WriteLine($"I2CDev.ReadEdid: {msg.Message}");
                return null;
            }

            return buf;
        }
        //==========================================================================================
        /// <summary>
        /// NACK时候返回成功
        /// </summary>
        /// <returns>成功返回 TRUE，失败返回 FALSE</returns>
        static public bool Write(byte addr, in byte[] buf, in int bufLen)
        {
            // The native write's result is not checked. True means only that a device was
            // connected and no exception occurred, so a NACK still returns true. bufLen, not
            // buf.Length, sets how many bytes are sent.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                IntPtr len = new IntPtr(bufLen);
                I2CDevApi.i2c_driver_write(handle, (byte)(addr >> 1), buf, ref len);
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Write: {msg.Message}"); return false; }

            return true;
        }

        static public bool Write(byte addr, in byte[] buf)
        {
            return Write(addr, buf, buf.Length);
        }

        /// <summary>
        /// Copies the list to an array and sends all of it; the list itself is not changed.
        /// </summary>
        static public bool Write(byte addr, in List<byte> buf)
        {
            return Write(addr, buf.ToArray(), buf.Count);
        }

        /// <summary>
        /// Treats the first list element as the 8-bit device address and sends the rest. RemoveAt
        /// changes the caller's list, so after the call it no longer holds the address byte. An
        /// empty list throws from buf[0], outside any try.
        /// </summary>
        static public bool Write(in List<byte> buf)
        {
            byte addr = buf[0];
            buf.RemoveAt(0);

            return Write(addr, buf.ToArray(), buf.Count);
        }

        /// <summary>
        /// Reads len bytes from an 8-bit address into buf. Buffers over 128 bytes are refused, and
        /// callers here pass a len no larger than the buffer, such as 4 into a 10-byte array. On a
        /// native failure, the library's last error text is added to the printed message.
        /// </summary>
        static public bool Read(byte addr, ref byte[] buf, in int len)
        {
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                IntPtr tlen = new IntPtr(len);
                if (buf.Count() > 128)
                    throw new Exception($"buf.Length > 128");

                if (!I2CDevApi.i2c_driver_read(handle, (byte)(addr >> 1), buf, ref tlen))
                {
                    string msg = Marshal.PtrToStringAnsi(I2CDevApi.i2c_driver_get_last_error());
                    throw new Exception($"i2c_driver_read failed: {msg}");
                }
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Read: {msg.Message}"); return false; }

            return true;
        }

        //==========================================================================================
        /// <summary>
        /// NACK时候返回成功
        /// </summary>
        /// <returns>成功返回 TRUE，失败返回 FALSE</returns>
        static public bool Write(byte b, bool bNoAck = false)
        {
            // Sends one raw byte with no address. ISP sends each command byte this way, after
            // Start and before Stop. The native result is ignored, so true only means connected
            // and no exception.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                if (!I2CDevApi.i2c_driver_write_byte(handle, b))
                {
                }
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Write: {msg.Message}"); return false; }

            return true;
        }
        //==========================================================================================
        static public bool Start()
        {
            // Fails when not connected. IspOn and IspOff end their sequence at the first failed
            // Start or Stop.
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                if (!I2CDevApi.i2c_driver_start(handle))
                    throw new Exception($"i2c_driver_start failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Start: {msg.Message}"); return false; }

            return true;
        }

        //==========================================================================================
        static public bool Stop()
        {
            try
            {
                if (!IsConnected())
                    throw new Exception("Is Not Connected Device!");

                if (!I2CDevApi.i2c_driver_stop(handle))
                    throw new Exception($"i2c_driver_stop failed");
            }
            catch (Exception msg) { Print.WriteLine($"I2CDev.Stop: {msg.Message}"); return false; }

            return true;
        }

        //==========================================================================================
        /// <summary>
        /// 安装驱动
        /// </summary>
        static public bool InstallDriver(string device)
        {
            // Needs only a handle, not an open device, so it can run before Connect. device is
            // passed through as the name to install for.
            try
            {
                // 检测句柄
                if (handle == IntPtr.Zero && !DllInit())
                    throw new Exception($"DllInit failed");

                if (!I2CDevApi.i2c_driver_try_install_driver(handle, device))
                    throw new Exception($"i2c_driver_try_install_driver failed");
            }
            catch (Exception msg)
            {
                Print.WriteLine($"I2CDev.InstallDriver: {msg.Message}");
                return false;
            }

            return true;
        }

        static public List<string> GetSupportedDevices()
        {
            List<string> buf = new List<string>();

            // Returns null if no handle can be made or no name comes back. Indexes 0 to 9 are each
            // queried into a 16-byte buffer, so at most ten names are listed; failed indexes are
            // skipped.
            try
            {
                // 检测句柄
                if (handle == IntPtr.Zero && !DllInit())
                    return null;

                // 扫描一遍，检查设备数量
                I2CDevApi.i2c_driver_get_supported_device(handle, 0, null, 0);
                for (int i = 0; i < 10; i++)
                {
                    byte[] tmp = new byte[16];

                    if (I2CDevApi.i2c_driver_get_supported_device(handle, i, tmp, tmp.Length))
                        buf.Add(Encoding.UTF8.GetString(tmp).Trim('\0'));
                }

                if (buf.Count() == 0)
                    throw new Exception("no support driver");
            }
            catch (Exception msg)
            {
                Print.WriteLine($"I2CDev.GetSupportedDevices: {msg.Message}");
                return null;
            }

            return buf;
        }

    }
}
