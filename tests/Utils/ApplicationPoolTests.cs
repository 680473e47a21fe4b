using System;
using System.Reflection;
using System.Threading.Tasks;
using BrareLin.Utils.ApplicationPooling;
using Xunit;

namespace Enterprise.Tests.Utils
{
    public class ApplicationPoolTests
    {
        public class App : IPoolable
        {
            public bool Disposed { get; private set; }

            public void InternalDispose() => Disposed = true;

            public void Dispose() => InternalDispose();
        }

        [Fact]
        public void ClaimLogsOnAndReleaseReturnsTheWrapper()
        {
            var pool = new ApplicationPool<App>("pool", poolSize: 2);
            var first = pool.ClaimConnection();
            var second = pool.ClaimConnection();

            Assert.NotSame(first, second);
            Assert.True(first.IsLoggedOn);
            Assert.NotEqual(DateTime.MaxValue, first.LastClaim);
            Assert.Equal(DateTime.MaxValue, first.LastRelease);

            first.ReleaseConnectionAction(first);
            first.ReleaseConnectionAction(first);
            Assert.NotEqual(DateTime.MaxValue, first.LastRelease);
            Assert.Same(first, pool.ClaimConnection());
        }

        [Fact]
        public void AFullPoolThrowsAfterTheClaimTimeout()
        {
            var pool = new ApplicationPool<App>("pool", poolSize: 1, claimTimeout_MilliSeconds: 200);
            pool.ClaimConnection();

            var ex = Assert.Throws<ApplicationException>(() => pool.ClaimConnection());
            Assert.Contains("within the configured time", ex.Message);
        }

        [Fact]
        public void AWaitingClaimGetsTheReleasedWrapper()
        {
            var pool = new ApplicationPool<App>("pool", poolSize: 1, claimTimeout_MilliSeconds: 10000);
            var claimed = pool.ClaimConnection();

            var waiting = Task.Run(() => pool.ClaimConnection());
            Task.Delay(300).Wait();
            Assert.False(waiting.IsCompleted);
            pool.ReleaseConnection(claimed);

            Assert.Same(claimed, waiting.Result);
        }

        [Fact]
        public void SessionTimeoutLogsOffReleasedWrappersOnly()
        {
            var pool = new ApplicationPool<App>("pool", poolSize: 2);
            var released = pool.ClaimConnection();
            var kept = pool.ClaimConnection();
            released.App = new App();
            kept.App = new App();
            pool.ReleaseConnection(released);
            pool.StopSessionTimeoutThread();
            pool.SessionTimeout_Minutes = 0;

            // The tick of the session timer, run now rather than after the timeout.
            typeof(ApplicationPool<App>).GetMethod("OnSessionThreadTimer", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pool, new object[] { null });

            Assert.False(released.IsLoggedOn);
            Assert.Null(released.App);
            Assert.True(kept.IsLoggedOn);
            Assert.NotNull(kept.App);
            Assert.True(pool.ClaimConnection().IsLoggedOn);
        }

        [Fact]
        public void DisposeDisposesTheApp()
        {
            var app = new App();
            var pooled = new PooledApplication<App>(null) { App = app, IsLoggedOn = true };
            pooled.Dispose();

            Assert.True(app.Disposed);
            Assert.Null(pooled.App);
            Assert.False(pooled.IsLoggedOn);
        }
    }
}
