/*
 * Checks AsyncFactory and AsyncInvoker with xUnit. Results reach callbacks with and without an
 * argument, and a call still pending under a code is handed back instead of started again. A
 * cancel waits for the running method and stops its callback, and a throwing method ends without a
 * callback. Many quick or parallel calls all finish. Every wait has a timeout so a failing case
 * fails the assert instead of hanging the run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Curtain.Framework.Async;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class AsyncTests
    {
        [Fact]
        public void InvokeHandsTheResultToTheCallbackWithAndWithoutArgument()
        {
            using (var done = new CountdownEvent(2))
            {
                int plain = 0, withArg = 0;
                // Both calls run concurrently; the countdown of 2 reaches zero only after both
                // callbacks have stored 6 * 7 = 42 and 5 * 2 = 10.
                AsyncFactory.Invoke(() => 6 * 7, r => { plain = r; done.Signal(); }, "plain");
                AsyncFactory.Invoke(5, x => x * 2, r => { withArg = r; done.Signal(); }, "arg");
                Assert.True(done.Wait(5000));
                Assert.Equal(42, plain);
                Assert.Equal(10, withArg);
            }
        }

        [Fact]
        public void PendingCallIsReturnedAndQueried()
        {
            using (var release = new ManualResetEventSlim())
            using (var done = new ManualResetEventSlim())
            {
                int calls = 0;
                Func<int> slow = () => { release.Wait(5000); return 1; };
                IAsyncInvoker first = AsyncFactory.Invoke(slow, r => { calls++; done.Set(); }, "pending");
                // While the first call waits on release, a second Invoke with the same method and
                // code returns the first invoker and never runs its own callback, otherwise calls
                // would end at 11 instead of 1.
                Assert.Same(first, AsyncFactory.Invoke(slow, r => calls += 10, "pending"));
                Assert.Same(first, AsyncFactory.GetInvoker(slow, "pending"));
                Assert.True(AsyncFactory.IsDoing(slow, "pending"));
                // The code is the method's namespace-qualified name with the code in brackets at
                // the end; a code never used gives null from IsDoing and false from Cancel.
                string code = AsyncFactory.GetMethodCode(slow, "pending");
                Assert.StartsWith(typeof(AsyncTests).Namespace + ".", code);
                Assert.EndsWith("." + slow.Method.Name + "[pending]", code);
                Assert.Null(AsyncFactory.IsDoing(slow, "other"));
                Assert.False(AsyncFactory.Cancel(slow, "other"));

                release.Set();
                Assert.True(done.Wait(5000));
                // Removal from the factory can lag behind the callback, so the test polls with
                // SpinUntil instead of checking once.
                Assert.True(SpinWait.SpinUntil(() => AsyncFactory.GetInvoker(slow, "pending") == null, 1000));
                Assert.Equal(1, calls);
            }
        }

        [Fact]
        public void CancelWaitsForTheCallAndStopsTheCallback()
        {
            int called = 0;
            // Twenty rounds, each with a fresh code, give the cancels and the running calls many
            // chances to interleave.
            for (int i = 0; i < 20; i++)
            {
                using (var release = new ManualResetEventSlim())
                {
                    string code = "cancel" + i;
                    Func<int> slow = () => { release.Wait(5000); return 1; };
                    Func<int, int> slowArg = x => { release.Wait(5000); return x; };
                    AsyncFactory.Invoke(slow, r => Interlocked.Increment(ref called), code);
                    AsyncFactory.Invoke(i, slowArg, r => Interlocked.Increment(ref called), code);
                    // Each cancel is made to wait in EndInvoke while the call ends.
                    bool cancelled = false, cancelledArg = false;
                    var cancel = new Thread(() => cancelled = AsyncFactory.Cancel(slow, code));
                    var cancelArg = new Thread(() => cancelledArg = AsyncFactory.Cancel(slowArg, code));
                    cancel.Start();
                    cancelArg.Start();
                    // The pause lets both cancel threads start before the methods are released;
                    // both cancels must then report true, and the final check after a 200 ms grace
                    // proves no callback ever ran.
                    Thread.Sleep(50);
                    release.Set();
                    Assert.True(cancel.Join(5000) && cancelArg.Join(5000));
                    Assert.True(cancelled && cancelledArg);
                    Assert.Null(AsyncFactory.IsDoing(slowArg, code));
                }
            }
            Thread.Sleep(200);
            Assert.Equal(0, called);
        }

        [Fact]
        public void MethodThatThrowsEndsItsCallWithoutCallback()
        {
            bool called = false;
            Func<int> broken = () => { throw new InvalidOperationException("broken"); };
            AsyncFactory.Invoke(broken, r => called = true, "throws");
            // IsDoing gives null once the factory no longer holds the invoker; the extra sleep
            // leaves time for a late callback to show up.
            Assert.True(SpinWait.SpinUntil(() => AsyncFactory.IsDoing(broken, "throws") == null, 5000));
            Thread.Sleep(200);
            Assert.False(called);
        }

        [Fact]
        public void QuickCallsAreNotLeftDoing()
        {
            for (int i = 0; i < 200; i++)
            {
                using (var done = new ManualResetEventSlim())
                {
                    // The invoker is built directly without the factory, and in every one of 200
                    // runs IsDoing must turn false soon after the callback.
                    var invoker = new AsyncInvoker<int>(null, () => 1, r => done.Set());
                    invoker.Invoke();
                    Assert.True(done.Wait(5000));
                    Assert.True(SpinWait.SpinUntil(() => !invoker.IsDoing, 1000), "call " + i + " stayed doing");
                }
            }
        }

        [Fact]
        public void ConcurrentCallsAllCallBack()
        {
            const int rounds = 500, width = 8;
            using (var done = new CountdownEvent(rounds * width))
            {
                for (int round = 0; round < rounds; round++)
                {
                    // Each of the 8 parallel calls per round has its own code, so none is handed
                    // back as pending, and all 500 x 8 = 4000 callbacks must arrive within 10
                    // seconds.
                    Parallel.For(0, width, i => AsyncFactory.Invoke(() => 1, r => done.Signal(), "parallel-" + round + "-" + i));
                }
                Assert.True(done.Wait(10000), done.CurrentCount + " callbacks never came");
            }
        }
    }
}
