namespace NorreBex.Edid
{
    /// <summary>
    /// Bits 4-3 of byte 0x18 for an analog display.
    /// </summary>
    public enum EnumDisplayColorType
    {
        Monochrome = 0,
        RGB = 1,
        NonRGB = 2,
        Undefined = 3
    }
}
