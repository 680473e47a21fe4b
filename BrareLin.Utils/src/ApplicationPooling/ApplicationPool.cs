using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace BrareLin.Utils.ApplicationPooling
{

	/// <summary>
	/// Fixed-size pool: a stack of wrappers filled once, popped by ClaimConnection and pushed back
	/// by ReleaseConnection.
	/// </summary>
	public class ApplicationPool<T_APP> where T_APP : class, IPoolable, new()
	{
        /// <summary>
        /// A stack, so the most recently released wrapper is claimed next. It is also the lock
        /// shared by ReleaseConnection and the timer callback.
        /// </summary>
        private Stack<PooledApplication<T_APP>> pooledApplications;
        /// <summary>
        /// Created on the first logon in ClaimConnection, not in the constructor.
        /// </summary>
        private System.Threading.Timer sessionThreadTimer;
        // number of connections were claimed
        private int claimedApplications;

        // Name of the application pool
        public string Name { get; set; }
        // pool size
        public uint PoolSize { get; set; }
        
        // Time in milliseconds to wait until a pooled connection gets released
        public uint ClaimTimeout_MilliSeconds { get; set; }

        // time in minutes after a session will be terminated on background thread
        public uint SessionTimeout_Minutes { get; set; }

        /// <summary>
        /// Guards the count check and its increment in ClaimConnection. It is released before any wait.
        /// </summary>
        private object enterClaimLock = new object();
        /// <summary>
        /// Starts signalled. Each Set in ReleaseConnection lets one waiting claim check the count again.
        /// </summary>
        private EventWaitHandle waitHandle = new AutoResetEvent(true);

        /// <summary>
        /// Creates a pool where you can Claim and Release connection objects from.
        /// </summary>
        /// <param name="name">Human understandable name for the pool.</param>
        /// <param name="poolSize">The number of objects that can be used in parallel.</param>
        /// <param name="claimTimeout_MilliSeconds">The max time a ClaimConnection-call will wait until an connection is available.</param>
        /// <param name="sessionTimeout_Minutes">Time in minutes how long a not used connection will automatically logged off.</param>
        public ApplicationPool(string name, uint poolSize = 1, uint claimTimeout_MilliSeconds = 0, uint sessionTimeout_Minutes = 20)
        {
            //a 20 min default value is used by different systems like ERP.

            Name = name;
            // The stack size is fixed by InitializePool. ClaimConnection reads PoolSize again as
            // the claim limit.
            PoolSize = poolSize;
            ClaimTimeout_MilliSeconds = claimTimeout_MilliSeconds;
            SessionTimeout_Minutes = sessionTimeout_Minutes;
            InitializePool();
        }

        /// <summary>
        /// Initializes the connection pool.
        /// </summary>
        private void InitializePool()
        {
            System.Diagnostics.Trace.WriteLine(string.Format("InitializePool() (Pool name '{0}')", Name));
            pooledApplications = new Stack<PooledApplication<T_APP>>();
            for (int i = 0; i < PoolSize; i++)
            {
               var connection = new PooledApplication<T_APP>(ReleaseConnection);
                // MaxValue marks a wrapper that was never claimed. The timer reads these dates
                // only after the App and IsLoggedOn checks pass.
                connection.LastClaim = DateTime.MaxValue;
                connection.LastRelease = DateTime.MaxValue;
               
                pooledApplications.Push(connection);
            }
        }
        
          /// <summary>
        /// Get the next available of the pooled application.
        /// </summary>
        /// <returns>Returns a pooled application. RETURN it after use via 'ReleaseConnection'!</returns>
        public PooledApplication<T_APP> ClaimConnection()
        {
            var claimTime = System.Diagnostics.Stopwatch.StartNew();
            Monitor.Enter(enterClaimLock);
            while (claimedApplications >= PoolSize)
            {
                Monitor.Exit(enterClaimLock);
                // A signal may be stale or taken by another claim, so the count is checked again
                // after each wait; all waits together last at most the claim timeout.
                // With the default of 0 this returns at once, so a full pool throws immediately.
                // The uint is cast to int: uint.MaxValue becomes -1, which means wait forever.
                int claimTimeout = (int)ClaimTimeout_MilliSeconds;
                if (!waitHandle.WaitOne(claimTimeout < 0 ? claimTimeout : Math.Max(0, claimTimeout - (int)claimTime.ElapsedMilliseconds)))
                {
                    throw new ApplicationException("Unable to get an available pooled application within the configured time");
                }
                Monitor.Enter(enterClaimLock);
            }

            // Counted before the pop. The catch takes the count back so a failed claim does not
            // hold a slot. A slot still free is signalled on, since a Set seen by this claim may
            // have been meant for another waiting one.
            Interlocked.Increment(ref claimedApplications);
            if (claimedApplications < PoolSize)
                waitHandle.Set();
            Monitor.Exit(enterClaimLock);
            try
            {
                PooledApplication<T_APP>  connection;
                // Same lock as ReleaseConnection, so a pop never runs beside a push.
                lock (this.pooledApplications)
                {
                    if (this.pooledApplications.Count > 0)
                    {
                        connection = this.pooledApplications.Pop();
                    }
                    else
                    {
                        throw new ApplicationException(string.Format("The Pooled Application '{0}' does not contain any applications. Pool name: ", Name));
                    }
                }
                connection.LastClaim = DateTime.UtcNow;
                // Stays MaxValue while the wrapper is out of the pool.
                connection.LastRelease = DateTime.MaxValue;
                
                // Wrappers stay logged on across releases. Logon runs only on first use or after
                // the timer logged the wrapper off.
                if (!connection.IsLoggedOn)
                {
                    connection.Logon();
                    connection.IsLoggedOn = true;
                    if (sessionThreadTimer == null)
                    {
                        StartSessionTimeoutThread();
                    }
                }

                return connection;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(string.Format("Error in ConnectionPool.ClaimConnection() (Pool name '{0}'). {1}", Name, ex));
                Interlocked.Decrement(ref claimedApplications);
                throw;
            }
        }

        /// <summary>
        /// Return a Connection-Object, so it can be used from other call in the sequences.
        /// </summary>
        /// <param name="pooledApplication">The connection object, you have claimed before.</param>
        public void ReleaseConnection(PooledApplication<T_APP> pooledApplication)
        {
            // Same lock as the timer, so a push never happens while the timer enumerates the
            // stack.
            Monitor.Enter(this.pooledApplications);
            pooledApplication.LastRelease = DateTime.UtcNow;
            // Releasing the same wrapper twice neither pushes it twice nor lowers the count twice.
            if (this.pooledApplications.Contains(pooledApplication) == false)
            {
                this.pooledApplications.Push(pooledApplication);
                Interlocked.Decrement(ref claimedApplications);
                waitHandle.Set();
            }
            Monitor.Exit(this.pooledApplications);
        }

        public void StartSessionTimeoutThread()
        {
            // Two first claims may log on at once; the lock lets only one of them create the timer.
            lock (enterClaimLock)
            {
                if (sessionThreadTimer == null)
                {
                    // The product is computed as long, then cast to uint. 20 minutes gives 1,200,000
                    // ms as both due time and period. 0 gives a single immediate tick.
                    UInt32 sessionThreadMilliSeconds = (uint)(SessionTimeout_Minutes * 60 * 1000);
                    sessionThreadTimer = new Timer(OnSessionThreadTimer);
                    sessionThreadTimer.Change(sessionThreadMilliSeconds, sessionThreadMilliSeconds);
                }
            }
        }
        public void StopSessionTimeoutThread()
        {
            if (sessionThreadTimer != null)
            {
                // The field is cleared, so Start or the next logon in ClaimConnection starts a
                // new timer.
                sessionThreadTimer.Dispose();
                sessionThreadTimer = null;

            }
        }

        // thread for logoff and dispose possible not used connection after some time
        private void OnSessionThreadTimer(Object state)
        {
            lock (this.pooledApplications)
            {
                if (this.pooledApplications.Count > 0)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("ConnectionPool.OnSessionThreadTimer() - Pool name '{0}' - entered", Name));
                    // Only wrappers sitting in the stack are examined. Claimed ones are not
                    // visited.
                    IEnumerator enumerator = this.pooledApplications.GetEnumerator();
                    System.Diagnostics.Trace.WriteLine(string.Format("Object count (Pool name '{0}'): {1}", Name, this.pooledApplications.Count));

                    int i = 0;
                    
                    // Convert.ToInt32 throws OverflowException above int.MaxValue minutes.
                    TimeSpan pooledConnectionTimeout = new TimeSpan(0, 0, Convert.ToInt32(SessionTimeout_Minutes), 0);
                    System.Diagnostics.Trace.WriteLine(string.Format("Object timeout in minutes (Pool name '{0}'): {1}", Name, pooledConnectionTimeout.TotalMinutes));

                    while (enumerator.MoveNext())
                    {
                        // Keeps one failing wrapper from ending the loop for the rest.
                        try
                        {
                            var pooledApplication = enumerator.Current as PooledApplication<T_APP>;

                            System.Diagnostics.Trace.WriteLine(string.Format("Object[{0}] IsLoggedOn: {1} ({2})", i, pooledApplication.IsLoggedOn, pooledApplication.GetHashCode()));
                            
                            if ((pooledApplication.App != null && pooledApplication.IsLoggedOn) && (
                                // force logoff for connections not used for the defined pool timeout
                                (pooledApplication.LastRelease.AddMinutes(pooledConnectionTimeout.TotalMinutes) <= DateTime.UtcNow ||
                                // abandoned connections will be force logoff to ensure enough free connections. Timeout multiplied by 2
                                pooledApplication.LastClaim.AddMinutes(pooledConnectionTimeout.TotalMinutes * 2) <= DateTime.UtcNow)))
                            {
                                System.Diagnostics.Trace.WriteLine(string.Format("Logging off Object[{0}]", i));
                                try
                                {
                                    // A failed Logoff is only logged. The wrapper is still marked
                                    // logged off, so its next claim logs on again.
                                    pooledApplication.Logoff();
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.TraceError("Unable Logoff. " + ex);
                                }

                                pooledApplication.App = null;
                                pooledApplication.IsLoggedOn = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("Unable to logoff. " + ex);
                        }

                        i++;
                    }
                }
            }
        }

    }
}
