/*
 * Tests of the program's helpers: the translator and language view model, the recent-files list,
 * the version check and the bus viewer. The language and the units switch are static and are
 * stored in the Settings.xml that ProgramLink points XmlParser at, so the language test switches
 * imperial units off again at its end. The recent-files test works on the program's shared
 * settings file under the common application data folder and puts that file back as it found it.
 */
using System;
using System.IO;
using System.Linq;
using RemoteModel.Core;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using RemoteSW.Models;
using RemoteSW.ViewModels;
using Xunit;

namespace RemoteSW.Tests
{
    public class HelperTests : ProgramLink
    {
        [Fact]
        public void LanguageChangeIsStoredAndRefreshesTheTexts()
        {
            LanguageViewModel language = new LanguageViewModel(Translator);
            bool refreshed = false;
            // Set by any PropertyChanged of the translator; the language change must raise one.
            Translator.PropertyChanged += (sender, e) => refreshed = true;
            language.Initialize();
            Assert.Contains(language.Languages, pair => pair.Key == "en-US");
            // Before the change, the flow unit reads in litres per minute.
            Assert.Equal("l/min", Translator["COMMON_FLOW_UNIT_LPM"]);

            language.SelectedLanguage = "en-US";
            language.DoOK();
            Assert.True(refreshed);
            // The US language file gives the same key a different text.
            Assert.Equal("cfm", Translator["COMMON_FLOW_UNIT_LPM"]);
            // Keys the US file lacks come from English.
            Assert.Equal("OK", Translator["COMMON_OK"]);
            // The choice is saved in the settings file, and choosing this language also switches
            // on imperial units.
            Assert.Equal("en-US", XmlParser.GetData("Language"));
            Assert.True(UnitsConverter.IsImperialUnits);
            // A new Translator picks up the stored language.
            Assert.Equal("en-US", new Translator().CurrentLanguage);
            // The units switch is static, so it is set back to metric for later tests.
            UnitsConverter.IsImperialUnits = false;
        }

        [Fact]
        public void UnknownKeyThrowsLanguageException()
        {
            // The exception carries the missing key as its LanguageId.
            Assert.Equal("NO_SUCH_KEY", Assert.Throws<LanguageException>(() => Translator["NO_SUCH_KEY"]).LanguageId);
        }

        [Fact]
        public void RecentFilesKeepTheNewestFiveWithoutRepeats()
        {
            string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Remote", "Settings.xml");
            // Keeps the file's text, or null if the file is absent, so that finally can restore
            // exactly what was there.
            string saved = File.Exists(settings) ? File.ReadAllText(settings) : null;
            try
            {
                // RecentFilesManager always uses the program's own settings file.
                if (saved == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(settings));
                    // If the file is absent, it is seeded from the copy next to the tests.
                    File.Copy(Path.Combine(AppContext.BaseDirectory, "Settings.xml"), settings);
                }
                // Seven adds with "c" twice. The list keeps five names, newest first, and the
                // re-added "c" moves to the front instead of appearing twice: f, c, e, d, b, with
                // "a" dropped.
                foreach (string name in new[] { "a", "b", "c", "d", "e", "c", "f" })
                {
                    RecentFilesManager.AddFileToRecentFiles(name);
                }
                Assert.Equal(new[] { "f", "c", "e", "d", "b" }, RecentFilesManager.GetRecentFiles());
                // Removing one name closes the gap and does not bring a dropped name back.
                RecentFilesManager.ClearFileToRecentFiles("e");
                Assert.Equal(new[] { "f", "c", "d", "b" }, RecentFilesManager.GetRecentFiles());
            }
            finally
            {
                if (saved == null)
                    File.Delete(settings);
                else
                    File.WriteAllText(settings, saved);
            }
        }

        [Fact]
        public void VersionsAreCheckedAgainstTheSupportedLists()
        {
            // A version in the supported list passes; 03.05.00 is not in the list and fails.
            Assert.True(SupportedVersions.IsCurrentVersionSupported(SupportedVersions.SupportedSNVersions, new RemoteSW.Models.Version("03.04.01")));
            Assert.False(SupportedVersions.IsCurrentVersionSupported(SupportedVersions.SupportedSNVersions, new RemoteSW.Models.Version("03.05.00")));
            // An empty list throws IndexOutOfRangeException instead of returning false.
            Assert.Throws<IndexOutOfRangeException>(() => SupportedVersions.IsCurrentVersionSupported(new System.Collections.Generic.List<RemoteSW.Models.Version>(), new RemoteSW.Models.Version(4)));
        }

        [Fact]
        public void BusViewerDecodesTheFramesOfTheLink()
        {
            BusViewerViewModel busViewer = new BusViewerViewModel(Core, Translator, ComManager);
            // Initialized before connecting, so it sees the frames of both the connect and the
            // scan.
            busViewer.Initialize();
            ConnectAndScan();
            // The stand-in's legacy detector answers from address 3 with a decodable frame.
            Assert.Contains(busViewer.BusMessages, message => !message.IsMultiSenseMessage && message.FromAddress == "003"
                && ZensaVel.ZensaVelProtocol.IsValidMsg(message.ZensaVelMessageBytes));
            busViewer.Dispose();
        }
    }
}
