namespace NorreBex.Edid
{
    /// <summary>
    /// Kind of an 18-byte descriptor. A display descriptor's kind is its tag (byte 3), so any other
    /// tag is kept as its own number; a detailed timing has no tag and lies outside the byte range.
    /// </summary>
    public enum EnumDescType
    {
        DetailedTimingDescriptors = 0x100,
        DetailedTiming = DetailedTimingDescriptors,
        Dummy = 0x10,
        CustomTiming = 0xFA,
        AdditionalWhitePoint = 0xFB,
        DisplayProductName = 0xFC,
        DisplayRangeLimits = 0xFD,
        DisplayDataString = 0xFE,
        DisplaySerialNumber = 0xFF
    }
}
