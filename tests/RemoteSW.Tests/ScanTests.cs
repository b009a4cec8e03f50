using RemoteModel.Core;
using RemoteSW.ViewModels;
using Xunit;

namespace RemoteSW.Tests
{
    public class ScanTests : ProgramLink
    {
        [Fact]
        public void RunningScanIsPausedAndResumed()
        {
            Connect();
            ScanViewModel scan = new ScanViewModel(Core, Repository, Translator);
            scan.Initialize();
            scan.SelectedType = 1;
            scan.From = 3;
            scan.To = 5;
            scan.Scan(true);
            Assert.True(scan.PauseResumeScanCommand.CanExecute());
            scan.PauseResumeScanCommand.Execute();
            Assert.Equal(AsyncUserRequest.Paused, Core.UserRequest);
            Assert.True(scan.PauseResumeScanCommand.CanExecute());
            scan.PauseResumeScanCommand.Execute();
            Assert.Equal(AsyncUserRequest.None, Core.UserRequest);
            Finished(MainState.BusScanning, 20000);
            scan.OnDispose();
        }
    }
}
