namespace NorreBex.Edid
{
    /// <summary>
    /// Bits 4-3 of byte 0x18 for a digital display.
    /// </summary>
    public enum EnumColorEncodingFormats
    {
        RGB444 = 0,
        RGB444_YCrCb444 = 1,
        RGB444_YCrCb422 = 2,
        RGB444_YCrCb444_YCrCb422 = 3
    }
}
