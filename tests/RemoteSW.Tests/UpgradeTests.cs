/*
 * Drives FirmwareUpgradeViewModel through a display-only firmware upgrade over an Ethernet link to
 * the StandIn device, using a release description and binaries written into the test folder. One
 * test confirms every user prompt and checks that the StandIn display received and upgraded only
 * the display binary. The other asks to cancel mid-run, declines the confirmation, and expects the
 * upgrade still to finish and the core to disconnect.
 */
using System.IO;
using System.Linq;
using System.Net;
using DetectorStandIn;
using RemoteModel.Core;
using RemoteSW.ViewModels;
using Xunit;
using ZensaVel;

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
            // The display takes its own binary; the detectors' one is left out of a display-only upgrade.
            string release = "<Release><Description>Test</Description><Steps>"
                + "<Step><Binary>DcuApp</Binary><Action>Copy</Action><FileName>dcu.bin</FileName><Cancellable>true</Cancellable></Step>"
                + "<Step><Binary>DcuApp</Binary><Action>Upgrade</Action><FileName>dcu.bin</FileName><Cancellable>false</Cancellable></Step>"
                + "<Step><Binary>McuFire</Binary><Action>Copy</Action><FileName>mcu.bin</FileName><Cancellable>true</Cancellable></Step></Steps></Release>";
            // The view model appends "\Release.xml" to the folder, as on Windows.
            File.WriteAllText(Folder + "\\Release.xml", release);
            // On Windows both writes name the same file; elsewhere the backslash form is a
            // separate name, and this copy is the one that sits inside the folder beside dcu.bin
            // and mcu.bin.
            File.WriteAllText(Path.Combine(Folder, "Release.xml"), release);
            // Casting 1 to 300 to byte wraps, so the data runs 1 to 255, then 0, then 1 to 44,
            // which shows up any byte lost or shifted in transfer.
            byte[] binary = Enumerable.Range(1, 300).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(Folder, "dcu.bin"), binary);
            File.WriteAllBytes(Path.Combine(Folder, "mcu.bin"), binary);

            FirmwareUpgradeViewModel upgrade = new FirmwareUpgradeViewModel(Core, Repository, Translator);
            upgrade.UpgradeFolderPath = Folder;
            upgrade.Initialize();
            Assert.Equal("Test", upgrade.UpgradeTitle);
            // Each file is listed once in step order, although dcu.bin appears in two steps.
            Assert.Equal(new[] { "dcu.bin", "mcu.bin" }, upgrade.UpgradeInformation);
            Assert.Equal("ModuLaserCMD 001", upgrade.UpgradeDevices[0]);
            // Every prompt, including the confirmation that starts the upgrade, is answered yes.
            upgrade.UserRequest += (sender, e) => upgrade.UserRequestResponse(true, e.UserRequest);
            upgrade.UpgradeDisplay = true;
            upgrade.UpgradeDetectors = false;
            Assert.True(upgrade.UpgradeCommand.CanExecute());
            upgrade.UpgradeCommand.Execute();

            Finished(MainState.UpgradingFirmware, 30000);
            Finished(MainState.Disconnecting);
            StandInBus.DeviceFiles display = StandIn.Bus.Files(StandIn.Bus.DisplayAddress);
            // Only the display binary reached the StandIn display's store, with its bytes
            // unchanged, and it was also the one file upgraded, so the McuFire copy step was left
            // out.
            Assert.Equal(new[] { FileID.DCUApplicationBinary }, display.Store.Keys);
            Assert.Equal(binary, display.Store[FileID.DCUApplicationBinary]);
            Assert.Equal(new[] { FileID.DCUApplicationBinary }, display.Upgraded);
            File.Delete(Folder + "\\Release.xml");
        }

        [Fact]
        public void DeclinedCancelLeavesTheUpgradeToFinishAndDisconnect()
        {
            Core.ConnectEthernet(IPAddress.Loopback, StandIn.Port, Pin);
            Finished(MainState.Connecting);
            string release = "<Release><Description>Test</Description><Steps>"
                + "<Step><Binary>DcuApp</Binary><Action>Copy</Action><FileName>dcu.bin</FileName><Cancellable>true</Cancellable></Step></Steps></Release>";
            File.WriteAllText(Folder + "\\Release.xml", release);
            File.WriteAllBytes(Path.Combine(Folder, "dcu.bin"), Enumerable.Range(1, 300).Select(i => (byte)i).ToArray());

            FirmwareUpgradeViewModel upgrade = new FirmwareUpgradeViewModel(Core, Repository, Translator);
            upgrade.UpgradeFolderPath = Folder;
            upgrade.Initialize();
            upgrade.UpgradeDetectors = false;
            upgrade.UserRequest += (sender, e) =>
            {
                // Yes to the upgrade; once it runs the user asks to cancel and answers no.
                bool upgrading = e.UserRequest == SettingsUserRequest.UpgradeFirmware;
                // Any prompt other than the upgrade confirmation, such as the one raised by the
                // cancel request, is answered no.
                upgrade.UserRequestResponse(upgrading, e.UserRequest);
                if (upgrading)
                    upgrade.CancelUpgradeCommand.Execute();
            };
            upgrade.UpgradeCommand.Execute();

            Finished(MainState.UpgradingFirmware, 30000);
            Finished(MainState.Disconnecting);
            File.Delete(Folder + "\\Release.xml");
        }
    }
}
