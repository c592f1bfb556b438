using System;
using System.Runtime.InteropServices;


namespace NorreBex
{
    /// <summary>
    /// P/Invoke surface of the native I2C driver; every entry point uses Cdecl. Default marshalling
    /// applies: string arguments go as ANSI, and a bool return or out bool is a 4-byte Win32 BOOL.
    /// Addresses reaching these calls are 7-bit, because the I2C class shifts its 8-bit arguments
    /// right by one first. A ref IntPtr len carries the buffer capacity in and the byte count the
    /// driver reports back out; ReadEdid and WriteReg read the returned value.
    /// </summary>
    static internal class I2CDevApi
    {
        /// <summary>
        /// Every DllImport below is bound to this file name, and the loader resolves it on the
        /// first call, not at startup. A missing file or entry point therefore surfaces as
        /// DllNotFoundException or EntryPointNotFoundException inside whichever wrapper calls
        /// first, where the catch blocks turn it into a false or null result.
        /// </summary>
        const string DLL_NAME = "I2c_dev_ng.dll";

        /// <summary>
        /// 分配 I2C 设备
        /// </summary>
        /// <returns>设备句柄，分配失败返回空</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr i2c_driver_init(byte[] magic);

        /// <summary>
        /// 释放 I2C 设备
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void i2c_driver_deinit(IntPtr handle);

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_scan(IntPtr handle, out IntPtr count);

        /// <summary>
        /// 获取扫描结果
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_get_scan_result(IntPtr handle, int index, byte[] buf, int size);

        /// <summary>
        /// 获取支持设备
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_get_supported_device(IntPtr handle, int index, byte[] buf, int size);

        /// <summary>
        /// 安装驱动
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_try_install_driver(IntPtr handle, string device);

        /// <summary>
        /// 获取最近一次错误
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr i2c_driver_get_last_error();

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns>打开成功返回 TRUE，失败返回 FALSE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_open(IntPtr handle, string device);

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_close(IntPtr handle);

        /// <summary>
        /// 获取设备状态
        /// </summary>
        /// <returns>true 为打开</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_get_status(IntPtr handle, out bool status);

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <returns>true 设置成功</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_set_speed(IntPtr handle, UInt32 speed);

        /// <summary>
        /// 获取频率
        /// </summary>
        /// <returns>true 获取成功</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_get_speed(IntPtr handle, out UInt32 speed);

        /// <summary>
        /// 是否支持最基础的能力
        /// </summary>
        /// <returns> true 获取成功</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_get_basic_level_support(IntPtr handle, out bool support);

        /// <summary>
        /// 发送 START 状态
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_start(IntPtr handle);

        /// <summary>
        /// 发送 STOP 状态
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_stop(IntPtr handle);

        /// <summary>
        /// 发送 RESTART 状态
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_restart(IntPtr handle);

        /// <summary>
        /// 发送 1 字节
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_write_byte(IntPtr handle, byte b);

        /// <summary>
        /// 发送 1 字节地址，带读写标志
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_write_addr(IntPtr handle, byte addr, bool isRead);

        /// <summary>
        /// 读取 1 字节
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_read_byte(IntPtr handle, bool ack, out byte b);

        /// <summary>
        /// 从 7 位地址读取 buf
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_read(IntPtr handle, byte addr, byte[] buf, ref IntPtr len);

        /// <summary>
        /// 向寄存器发送读，读取寄存器
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_read_reg(IntPtr handle, byte addr, UInt32 reg, byte regWidth, byte[] buf, ref IntPtr len);

        /// <summary>
        /// 向 7 位地址发送写
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_write(IntPtr handle, byte addr, byte[] buf, ref IntPtr len);

        /// <summary>
        /// 向寄存器发送写
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_write_reg(IntPtr handle, byte addr, UInt32 reg, byte regWidth, byte[] buf, ref IntPtr len);

        /// <summary>
        /// 读取 DDCCI 数据，同时验证 Checksum
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_read_ddcci_auto(IntPtr handle, byte addr, byte[] buf, out byte desiredLen);

        /// <summary>
        /// 扫描总线可用设备
        /// </summary>
        /// <returns>操作成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_scan_bus(IntPtr handle, byte[] buf, ref IntPtr len);

        /// <summary>
        /// 直接计算缓冲区的 DDCCI 数据校验
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_gen_ddcci_checksum(byte[] buf, IntPtr len);

        /// <summary>
        /// 读取完整 EDID
        /// </summary>
        /// <returns>成功返回 TRUE</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool i2c_driver_read_full_edid(IntPtr handle, UInt32 offset, byte[] buf, ref IntPtr len);

        /// <summary>
        /// Passed unchanged to i2c_driver_init by I2C.DllInit, and only there. A zero handle from
        /// that call is the only failure signal checked. The array is public, static and mutable,
        /// so any write to it changes what every later handle allocation sends.
        /// </summary>
        public static byte[] MAGIC = new byte[]{
0x00 /* DRIVER_MAGIC_PLACEHOLDER */ };     }
}
