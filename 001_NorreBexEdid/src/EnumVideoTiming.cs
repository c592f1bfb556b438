namespace NorreBex.Edid
{
    /// <summary>
    /// Byte 10 of the display range limits descriptor.
    /// </summary>
    public enum EnumVideoTiming
    {
        DefaultGTF = 0x00,
        RangeLimitsOnly = 0x01,
        SecondaryGTF = 0x02,
        Reserved = 0x03,
        CVTSupported = 0x04
    }
}
