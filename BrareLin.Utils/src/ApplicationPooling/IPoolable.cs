/*
 * Contract for pooled apps; PooledApplication.DisposeApp calls InternalDispose on each logoff.
 */
using System;

namespace BrareLin.Utils.ApplicationPooling
{
    public interface IPoolable : IDisposable
    {
        void InternalDispose();
    }
}
