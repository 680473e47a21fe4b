namespace BrareLin.Utils.CAB
{
    /// <summary>
    /// Error codes returned by callback functions
    /// </summary>
    public enum FciError
    {
        /// <summary>
        /// None is 0. The later codes count up from 1 in declared order.
        /// </summary>
        None = 0,
        OpenSrc,
        ReadSrc,
        AllocFail,
        TempFile,
        BadCompressionType,
        CabFile,
        UserAbort,
        MciFail
    }
}
