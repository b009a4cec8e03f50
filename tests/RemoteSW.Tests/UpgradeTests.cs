using System.IO;
using System.Net;
using RemoteModel.Core;
using RemoteSW.ViewModels;
using Xunit;

namespace RemoteSW.Tests
{
    public class UpgradeTests : ProgramLink
    {
        [Fact]
        public void ConfirmedUpgradeRunsTheReleaseAndDisconnects()
        {
            // The display link with its PIN (the communication window reaches it only through a
            // USB port, so the core is asked directly).
            Core.ConnectEthernet(IPAddress.Loopback, StandIn.Port, Pin);
            Finished(MainState.Connecting);
            string release = "<Release><Description>Test</Description><Steps>"
                + "<Step><Binary>McuFire</Binary><Action>Copy</Action><FileName>mcu.bin</FileName><Cancellable>true</Cancellable></Step>"
                + "<Step><Binary>McuFire</Binary><Action>Upgrade</Action><FileName>mcu.bin</FileName><Cancellable>false</Cancellable></Step></Steps></Release>";
            // The view model appends "\Release.xml" to the folder, as on Windows.
            File.WriteAllText(Folder + "\\Release.xml", release);
            File.WriteAllText(Path.Combine(Folder, "Release.xml"), release);
            File.WriteAllBytes(Path.Combine(Folder, "mcu.bin"), new byte[300]);

            FirmwareUpgradeViewModel upgrade = new FirmwareUpgradeViewModel(Core, Repository, Translator);
            upgrade.UpgradeFolderPath = Folder;
            upgrade.Initialize();
            Assert.Equal("Test", upgrade.UpgradeTitle);
            Assert.Equal(new[] { "mcu.bin" }, upgrade.UpgradeInformation);
            Assert.Equal("ModuLaserCMD 001", upgrade.UpgradeDevices[0]);
            upgrade.UserRequest += (sender, e) => upgrade.UserRequestResponse(true, e.UserRequest);
            upgrade.UpgradeDisplay = true;
            upgrade.UpgradeDetectors = false;
            Assert.True(upgrade.UpgradeCommand.CanExecute());
            upgrade.UpgradeCommand.Execute();

            Finished(MainState.UpgradingFirmware, 30000);
            Finished(MainState.Disconnecting);
            File.Delete(Folder + "\\Release.xml");
        }
    }
}
