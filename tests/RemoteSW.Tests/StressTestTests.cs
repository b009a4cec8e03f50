/*
 * Runs the event-log and chart stress-test view models against the link the base class sets up.
 * Each test starts a test on device address 3, waits until at least two reads have passed with
 * none failed, then stops the run and waits for the core to return to Idle before disposing the
 * view model.
 */
using RemoteModel.Core;
using RemoteSW.ViewModels;
using Xunit;

namespace RemoteSW.Tests
{
    public class StressTestTests : ProgramLink
    {
        [Fact]
        public void EventLogStressTestCountsPassedReadsUntilStopped()
        {
            ConnectAndScan();
            StressTestLogViewModel test = new StressTestLogViewModel(Core, Repository, 1, Translator);
            test.Initialize();
            test.CurrentDeviceAddress = 3;
            test.StartTestCommand.Execute();
            WaitFor(() => test.TotalTestsPassed >= 2);
            // TotalTestsFailed is read just after the second pass, so it covers the reads counted
            // up to that point.
            Assert.Equal(0, test.TotalTestsFailed);
            test.StopTestCommand.Execute();
            WaitFor(() => Core.CurrentState == MainState.Idle);
            test.OnDispose();
        }

        [Fact]
        public void ChartStressTestCountsPassedReadsUntilStopped()
        {
            ConnectAndScan();
            StressTestChartViewModel test = new StressTestChartViewModel(Core, Repository, 1, Translator);
            test.Initialize();
            test.CurrentDeviceAddress = 3;
            test.StartTestCommand.Execute();
            WaitFor(() => test.TotalTestsPassed >= 2);
            Assert.Equal(0, test.TotalTestsFailed);
            test.StopTestCommand.Execute();
            WaitFor(() => Core.CurrentState == MainState.Idle);
            test.OnDispose();
        }
    }
}
