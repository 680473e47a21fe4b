namespace BrareLin.Utils
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs an async method to completion from synchronous code, on the thread pool so that the
    /// caller's synchronization context cannot deadlock it.
    /// </summary>
    public static class AsyncHelper
    {
        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
