namespace NorreBex.Edid
{
    /// <summary>
    /// 週期信號編碼型態列舉
    /// </summary>
    public enum EnumSyncType
    {
        /// <summary>
        /// 類比式合成週期信號
        /// </summary>
        AnalogComposite,

        /// <summary>
        /// 雙極類比式方向調整過的週期信號
        /// </summary>
        BipolarAnalogComposite,

        /// <summary>
        /// 數位式合成週期信號
        /// </summary>
        DigitalComposite,

        /// <summary>
        /// 數位式分離週期信號
        /// </summary>
        DigitalSeparate
    }
}
