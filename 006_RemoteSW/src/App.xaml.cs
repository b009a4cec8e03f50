/*
 * Starts the program: puts a default Settings.xml under ProgramData\Remote when there is none,
 * then hands the translator to the help system, sets the units from the language (US English
 * uses imperial units) and opens the main window with the locator's services.
 */
using System;
using System.IO;
using System.Windows;
using RemoteSW.HelpSystem;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW
{
    public partial class App : Application
    {
        public App()
        {
            // Before the resources are built: the translator reads its language from the file.
            XmlParser.CreateConfigFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml"));
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ITranslator translator = (ITranslator)FindResource("Translator");
            HelpSystemManager.Translator = translator;
            UnitsConverter.IsImperialUnits = XmlParser.GetData("Language", "").ToLower() == "en-us";

            ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
            MainWindow = new RemoteSW.MainWindow(locator, locator.Core, locator.Repository, locator.ComManager, translator);
            MainWindow.Show();
        }
    }
}
