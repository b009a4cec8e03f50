/*
 * Tests for DeviceRepository, which finds devices by address, and for DispatcherTimer, whose Tick
 * handlers run through the SynchronizationContext that was current when Start was called. The
 * timer test installs a context that only queues posts, then runs those posts on the test thread
 * itself. It can then check which thread ran each tick and that the ticks stop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using RemoteModel.Business;
using RemoteModel.Core;
using Xunit;
using ZensaVel;

namespace RemoteModel.Tests
{
    public class RepositoryAndTimerTests
    {
        [Fact]
        public void RepositoryFindsByAddressReplacesAndClears()
        {
            DeviceRepository repository = new DeviceRepository();
            TelrovexDetector detector = new TelrovexDetector(33);
            MultisenseDisplay display = new MultisenseDisplay(2);
            repository.AddDevice(detector);
            repository.AddDevice(display);
            Assert.Same(display, repository.GetDevice(2));
            // An address with no device gives null, not an exception.
            Assert.Null(repository.GetDevice(5));

            Hssd2Detector rescanned = new Hssd2Detector(33);
            // Adding a device whose address is already present replaces the old entry in place.
            // The new Hssd2Detector stays first, ahead of the display, and the old detector is
            // gone.
            repository.AddDevice(rescanned);
            Assert.Equal(new Device[] { rescanned, display }, repository.DeviceCollection);

            repository.ClearCollection();
            Assert.Empty(repository.DeviceCollection);
            // After clearing, lookups return null again.
            Assert.Null(repository.GetDevice(2));
        }

        /// <summary>
        /// Records each post without running it, so a callback runs only when the test takes it off
        /// the queue.
        /// </summary>
        private class QueueContext : SynchronizationContext
        {
            public readonly BlockingCollection<Tuple<SendOrPostCallback, object>> Posted = new BlockingCollection<Tuple<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                Posted.Add(Tuple.Create(callback, state));
            }
        }

        [Fact]
        public void TimerTicksOnTheContextThatStartedItUntilStopped()
        {
            QueueContext context = new QueueContext();
            DispatcherTimer timer = new DispatcherTimer(10);
            int ticks = 0;
            int tickThread = -1;
            timer.Tick += (sender, e) =>
            {
                tickThread = Environment.CurrentManagedThreadId;
                // The timer is stopped from inside the second tick; the last assert then checks
                // that no third post arrives.
                if (++ticks == 2)
                    timer.Stop();
            };
            SynchronizationContext previous = SynchronizationContext.Current;
            // The context must be current while Start runs and is restored straight afterwards.
            // The timer therefore has to capture it at Start, not when it ticks.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                timer.Start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Tuple<SendOrPostCallback, object> posted;
            // Runs the posted callbacks on this thread until two ticks have happened, waiting up
            // to 2 s for each. A timeout leaves ticks below 2, and the next assert fails.
            while (ticks < 2 && context.Posted.TryTake(out posted, 2000))
                posted.Item1(posted.Item2);
            Assert.Equal(2, ticks);
            // The tick ran on the test thread, which shows the timer posted through the captured
            // context rather than calling its handlers on a thread of its own.
            Assert.Equal(Environment.CurrentManagedThreadId, tickThread);
            // Nothing is posted within 100 ms after the second tick, which shows that Stop took
            // effect.
            Assert.False(context.Posted.TryTake(out posted, 100));
        }
    }
}
