namespace NorreBex.Edid
{
    /// <summary>
    /// How bytes 0x15 and 0x16 describe the screen: a size in cm, an aspect ratio, or neither.
    /// </summary>
    public enum HVAspectRatio
    {
        Projector,
        HVScreenSize,
        Landscape_16_9,
        Landscape_16_10,
        Landscape_4_3,
        Landscape_5_4,
        Portrait_9_16,
        Portrait_10_16,
        Portrait_3_4,
        Portrait_4_5,
        UserDefined
    }
}
