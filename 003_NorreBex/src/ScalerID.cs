namespace NorreBex
{
    /// <summary>
    /// Scalers that ISP can drive. ScalerIspOn tries each from 0 on.
    /// </summary>
    public enum ScalerID
    {
        E_NONE = -1,
        E_NOVATEK = 0
    }
}
