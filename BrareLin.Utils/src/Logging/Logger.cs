namespace BrareLin.Utils.Logging
{
    /// <summary>
    /// The NLog logger the library's log events are named after.
    /// </summary>
    public static class Logger
    {
        public static NLog.Logger NLogger { get; } = NLog.LogManager.GetLogger("BrareLin");
    }
}
