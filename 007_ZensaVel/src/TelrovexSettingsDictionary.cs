/*
 * Turns device settings objects into dictionaries of bytes keyed by function code, and rebuilds
 * settings objects from such dictionaries read back from a device. The constructor picks a
 * command-module or detector encoder by the runtime type of the settings. Each encoder records
 * every code it writes, in order, in FuncIDList, and Equals walks that list to compare two encoded
 * sets and collect the codes that differ. The static GetSettingsFromDictionary finds the
 * DeviceType code and hands the dictionary to a command-module or detector decoder. Two static
 * helpers return ordered code lists for a full write or a broadcast. Flags and optional inputs
 * share one byte encoding around 109, handled by four small helpers at the end.
 */
using System;
using System.Collections.Generic;
using ZensaVel.AliveMessage;

namespace ZensaVel
{
    /// <summary>
    /// Holds one encoded snapshot of a device's settings. Instances are built from a DeviceSettings
    /// object, while the static members rebuild settings or list codes without an instance.
    /// </summary>
    public class TelrovexSettingsDictionary
    {
        /// <summary>
        /// Every code the encoder wrote, in the order it was written. Each code appears once, so
        /// its length matches FunctionSettings.Count. Equals uses this list by index to visit
        /// codes, so it must be filled in step with FunctionSettings. It is public and mutable, and
        /// outside changes would break that match.
        /// </summary>
        public List<FuncID> FuncIDList;

         /// <summary>
         /// Encoded byte for each function code. It is null when the constructor gets settings that
         /// are neither command-module nor detector settings.
         /// </summary>
         public Dictionary<FuncID, byte> FunctionSettings { get; set; }

        /// <summary>
        /// FuncIDList must exist before the encoder runs, because every encoder line appends to it
        /// while filling the dictionary.
        /// </summary>
        public TelrovexSettingsDictionary(DeviceSettings settings)
        {
            FuncIDList = new List<FuncID>();
            FunctionSettings = CreateFuncionSettingsDictionary(settings);            
        }

        /// <summary>
        /// Chooses the encoder by runtime type. The command-module test comes first, so an object
        /// that passed both tests would be encoded as a command module.
        /// </summary>
        private Dictionary<FuncID, byte> CreateFuncionSettingsDictionary(DeviceSettings settings)
        {
            if (settings is TelrovexCommandModuleSettings)
            {
                return GetCMDSettingsDictionary(settings as TelrovexCommandModuleSettings);
            }
            else if (settings is TelrovexDetectorSettings)
            {
                return GetDetectorDictionary(settings as TelrovexDetectorSettings);
            }
            // Any other settings type yields null, and nothing is added to FuncIDList.
            return null;
        }

        /// <summary>
        /// Encodes a command module. DevBusSetup, DevActions and DevPasswords are cast to their
        /// Telrovex subtypes with as, so they must hold those subtypes or a NullReferenceException
        /// follows. Each assignment is paired with an append to FuncIDList, and that pairing fixes
        /// the comparison order used by Equals.
        /// </summary>
        private Dictionary<FuncID, byte> GetCMDSettingsDictionary(TelrovexCommandModuleSettings settings)
        {
            Dictionary<FuncID, byte> funcDictionary = new Dictionary<FuncID, byte>();

            // Flags go through BoolEnableDisableToByte, so false becomes 109 and true becomes 110.
            funcDictionary[FuncID.PowerSave] = BoolEnableDisableToByte(settings.DevPower.AutoPowerSave); FuncIDList.Add(FuncID.PowerSave);
            // A check setting packs an on/off flag and a level into one byte through
            // EnableDisableInput. Enabled with level 3 gives 109 + 3 = 112. Disabled gives 109
            // whatever the level. An enabled level of 0 also gives 109, so it decodes as disabled.
            funcDictionary[FuncID.BatteryCheck] = EnableDisableInput(settings.DevPower.IsBatteryCheck, settings.DevPower.BatteryCheck); FuncIDList.Add(FuncID.BatteryCheck);
            funcDictionary[FuncID.MainsCheck] = EnableDisableInput(settings.DevPower.IsMainsCheck, settings.DevPower.MainsCheck); FuncIDList.Add(FuncID.MainsCheck);

            funcDictionary[FuncID.Isolate] = BoolEnableDisableToByte(settings.DevFrontPanel.Isolate); FuncIDList.Add(FuncID.Isolate);
            funcDictionary[FuncID.Test] = BoolEnableDisableToByte(settings.DevFrontPanel.Test); FuncIDList.Add(FuncID.Test);
            funcDictionary[FuncID.Reset] = BoolEnableDisableToByte(settings.DevFrontPanel.Reset); FuncIDList.Add(FuncID.Reset);

            // CMMode is an enum written as its numeric value; the decoder casts the byte straight
            // back to the enum.
            funcDictionary[FuncID.CMMode] = (byte)((settings.DevBusSetup as DeviceBusSetupTelrovex).CMMode); FuncIDList.Add(FuncID.CMMode);
            funcDictionary[FuncID.LoopBus] = BoolEnableDisableToByte((settings.DevBusSetup as DeviceBusSetupTelrovex).LoopedBus); FuncIDList.Add(FuncID.LoopBus);
            // The timeout is sent in units of 16, and integer division drops the remainder. A
            // PollTimeout of 160 is sent as 10, and so is 170.
            funcDictionary[FuncID.LoopTimeout] = (byte)((settings.DevBusSetup as DeviceBusSetupTelrovex).PollTimeout / 16); FuncIDList.Add(FuncID.LoopTimeout);
            funcDictionary[FuncID.APICAddress] = (settings.DevBusSetup as DeviceBusSetupTelrovex).APICAddress; FuncIDList.Add(FuncID.APICAddress);

            funcDictionary[FuncID.FaultLatch] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).LatchingFaults); FuncIDList.Add(FuncID.FaultLatch);
            funcDictionary[FuncID.AlarmLatch] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).LatchingAlarms); FuncIDList.Add(FuncID.AlarmLatch);
            funcDictionary[FuncID.RemoteIsolate] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteIsolate, (settings.DevActions as DeviceActionsTelrovex).RemoteIsolate); FuncIDList.Add(FuncID.RemoteIsolate);
            funcDictionary[FuncID.RemoteReset] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteReset, (settings.DevActions as DeviceActionsTelrovex).RemoteReset); FuncIDList.Add(FuncID.RemoteReset);
            funcDictionary[FuncID.RemoteDayNight] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteDayNight, (settings.DevActions as DeviceActionsTelrovex).RemoteDayNight); FuncIDList.Add(FuncID.RemoteDayNight);
            funcDictionary[FuncID.ProgIsolate] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).ProgrammedIsolate); FuncIDList.Add(FuncID.ProgIsolate);
            funcDictionary[FuncID.Cascading] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).CascadingAlarms); FuncIDList.Add(FuncID.Cascading);
            funcDictionary[FuncID.NetworkingFaults] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).NetworkingFaults); FuncIDList.Add(FuncID.NetworkingFaults);

            // Clock fields are copied as plain bytes, with no enable encoding.
            funcDictionary[FuncID.Hour] = settings.DevTime.Hours; FuncIDList.Add(FuncID.Hour);
            funcDictionary[FuncID.Minute] = settings.DevTime.Minutes; FuncIDList.Add(FuncID.Minute);
            funcDictionary[FuncID.Day] = settings.DevTime.Day; FuncIDList.Add(FuncID.Day);
            funcDictionary[FuncID.Month] = settings.DevTime.Month; FuncIDList.Add(FuncID.Month);
            // The cast keeps only the low eight bits of Year, so values above 255 wrap around.
            funcDictionary[FuncID.Year] = (byte)settings.DevTime.Year; FuncIDList.Add(FuncID.Year);

            funcDictionary[FuncID.MatrixEnable] = BoolEnableDisableToByte(settings.DevMatrixScan.MatrixEnable); FuncIDList.Add(FuncID.MatrixEnable);
            funcDictionary[FuncID.MatrixAddress] = settings.DevMatrixScan.BaseAddress; FuncIDList.Add(FuncID.MatrixAddress);

            // The access code is split into two decimal bytes: the part above the last two digits
            // goes in B1, and the last two digits go in B2.
            funcDictionary[FuncID.UserAccesCodeB1] = (byte)((settings.DevPasswords as DeviceTelrovexPasswords).AccessCode / 100); FuncIDList.Add(FuncID.UserAccesCodeB1);
            funcDictionary[FuncID.UserAccesCodeB2] = (byte)((settings.DevPasswords as DeviceTelrovexPasswords).AccessCode % 100); FuncIDList.Add(FuncID.UserAccesCodeB2);

            // The device text always fills exactly 16 codes. Shorter text is padded on the right
            // with spaces. Longer text keeps only its first 16 characters, because the loop below
            // stops at 16.
            string deviceText = settings.DevInfo.DeviceText;
            while (deviceText.Length < 16)
            {
                deviceText += " ";
            }

            for (int i = 0; i < 16; i++)
            {
                // Text bytes use consecutive codes starting at 64, so the first character goes to
                // code 64 and the sixteenth goes to 79. Each char is cast to byte, which keeps
                // only its low eight bits.
                funcDictionary[(FuncID)(64 + i)] = (byte)(deviceText[i]);
                FuncIDList.Add((FuncID)(64 + i));
            }

            // Link matrix entries use consecutive codes from 144, one per array element, so the
            // array length decides how many codes are written. GetAllFuncID lists the same range
            // using the same length.
            for (int i = 0; i < settings.DevMatrixScan.LinkMatrix.Length; i++)
            {
                funcDictionary[(FuncID)(144 + i)] = settings.DevMatrixScan.LinkMatrix[i];
                FuncIDList.Add((FuncID)(144 + i));
            }

            // Bus device entries use consecutive codes from 164, one per element. For example, a
            // 16-element array covers codes 164 through 179.
            for (int i = 0; i < (settings.DevBusSetup as DeviceBusSetupTelrovex).BusDevices.Length; i++)
            {
                funcDictionary[(FuncID)(164 + i)] = (settings.DevBusSetup as DeviceBusSetupTelrovex).BusDevices[i];
                FuncIDList.Add((FuncID)(164 + i));
            }

            return funcDictionary;
        }

        /// <summary>
        /// Encodes a detector. The set of codes depends on DeviceType. StratosNano gets device
        /// text, levels, miscellaneous, clock and flow codes. Every other type also gets actions,
        /// day/night, front panel, power and reference codes. Several members are cast with as to
        /// Telrovex or Nano subtypes chosen by DeviceType, so the object's subtypes must match its
        /// type.
        /// </summary>
        private Dictionary<FuncID, byte> GetDetectorDictionary(TelrovexDetectorSettings settings)
        {
            Dictionary<FuncID, byte> funcDictionary = new Dictionary<FuncID, byte>();

            if (settings.DevInfo.DeviceType != DeviceType.StratosNano)
            {
                funcDictionary[FuncID.AlarmLatch] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).LatchingAlarms); FuncIDList.Add(FuncID.AlarmLatch);
                funcDictionary[FuncID.RemoteReset] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteReset, (settings.DevActions as DeviceActionsTelrovex).RemoteReset); FuncIDList.Add(FuncID.RemoteReset);
                funcDictionary[FuncID.Cascading] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).CascadingAlarms); FuncIDList.Add(FuncID.Cascading);
                funcDictionary[FuncID.NetworkingFaults] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).NetworkingFaults); FuncIDList.Add(FuncID.NetworkingFaults);
                funcDictionary[FuncID.RemoteIsolate] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteIsolate, (settings.DevActions as DeviceActionsTelrovex).RemoteIsolate); FuncIDList.Add(FuncID.RemoteIsolate);
                funcDictionary[FuncID.ProgIsolate] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).ProgrammedIsolate); FuncIDList.Add(FuncID.ProgIsolate);
                funcDictionary[FuncID.FaultLatch] = BoolEnableDisableToByte((settings.DevActions as DeviceActionsTelrovex).LatchingFaults); FuncIDList.Add(FuncID.FaultLatch);
                funcDictionary[FuncID.RemoteDayNight] = EnableDisableInput((settings.DevActions as DeviceActionsTelrovex).IsRemoteDayNight, (settings.DevActions as DeviceActionsTelrovex).RemoteDayNight); FuncIDList.Add(FuncID.RemoteDayNight);

                // Day and night start values are copied as they are stored, with no enable
                // encoding.
                funcDictionary[FuncID.DayStart] = settings.DevDayNight.DayStart; FuncIDList.Add(FuncID.DayStart);
                funcDictionary[FuncID.NightStart] = settings.DevDayNight.NightStart; FuncIDList.Add(FuncID.NightStart);

                funcDictionary[FuncID.Isolate] = BoolEnableDisableToByte(settings.DevFrontPanel.Isolate); FuncIDList.Add(FuncID.Isolate);
                funcDictionary[FuncID.Test] = BoolEnableDisableToByte(settings.DevFrontPanel.Test); FuncIDList.Add(FuncID.Test);
                funcDictionary[FuncID.Reset] = BoolEnableDisableToByte(settings.DevFrontPanel.Reset); FuncIDList.Add(FuncID.Reset);

                funcDictionary[FuncID.PowerSave] = BoolEnableDisableToByte(settings.DevPower.AutoPowerSave); FuncIDList.Add(FuncID.PowerSave);
                funcDictionary[FuncID.MainsCheck] = EnableDisableInput(settings.DevPower.IsMainsCheck, settings.DevPower.MainsCheck); FuncIDList.Add(FuncID.MainsCheck);
                funcDictionary[FuncID.BatteryCheck] = EnableDisableInput(settings.DevPower.IsBatteryCheck, settings.DevPower.BatteryCheck); FuncIDList.Add(FuncID.BatteryCheck);

                funcDictionary[FuncID.ReferenceEnable] = BoolEnableDisableToByte(settings.DevReference.ReferenceEnabled); FuncIDList.Add(FuncID.ReferenceEnable);
                funcDictionary[FuncID.ReferenceLevel] = settings.DevReference.ReferenceLevel; FuncIDList.Add(FuncID.ReferenceLevel);
                funcDictionary[FuncID.ReferenceBackoff] = settings.DevReference.ReferenceBackoff; FuncIDList.Add(FuncID.ReferenceBackoff);
                funcDictionary[FuncID.ReferDetector] = settings.DevReference.ReferenceDetector; FuncIDList.Add(FuncID.ReferDetector);
            }

            // Uses the same 16-character padding and truncation as for command modules, into codes
            // 64 to 79. This happens for every detector type, StratosNano included.
            string deviceText = settings.DevInfo.DeviceText;
            while (deviceText.Length < 16)
            {
                deviceText += " ";
            }

            for (int i = 0; i < 16; i++)
            {
                funcDictionary[(FuncID)(64 + i)] = (byte)(deviceText[i]);
                FuncIDList.Add((FuncID)(64 + i));
            }

            // Level and delay codes are written for every detector type, with values copied as
            // stored.
            funcDictionary[FuncID.F1AlarmLevel] = settings.DevLevels.Fire1Level; FuncIDList.Add(FuncID.F1AlarmLevel);
            // Fire2Level goes entirely into the MSB code.
            funcDictionary[FuncID.F2AlarmLevelMSB] = settings.DevLevels.Fire2Level; FuncIDList.Add(FuncID.F2AlarmLevelMSB);
            // The LSB code is always written as 0. Equals ignores differences on this code, so a
            // device reporting another LSB value does not count as a change.
            funcDictionary[FuncID.F2AlarmLevelLSB] = 0; FuncIDList.Add(FuncID.F2AlarmLevelLSB);
            funcDictionary[FuncID.F2AlarmDelay] = settings.DevLevels.Fire2Delay; FuncIDList.Add(FuncID.F2AlarmDelay);
            funcDictionary[FuncID.AlarmFactor] = settings.DevLevels.AlarmFactor; FuncIDList.Add(FuncID.AlarmFactor);
            funcDictionary[FuncID.ClassiOverride] = settings.DevLevels.ClassifireOverride; FuncIDList.Add(FuncID.ClassiOverride);
            funcDictionary[FuncID.PrealarmLevel] = settings.DevLevels.PreAlarmLevel; FuncIDList.Add(FuncID.PrealarmLevel);
            funcDictionary[FuncID.AuxLevel] = settings.DevLevels.AuxLevel; FuncIDList.Add(FuncID.AuxLevel);
            funcDictionary[FuncID.Fire1Delay] = settings.DevLevels.Fire1Delay; FuncIDList.Add(FuncID.Fire1Delay);
            funcDictionary[FuncID.PreAlarmDelay] = settings.DevLevels.PreAlarmDelay; FuncIDList.Add(FuncID.PreAlarmDelay);
            funcDictionary[FuncID.AuxDelay] = settings.DevLevels.AuxDelay; FuncIDList.Add(FuncID.AuxDelay);
            funcDictionary[FuncID.AutoFastLearn] = BoolEnableDisableToByte(settings.DevLevels.AutoFastLearnEnable); FuncIDList.Add(FuncID.AutoFastLearn);

            // FastLearnEnable lives on a different levels subtype for StratosNano, which needs a
            // separate cast. Only non-Nano detectors get the DemoMode, TimeOverride and LaserDust
            // codes.
            if (settings.DevInfo.DeviceType == DeviceType.StratosNano)
            {
                funcDictionary[FuncID.FastLearn] = BoolEnableDisableToByte((settings.DevLevels as DeviceLevelsNano).FastLearnEnable); FuncIDList.Add(FuncID.FastLearn);
            }
            else
            {
                funcDictionary[FuncID.FastLearn] = BoolEnableDisableToByte((settings.DevLevels as DeviceLevelsTelrovex).FastLearnEnable); FuncIDList.Add(FuncID.FastLearn);
                funcDictionary[FuncID.DemoMode] = BoolEnableDisableToByte((settings.DevLevels as DeviceLevelsTelrovex).DemoMode); FuncIDList.Add(FuncID.DemoMode);
                funcDictionary[FuncID.TimeOverride] = BoolEnableDisableToByte((settings.DevLevels as DeviceLevelsTelrovex).Classifire3D); FuncIDList.Add(FuncID.TimeOverride);
                funcDictionary[FuncID.LaserDust] = BoolEnableDisableToByte((settings.DevLevels as DeviceLevelsTelrovex).LddEnable); FuncIDList.Add(FuncID.LaserDust);
            }

            // The miscellaneous codes differ by type. StratosNano writes its own chart-rate enum
            // and no filter expiry or access code. Other detectors write the Telrovex chart rate,
            // the filter expiry and the access code. Both write FilterStatus and FactoryDefault.
            if (settings.DevInfo.DeviceType == DeviceType.StratosNano)
            {
                // Both casts in this branch work on DevMiscellaneous, so for StratosNano it must
                // be the Nano subtype, which the decoder also creates for that type.
                funcDictionary[FuncID.ChartRate] = (byte)((settings.DevMiscellaneous as DeviceMiscellaneousTelrovexNano).NanoChartRecordingRate); FuncIDList.Add(FuncID.ChartRate);
                funcDictionary[FuncID.FilterStatus] = (settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorCondition; FuncIDList.Add(FuncID.FilterStatus);
                funcDictionary[FuncID.FactoryDefault] = BoolEnableDisableToByte((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).FactoryDefault); FuncIDList.Add(FuncID.FactoryDefault);
            }
            else
            {
                funcDictionary[FuncID.FactoryDefault] = BoolEnableDisableToByte((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).FactoryDefault); FuncIDList.Add(FuncID.FactoryDefault);
                funcDictionary[FuncID.ChartRate] = (byte)((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).ChartRecordingRate); FuncIDList.Add(FuncID.ChartRate);

                // An expiry month of 0 stands for an unset expiry. In that case both expiry codes
                // are written as 109, and the decoder maps a month of 109 back to month and year
                // 0. Any other month writes the stored month and year.
                if ((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth == 0)
                {
                    funcDictionary[FuncID.FilterExpirMonth] = 109; FuncIDList.Add(FuncID.FilterExpirMonth);
                    funcDictionary[FuncID.FilterExpirYear] = 109; FuncIDList.Add(FuncID.FilterExpirYear);
                }                
                else
                {
                    funcDictionary[FuncID.FilterExpirMonth] = (settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth; FuncIDList.Add(FuncID.FilterExpirMonth);
                    funcDictionary[FuncID.FilterExpirYear] = (settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryYear; FuncIDList.Add(FuncID.FilterExpirYear);
                }
                // Worked example: an access code of 1234 gives B1 = 12 and B2 = 34, and decoding
                // computes 12 * 100 + 34 = 1234.
                funcDictionary[FuncID.UserAccesCodeB1] = (byte)((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).AccessCode / 100); FuncIDList.Add(FuncID.UserAccesCodeB1);
                funcDictionary[FuncID.UserAccesCodeB2] = (byte)((settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).AccessCode % 100); FuncIDList.Add(FuncID.UserAccesCodeB2);
                funcDictionary[FuncID.FilterStatus] = (settings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorCondition; FuncIDList.Add(FuncID.FilterStatus);
            }

            funcDictionary[FuncID.Hour] = settings.DevTime.Hours; FuncIDList.Add(FuncID.Hour);
            funcDictionary[FuncID.Minute] = settings.DevTime.Minutes; FuncIDList.Add(FuncID.Minute);
            funcDictionary[FuncID.Day] = settings.DevTime.Day; FuncIDList.Add(FuncID.Day);
            funcDictionary[FuncID.Month] = settings.DevTime.Month; FuncIDList.Add(FuncID.Month);
            funcDictionary[FuncID.Year] = (byte)settings.DevTime.Year; FuncIDList.Add(FuncID.Year);

            // Flow values come from the Telrovex flow subtype. The sensor mask, delay and detector
            // level are cast to byte, and FlowSetup is encoded as a flag.
            funcDictionary[FuncID.FlowSensorEnabled] = (byte)((settings.DevFlow as DeviceFlowTelrovex).EnableSensorMask); FuncIDList.Add(FuncID.FlowSensorEnabled);
            funcDictionary[FuncID.FlowDelay] = (byte)((settings.DevFlow as DeviceFlowTelrovex).FaultDelay); FuncIDList.Add(FuncID.FlowDelay);
            funcDictionary[FuncID.BlowerSpeed] = settings.DevFlow.AspiratorSpeed; FuncIDList.Add(FuncID.BlowerSpeed);
            funcDictionary[FuncID.FlowSetup] = BoolEnableDisableToByte((settings.DevFlow as DeviceFlowTelrovex).FlowSetup); FuncIDList.Add(FuncID.FlowSetup);
            funcDictionary[FuncID.DetLevel] = (byte)(settings.DevFlow as DeviceFlowTelrovex).DetLevel; FuncIDList.Add(FuncID.DetLevel);

            // Pipe codes are written only when at least one pipe exists, and pipe 1 always comes
            // from index 0.
            if ((settings.DevFlow as DeviceFlowTelrovex).FlowRate.Count > 0)
            {
                funcDictionary[FuncID.CurrentFlow1] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[0].FlowRate; FuncIDList.Add(FuncID.CurrentFlow1);
                funcDictionary[FuncID.LowFlow1] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[0].FlowLowLimit; FuncIDList.Add(FuncID.LowFlow1);
                funcDictionary[FuncID.HighFlow1] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[0].FlowHighLimit; FuncIDList.Add(FuncID.HighFlow1);

                // Pipes 2 to 4 are written only for StratosHSSD2, and only when the collection
                // holds at least four entries. With three or fewer entries, only pipe 1 is encoded
                // even for StratosHSSD2.
                if (settings.DevInfo.DeviceType == DeviceType.StratosHSSD2 && (settings.DevFlow as DeviceFlowTelrovex).FlowRate.Count > 3)
                {
                    funcDictionary[FuncID.CurrentFlow2] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[1].FlowRate; FuncIDList.Add(FuncID.CurrentFlow2);
                    funcDictionary[FuncID.LowFlow2] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[1].FlowLowLimit; FuncIDList.Add(FuncID.LowFlow2);
                    funcDictionary[FuncID.HighFlow2] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[1].FlowHighLimit; FuncIDList.Add(FuncID.HighFlow2);

                    funcDictionary[FuncID.CurrentFlow3] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[2].FlowRate; FuncIDList.Add(FuncID.CurrentFlow3);
                    funcDictionary[FuncID.LowFlow3] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[2].FlowLowLimit; FuncIDList.Add(FuncID.LowFlow3);
                    funcDictionary[FuncID.HighFlow3] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[2].FlowHighLimit; FuncIDList.Add(FuncID.HighFlow3);

                    funcDictionary[FuncID.CurrentFlow4] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[3].FlowRate; FuncIDList.Add(FuncID.CurrentFlow4);
                    funcDictionary[FuncID.LowFlow4] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[3].FlowLowLimit; FuncIDList.Add(FuncID.LowFlow4);
                    funcDictionary[FuncID.HighFlow4] = (settings.DevFlow as DeviceFlowTelrovex).FlowRate[3].FlowHighLimit; FuncIDList.Add(FuncID.HighFlow4);
                }
            }
            

            return funcDictionary;
        }


        /// <summary>
        /// Rebuilds a settings object from codes read from a device. The dictionary must contain a
        /// DeviceType code, and its value picks the command-module or detector decoder. Every code
        /// that decoder reads must also be present, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static DeviceSettings GetSettingsFromDictionary(Dictionary<FuncID, byte> settings)
        {
            // The loop only looks for the DeviceType key, and reaching that key always ends in a
            // return or a throw.
            foreach (FuncID func in settings.Keys)
            {
                if (func == FuncID.DeviceType)
                {
                    DeviceType type = (DeviceType)settings[func];

                    // Two command-module types; every type in the next list is decoded as a
                    // detector.
                    if (type == DeviceType.HSSD2CMDModule ||
                        type == DeviceType.PCCMDModule)
                    {
                        return GetCMDSettingsFromDictionary(settings, type);
                    }
                    else if (type == DeviceType.Stamp100 ||
                        type == DeviceType.Stamp25 ||
                        type == DeviceType.StratosEx ||
                        type == DeviceType.StratosHSSD ||
                        type == DeviceType.StratosHSSD2 ||
                        type == DeviceType.StratosMicra10 ||
                        type == DeviceType.StratosMicra100 ||
                        type == DeviceType.StratosMicra25 ||
                        type == DeviceType.StratosNano ||
                        type == DeviceType.StratosQuadra)
                    {
                        return GetDetectorSettingsFromDictionary(settings, type);
                    }
                    else
                    {
                        // Reached when the DeviceType key exists but its value is not in either
                        // list.
                        throw new ZensaVelProtocolException("Unexpected device type in TelrovexSettingsDictionary.GetSettingsFromDictionary() method. Device type: " + type.ToString());
                    }
                }
            }
            // Reached only when no DeviceType key exists, an empty dictionary included.
            throw new ZensaVelProtocolException("Can not determine the device type in TelrovexSettingsDictionary.GetSettingsFromDictionary() method.");
        }        

        /// <summary>
        /// Decodes a command module, creating each section afresh and filling it from its codes.
        /// The reads mirror GetCMDSettingsDictionary. They also read the codes only a device
        /// supplies: DeviceType, WatchdogCount, Runtime1 and FWNumber.
        /// </summary>
        private static TelrovexCommandModuleSettings GetCMDSettingsFromDictionary(Dictionary<FuncID, byte> cmdSettings, DeviceType type)
        {
            TelrovexCommandModuleSettings settings = new TelrovexCommandModuleSettings();

            settings.DevMatrixScan = new DeviceMatrixScan();
            settings.DevMatrixScan.MatrixEnable = ByteEnableDisableToBool(cmdSettings[FuncID.MatrixEnable]);
            settings.DevMatrixScan.BaseAddress = cmdSettings[FuncID.MatrixAddress];
            // Fills LinkMatrix from the Det1Address to Det14Address range, offset so that
            // Det1Address lands at index 0. This relies on the DeviceMatrixScan constructor
            // providing an array at least that long.
            for (int i = (int)FuncID.Det1Address; i <= (int)FuncID.Det14Address; i++)
            {
                settings.DevMatrixScan.LinkMatrix[i - (int)FuncID.Det1Address] = cmdSettings[(FuncID)i];
            }

            settings.DevPower = new DevicePower();
            settings.DevPower.AutoPowerSave = ByteEnableDisableToBool(cmdSettings[FuncID.PowerSave]);
            // Shared out variable for every EnableDisableInput decode below. Each call overwrites
            // it before its value is copied.
            byte input;
            settings.DevPower.IsBatteryCheck = EnableDisableInput(cmdSettings[FuncID.BatteryCheck], out input);
            settings.DevPower.BatteryCheck = input;
            settings.DevPower.IsMainsCheck = EnableDisableInput(cmdSettings[FuncID.MainsCheck], out input);
            settings.DevPower.MainsCheck = input;

            settings.DevInfo = new DeviceInfoTelrovex();
            // Rebuilds the text from DeviceText1 to DeviceText16, turning zero bytes into spaces
            // so the result contains no null characters. The characters are appended to whatever
            // DeviceText the new info object starts with.
            for (int i = (int)FuncID.DeviceText1; i <= (int)FuncID.DeviceText16; i++)
            {
                char c = (char)cmdSettings[(FuncID)i];
                if ((char)cmdSettings[(FuncID)i] == 0)
                    c = ' ';
                settings.DevInfo.DeviceText += c;
            }
            // The type is read from the dictionary again. When called from
            // GetSettingsFromDictionary, it equals the type argument.
            settings.DevInfo.DeviceType = (DeviceType)cmdSettings[FuncID.DeviceType];
            (settings.DevInfo as DeviceInfoTelrovex).WatchdogCount = cmdSettings[FuncID.WatchdogCount];
            (settings.DevInfo as DeviceInfoTelrovex).RuntimeHours = cmdSettings[FuncID.Runtime1];
            // The firmware byte holds tenths: 23 becomes 2.3 and is formatted as "2.3", and 5
            // becomes "0.5". The decimal separator follows the current culture.
            settings.DevInfo.FwVersion = (cmdSettings[FuncID.FWNumber] / 10.0).ToString("0.0");

            // The actions object is assigned first and then reached through repeated as-casts to
            // its Telrovex subtype.
            settings.DevActions = new DeviceActionsTelrovex();
            (settings.DevActions as DeviceActionsTelrovex).LatchingFaults = ByteEnableDisableToBool(cmdSettings[FuncID.FaultLatch]);
            (settings.DevActions as DeviceActionsTelrovex).LatchingAlarms = ByteEnableDisableToBool(cmdSettings[FuncID.AlarmLatch]);
            (settings.DevActions as DeviceActionsTelrovex).IsRemoteIsolate = EnableDisableInput(cmdSettings[FuncID.RemoteIsolate], out input);
            (settings.DevActions as DeviceActionsTelrovex).RemoteIsolate = input;
            (settings.DevActions as DeviceActionsTelrovex).IsRemoteReset = EnableDisableInput(cmdSettings[FuncID.RemoteReset], out input);
            (settings.DevActions as DeviceActionsTelrovex).RemoteReset = input;
            (settings.DevActions as DeviceActionsTelrovex).IsRemoteDayNight = EnableDisableInput(cmdSettings[FuncID.RemoteDayNight], out input);
            (settings.DevActions as DeviceActionsTelrovex).RemoteDayNight = input;
            (settings.DevActions as DeviceActionsTelrovex).ProgrammedIsolate = ByteEnableDisableToBool(cmdSettings[FuncID.ProgIsolate]);
            (settings.DevActions as DeviceActionsTelrovex).CascadingAlarms = ByteEnableDisableToBool(cmdSettings[FuncID.Cascading]);
            (settings.DevActions as DeviceActionsTelrovex).NetworkingFaults = ByteEnableDisableToBool(cmdSettings[FuncID.NetworkingFaults]);

            settings.DevBusSetup = new DeviceBusSetupTelrovex();
            (settings.DevBusSetup as DeviceBusSetupTelrovex).CMMode = (CMMode)cmdSettings[FuncID.CMMode];
            (settings.DevBusSetup as DeviceBusSetupTelrovex).LoopedBus = ByteEnableDisableToBool(cmdSettings[FuncID.LoopBus]);
            (settings.DevBusSetup as DeviceBusSetupTelrovex).PollTimeout = cmdSettings[FuncID.LoopTimeout] * 16;
            (settings.DevBusSetup as DeviceBusSetupTelrovex).APICAddress = cmdSettings[FuncID.APICAddress];
            // Fills BusDevices from the Device1BusAddr to Device16BusAddr codes, with
            // Device1BusAddr at index 0.
            for (int i = (int)FuncID.Device1BusAddr; i <= (int)FuncID.Device16BusAddr; i++)
            {
                (settings.DevBusSetup as DeviceBusSetupTelrovex).BusDevices[i - (int)FuncID.Device1BusAddr] = cmdSettings[(FuncID)i];
            }

            settings.DevFrontPanel = new DeviceFrontPanel();
            settings.DevFrontPanel.Isolate = ByteEnableDisableToBool(cmdSettings[FuncID.Isolate]);
            settings.DevFrontPanel.Test = ByteEnableDisableToBool(cmdSettings[FuncID.Test]);
            settings.DevFrontPanel.Reset = ByteEnableDisableToBool(cmdSettings[FuncID.Reset]);
            settings.DevTime = new DeviceTime();

            // The access code is rebuilt as B1 * 100 + B2.
            settings.DevPasswords = new DeviceTelrovexPasswords();
            (settings.DevPasswords as DeviceTelrovexPasswords).AccessCode = cmdSettings[FuncID.UserAccesCodeB1] * 100 + cmdSettings[FuncID.UserAccesCodeB2];

            return settings;
        }
      
        /// <summary>
        /// Decodes a detector. All sections are created first, filled according to type, and
        /// attached to the settings object only at the end. For StratosNano, the actions,
        /// day/night, front panel, power and reference sections stay as freshly constructed objects
        /// because their codes are not read.
        /// </summary>
        private static TelrovexDetectorSettings GetDetectorSettingsFromDictionary(Dictionary<FuncID, byte> detSettings, DeviceType type)
        {
            TelrovexDetectorSettings settings = new TelrovexDetectorSettings();
            DeviceActionsTelrovex actions = new DeviceActionsTelrovex();
            DeviceDayNight dayNight = new DeviceDayNight();
            DeviceFrontPanel frontPanel = new DeviceFrontPanel();
            DevicePower power = new DevicePower();
            DeviceReference reference = new DeviceReference();
            DeviceInfoTelrovex info = new DeviceInfoTelrovex();
            // The levels and miscellaneous sections use Nano subtypes for StratosNano, so the
            // later as-casts find the type they expect.
            DeviceLevels levels;

            if (type == DeviceType.StratosNano)
            {
                levels = new DeviceLevelsNano();
            }
            else
            {
                levels = new DeviceLevelsTelrovex();
            }
            DeviceMiscellaneousTelrovex miscellaneous;

            if (type == DeviceType.StratosNano)
            {
                miscellaneous = new DeviceMiscellaneousTelrovexNano();
            }
            else
            {
                miscellaneous = new DeviceMiscellaneousTelrovex();
            }
            // Time is attached as a new DeviceTime, and no clock codes are read into it.
            DeviceTime time = new DeviceTime();
            DeviceFlowTelrovex flow = new DeviceFlowTelrovex();


            // These codes are read only for non-Nano types, matching the encoder, which never
            // writes them for StratosNano.
            if (type != DeviceType.StratosNano)
            {
                actions.LatchingAlarms = ByteEnableDisableToBool(detSettings[FuncID.AlarmLatch]);
                // Shared out variable for the EnableDisableInput decodes in this block. Each call
                // overwrites it before its value is copied.
                byte input;
                actions.IsRemoteReset = EnableDisableInput(detSettings[FuncID.RemoteReset], out input);
                actions.RemoteReset = input;
                actions.CascadingAlarms = ByteEnableDisableToBool(detSettings[FuncID.Cascading]);
                actions.NetworkingFaults = ByteEnableDisableToBool(detSettings[FuncID.NetworkingFaults]);
                actions.IsRemoteIsolate = EnableDisableInput(detSettings[FuncID.RemoteIsolate], out input);
                actions.RemoteIsolate = input;
                actions.ProgrammedIsolate = ByteEnableDisableToBool(detSettings[FuncID.ProgIsolate]);
                actions.LatchingFaults = ByteEnableDisableToBool(detSettings[FuncID.FaultLatch]);
                actions.IsRemoteDayNight = EnableDisableInput(detSettings[FuncID.RemoteDayNight], out input);
                actions.RemoteDayNight = input;

                dayNight.DayStart = detSettings[FuncID.DayStart];
                dayNight.NightStart = detSettings[FuncID.NightStart];

                frontPanel.Isolate = ByteEnableDisableToBool(detSettings[FuncID.Isolate]);
                frontPanel.Test = ByteEnableDisableToBool(detSettings[FuncID.Test]);
                frontPanel.Reset = ByteEnableDisableToBool(detSettings[FuncID.Reset]);

                power.AutoPowerSave = ByteEnableDisableToBool(detSettings[FuncID.PowerSave]);
                power.IsMainsCheck = EnableDisableInput(detSettings[FuncID.MainsCheck], out input);
                power.MainsCheck = input;
                power.IsBatteryCheck = EnableDisableInput(detSettings[FuncID.BatteryCheck], out input);
                power.BatteryCheck = input;

                reference.ReferenceEnabled = ByteEnableDisableToBool(detSettings[FuncID.ReferenceEnable]);
                reference.ReferenceLevel = detSettings[FuncID.ReferenceLevel];
                reference.ReferenceBackoff = detSettings[FuncID.ReferenceBackoff];
                reference.ReferenceDetector = detSettings[FuncID.ReferDetector];
            }

            // Same text rebuild as for command modules, with zero bytes turned into spaces.
            for (int i = (int)FuncID.DeviceText1; i <= (int)FuncID.DeviceText16; i++)
            {
                char c = (char)detSettings[(FuncID)i];
                if ((char)detSettings[(FuncID)i] == 0)
                    c = ' ';
                info.DeviceText += c;
            }
            info.DeviceType = (DeviceType)detSettings[FuncID.DeviceType];
            info.WatchdogCount = detSettings[FuncID.WatchdogCount];
            info.RuntimeHours = detSettings[FuncID.Runtime1];
            // The firmware byte is read in tenths, as for command modules.
            info.FwVersion = (detSettings[FuncID.FWNumber] / 10.0).ToString("0.0");

            if (type == DeviceType.StratosNano)
            {
                (levels as DeviceLevelsNano).FastLearnEnable = ByteEnableDisableToBool(detSettings[FuncID.FastLearn]);
            }
            else
            {
                (levels as DeviceLevelsTelrovex).FastLearnEnable = ByteEnableDisableToBool(detSettings[FuncID.FastLearn]);
                (levels as DeviceLevelsTelrovex).DemoMode = ByteEnableDisableToBool(detSettings[FuncID.DemoMode]);
                (levels as DeviceLevelsTelrovex).Classifire3D = ByteEnableDisableToBool(detSettings[FuncID.TimeOverride]);
                (levels as DeviceLevelsTelrovex).LddEnable = ByteEnableDisableToBool(detSettings[FuncID.LaserDust]);
            }
            levels.Fire1Level = detSettings[FuncID.F1AlarmLevel];
            if (detSettings.ContainsKey(FuncID.F2AlarmLevelLSB))
            {
                levels.Fire2Level = detSettings[FuncID.F2AlarmLevelMSB];
            }
            else
            {
                levels.Fire2Level = detSettings[FuncID.F2AlarmLevelMSB];
            }
            levels.Fire2Delay = detSettings[FuncID.F2AlarmDelay];
            levels.AlarmFactor = detSettings[FuncID.AlarmFactor];
            levels.ClassifireOverride = detSettings[FuncID.ClassiOverride];
            levels.PreAlarmLevel = detSettings[FuncID.PrealarmLevel];
            levels.AuxLevel = detSettings[FuncID.AuxLevel];
            levels.Fire1Delay = detSettings[FuncID.Fire1Delay];
            levels.PreAlarmDelay = detSettings[FuncID.PreAlarmDelay];
            levels.AuxDelay = detSettings[FuncID.AuxDelay];
            // AutoFastLearn and the other level codes above are required for every detector type.
            levels.AutoFastLearnEnable = ByteEnableDisableToBool(detSettings[FuncID.AutoFastLearn]);

            // FactoryDefault is always set to false on decode, whatever byte the device reports.
            if (type == DeviceType.StratosNano)
            {
                (miscellaneous as DeviceMiscellaneousTelrovexNano).NanoChartRecordingRate = (NanoChartRate)detSettings[FuncID.ChartRate];
                (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorCondition = detSettings[FuncID.FilterStatus];
                (miscellaneous as DeviceMiscellaneousTelrovex).FactoryDefault = false;
            }
            else
            {
                (miscellaneous as DeviceMiscellaneousTelrovex).FactoryDefault = false;
                (miscellaneous as DeviceMiscellaneousTelrovex).ChartRecordingRate = (TelrovexChartRate)detSettings[FuncID.ChartRate];
                // A month code of 109 marks an unset expiry and decodes to month and year 0,
                // mirroring the encoder.
                if(detSettings[FuncID.FilterExpirMonth] == 109)
                {
                    (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth = 0;
                    (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryYear = 0;
                }
                else
                {
                    (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth = detSettings[FuncID.FilterExpirMonth];
                    (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryYear = detSettings[FuncID.FilterExpirYear];
                }
                (miscellaneous as DeviceMiscellaneousTelrovex).AccessCode = detSettings[FuncID.UserAccesCodeB1] * 100 + detSettings[FuncID.UserAccesCodeB2];
                (miscellaneous as DeviceMiscellaneousTelrovex).SeparatorCondition = detSettings[FuncID.FilterStatus];
            }

            // The flow section is read for every detector type, so the flow codes and pipe 1 codes
            // are always required.
            flow.EnableSensorMask = detSettings[FuncID.FlowSensorEnabled];
            flow.FaultDelay = detSettings[FuncID.FlowDelay];
            flow.AspiratorSpeed = detSettings[FuncID.BlowerSpeed];
            flow.FlowSetup = ByteEnableDisableToBool(detSettings[FuncID.FlowSetup]);
            flow.DetLevel = detSettings[FuncID.DetLevel];
            // FlowRate is rebuilt from scratch in pipe order, with one entry, or four for
            // StratosHSSD2.
            flow.FlowRate = new System.Collections.ObjectModel.Collection<PipeFlowRate>();
            PipeFlowRate pipe = new PipeFlowRate();
            pipe.FlowRate = detSettings[FuncID.CurrentFlow1];
            pipe.FlowHighLimit = detSettings[FuncID.HighFlow1];
            pipe.FlowLowLimit = detSettings[FuncID.LowFlow1];
            flow.FlowRate.Add(pipe);
            // For StratosHSSD2, the pipe 2 to 4 codes must all be present.
            if (type == DeviceType.StratosHSSD2)
            {
                pipe = new PipeFlowRate();
                pipe.FlowRate = detSettings[FuncID.CurrentFlow2];
                pipe.FlowHighLimit = detSettings[FuncID.HighFlow2];
                pipe.FlowLowLimit = detSettings[FuncID.LowFlow2];
                flow.FlowRate.Add(pipe);
                pipe = new PipeFlowRate();
                pipe.FlowRate = detSettings[FuncID.CurrentFlow3];
                pipe.FlowHighLimit = detSettings[FuncID.HighFlow3];
                pipe.FlowLowLimit = detSettings[FuncID.LowFlow3];
                flow.FlowRate.Add(pipe);
                pipe = new PipeFlowRate();
                pipe.FlowRate = detSettings[FuncID.CurrentFlow4];
                pipe.FlowHighLimit = detSettings[FuncID.HighFlow4];
                pipe.FlowLowLimit = detSettings[FuncID.LowFlow4];
                flow.FlowRate.Add(pipe);
            }

            // Sections are attached only here, after every read has succeeded. A missing key
            // earlier throws before any settings object is returned.
            settings.DevActions = actions;
            settings.DevDayNight = dayNight;
            settings.DevFrontPanel = frontPanel;
            settings.DevPower = power;
            settings.DevReference = reference;
            settings.DevInfo = info;
            settings.DevLevels = levels;
            settings.DevMiscellaneous = miscellaneous;
            settings.DevTime = time;
            settings.DevFlow = flow;

            return settings;
        }
        
        /// <summary>
        /// Encodes a flag, true as 110 (109 + 1) and false as 109.
        /// </summary>
        private byte BoolEnableDisableToByte(bool isEnable)
        {
            return isEnable ? (byte)(109 + 1) : (byte)109;
        }

        /// <summary>
        /// Only exactly 110 decodes as true. 109 and every other byte, 111 included, decode as
        /// false.
        /// </summary>
        private static bool ByteEnableDisableToBool(byte isEnable)
        {
            return isEnable == 109 + 1 ? true : false;
        }

        /// <summary>
        /// Encodes an enable flag together with an input number. Enabled with input n gives 109 +
        /// n; disabled always gives 109 and drops the input.
        /// </summary>
        private byte EnableDisableInput(bool isEnable, byte inputValue)
        {
            return isEnable ? (byte)(109 + inputValue) : (byte)109;
        }

        /// <summary>
        /// Reverses the encoding above. Any byte above 109 means enabled, with input value - 109,
        /// so 112 gives input 3. A byte of 109 or below means disabled, with input 0. Under this
        /// scale a flag byte of 110 reads as enabled with input 1.
        /// </summary>
        private static bool EnableDisableInput(byte value, out byte input)
        {
            if (value > 109)
            {
                input = (byte)(value - 109);
                return true;
            }
            input = 0x00;
            return false;
        }


        /// <summary>
        /// Compares this snapshot with another, usually the settings read back after a write, and
        /// appends each differing code to changes in FuncIDList order. It returns false early, with
        /// nothing appended, when the two dictionaries hold different numbers of codes. obj must be
        /// a TelrovexSettingsDictionary containing every code in this FuncIDList, and changes must
        /// be non-null. This is an overload, not an override of object.Equals.
        /// </summary>
        public bool Equals(object obj, ref List<FuncID> changes)
        {
            bool isEqual = true;
            
            TelrovexSettingsDictionary WrittenSettings = obj as TelrovexSettingsDictionary;
            if (WrittenSettings.FunctionSettings.Count != this.FunctionSettings.Count)
            {
                return false;
            }

            // The bound is this dictionary's count, which equals the length of FuncIDList because
            // each code is listed once. The code at each index is looked up in both dictionaries.
            for (int i = 0; i < this.FunctionSettings.Count; i++)
            {
                if (this.FunctionSettings[FuncIDList[i]] != WrittenSettings.FunctionSettings[FuncIDList[i]])
                {
                    // F2AlarmLevelLSB differences are never reported, because the encoder always
                    // writes 0 there.
                    if (FuncIDList[i] != FuncID.F2AlarmLevelLSB)
                    {
                        // A FlowSetup difference is reported only when this side holds 110
                        // (enabled). Example: this 109 against written 110 is skipped, but this
                        // 110 against written 109 is reported.
                        if (FuncIDList[i] == FuncID.FlowSetup && this.FunctionSettings[FuncIDList[i]] != 110)
                        {
                            continue;
                        }
                        changes.Add(FuncIDList[i]);
                        isEqual = false;
                    }
                }
            }

            return isEqual;
        }        

        /// <summary>
        /// Returns the codes for a full settings write, in a fixed order. Anything that is not
        /// command-module settings is treated as detector settings. Clock codes are included only
        /// when includingTime is true. This list is built apart from the encoder, so a new code
        /// must be added in both places to be both encoded and listed.
        /// </summary>
        public static List<FuncID> GetAllFuncID(DeviceSettings settings, bool includingTime = false)
        {
            List<FuncID> funcIDList = new List<FuncID>();

            if (settings is TelrovexCommandModuleSettings)
            {
                TelrovexCommandModuleSettings cmdSettings = settings as TelrovexCommandModuleSettings;

                funcIDList.Add(FuncID.PowerSave);
                funcIDList.Add(FuncID.BatteryCheck);
                funcIDList.Add(FuncID.MainsCheck);

                funcIDList.Add(FuncID.Isolate);
                funcIDList.Add(FuncID.Test);
                funcIDList.Add(FuncID.Reset);

                funcIDList.Add(FuncID.CMMode);
                funcIDList.Add(FuncID.LoopBus);
                funcIDList.Add(FuncID.LoopTimeout);
                funcIDList.Add(FuncID.APICAddress);

                funcIDList.Add(FuncID.FaultLatch);
                funcIDList.Add(FuncID.AlarmLatch);
                funcIDList.Add(FuncID.RemoteIsolate);
                funcIDList.Add(FuncID.RemoteReset);
                funcIDList.Add(FuncID.RemoteDayNight);
                funcIDList.Add(FuncID.ProgIsolate);
                funcIDList.Add(FuncID.Cascading);

                // For command modules, the clock codes sit between the action codes and the matrix
                // codes.
                if (includingTime)
                {
                    funcIDList.Add(FuncID.Hour);
                    funcIDList.Add(FuncID.Minute);
                    funcIDList.Add(FuncID.Day);
                    funcIDList.Add(FuncID.Month);
                    funcIDList.Add(FuncID.Year);
                }

                funcIDList.Add(FuncID.MatrixEnable);
                funcIDList.Add(FuncID.MatrixAddress);

                funcIDList.Add(FuncID.UserAccesCodeB1);
                funcIDList.Add(FuncID.UserAccesCodeB2);

                for (int i = 0; i < 16; i++)
                {
                    funcIDList.Add((FuncID)(64 + i));
                }

                // The matrix and bus ranges use the object's array lengths exactly as the encoder
                // does, so both agree on the codes from 144 and from 164 onward.
                for (int i = 0; i < cmdSettings.DevMatrixScan.LinkMatrix.Length; i++)
                {
                    funcIDList.Add((FuncID)(144 + i));
                }

                for (int i = 0; i < (cmdSettings.DevBusSetup as DeviceBusSetupTelrovex).BusDevices.Length; i++)
                {
                    funcIDList.Add((FuncID)(164 + i));
                }
            }
            else
            {
                TelrovexDetectorSettings detSettings = settings as TelrovexDetectorSettings;

                // StratosNano lists only FastLearn, the optional clock codes, ChartRate and the 16
                // device text codes.
                if (detSettings.DevInfo.DeviceType == DeviceType.StratosNano)
                {
                    // FastLearn is listed only when it is enabled, so a disabled fast learn is
                    // never written to a StratosNano.
                    if ((detSettings.DevLevels as DeviceLevelsNano).FastLearnEnable)
                    {
                        funcIDList.Add(FuncID.FastLearn);
                    }
                    if (includingTime)
                    {
                        funcIDList.Add(FuncID.Hour);
                        funcIDList.Add(FuncID.Minute);
                        funcIDList.Add(FuncID.Day);
                        funcIDList.Add(FuncID.Month);
                        funcIDList.Add(FuncID.Year);
                    }
                    funcIDList.Add(FuncID.ChartRate);
                    for (int i = 0; i < 16; i++)
                    {
                        funcIDList.Add((FuncID)(64 + i));
                    }
                }
                else
                {
                    // Other detectors get the full list below: actions, day/night, front panel,
                    // power, reference, text, levels, miscellaneous and flow codes.
                    funcIDList.Add(FuncID.AlarmLatch);
                    funcIDList.Add(FuncID.RemoteReset);
                    funcIDList.Add(FuncID.Cascading);
                    funcIDList.Add(FuncID.RemoteIsolate);
                    funcIDList.Add(FuncID.ProgIsolate);
                    funcIDList.Add(FuncID.FaultLatch);
                    funcIDList.Add(FuncID.RemoteDayNight);

                    funcIDList.Add(FuncID.DayStart);
                    funcIDList.Add(FuncID.NightStart);

                    funcIDList.Add(FuncID.Isolate);
                    funcIDList.Add(FuncID.Test);
                    funcIDList.Add(FuncID.Reset);

                    funcIDList.Add(FuncID.PowerSave);
                    funcIDList.Add(FuncID.MainsCheck);
                    funcIDList.Add(FuncID.BatteryCheck);

                    funcIDList.Add(FuncID.ReferenceEnable);
                    funcIDList.Add(FuncID.ReferenceLevel);
                    funcIDList.Add(FuncID.ReferenceBackoff);
                    funcIDList.Add(FuncID.ReferDetector);

                    for (int i = 0; i < 16; i++)
                    {
                        funcIDList.Add((FuncID)(64 + i));
                    }

                    // The F2 LSB code is listed, so it is written carrying the 0 the encoder fixes
                    // there.
                    funcIDList.Add(FuncID.F1AlarmLevel);
                    funcIDList.Add(FuncID.F2AlarmLevelMSB);
                    funcIDList.Add(FuncID.F2AlarmLevelLSB);
                    funcIDList.Add(FuncID.F2AlarmDelay);
                    funcIDList.Add(FuncID.AlarmFactor);
                    funcIDList.Add(FuncID.ClassiOverride);
                    funcIDList.Add(FuncID.PrealarmLevel);
                    funcIDList.Add(FuncID.AuxLevel);
                    funcIDList.Add(FuncID.Fire1Delay);
                    funcIDList.Add(FuncID.PreAlarmDelay);
                    funcIDList.Add(FuncID.AuxDelay);
                    funcIDList.Add(FuncID.AutoFastLearn);
                    funcIDList.Add(FuncID.FastLearn);
                    funcIDList.Add(FuncID.DemoMode);
                    funcIDList.Add(FuncID.TimeOverride);
                    funcIDList.Add(FuncID.LaserDust);
                    funcIDList.Add(FuncID.FactoryDefault);
                    funcIDList.Add(FuncID.ChartRate);

                    if ((detSettings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth == 0)
                    {
                        funcIDList.Add(FuncID.FilterExpirMonth);
                        funcIDList.Add(FuncID.FilterExpirYear);
                    }
                    else
                    {
                        funcIDList.Add(FuncID.FilterExpirMonth);
                        funcIDList.Add(FuncID.FilterExpirYear);
                    }
                    funcIDList.Add(FuncID.UserAccesCodeB1);
                    funcIDList.Add(FuncID.UserAccesCodeB2);
                    funcIDList.Add(FuncID.FilterStatus);

                    // FlowDelay, FlowSetup and the pipe 1 codes are listed for every non-Nano
                    // detector. FlowSensorEnabled and BlowerSpeed are listed only for
                    // StratosHSSD2, below.
                    funcIDList.Add(FuncID.FlowDelay);
                    funcIDList.Add(FuncID.FlowSetup);
                    funcIDList.Add(FuncID.CurrentFlow1);
                    funcIDList.Add(FuncID.LowFlow1);
                    funcIDList.Add(FuncID.HighFlow1);
                    
                    // Here the clock codes come after the pipe 1 codes, while in the Nano branch
                    // they come before ChartRate.
                    if (includingTime)
                    { 
                        funcIDList.Add(FuncID.Hour);
                        funcIDList.Add(FuncID.Minute);
                        funcIDList.Add(FuncID.Day);
                        funcIDList.Add(FuncID.Month);
                        funcIDList.Add(FuncID.Year);
                    }

                    // StratosHSSD2 adds the flow sensor mask, the blower speed and pipes 2 to 4.
                    if (detSettings.DevInfo.DeviceType == DeviceType.StratosHSSD2)
                    {
                        funcIDList.Add(FuncID.FlowSensorEnabled);
                        funcIDList.Add(FuncID.BlowerSpeed);
                        funcIDList.Add(FuncID.CurrentFlow2);
                        funcIDList.Add(FuncID.LowFlow2);
                        funcIDList.Add(FuncID.HighFlow2);
                        funcIDList.Add(FuncID.CurrentFlow3);
                        funcIDList.Add(FuncID.LowFlow3);
                        funcIDList.Add(FuncID.HighFlow3);
                        funcIDList.Add(FuncID.CurrentFlow4);
                        funcIDList.Add(FuncID.LowFlow4);
                        funcIDList.Add(FuncID.HighFlow4);
                    }
                }
            }
            return funcIDList;
        }

        /// <summary>
        /// Returns the codes to write by broadcast to detectors. It matches the detector branch of
        /// GetAllFuncID, except that the 16 device text codes are left out for every type, so a
        /// broadcast never changes a device's text.
        /// </summary>
        public static List<FuncID> GetBroadcastWritableFuncID(TelrovexDetectorSettings settings, bool includingTime)
        {
            List<FuncID> funcIDList = new List<FuncID>();

            TelrovexDetectorSettings detSettings = settings;

            // StratosNano lists FastLearn when it is enabled, the clock codes when requested, and
            // then ChartRate.
            if (detSettings.DevInfo.DeviceType == DeviceType.StratosNano)
            {
                if ((detSettings.DevLevels as DeviceLevelsNano).FastLearnEnable)
                {
                    funcIDList.Add(FuncID.FastLearn);
                }
                if (includingTime)
                {
                    funcIDList.Add(FuncID.Hour);
                    funcIDList.Add(FuncID.Minute);
                    funcIDList.Add(FuncID.Day);
                    funcIDList.Add(FuncID.Month);
                    funcIDList.Add(FuncID.Year);
                }
                funcIDList.Add(FuncID.ChartRate);
            }
            else
            {
                // Other detectors list the actions, day/night, front panel, power and reference
                // codes, and then the levels, miscellaneous and flow codes, in the same order
                // GetAllFuncID uses.
                funcIDList.Add(FuncID.AlarmLatch);
                funcIDList.Add(FuncID.RemoteReset);
                funcIDList.Add(FuncID.Cascading);
                funcIDList.Add(FuncID.RemoteIsolate);
                funcIDList.Add(FuncID.ProgIsolate);
                funcIDList.Add(FuncID.FaultLatch);
                funcIDList.Add(FuncID.RemoteDayNight);

                funcIDList.Add(FuncID.DayStart);
                funcIDList.Add(FuncID.NightStart);

                funcIDList.Add(FuncID.Isolate);
                funcIDList.Add(FuncID.Test);
                funcIDList.Add(FuncID.Reset);

                funcIDList.Add(FuncID.PowerSave);
                funcIDList.Add(FuncID.MainsCheck);
                funcIDList.Add(FuncID.BatteryCheck);

                funcIDList.Add(FuncID.ReferenceEnable);
                funcIDList.Add(FuncID.ReferenceLevel);
                funcIDList.Add(FuncID.ReferenceBackoff);
                funcIDList.Add(FuncID.ReferDetector);

                funcIDList.Add(FuncID.F1AlarmLevel);
                funcIDList.Add(FuncID.F2AlarmLevelMSB);
                funcIDList.Add(FuncID.F2AlarmLevelLSB);
                funcIDList.Add(FuncID.F2AlarmDelay);
                funcIDList.Add(FuncID.AlarmFactor);
                funcIDList.Add(FuncID.ClassiOverride);
                funcIDList.Add(FuncID.PrealarmLevel);
                funcIDList.Add(FuncID.AuxLevel);
                funcIDList.Add(FuncID.Fire1Delay);
                funcIDList.Add(FuncID.PreAlarmDelay);
                funcIDList.Add(FuncID.AuxDelay);
                funcIDList.Add(FuncID.AutoFastLearn);
                funcIDList.Add(FuncID.FastLearn);
                funcIDList.Add(FuncID.DemoMode);
                funcIDList.Add(FuncID.TimeOverride);
                funcIDList.Add(FuncID.LaserDust);
                funcIDList.Add(FuncID.FactoryDefault);
                funcIDList.Add(FuncID.ChartRate);

                if ((detSettings.DevMiscellaneous as DeviceMiscellaneousTelrovex).SeparatorExpiryMonth == 0)
                {
                    funcIDList.Add(FuncID.FilterExpirMonth);
                    funcIDList.Add(FuncID.FilterExpirYear);
                }
                else
                {
                    funcIDList.Add(FuncID.FilterExpirMonth);
                    funcIDList.Add(FuncID.FilterExpirYear);
                }
                funcIDList.Add(FuncID.UserAccesCodeB1);
                funcIDList.Add(FuncID.UserAccesCodeB2);
                funcIDList.Add(FuncID.FilterStatus);

                funcIDList.Add(FuncID.FlowDelay);
                funcIDList.Add(FuncID.FlowSetup);
                funcIDList.Add(FuncID.CurrentFlow1);
                funcIDList.Add(FuncID.LowFlow1);
                funcIDList.Add(FuncID.HighFlow1);

                // Clock codes follow the pipe 1 codes when includingTime is true.
                if (includingTime)
                {
                    funcIDList.Add(FuncID.Hour);
                    funcIDList.Add(FuncID.Minute);
                    funcIDList.Add(FuncID.Day);
                    funcIDList.Add(FuncID.Month);
                    funcIDList.Add(FuncID.Year);
                }

                // StratosHSSD2 adds the flow sensor mask, the blower speed and pipes 2 to 4, as in
                // GetAllFuncID.
                if (detSettings.DevInfo.DeviceType == DeviceType.StratosHSSD2)
                {
                    funcIDList.Add(FuncID.FlowSensorEnabled);
                    funcIDList.Add(FuncID.BlowerSpeed);
                    funcIDList.Add(FuncID.CurrentFlow2);
                    funcIDList.Add(FuncID.LowFlow2);
                    funcIDList.Add(FuncID.HighFlow2);
                    funcIDList.Add(FuncID.CurrentFlow3);
                    funcIDList.Add(FuncID.LowFlow3);
                    funcIDList.Add(FuncID.HighFlow3);
                    funcIDList.Add(FuncID.CurrentFlow4);
                    funcIDList.Add(FuncID.LowFlow4);
                    funcIDList.Add(FuncID.HighFlow4);
                }
            }

            return funcIDList;
        }
    }
}
