/*
 * Runs the firmware-upgrade screen. On Initialize it reads the release description from
 * Release.xml in UpgradeFolderPath, picks the display to upgrade, lists that display and its child
 * devices, and subscribes to the core's change and completion events. Upgrade and CancelUpgrade
 * never act directly: they store the request in _userRequest and raise UserRequest with a
 * confirmation text, and the host answers through UserRequestResponse, which starts the upgrade or
 * cancels it. While the core works, its property changes refresh the progress, the step label and
 * the command states, and OperationFinished stops the clock and then reports the result or closes
 * the window. UpgradeFolderPath must be set before Initialize, because the release is read only
 * there.
 */
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Model;
using RemoteModel.Core;
using System;
using RemoteModel.Business;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using RemoteModel.Helpers;
using ZensaVel;
using RemoteSW.Views;
using System.Diagnostics;
using System.Timers;

namespace RemoteSW.ViewModels
{
    public class FirmwareUpgradeViewModel : BaseViewModel
    {
        /// <summary>
        /// Empty when no release has been loaded, so the title binding shows nothing instead of
        /// failing on a null release.
        /// </summary>
        public string UpgradeTitle  
        {
            get
            {
                if (_release != null)
                    return _release.Description;
                else
                    return "";
            }
        }
        public List<string> UpgradeInformation {get;set;}
        public List<string> UpgradeDevices {get;set;}                
        public string UpgradeFolderPath { get; set; }
        /// <summary>
        /// Read from the core on every get; the view only sees a new value because
        /// _core_PropertyChanged raises this name when the core reports ReceptionProgress.
        /// </summary>
        public double UpgradeProgress { get { return _core.ReceptionProgress; } }
        /// <summary>
        /// Empty while the core's substate is Idle; otherwise it joins the substate name and a
        /// readable file name, for example "UpgradingFile: MCU application". A file id without a
        /// mapping leaves the text after the colon empty.
        /// </summary>
        public string UpgradeInfoLabel 
        {
            get
            {
                if (_core.CurrentSubstate == MainState.Idle) 
                { return String.Empty; }
                else
                { return _core.CurrentSubstate.ToString() + ": " + ConvertFIDToString(_core.FileProgress.CurrentFileID); }
            }
        }
        /// <summary>
        /// Shows Cancel only while the core is upgrading firmware and Close in every other state,
        /// which matches CancelUpgrade: it asks to cancel during an upgrade and closes the window
        /// otherwise.
        /// </summary>
        public string CancelUpgradeLabel
        {
            get
            {
                if (_core.CurrentState == MainState.UpgradingFirmware)
                { return _translator["COMMON_CANCEL"]; }
                else
                { return _translator["COMMON_CLOSE"]; }                
            }
        }
        /// <summary>
        /// The three options are set to true by Initialize and are read when the confirmed upgrade
        /// starts; RebootDisplay is read again at the end to choose the success message.
        /// </summary>
        public bool RebootDisplay { get; set; }
        public bool UpgradeDisplay { get; set; }
        public bool UpgradeDetectors { get; set; }
        /// <summary>
        /// Formats the stopwatch time as hours, minutes and seconds; the stopwatch is created when
        /// the upgrade is confirmed, and the timer raises this name about once a second.
        /// </summary>
        public String UpgradeTime { get { return _stopWatch.Elapsed.ToString(@"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Start and end times are only used to trace the total duration of a successful upgrade.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        /// <summary>
        /// Appended to the folder path as it is, so a folder given without a trailing separator,
        /// such as C:\Rel, yields C:\Rel\Release.xml.
        /// </summary>
        private const String ReleaseFile = "\\Release.xml";
        private ICore _core;
        private IDeviceRepository _repository;
        /// <summary>
        /// The display that the upgrade is sent to; chosen by GetClusterToBeUpgraded and passed to
        /// StartFirmwareUpgrade.
        /// </summary>
        private MultisenseDisplay _commandModule;
        /// <summary>
        /// Null when Release.xml is missing or cannot be read; Upgrade then reports the error and
        /// closes the window.
        /// </summary>
        private Release _release;        
        private Timer _timer;
        private Stopwatch _stopWatch;
        /// <summary>
        /// Remembers which question was asked last; UserRequestResponse switches on this field, not
        /// on its userRequest argument.
        /// </summary>
        private SettingsUserRequest _userRequest = SettingsUserRequest.None;

        public FirmwareUpgradeViewModel(ICore core, IDeviceRepository repository, RemoteSW.Languages.ITranslator translator)
            :base(translator)
        {
            _core = core;
            _repository = repository;
            // The CanExecute delegates are only evaluated again when UpdateView calls
            // RaiseCanExecuteChanged after a core property change.
            UpgradeCommand = new DelegateCommand(Upgrade, CanUpgrade);
            CancelUpgradeCommand = new DelegateCommand(CancelUpgrade, CanCancelUpgrade);
        }

        /// <summary>
        /// View Model initialization
        /// </summary>
        public override void Initialize()
        {   
            GetReleaseFileContent();            
            GetClusterToBeUpgraded();
            if (_core != null) 
            {
                // Removing the handlers before adding them means a repeated Initialize does not
                // attach them twice, which would duplicate every refresh and completion message.
                _core.PropertyChanged -= _core_PropertyChanged;
                _core.OperationFinished -= _core_OperationFinished;
                _core.PropertyChanged += _core_PropertyChanged;
                _core.OperationFinished += _core_OperationFinished;
            }
            // Every option is enabled again on each Initialize, so the default is a full upgrade
            // that reboots the display.
            RebootDisplay = true;
            UpgradeDisplay = true;
            UpgradeDetectors = true;
        }

        public void OnDispose()
        {
            if (_core != null)
            {
                _core.OperationFinished -= _core_OperationFinished;
                // A cancel is only sent during a firmware upgrade, when the current step is
                // cancellable and no abort is pending. An InvalidOperationException from the
                // cancel is ignored, so the later cleanup still runs.
                if (_core.CurrentState == MainState.UpgradingFirmware) //It cannot cancel other steps (Connect, disconnect...except if the step is cancellable)
                {
                    try
                    {
                        if (_core.CurrentState == MainState.UpgradingFirmware && IsCancellableStep() && _core.UserRequest != AsyncUserRequest.Aborting)                          
                        {
                            _core.CancelFirmwareUpgrade();
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // the cleanup below still runs
                    }
                }                
                _core.PropertyChanged -= _core_PropertyChanged;
            }            
            //
            if (_timer != null)
            {
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Stop();
            }
            if (_stopWatch != null)
                _stopWatch.Stop();
            //
            // Folder Temp is deleted after exiting from FirmwareUpgradeView
            //
            try
            {
                // Deletes the Remote\Temp folder under the common application data folder together
                // with its contents; any failure is only traced, so this step never throws out of
                // OnDispose.
                String tempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Remote\\Temp";

                if (Directory.Exists(tempFolderPath))
                    Directory.Delete(tempFolderPath, true);
            }
            catch(Exception e)
            { DebugTrace.WriteLine(DebugTrace.TraceType.Exception, this.ToString(), "OnDispose", e.Message); }
        }

        //---------------------------------------------------
        #region User Question Request Code

        public event EventHandler<UserRequestEventArgs> UserRequest;
        /// <summary>
        /// With no subscriber nothing happens, and the question is never answered, so
        /// UserRequestResponse is never reached.
        /// </summary>
        protected void OnUserRequest(UserRequestEventArgs args)
        {
            if (UserRequest != null)            
                UserRequest(this, args);
        }

        #endregion
        //---------------------------------------------------

        #region Upgrade Command
        
        /// <summary>
        /// Command to Upgrade firmware
        /// </summary>
        public DelegateCommand UpgradeCommand{get; private set;}

        /// <summary>
        /// Does not start the upgrade. With a release loaded it asks for confirmation, and the
        /// start happens in UserRequestResponse; without a release it shows the release-file error
        /// and closes the window.
        /// </summary>
        public void Upgrade()
        {
            if (_release == null)
            {
                OnError(new ErrorMessageEventArgs(_translator["ERR_RELEASE_FILE"], true));
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.FirmwareUpgrade, true));
            }
            else
            {
                _userRequest = SettingsUserRequest.UpgradeFirmware;
                OnUserRequest(new UserRequestEventArgs(_translator["UPGRADE_CONFIRMATION"], _userRequest));
            }     
        }

        public bool CanUpgrade()
        {
            // Enabled only when the core is idle and the connection endpoint is of type Client;
            // any other state, including a running upgrade, disables it.
            if (_core.CurrentState == MainState.Idle && _core.ConnectionInfo.EndPoint == EndPointType.Client)
                return true;
            else
                return false;
        }
        
        #endregion

        #region Cancel Upgrade Command

        public DelegateCommand CancelUpgradeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// During an upgrade it only asks for confirmation, and UserRequestResponse does the
        /// cancel. In any other state the same button reads Close and closes the window at once.
        /// </summary>
        private void CancelUpgrade()
        {
            if (_core.CurrentState == MainState.UpgradingFirmware)
            {
                _userRequest = SettingsUserRequest.CancelUpgradeFirmware;
                OnUserRequest(new UserRequestEventArgs(_translator["UPGRADE_CANCELLATION"], _userRequest));
            }
            else
                OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.FirmwareUpgrade, true));
        }

        private bool CanCancelUpgrade()
        {
            // When not upgrading the result is true, because the button acts as Close. While
            // upgrading it is true only for a cancellable step with no abort pending, so the
            // button is disabled once an abort is under way.
            if ((_core.CurrentState == MainState.UpgradingFirmware) && IsCancellableStep() && (_core.UserRequest != AsyncUserRequest.Aborting))
                return true;
            else if (_core.CurrentState == MainState.UpgradingFirmware)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Finds the release step that matches the core's current file and substate and returns
        /// that step's Cancellable flag. The first match wins, and no match gives false. Example:
        /// file MCUApplicationBinary in substate UpgradingFile matches a step with Binary McuFire
        /// and Action Upgrade.
        /// </summary>
        private bool IsCancellableStep()
        {
            MainState operation = _core.CurrentSubstate;
            FileID fileid = _core.FileProgress.CurrentFileID;
            //
            foreach (Step step in _release.Steps)
            {
                if ((fileid == ConvertBinaryTypeToZensaVelFileID(step.Binary)) && (operation == ConvertActionToOperation(step.Action)))
                {
                    return step.Cancellable;
                }
            }
            return false;
        }

        #endregion
        //---------------------------------------------------
        #region Release file related methods
        
        private void GetReleaseFileContent()
        {
            // Nothing is loaded when no folder has been set, so the title stays empty and
            // UpgradeInformation keeps its earlier value.
            if (UpgradeFolderPath != null)
            {
                _release = GetUpgradeInformation(UpgradeFolderPath);
                // Raised before the null check so that the title is also cleared when loading
                // fails.
                OnPropertyChanged(() => UpgradeTitle);
                //
                UpgradeInformation = new List<string>();
                if (_release == null)
                {
                    return;
                }
                
                // Only Copy steps are listed, by file name; steps with other actions are not
                // shown.
                foreach (Step step in _release.Steps)
                {
                    if (step.Action == UpgradeAction.Copy)
                        UpgradeInformation.Add(step.FileName);
                }
                OnPropertyChanged(() => UpgradeInformation);
            }
        }

        /// <summary>
        /// Runs on a System.Timers pool thread about once a second and only raises the
        /// notification; UpgradeTime reads the stopwatch when the binding asks for it.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnPropertyChanged(() => UpgradeTime);
        }

        //Get a list of Device in cluster to be determined
        private void GetClusterToBeUpgraded()
        {
            // Prefers a MultisenseDisplay of device type ModuLaserCMD; if several match, the last
            // one in the collection is used. If there is none, it falls back to the last
            // MultisenseDisplay of any type.
            bool display = false;
            
            foreach (Device device in _repository.DeviceCollection)
            {
                if ((device is MultisenseDisplay) && (device.Settings.DevInfo.DeviceType == DeviceType.ModuLaserCMD))
                {
                    display = true;
                    _commandModule = device as MultisenseDisplay;
                }
            }
            if (!display)
            {
                foreach (Device device in _repository.DeviceCollection)
                {
                    if (device is MultisenseDisplay)
                        _commandModule = device as MultisenseDisplay;
                }
            }

            //
            EnumValueToXMLDecriptionConverter binding = new EnumValueToXMLDecriptionConverter();
            // The list holds the display first, then every device whose parent address equals the
            // display's address, each as type text and a three-digit address; address 5 shows as
            // 005.
            UpgradeDevices = new List<string>();
            //
            String deviceTypeStr = (String)binding.Convert(_commandModule.Settings.DevInfo.DeviceType, null, null, null);
            UpgradeDevices.Add(deviceTypeStr + " " + _commandModule.Address.ToString("000"));
            //
            foreach (Device device in _repository.DeviceCollection)
            {
                if (device.Settings.DevInfo.Parent == _commandModule.Address)
                {
                    deviceTypeStr = (String)binding.Convert(device.Settings.DevInfo.DeviceType, null, null, null);
                    UpgradeDevices.Add(deviceTypeStr + " " + device.Address.ToString("000"));
                }
            }
            OnPropertyChanged(() => UpgradeDevices);
        }

        #endregion
        //---------------------------------------------------

        /// <summary>
        /// Convert FileID to FileName
        /// </summary>
        /// <param name="id">FileID</param>
        /// <returns>File name</returns>
        private String ConvertFIDToString(FileID id)
         {
             // Used only for UpgradeInfoLabel; any file id not listed gives an empty string.
             switch (id)
             {
                 case FileID.DanishLanguageFile:
                     return "Danish language";
                 case FileID.DCUApplicationBinary:
                     return "DCU binary";
                 case FileID.DCUBootloaderBinary:
                     return"DCU bootloader";
                 case FileID.DCUManufacturingDataFile:
                     return "DCU manufacturing data";
                 case FileID.DefaultLogoFile:
                     return "Default logo";
                 case FileID.DutchLanguageFile:
                     return "Dutch language";
                 case FileID.English2LanguageFile:
                     return "English2 language";
                 case FileID.EnglishLanguageFile:
                     return "English language";
                 case FileID.FrenchLanguageFile:
                     return "French language";
                 case FileID.GermanLanguageFile:
                     return "German language";
                 case FileID.ItalianLanguageFile:
                     return "Italian language";
                  case FileID.MandarinLanguageFile:
                     return "Mandarin language";
                 case FileID.MCUApplicationBinary:
                     return "MCU application";
                 case FileID.MCUBootloader1Binary:
                     return "MCU bootloader 1";
                 case FileID.MCUBootloader2Binary:
                     return "MCU bootloader 2";
                 case FileID.MCUManufacturingDataFile:
                     return "MCU manufacturing data";
                 case FileID.MCUManufacturingTestBinary:
                     return "MCU manufacturing test";
                 case FileID.MCURecoveryBinary:
                     return "MCU recovery";
                 case FileID.NorwegianLanguageFile:
                     return "Norwegian language";
                 case FileID.PortugueseLanguageFile:
                     return "Portuguese language";
                 case FileID.RussianLanguageFile:
                     return "Russian language";
                 case FileID.SpanishLanguageFile:
                     return "Spanish language";
                 case FileID.SPUApplicationBinary:
                     return "SPU application";
                 case FileID.SwedishLanguageFile:
                     return "Swedish language";
                 case FileID.UserLogoFile:
                     return "User logo";
                 default:
                     return "";
             }
         }

        /// <summary>
        /// Maps release binary types to the core's file ids so that IsCancellableStep can compare
        /// them; any type not listed maps to SPUApplicationBinary.
        /// </summary>
        public FileID ConvertBinaryTypeToZensaVelFileID(BinaryType type)
        {
            switch(type)
            {
                case BinaryType.DcuApp:
                    return FileID.DCUApplicationBinary;
                case BinaryType.LangDanish:
                    return FileID.DanishLanguageFile;
                case BinaryType.LangDutch:
                    return FileID.DutchLanguageFile;
                case BinaryType.LangEnglish:
                    return FileID.EnglishLanguageFile;
                case BinaryType.LangEnglish2:
                    return FileID.English2LanguageFile;
                case BinaryType.LangFrench:
                    return FileID.FrenchLanguageFile;
                case BinaryType.LangGerman:
                    return FileID.GermanLanguageFile;
                case BinaryType.LangItalian:
                    return FileID.ItalianLanguageFile;
                case BinaryType.LangMandarin:
                    return FileID.MandarinLanguageFile;
                case BinaryType.LangNorwegian:
                    return FileID.NorwegianLanguageFile;
                case BinaryType.LangPortuguese:
                    return FileID.PortugueseLanguageFile;
                case BinaryType.LangSpanish:
                    return FileID.SpanishLanguageFile;
                case BinaryType.LangSwedish:
                    return FileID.SwedishLanguageFile;
                case BinaryType.McuFire:
                    return FileID.MCUApplicationBinary;
                case BinaryType.McuRecovery:
                    return FileID.MCURecoveryBinary;
                case BinaryType.McuManufacturing:
                    return FileID.MCUManufacturingTestBinary;
                case BinaryType.McuBoot1:
                    return FileID.MCUBootloader1Binary;
                case BinaryType.McuBoot2:
                    return FileID.MCUBootloader2Binary;
                case BinaryType.DcuBoot:
                    return FileID.DCUBootloaderBinary;
                default:
                    return FileID.SPUApplicationBinary;
            }
        }

        /// <summary>
        /// Copy pairs with the WritingFile substate and Upgrade with UpgradingFile; any other
        /// action maps to Idle.
        /// </summary>
        private MainState ConvertActionToOperation(UpgradeAction action)
        {
            switch(action)
            {
                case UpgradeAction.Copy: // from Remote to Multisense: Writing
                    return MainState.WritingFile;
                case UpgradeAction.Upgrade:
                    return MainState.UpgradingFile;
                default:
                    return MainState.Idle;
            }
        }

        #region CORE event management
        /// <summary>
        /// CORE property changed event handler
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void _core_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every core property change refreshes the labels and command states, because command
            // availability depends on the core's state and substate.
            UpdateView();
            if (e.PropertyName == "ReceptionProgress")
            {
                OnPropertyChanged(() => UpgradeProgress);
                OnPropertyChanged(() => UpgradeInfoLabel);                
            }
        }

        /// <summary>
        /// CORE operation finish event
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void _core_OperationFinished(object sender, OperationFinishedEventArgs e)
        {
            // Stops the clock for every finished operation, so UpgradeTime stays at the final
            // duration.
            if (_timer != null)
                _timer.Stop();
            if (_stopWatch != null)
                _stopWatch.Stop();
            //
            switch(e.Operation)
            {
                case MainState.UpgradingFirmware: //UpgradingFirmware finish correctly                    
                    _endTime = DateTime.Now;
                    // A failed upgrade shows the error's message and leaves the window open. A
                    // successful finish after a sent cancel shows nothing and does not close
                    // the window here.
                    if (e.Error != null)
                    {
                        DebugTrace.WriteLine(DebugTrace.TraceType.Error, "_core_OperationFinished", "FirmwareUpgradeViewModel", "NOT Uptaded correctly..");
                        OnError(new ErrorMessageEventArgs(_translator["UPGRADE_ERROR"] + "\n\nStep failed: " + e.Error.Message, true));
                    }
                    else
                    {
                        DebugTrace.WriteLine(DebugTrace.TraceType.Information, "_core_OperationFinished", "FirmwareUpgradeViewModel", "Updated Correctly");
                        if (_userRequest != SettingsUserRequest.CancelUpgradeFirmware)
                        {
                            // Unchecking the reboot option selects a different success text.
                            if (!RebootDisplay)
                                OnInformation(new MessageEventArgs(_translator["UPGRADE_OK_REBOOT"]));
                            else
                                OnInformation(new MessageEventArgs(_translator["UPGRADE_OK"]));
                            //
                            TimeSpan time = _endTime.Subtract(_startTime);
                            DebugTrace.WriteLine(DebugTrace.TraceType.Information, "_core_OperationFinished", "FirmwareUpgradeViewModel", "TEST: Execution time: " + time.ToString());

                            //Automatic Disconnect from REMOTE to Device
                            try
                            {
                                // An InvalidOperationException from Disconnect is ignored so that
                                // the window still closes.
                                _core.Disconnect();
                            }
                            catch (InvalidOperationException)
                            {
                                //if there is problems disconnecting... don't care
                                //possibly, it is already disconnected
                            }
                            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.FirmwareUpgrade, true));
                        }
                    }
                    break;
                // When the core reports one of these states as the finished operation, the window
                // closes and no message is shown.
                case MainState.Connected:
                case MainState.Error:
                case MainState.Idle: //Upgrading Cancelled                    
                    OnWindowAction(new WindowActionEventArgs(WindowAction.Close, RemoteWindowType.FirmwareUpgrade, true));
                    break;
            }            
        }
        #endregion 
        //---------------------------------------------------

        /// <summary>
        /// This method is invoked when the user request is respond
        /// </summary>
        /// <param name="continueAction">If true the "requested action" wasn't cancelled</param>
        /// <param name="userRequest">Type of user request</param>
        /// <param name="extraData">Extra data</param>
        public void UserRequestResponse(bool continueAction, SettingsUserRequest userRequest, object extraData = null)
        {
            // A declined question only clears the stored request. The switch uses the stored
            // _userRequest, not the userRequest argument.
            if (!continueAction)
                _userRequest = SettingsUserRequest.None;
            if (continueAction)
            {
                switch (_userRequest)
                {
                    case SettingsUserRequest.UpgradeFirmware:
                        try
                        {
                            // A new timer and stopwatch are created for each confirmed start; the
                            // 1000 ms interval refreshes UpgradeTime once a second.
                            _startTime = DateTime.Now;
                            //Timer to calculate the Upgrade Time
                            _timer = new Timer();
                            _stopWatch = Stopwatch.StartNew();
                            _timer.Elapsed += _timer_Elapsed;
                            _timer.Interval = 1000;
                            _timer.Enabled = true;
                            //
                            //Upgrade Mode...
                            //
                            UpgradeMode mode = UpgradeMode.None;
                            // Both boxes give All, only detectors gives Detectors, only display
                            // gives Display, and neither leaves None, in which case nothing is
                            // sent to the core.
                            if (UpgradeDetectors && UpgradeDisplay)
                                mode = UpgradeMode.All;
                            else if (UpgradeDetectors)
                                mode = UpgradeMode.Detectors;
                            else if (UpgradeDisplay)
                                mode = UpgradeMode.Display;

                            if (mode == UpgradeMode.None)
                            {
                                _timer.Stop();
                                _stopWatch.Stop();
                            }
                            if (mode != UpgradeMode.None)
                            {
                            _core.StartFirmwareUpgrade(_commandModule, UpgradeFolderPath, _release, RebootDisplay, mode);
                            }                            
                        }
                        catch (InvalidOperationException ex)
                        {
                            // The message of the core's InvalidOperationException is used as the
                            // translation key.
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                        }
                        break;   
                    case SettingsUserRequest.CancelUpgradeFirmware:
                         // The upgrade may have ended while the question was open, and then there
                         // is nothing to cancel.
                         if (_core.CurrentState != MainState.UpgradingFirmware) 
                                break;
                        try
                       {
                            // The same conditions as CanCancelUpgrade are checked again, because
                            // the step may have changed while the question was on screen.
                            if (_core.CurrentState == MainState.UpgradingFirmware && IsCancellableStep() && _core.UserRequest != AsyncUserRequest.Aborting)
                            {
                                _core.CancelFirmwareUpgrade();
                            }
                            else
                                _userRequest = SettingsUserRequest.None;
                       }
                        catch (InvalidOperationException ex)
                        {
                            OnError(new ErrorMessageEventArgs(_translator[ex.Message], true));
                        }                       
                        break;
                }                
            }
        }

        /// <summary>
        /// Updates the view and de CanExecute of different commands when 
        /// the state of the core changes
        /// </summary>
        private void UpdateView()
        {
            OnPropertyChanged(() => CancelUpgradeLabel);
            OnPropertyChanged(() => UpgradeInfoLabel);            
            UpgradeCommand.RaiseCanExecuteChanged();
            CancelUpgradeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only CancelUpgradeLabel is built from translated strings, so it is the only property
        /// raised again when the language changes.
        /// </summary>
        public override void UpdateStrings()
        {            
            OnPropertyChanged(() => CancelUpgradeLabel);
        }        

        /// <summary>
        /// Method that reads from file release information
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        private Release GetUpgradeInformation(String folderPath)
        {
            // A missing file reports ERR_SAVE_OPENFILE, and any read or deserialization failure
            // reports ERR_RELEASE_FILE; both return null, so callers only need to check for null.
            String fileName = folderPath + ReleaseFile;
            //
            try
            {
                if (!File.Exists(fileName))
                {
                    OnError(new ErrorMessageEventArgs(_translator["ERR_SAVE_OPENFILE"], true));
                    return null;
                }
                //
                XmlSerializer xmlSer = new XmlSerializer(typeof(Release));
                using (StreamReader srdr = new StreamReader(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Release));
                    return (Release)serializer.Deserialize(srdr);
                }
            }
            catch (Exception)
            {
                OnError(new ErrorMessageEventArgs(_translator["ERR_RELEASE_FILE"], true));
                return null;
            }
        }
    }
}
