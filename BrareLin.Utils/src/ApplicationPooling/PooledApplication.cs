/*
 * Wraps one pooled T_APP instance: Logon creates a new one, while Logoff and Dispose both route
 * through DisposeApp. ApplicationPool sets LastClaim, LastRelease and IsLoggedOn, and stores its
 * ReleaseConnection method in ReleaseConnectionAction.
 */
using System;

namespace BrareLin.Utils.ApplicationPooling
{
    public class PooledApplication<T_APP> : System.IDisposable where T_APP : class, IPoolable, new()
    {
        public T_APP App { get; set; }

        public Action<PooledApplication<T_APP>> ReleaseConnectionAction { get; set; }

        public PooledApplication(Action<PooledApplication<T_APP>> releaseConnectionAction)
        {
            ReleaseConnectionAction = releaseConnectionAction;
        }

        public void Logon()
        {
            this.App = new T_APP();
        }

        public void Logoff()
        {
            this.DisposeApp();
        }
        public DateTime LastClaim { get; set; }
        public DateTime LastRelease { get; set; }

        public bool IsLoggedOn { get; set; }


        public void DisposeApp()
        {
            if (this.App != null)
            {
                try
                {
                    // A failure here is only traced, so App and IsLoggedOn are still reset below.
                    this.App.InternalDispose();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("Connection.DisposeApp() - failed: " + ex);
                }
            }
            this.App = null;
            IsLoggedOn = false;
		}


        public void Dispose()
        {
            this.DisposeApp();
        }

    }
}
