/*
 * Exercises the static I2C and ISP wrappers end to end: scanning for one adapter, connecting, bus
 * speed, EDID reads, register reads and writes, and the scaler's ISP mode. The constructor writes
 * a sample EDID to a temp file and sets the I2C_STUB_* environment variables that Connect picks
 * up. Dispose disconnects and deletes the file, so each test starts from a fresh connection.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NorreBex.Tests
{
    /// <summary>
    /// I2C and ISP keep one process-wide handle, so these tests share one collection. They run
    /// against the adapter stand-in (stubs/I2c_dev_ng.c), whose settings are read on Connect.
    /// </summary>
    [Collection("I2C")]
    public class I2CTests : IDisposable
    {
        /// <summary>
        /// One temp file per test, since xUnit builds a new class instance for each test.
        /// </summary>
        readonly string _edidFile = Path.GetTempFileName();

        public I2CTests()
        {
            File.WriteAllBytes(_edidFile, EdidSample.Bytes());
            Environment.SetEnvironmentVariable("I2C_STUB_EDID", _edidFile);
            // Clearing the variable re-enables the full EDID read that another test may have
            // switched off.
            Environment.SetEnvironmentVariable("I2C_STUB_NO_FULL_EDID", null);
            Environment.SetEnvironmentVariable("I2C_STUB_SCALER_VERSION", "0501");
        }

        public void Dispose()
        {
            I2C.DisConnect();
            File.Delete(_edidFile);
        }

        /// <summary>
        /// Requires the scan to find exactly one adapter, then connects without naming one.
        /// </summary>
        static void ScanAndConnect()
        {
            Assert.Single(I2C.ScanDevices(true));
            Assert.True(I2C.Connect());
        }

        [Fact]
        public void ScansConnectsAndKeepsTheSpeed()
        {
            // An unknown adapter name must be refused.
            Assert.False(I2C.Connect("no such adapter"));
            ScanAndConnect();

            Assert.True(I2C.IsConnected());
            Assert.True(I2C.SetSpeed(400_000));
            Assert.True(I2C.GetSpeed(out var speed));
            Assert.Equal(400_000u, speed);
            Assert.True(I2C.DisConnect());
            Assert.False(I2C.IsConnected());
        }

        [Fact]
        public void ReadsTheEdidByFullReadAndByFallback()
        {
            ScanAndConnect();
            Assert.Equal(EdidSample.Bytes(), I2C.ReadEdid());

            // Reconnecting applies the new variable; with full reads turned off, ReadEdid must
            // still return the same bytes through its fallback path.
            Environment.SetEnvironmentVariable("I2C_STUB_NO_FULL_EDID", "1");
            Assert.True(I2C.Connect());
            Assert.Equal(EdidSample.Bytes(), I2C.ReadEdid());

            var corrupt = EdidSample.Bytes();
            // Inverting all bits of one byte makes the file differ from the sample, and ReadEdid
            // is then expected to return null rather than the altered bytes.
            corrupt[0x40] ^= 0xFF;
            File.WriteAllBytes(_edidFile, corrupt);
            Assert.True(I2C.Connect());
            Assert.Null(I2C.ReadEdid());
        }

        [Fact]
        public void WritesAndReadsRegistersAndReportsANack()
        {
            ScanAndConnect();
            // Three bytes written at register 0x10 of device 0xA0 must read back unchanged, with
            // both reported counts equal to 3.
            Assert.True(I2C.WriteReg(0xA0, 0x10, new byte[] { 0x11, 0x22, 0x33 }, out var written));
            var read = new byte[3];

            Assert.True(I2C.ReadReg(0xA0, 0x10, ref read, out var len));
            Assert.Equal((3, 3), (written, len));
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, read);
            // Device 0x84 is expected not to acknowledge, so the read returns false.
            Assert.False(I2C.ReadReg(0x84, 0x00, ref read, out _));
        }

        [Fact]
        public void DrivesTheScalerInIspMode()
        {
            ScanAndConnect();
            // Register access is refused until ISP mode is switched on.
            Assert.False(ISP.WriteReg(0x1234, 0x5A));

            // The reply begins with the version set in I2C_STUB_SCALER_VERSION by the constructor.
            Assert.Equal("0501 CH=1", ISP.ScalerIspOn());
            Assert.True(ISP.WriteReg(0x1234, 0x5A));
            Assert.True(ISP.WriteReg(0x0034, 0x11));
            // Reading back both addresses checks that registers differing only in their high byte
            // keep separate values.
            Assert.True(ISP.ReadReg(0x1234, out var high));
            Assert.True(ISP.ReadReg(0x0034, out var low));
            Assert.Equal((0x5A, 0x11), (high, low));

            // Once ISP mode is off, writes are refused again.
            Assert.True(ISP.ScalerIspOff());
            Assert.False(ISP.WriteReg(0x1234, 0x5A));
        }
    }
}
