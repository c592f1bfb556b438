namespace NorreBex.Edid
{
    /// <summary>
    /// Bits 6, 5 and 0 of a detailed timing's flag byte, packed as bits 2, 1 and 0.
    /// </summary>
    public enum EnumStereoMode
    {
        Normal = 0,
        NormalAlt = 1,
        FieldSequentialRight = 2,
        InterleavedRightEven = 3,
        FieldSequentialLeft = 4,
        InterleavedLeftEven = 5,
        FourWayInterleaved = 6,
        SideBySideInterleaved = 7
    }
}
