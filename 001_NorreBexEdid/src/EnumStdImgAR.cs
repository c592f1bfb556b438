namespace NorreBex.Edid
{
    /// <summary>
    /// Image aspect ratio in bits 7-6 of a standard timing's second byte.
    /// </summary>
    public enum EnumStdImgAR
    {
        AR_16_10 = 0,
        AR_4_3 = 1,
        AR_5_4 = 2,
        AR_16_9 = 3
    }
}
