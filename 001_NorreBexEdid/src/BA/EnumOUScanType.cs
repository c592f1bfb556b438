namespace NorreBex.Edid.BA
{
    /// <summary>
    /// Two-bit overscan/underscan behaviour of the Video Capability Data Block (PT, IT and CE).
    /// </summary>
    public enum EnumOUScanType
    {
        /// <summary>
        /// No data on the scan behaviour
        /// </summary>
        NoData = 0,

        /// <summary>
        /// Scans as the DTD describes
        /// </summary>
        AsDTD = 1,

        /// <summary>
        /// Always overscans
        /// </summary>
        Overscan = 2,

        /// <summary>
        /// Always underscans
        /// </summary>
        Underscan = 3
    }
}
