/*
 * Drives ApplicationPool<App> and PooledApplication<App> through their public calls. It covers
 * claiming and releasing wrappers, the claim timeout on a full pool, handing a released wrapper to
 * a blocked claim, the session timer that logs off released wrappers, restarting that timer, and
 * contention from many threads. Each test builds its own small pool, so no pool state is shared
 * between tests. The tick of the session timer is called by reflection, so a test does not have to
 * wait out the timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BrareLin.Utils.ApplicationPooling;
using Xunit;

namespace Enterprise.Tests.Utils
{
    public class ApplicationPoolTests
    {
        /// <summary>
        /// The smallest IPoolable the pool can hold: its only state is Disposed, which lets a test
        /// see whether the pool disposed the application it owned.
        /// </summary>
        public class App : IPoolable
        {
            public bool Disposed { get; private set; }

            public void InternalDispose() => Disposed = true;

            /// <summary>
            /// Dispose forwards to InternalDispose, so the flag is set whichever of the two the
            /// pool calls.
            /// </summary>
            public void Dispose() => InternalDispose();
        }

        [Fact]
        public void ClaimLogsOnAndReleaseReturnsTheWrapper()
        {
            // Two slots, so the two claims below get different wrappers without either one
            // waiting.
            var pool = new ApplicationPool<App>("pool", poolSize: 2);
            var first = pool.ClaimConnection();
            var second = pool.ClaimConnection();

            Assert.NotSame(first, second);
            Assert.True(first.IsLoggedOn);
            // A claim stamps LastClaim, while LastRelease still holds DateTime.MaxValue, the value
            // of a wrapper that has not been released yet.
            Assert.NotEqual(DateTime.MaxValue, first.LastClaim);
            Assert.Equal(DateTime.MaxValue, first.LastRelease);

            first.ReleaseConnectionAction(first);
            // A second release through the wrapper's own action must not throw; the next claim
            // then gets this same wrapper back.
            first.ReleaseConnectionAction(first);
            Assert.NotEqual(DateTime.MaxValue, first.LastRelease);
            Assert.Same(first, pool.ClaimConnection());
        }

        [Fact]
        public void AFullPoolThrowsAfterTheClaimTimeout()
        {
            // One slot and a 200 ms claim timeout: the second claim blocks for about that long,
            // then throws an ApplicationException whose message names the configured time.
            var pool = new ApplicationPool<App>("pool", poolSize: 1, claimTimeout_MilliSeconds: 200);
            pool.ClaimConnection();

            var ex = Assert.Throws<ApplicationException>(() => pool.ClaimConnection());
            Assert.Contains("within the configured time", ex.Message);
        }

        [Fact]
        public void AWaitingClaimGetsTheReleasedWrapper()
        {
            // The 10 s timeout is far longer than the 300 ms delay below, so a blocked claim
            // cannot time out before the release.
            var pool = new ApplicationPool<App>("pool", poolSize: 1, claimTimeout_MilliSeconds: 10000);
            var claimed = pool.ClaimConnection();

            var waiting = Task.Run(() => pool.ClaimConnection());
            Task.Delay(300).Wait();
            // Still running after 300 ms shows the claim is blocked and waiting, not served with a
            // new wrapper.
            Assert.False(waiting.IsCompleted);
            pool.ReleaseConnection(claimed);

            // With one slot, the blocked claim can only get the wrapper that was just released;
            // Result waits for it.
            Assert.Same(claimed, waiting.Result);
        }

        [Fact]
        public void SessionTimeoutLogsOffReleasedWrappersOnly()
        {
            // With 60 minutes the background timer cannot fire during the test; it is stopped
            // below, so only the reflective calls run the tick.
            var pool = new ApplicationPool<App>("pool", poolSize: 2, sessionTimeout_Minutes: 60);
            var released = pool.ClaimConnection();
            var kept = pool.ClaimConnection();
            var app = released.App;
            pool.ReleaseConnection(released);
            pool.StopSessionTimeoutThread();
            // The tick of the session timer, run now rather than after the timeout.
            var tick = typeof(ApplicationPool<App>).GetMethod("OnSessionThreadTimer", BindingFlags.NonPublic | BindingFlags.Instance);

            // The callback takes one state argument, passed as null. The wrapper was released
            // moments ago, so with 60 minutes it has not expired and stays logged on.
            tick.Invoke(pool, new object[] { null });
            Assert.True(released.IsLoggedOn);

            // A timeout of 0 makes every released wrapper expired at the next tick.
            pool.SessionTimeout_Minutes = 0;
            tick.Invoke(pool, new object[] { null });

            // The expired wrapper is logged off, its App disposed and cleared, while the
            // still-claimed wrapper keeps its App and its logon.
            Assert.False(released.IsLoggedOn);
            Assert.Null(released.App);
            Assert.True(app.Disposed);
            Assert.True(kept.IsLoggedOn);
            Assert.NotNull(kept.App);
            // Even after a logoff, a new claim gets a wrapper that is logged on.
            Assert.True(pool.ClaimConnection().IsLoggedOn);
        }

        [Fact]
        public void StartAfterStopRunsTheSessionTimerAgain()
        {
            var pool = new ApplicationPool<App>("pool", sessionTimeout_Minutes: 60);
            var wrapper = pool.ClaimConnection();
            pool.ReleaseConnection(wrapper);
            // The timer is stopped before the timeout is changed, and the timer started below uses
            // the new value of 0.
            pool.StopSessionTimeoutThread();
            pool.SessionTimeout_Minutes = 0;

            // A timeout of 0 makes the new timer tick at once; its callback waits for a pool
            // thread, which other tests running beside this one can keep busy for seconds.
            pool.StartSessionTimeoutThread();

            var waited = Stopwatch.StartNew();
            // Polls every 20 ms for up to 30 s instead of sleeping a fixed time, so the test ends
            // as soon as the logoff happens.
            while (wrapper.IsLoggedOn && waited.ElapsedMilliseconds < 30000)
                Thread.Sleep(20);
            Assert.False(wrapper.IsLoggedOn);
        }

        [Fact]
        public void ConcurrentClaimsWaitForAWrapperAndNeverShareOne()
        {
            // Sixteen workers share two wrappers, so most claims wait. The 2000 ms timeout is long
            // enough that a claim that times out counts as a failure.
            var pool = new ApplicationPool<App>("pool", poolSize: 2, claimTimeout_MilliSeconds: 2000);
            // Holds the wrappers currently claimed; TryAdd fails only when another worker holds
            // the same wrapper at the same time.
            var inUse = new ConcurrentDictionary<PooledApplication<App>, bool>();
            int failed = 0, shared = 0;

            var threads = Enumerable.Range(0, 16).Select(_ => Task.Factory.StartNew(() =>
            {
                for (int i = 0; i < 200; i++)
                {
                    PooledApplication<App> wrapper;
                    try
                    {
                        wrapper = pool.ClaimConnection();
                    }
                    catch (ApplicationException)
                    {
                        Interlocked.Increment(ref failed);
                        continue;
                    }
                    if (!inUse.TryAdd(wrapper, true))
                        Interlocked.Increment(ref shared);
                    bool removed;
                    // The entry is removed before the release: removing it afterwards would let
                    // another worker claim the wrapper while it is still listed, and that would
                    // count as a false share.
                    inUse.TryRemove(wrapper, out removed);
                    pool.ReleaseConnection(wrapper);
                }
            }, TaskCreationOptions.LongRunning)).ToArray();
            Task.WaitAll(threads);

            // Comparing the two counts as a tuple reports both of them in a single failure
            // message.
            Assert.Equal((0, 0), (failed, shared));
        }

        [Fact]
        public void DisposeDisposesTheApp()
        {
            var app = new App();
            // Built with a null constructor argument and no pool. Dispose must dispose the App,
            // clear the reference and set IsLoggedOn to false.
            var pooled = new PooledApplication<App>(null) { App = app, IsLoggedOn = true };
            pooled.Dispose();

            Assert.True(app.Disposed);
            Assert.Null(pooled.App);
            Assert.False(pooled.IsLoggedOn);
        }
    }
}
