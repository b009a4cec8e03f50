/*
 * Opens the application's help in the Windows help viewer, either as a whole or at the page for
 * one screen. Both entry points build a path from the application's base directory and a file name
 * looked up through Translator, so the help follows the current language. When that file is
 * missing, they fall back to a help file under HelpSystemResources. Translator must be set before
 * either method runs. Any exception while opening help is caught and shown as a modal error box.
 */
using System;
using System.IO;
using RemoteSW.Languages;
using RemoteSW.Views;

namespace RemoteSW.HelpSystem
{
    /// <summary>
    /// This class is an entry point for the help system
    /// It will decide if there is a distributed file
    /// or it searches on the resources
    /// </summary>
    public static class HelpSystemManager
    {
        /// <summary>
        /// Lists the screens that can ask for context help; ConvertTopicToString turns each into a
        /// page path.
        /// </summary>
        public enum HelpContentTopic
        {
            BusViewer,
            ChartRecording,
            Histogram,
            EventLog,
            SettingsAccessCode,
            SettingsDetails,
            SettingsActions,
            SettingsLevels,
            SettingsBMS,
            SettingsDayNight,
            SettingsDisplayOptions,
            SettingsEmail,
            SettingsFlow,
            SettingsIO,
            SettingsMatrix,
            SettingsMisc,
            SettingsNetwork,
            SettingsPower,
            SettingsReferencing,
            SettingsTCPIP,
            SettingsTime,
            SettingsFrontPanel
        }

        /// <summary>
        /// Sets the language for all help text to be used
        /// </summary>
        public static ITranslator Translator
        {
            get;
            set;
        }

        public static void ShowHelp()
        {
            try
            {
                // The translated key yields the help file name for the current language, which is
                // appended to the base directory with a forward slash.
                var str = AppDomain.CurrentDomain.BaseDirectory + "/" + Translator["AAB_HELPFILE"];
                if (File.Exists(str))
                {
                    // An existing file is opened as a file URL, with no parent control.
                    System.Windows.Forms.Help.ShowHelp(null, ("file://" + str));
                }
                else
                {
                    // The fallback is a relative path, used whenever the language-specific file is
                    // absent.
                    System.Windows.Forms.Help.ShowHelp(null, "HelpSystemResources/Remote_Help.chm");
                }
            }
            catch (Exception)
            {
                // Failures are reported through the application's own message box instead of being
                // thrown to the caller.
                var messageBoxWindow = new MessageBoxWindow(Translator,
                                                                     Translator["ERR_SAVE_OPENFILE"],
                                                                     MessageBoxWindow.ButtonType.Ok,
                                                                     MessageBoxWindow.MessageBoxType.Error);
                messageBoxWindow.ShowModal();
            }
        }

        public static void ShowHelpContent(HelpContentTopic topic)
        {
            try
            {
                var str = AppDomain.CurrentDomain.BaseDirectory + "/" + Translator["AAC_HELPCSHFILE"];
                if (File.Exists(str))
                {
                    // The page path is passed as the keyword, so the viewer opens at that topic;
                    // for example, SettingsTCPIP opens Topics_CSH/Device_Settings_TCP-IP.htm.
                    System.Windows.Forms.Help.ShowHelp(null, ("file://" + str), ConvertTopicToString(topic));
                }
                else
                {
                    // The fallback file opens without a topic, so the requested page is not
                    // selected.
                    System.Windows.Forms.Help.ShowHelp(null, "HelpSystemResources/Remote_CSH_Help.chm");
                }
            }
            catch (Exception)
            {
                var messageBoxWindow = new MessageBoxWindow(Translator,
                                                                     Translator["ERR_SAVE_OPENFILE"],
                                                                     MessageBoxWindow.ButtonType.Ok,
                                                                     MessageBoxWindow.MessageBoxType.Error);
                messageBoxWindow.ShowModal();
            }
        }

        /// <summary>
        /// Each returned path starts with a slash and names a page inside the context help file.
        /// </summary>
        private static string ConvertTopicToString(HelpContentTopic topic)
        {
            switch (topic)
            {
                case HelpContentTopic.BusViewer:
                    return "/Topics_CSH/Bus_Viewer.htm";
                case HelpContentTopic.ChartRecording:
                    return "/Topics_CSH/Chart_Recording.htm";
                case HelpContentTopic.Histogram:
                    return "/Topics_CSH/Histogram_Viewer.htm";
                case HelpContentTopic.EventLog:
                    return "/Topics_CSH/Events_Log.htm";
                case HelpContentTopic.SettingsAccessCode:
                    return "/Topics_CSH/Device_Settings_Access_Codes.htm";
                case HelpContentTopic.SettingsDetails:
                    return "/Topics_CSH/Device_Settings_Device_Details.htm";
                case HelpContentTopic.SettingsActions:
                    return "/Topics_CSH/Device_Settings_Alarm_Actions.htm";
                case HelpContentTopic.SettingsLevels:
                    return "/Topics_CSH/Device_Settings_Alarm_Levels_and_Delays.htm";
                case HelpContentTopic.SettingsBMS:
                    return "/Topics_CSH/Device_Settings_BMS.htm";
                case HelpContentTopic.SettingsDayNight:
                    return "/Topics_CSH/Device_Settings_Day_Night_Settings.htm";
                case HelpContentTopic.SettingsDisplayOptions:
                    return "/Topics_CSH/Device_Settings_Display_Options.htm";
                case HelpContentTopic.SettingsEmail:
                    return "/Topics_CSH/Device_Settings_Email_Notifications.htm";
                case HelpContentTopic.SettingsFlow:
                    return "/Topics_CSH/Device_Settings_Flow_Setup.htm";
                case HelpContentTopic.SettingsIO:
                    return "/Topics_CSH/Device_Settings_Inputs_and_Outputs.htm";
                case HelpContentTopic.SettingsMatrix:
                    return "/Topics_CSH/Device_Settings_MatrixScan.htm";
                case HelpContentTopic.SettingsNetwork:
                    return "/Topics_CSH/Device_Settings_Network_Setup.htm";
                case HelpContentTopic.SettingsMisc:
                    return "/Topics_CSH/Device_Settings_Miscellaneous.htm";
                case HelpContentTopic.SettingsPower:
                    return "/Topics_CSH/Device_Settings_Power_Monitoring.htm";
                case HelpContentTopic.SettingsReferencing:
                    return "/Topics_CSH/Device_Settings_Referencing.htm";
                case HelpContentTopic.SettingsTCPIP:
                    return "/Topics_CSH/Device_Settings_TCP-IP.htm";
                case HelpContentTopic.SettingsTime:
                    return "/Topics_CSH/Device_Settings_Time_and_Date.htm";
                default:
                    // Reached by any topic without a case, such as SettingsFrontPanel, which
                    // therefore opens the welcome page.
                    return "/Topics_General/Welcome.htm";
            }
        }
    }
}
