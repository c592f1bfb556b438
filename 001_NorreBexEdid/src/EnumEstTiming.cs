namespace NorreBex.Edid
{
    /// <summary>
    /// Established timings in the bit order of bytes 0x23 to 0x25, from bit 7 of 0x23 on.
    /// </summary>
    public enum EnumEstTiming
    {
        ET_720x400_70Hz,
        ET_720x400_88Hz,
        ET_640x480_60Hz,
        ET_640x480_67Hz,
        ET_640x480_72Hz,
        ET_640x480_75Hz,
        ET_800x600_56Hz,
        ET_800x600_60Hz,
        ET_800x600_72Hz,
        ET_800x600_75Hz,
        ET_832x624_75Hz,
        ET_1024x768_87Hz,
        ET_1024x768_60Hz,
        ET_1024x768_70Hz,
        ET_1024x768_75Hz,
        ET_1280x1024_75Hz,
        ET_1152x870_75Hz
    }
}
