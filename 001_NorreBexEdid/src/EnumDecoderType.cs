namespace NorreBex.Edid
{
    /// <summary>
    /// What DecodeString keeps of the decoder's report: all of it, only the conformity check, or
    /// no check, each with or without the hex dump.
    /// </summary>
    public enum EnumDecoderType
    {
        All,
        AllWithHex,
        OnlyCheck,
        OnlyCheckWithHex,
        NoCheck,
        NoCheckWithHex
    }
}
