/*
 * Holds only enum types and no logic. Each enum maps a name onto the number that a frame or log
 * record carries. Casting an integer to one of these enums never fails: a number with no member
 * simply stays as that number. The [Flags] enums are bit sets that combine with | and are tested
 * with &, while each of the others holds one value. Several enums reuse a number, so turning such
 * a number back into text gives one of the sharing names and not a chosen one.
 */
using System;




namespace ZensaVel
{
    /// <summary>
    /// Each member is the one byte that opens a frame. Short and standard frames, the V2 and V3
    /// forms, and the PSU, PCV2 and PCV3 variants each have their own value, and every poll has a
    /// separate response value. The first byte alone therefore tells a reader which frame layout
    /// follows.
    /// </summary>
    public enum StartChar
    {
        ShortPoll = 0x3F,
        ShortResponse = 0x40,
        PollResponseV3 = 0x5B,
        PollPSU = 0x26,
        PollPSUResponse = 0x2A,
        StandardPollV2 = 0x3E,
        StandardPollV3 = 0x7D,
        StandardResponseV2 = 0x3C,
        StandardResponseV3 = 0x7B,
        StandardPollPSU = 0x23,
        StandardResponsePSU = 0x2B,
        StandardPollPCV2 = 0x3A,
        StandardPollPCV3 = 0x3B,
        StandardResponsePCV2 = 0x2F,
        StandardResponsePCV3 = 0x2E,

    }

    /// <summary>
    /// Numbers rise with the version in each name, so two members compare correctly with &lt; or
    /// &gt;. Unknown is 0, which is also the default of an unset field.
    /// </summary>
    public enum ZensaVelVersion
    {
        Unknown = 0,
        Version324 = 1,
        Version325 = 2,
        Version330 = 3,
        Version331 = 4,
        Version340 = 5,
        Version341 = 6,
    }

    /// <summary>
    /// Each member's number is its timeout length, read by casting to int. Several members share a
    /// number (20000, 10000, 30000, 5000 and 15000). Enum.ToString on such a value may return any
    /// of the sharing names, and a switch cannot list two of them as separate cases.
    /// </summary>
    public enum ResponseTimeout
    {
        AlarmLevels = 20000,
        GetChartRecord = 20000,
        GetEventLog = 20000,
        SendFile = 80000,
        GetConfiguration = 30000,
        GetHistogram = 5000,
        ConfigureSession = 10000,
        GetStatus = 5000,
        GetFile = 35000,
        PutConfiguration = 30000,
        DeviceQuery = 10000,
        GetStatusFlags = 10000,
        GetInputsStatus = 10000,
        DateTime = 15000,
        UpgradeFile = 10000,
        WaitFileProcess = 70000,
        ReadNetworkMap = 15000,
        ExecuteDebugCommand = 30000,
        QuickQuery = 3000,
    }

    /// <summary>
    /// InProgress is 0, so an unset status reads as still in progress rather than as a finished
    /// result.
    /// </summary>
    public enum UpgradeStatusCode
    {
        InProgress = 0,
        Failed = 1,
        Success = 2,
    }

    /// <summary>
    /// None, meaning no error, is 7 rather than 0. The default value 0 matches no member, so a
    /// zero-initialised field holds neither an error nor None.
    /// </summary>
    public enum UpgradeErrorCode
    {
        AlreadyUpgrading = 1,
        Aborted = 2,
        Cancelled = 3,
        FileNotFound = 4,
        FileID = 5,
        UnknownError = 6,
        None = 7,
    }

    /// <summary>
    /// As in UpgradeErrorCode, None is the highest value (3) and 0 has no member.
    /// </summary>
    public enum PutErrorCode
    {
        UnexpectedError = 1,
        InvalidConfigurationValue = 2,
        None = 3,
    }

    /// <summary>
    /// None is 4 and 0 has no member, so the default value is not None.
    /// </summary>
    public enum OperationResultErrorCode
    {
        Transmitting = 1,
        InvalidMode = 2,
        InvalidParameter = 3,
        None = 0x4,
    }

    public enum StatusLearning
    {
        None = 0,
        Fast = 1,
        Intermediate = 2,
    }

    /// <summary>
    /// The fire rates take 0 to 4 and the flow rates take 5 to 9, in the same period order.
    /// Subtracting 5 from a flow rate gives the fire rate with the same period: Flow10Min 7 minus 5
    /// is 2, which is Fire10Min.
    /// </summary>
    public enum NanoChartRate
    {
        Fire2Min = 0,
        Fire5Min = 1,
        Fire10Min = 2,
        Fire20Min = 3,
        Fire50Min = 4,
        Flow2Min = 5,
        Flow5Min = 6,
        Flow10Min = 7,
        Flow20Min = 8,
        Flow50Min = 9,
    }

    /// <summary>
    /// Values 1 to 4 follow the same order as the test warning events EV_INSTALL_TEST_WRN to
    /// EV_OUTPUT_TEST_WRN (40 to 43). Value 0 has no member.
    /// </summary>
    public enum TestTypeCode
    {
        InstallationTest = 0x1,
        UserInterfaceTest = 0x2,
        InputTest = 0x3,
        OutputTest = 0x4,
    }

    /// <summary>
    /// Members are grouped by suffix, not by number: ALR marks alarms, FLT faults, WRN warnings,
    /// and the rest are plain events. The numbers are spread across these groups from 0 to 98. Each
    /// matrix-scan alarm is its plain alarm plus 92, for example EV_F1_ALR 3 and
    /// EV_MATRIX_SCAN_F1_ALR 95.
    /// </summary>
    public enum MultisenseEventType
    {
        EV_NONE = 0,
        EV_AUX_ALR = 1,
        EV_PRE_ALR = 2,
        EV_F1_ALR = 3,
        EV_F2_ALR = 4,
        EV_MATRIX_SCAN_AUX_ALR = 93,
        EV_MATRIX_SCAN_PRE_ALR = 94,
        EV_MATRIX_SCAN_F1_ALR = 95,
        EV_MATRIX_SCAN_F2_ALR = 96,
        EV_FLOW_LOW_FLT = 5,
        EV_FLOW_HIGH_FLT = 6,
        EV_FLOW_SENSOR_FLT = 7,
        EV_LONG_TERM_FLOW_LOW_FLT = 81,
        EV_LONG_TERM_FLOW_HIGH_FLT = 82,
        EV_FLOW_UNSTABLE_FLT = 89,
        EV_TEMPERATURE_FLT = 10,
        EV_FILTER_BLOCKED_FLT = 11,
        EV_FILTER_REMOVED_FLT = 12,
        EV_LASER_HEAD_FLT = 13,
        EV_BLW_MOTOR_FLT = 14,
        EV_BLW_POWER_FLT = 15,
        EV_NODE_OFFLINE_FLT = 16,
        EV_REPEAT_ADDR_FLT = 17,
        EV_MAX_CLUST_DETS_FLT = 18,
        EV_NO_CLUST_DETS_FLT = 19,
        EV_SNP_OPEN_LOOP_FLT = 20,
        EV_SN_OPEN_LOOP_FLT = 21,
        EV_REFERENCE_FLT = 22,
        EV_INVALID_ADDR_FLT = 23,
        EV_FRONT_COVER_FLT = 24,
        EV_INPUT_OPEN_FLT = 25,
        EV_INPUT_SHORT_FLT = 26,
        EV_BATTERY_FLT = 27,
        EV_MAINS_FLT = 28,
        EV_POWER_SUP_LOW_FLT = 29,
        EV_INT_MEM_SUP_FLT = 30,
        EV_EXT_MEM_SUP_FLT = 31,
        EV_WATCHDOG_RST_FLT = 32,
        EV_RTC_FLT = 33,
        EV_NO_CALIB_FLT = 34,
        EV_VERSION_INC_FLT = 35,
        EV_SUBSTYSTEM_FLT = 36,
        EV_RTC_SYNC_FLT = 37,
        EV_TASK_SUPERVISON_FLT = 38,
        EV_MULT_DISPLAYS_FLT = 84,
        EV_NO_PIPE_CALIB_FLT = 85,
        EV_INVALID_PIPE_CALIB_FLT = 86,
        EV_DISPLAY_OFFLINE_FLT = 90,
        EV_CM_REDUNDANCY_FLT = 91,
        EV_CRITICAL_TEMP = 98,
        EV_FLOW_LOW_RANGE_LIM_WRN = 8,
        EV_FLOW_HIGH_RANGE_LIM_WRN = 9,
        EV_DISABLED_WRN = 39,
        EV_INSTALL_TEST_WRN = 40,
        EV_UI_TEST_WRN = 41,
        EV_INPUT_TEST_WRN = 42,
        EV_OUTPUT_TEST_WRN = 43,
        EV_DETECTION_ABORTED_WRN = 44,
        EV_FAST_LEARN = 46,
        EV_POWER_SAVE_MODE = 53,
        EV_TFT_TEST_WRN = 79,
        EV_KEYS_TEST_WRN = 80,
        EV_PIPE_CALIB = 59,
        EV_CLASSIF_OVERRIDE = 50,
        EV_DETECTOR_REPLACED_WRN = 92,
        EV_MAXIMUM_TEMP = 97,
        EV_DAY_NIGHT = 45,
        EV_INTERMEDIATE_LEARN = 47,
        EV_SYS_DEACT = 48,
        EV_MANUF_TEST = 49,
        EV_SENSOR_NOISE = 51,
        EV_PROG_ISOLATE = 52,
        EV_POWER_SAVE_IGNORED = 83,
        EV_NORMAL_MODE = 87,
        EV_FW_UPDATED = 54,
        EV_SYSTEM_RESET = 55,
        EV_LOG_ERASED = 56,
        EV_CHART_ERASED = 57,
        EV_OUTPUT_STS_CH = 58,
        EV_INTERM_OVERRIDE = 60,
        EV_USER_ACC_OK = 61,
        EV_USER_ACC_KO = 62,
        EV_USER_ACC_LOGOUT = 63,
        EV_USER_ACC_TOUT = 64,
        EV_LANGUAGE_CHANGED = 65,
        EV_ALM_FACTOR_CHANGED = 66,
        EV_D_N_HOUR_CHANGED = 67,
        EV_RTC_SYNCED = 68,
        EV_STARTUP = 69,
        EV_CONFIG_OPERATION = 70,
        EV_CONFIG_CHANGED = 88,
        EV_BMS_CONNECTED = 71,
        EV_CMD_MOD_STATUS = 72,
        EV_FUNCTION_CHANGED = 73,
        EV_FUNCTION_DOWNLOAD = 74,
        EV_BAD_FUNCTION_DOWNLOAD = 75,
        EV_DIAGNOSTICS = 76,
        EV_FLOW_CALIB = 77,
        EV_FLOW_SETUP = 78,
    }

    /// <summary>
    /// Codes run without gaps from 0 to 22. The literals switch from hex at 0x9 to decimal at 10,
    /// which does not change their meaning.
    /// </summary>
    public enum ParamIDLogCode
    {
        EC_CFG_NEW_LEVEL_PREALARM = 0x0,
        EC_CFG_NEW_LEVEL_AUX = 0x1,
        EC_CFG_NEW_LEVEL_FIRE1 = 0x2,
        EC_CFG_NEW_LEVEL_FIRE2 = 0x3,
        EC_CFG_NEW_ALARM_FACTOR = 0x4,

        EC_CFG_NEW_CASCADE_MODE = 0x5,

        EC_CFG_NEW_DELAY_PREALARM = 0x6,
        EC_CFG_NEW_DELAY_AUX = 0x7,
        EC_CFG_NEW_DELAY_FIRE1 = 0x8,
        EC_CFG_NEW_DELAY_FIRE2 = 0x9,
        EC_CFG_NEW_DELAY_OVERRIDE = 10,

        EC_CFG_NEW_FLOW_HIGH_LIMIT = 11,
        EC_CFG_NEW_FLOW_LOW_LIMIT = 12,

        EC_CFG_NEW_BLOWER_SPEED = 13,

        EC_CFG_NEW_POWER_SAVE_MODE = 14,

        EC_CFG_NEW_CSF_AUTOFAST_LEARN = 15,

        EC_CFG_NEW_CSF_DEMO_MODE = 16,

        EC_CFG_NEW_CSF_OVERRIDE_OFFSET = 17,
        EC_CFG_NEW_CSF_LDD = 18,

        EC_CFG_NEW_CSF_REFERENCE_ENABLE = 19,
        EC_CFG_NEW_CSF_REFERENCE_LEVEL = 20,
        EC_CFG_NEW_CSF_REF_BACKOFFSET = 21,
        EC_CFG_NEW_CSF_REF_ADDRESS = 22,

    }

    public enum SavingDayLight
    {
        European = 0,
        US = 1,
        Austalian = 2,
        Manual = 3,
    }

    public enum TimeFormat
    {
        h24 = 0,
        h12 = 1,
    }

    /// <summary>
    /// Numbers 0 to 17 match OutRoleLogCode one for one, for example FilterBlocked 0xA and
    /// DustFilterBlocked 10. A cast between the two enums therefore keeps the role.
    /// </summary>
    public enum OutputFunction
    {
        GeneralAlarm = 0,
        AuxAlarm = 0x1,
        PreAlarm = 0x2,
        Fire1Alarm = 0x3,
        Fire2Alarm = 0x4,
        GeneralFault = 0x5,
        BatteryFault = 0x6,
        MainsFault = 0x7,
        PowerOffFault = 0x8,
        FlowFault = 0x9,
        FilterBlocked = 0xA,
        FilterRemoved = 0xB,
        LaserFault = 0xC,
        BlowerFault = 0xD,
        FrontCoverRemoved = 0xE,
        GeneralWarning = 0xF,
        DisableMode = 0x10,
        TestMode = 0x11,
    }

    public enum SoftKey
    {
        Unused = 0,
        Reset = 1,
        Test = 2,
        Disable = 3,
    }

    /// <summary>
    /// Each remote level is the matching local level plus 4, for example AccessLevel3 3 and
    /// RemoteAccessLevel3 7. Value 0 has no member.
    /// </summary>
    public enum NetworkAccessLevelCode
    {
        AccessLevel1 = 1,
        AccessLevel2 = 2,
        AccessLevel3 = 3,
        AccessLevel4 = 4,
        RemoteAccessLevel1 = 5,
        RemoteAccessLevel2 = 6,
        RemoteAccessLevel3 = 7,
        RemoteAccessLevel4 = 8,
    }

    public enum TimeSyncSourceLogCode
    {
        Auto = 0,
        Manual = 1,
        Startup = 2,
        Daylight = 3,
    }

    /// <summary>
    /// Codes run from 0 to 5 with no gaps, so PowerOff is also the default value.
    /// </summary>
    public enum StartupModeLogCode
    {
        PowerOff = 0,
        PowerOn = 1,
        Wakeup = 2,
        ResetPin = 3,
        SWReset = 4,
        WDTReset = 5
    }

    /// <summary>
    /// The Special codes 7 to 9 mirror Start, FastCompleted and Completed (4 to 6), each plus 3.
    /// </summary>
    public enum PipeLogCode
    {
        Rejected = 0,
        Accepted = 1,
        AbortRange = 2, 
        AbortFlow = 3, 
        Start = 4, 
        FastCompleted = 5, 
        Completed = 6, 
        SpecialStart = 7, 
        SpecialFastCompleted = 8, 
        SpecialCompleted = 9
    }

    /// <summary>
    /// All is 0 and the groups run from 1 to 0x1E. EndOfParameters shares 0x1E with MatrixScan, so
    /// it names the last group rather than one past it. A loop over the groups up to
    /// EndOfParameters must use &lt;=, or MatrixScan is skipped. ToString on 0x1E may return either
    /// name.
    /// </summary>
    public enum ProgrammableParameters
    {
        All = 0x0,
        Localization = 0x1,
        Passwords = 0x2,
        ScreenProperties = 0x3,
        DeviceDetails = 0x4,
        LatchingStatus = 0x5,
        Input1 = 0x6,
        Input2 = 0x7,
        Input3 = 0x8,
        Input4 = 0x9,
        Input5 = 0xA,
        Output1 = 0xB,
        Output2 = 0xC,
        Output3 = 0xD,
        AlarmLevels = 0xE,
        AlarmDelays = 0xF,
        Classifire = 0x10,
        DayNight = 0x11,
        Flow = 0x12,
        Referencing = 0x13,
        Bus = 0x14,
        Bms = 0x15,
        TcpIp = 0x16,
        ChartRecordRate = 0x17,
        ProgrammedIsolate = 0x18,
        EmailAccount1 = 0x19, 
        EmailAccount2 = 0x1A,
        EmailAccount3 = 0x1B, 
        EmailAccount4 = 0x1C, 
        EmailServer = 0x1D,
        MatrixScan = 0x1E,
        EndOfParameters = 0x1E,

    }

    public enum SourceLogCode
    {
        User = 0,
        Input = 1,
        Network = 2,
        Auto = 3
    }

    public enum SubLogCode
    {
        Orientation = 0,
        Address = 1,
        CPLD = 2,
        I2C = 3,
        SPU = 4
    }

    /// <summary>
    /// Keeps the same numbers as OutputFunction for the same roles, so a logged role casts directly
    /// to an output function.
    /// </summary>
    public enum OutRoleLogCode
    {
        GeneralAlarm = 0,
        AuxAlarm = 1,
        PreAlarm = 2,
        Fire1Alarm = 3,
        Fire2Alarm = 4,
        GeneralFault = 5,
        BatteryFault = 6,
        MainsFault = 7,
        PowerOffFault = 8,
        FlowFault = 9,
        DustFilterBlocked = 10,
        DustFilterRemoved = 11,
        LaserHeadFault = 12,
        BlowerFault = 13,
        FrontCoverRemoved = 14,
        GeneralWarning = 15,
        DisableMode = 16,
        TestMode = 17,
    }

    /// <summary>
    /// Codes 0 to 10 run without gaps, with KeyPad written in hex as 0xA.
    /// </summary>
    public enum VerLogCode
    {
        Hardware = 0,
        Manufacturing = 1,
        Config = 2,
        DCMCalibration = 3,
        ExternalMemory = 4,
        ZensavelPlus = 5,
        Zensavel = 6,
        SpuFw = 7,
        EventLogFile = 8,
        LanguageFile = 9,
        KeyPad = 0xA
    }

    /// <summary>
    /// Each member is one bit (1 through 256, bits 0 to 8), so several states can be set at once.
    /// Test a state with &amp; or HasFlag. HasFlag(None) is true for every value because None is 0.
    /// </summary>
    [Flags]
    public enum StatusFlagsCode
    {
        None = 0x0,
        SystemDisabled = 1,
        ManufacturingCalibration = 2,
        FlowSetup = 4,
        PipeCalibration = 8,
        Aborted = 16,
        ClassiFire = 32,
        FinePipeCalibration = 64,
        FlowOptimization = 128,
        FineFlowOptimmization = 256
    }

    /// <summary>
    /// Backed by a byte, so a value fits one byte of a frame. Only bit 2 (value 4) has a name, and
    /// the other seven bits pass through a cast unnamed.
    /// </summary>
    [Flags]
    public enum SetupFlags : byte
    {
        None = 0x0,
        ProgrammedIsolate = 4
    }

    /// <summary>
    /// Uses bits 0 to 18, with SpecialPipeCalibration the highest at 262144 (1 &lt;&lt; 18), so the
    /// whole set fits in an int. For example, Isolated | PowerSave is 1 + 512 = 513, and &amp; with
    /// 512 picks PowerSave back out.
    /// </summary>
    [Flags]
    public enum WarningFlags
    {
        None = 0x0,
        Isolated = 1,
        InstallationTest = 2,
        UILEDTest = 4,
        UITFTTest = 8,
        UIKeysTest = 16,
        InputTest = 32,
        OutputTest = 64,
        DetectionAborted = 128,
        FastLearn = 256,
        PowerSave = 512,
        FlowLowRangeLimit = 1024,
        FlowHighRangeLimit = 2048,
        DemoMode = 4096,
        DetectorReplaced = 8192,
        FlowSetup = 16384,
        PipeCalibration = 32768,
        ClassifireOverride = 65536,
        HighTemperature = 131072,
        SpecialPipeCalibration = 262144
    }

    /// <summary>
    /// Metric is 0, so an unset value reads as metric.
    /// </summary>
    public enum Units
    {
        Metric = 0,
        US = 1
    }

    /// <summary>
    /// Function codes of the legacy settings table. FuncID n is the byte at offset n - 1 of the
    /// 181-byte table, so AccessCode 1 is the first byte and CMMode 180 the last read. Device text,
    /// matrix masks and bus addresses are runs of consecutive codes, each with a second name for its
    /// first member (DevText, MatrixMask1 to 14, BusMask). KsValue and HornSpeaker bound the logged
    /// codes (FuncID - 1) of the device text. Codes above EndOfFuncs are the extension list.
    /// </summary>
    public enum FuncID : byte
    {
        AccessCode = 1,
        AccessCode2 = 2,
        FactoryDefault = 3,
        NumDetectors = 4,
        ReferenceEnable = 5,
        RemoteReferenceEnable = 6,
        ReferenceLevel = 7,
        ReferenceBackoff = 8,
        FastLearn = 9,
        PrealarmLevel = 10,
        AuxLevel = 11,
        Fire1Delay = 12,
        PreAlarmDelay = 13,
        AuxDelay = 14,
        Hour = 17,
        Minute = 18,
        Day = 19,
        Month = 20,
        Year = 21,
        BatteryCheck = 22,
        MainsCheck = 23,
        FlowSensorEnabled = 24,
        DemoMode = 25,
        FlowDelay = 26,
        AlarmLatch = 27,
        RemoteReset = 28,
        Cascading = 29,
        TimeOverride = 30,
        UserAccesCodeB1 = 31,
        UserAccesCodeB2 = 32,
        DayStart = 33,
        NightStart = 34,
        Isolate = 35,
        Test = 36,
        Reset = 37,
        AlarmFactor = 38,
        ClassiOverride = 39,
        RemoteIsolate = 40,
        ProgIsolate = 41,
        BlowerSpeed = 42,
        WatchdogCount = 43,
        FlowSetup = 44,
        DeviceType = 45,
        FWNumber = 46,
        ChartRate = 47,
        FaultLatch = 48,
        RemoteMimc = 49,
        PowerSave = 50,
        FilterStatus = 51,
        AutoFastLearn = 52,
        LaserDust = 53,
        RemoteDayNight = 54,
        Bargraph = 55,
        FilterExpirMonth = 56,
        FilterExpirYear = 57,
        Runtime10000 = 58,
        Runtime100 = 59,
        Runtime1 = 60,
        ReferDetector = 61,
        OutputReferEnable = 62,
        DetLevel = 63,
        KsValue = 63,
        DevText = 64,
        DeviceText1 = 64,
        DeviceText16 = 79,
        HornSpeaker = 79,
        CurrentFlow1 = 80,
        LowFlow1 = 81,
        HighFlow1 = 82,
        CurrentFlow2 = 83,
        LowFlow2 = 84,
        HighFlow2 = 85,
        CurrentFlow3 = 86,
        LowFlow3 = 87,
        HighFlow3 = 88,
        CurrentFlow4 = 89,
        LowFlow4 = 90,
        HighFlow4 = 91,
        F1AlarmLevel = 92,
        F2AlarmLevelMSB = 93,
        F2AlarmLevelLSB = 94,
        F2AlarmDelay = 95,
        NetworkingFaults = 96,
        LoopBus = 141,
        MatrixEnable = 142,
        MatrixAddress = 143,
        MatrixMask1 = 144,
        MatrixMask2 = 145,
        MatrixMask3 = 146,
        MatrixMask4 = 147,
        MatrixMask5 = 148,
        MatrixMask6 = 149,
        MatrixMask7 = 150,
        MatrixMask8 = 151,
        MatrixMask9 = 152,
        MatrixMask10 = 153,
        MatrixMask11 = 154,
        MatrixMask12 = 155,
        MatrixMask13 = 156,
        MatrixMask14 = 157,
        Det1Address = 144,
        Det14Address = 157,
        LoopTimeout = 159,
        APICAddress = 161,
        BusScanEnabled = 162,
        BusScanProgress = 163,
        BusMask = 164,
        Device1BusAddr = 164,
        Device16BusAddr = 179,
        CMMode = 180,
        EndOfFuncs = 181,
    }

    /// <summary>
    /// Device model, sent as two hex characters. The code gives no numbers: members are numbered in
    /// the order the query decoder lists them, after Unknown.
    /// </summary>
    public enum DeviceType : byte
    {
        Unknown = 0,
        ModuLaserAdvancedDetector = 1,
        ModuLaserCMD = 2,
        ModuLaserSTD = 3,
        ModuLaserMIN = 4,
        ModuLaserStandardDetector = 5,
        PCCMDModule = 6,
        HSSD2PowerSupply = 7,
        HSSD2CMDModule = 8,
        VesdaE70D = 9,
        VesdaLaserplus = 10,
        StratosMicra25 = 11,
        StratosMicra100 = 12,
        Stamp25 = 13,
        Stamp100 = 14,
        StratosEx = 15,
        VesdaLaserCompact = 16,
        VesdaLaserFocus = 17,
        VesdaOpenHLI = 18,
        StratosNano = 19,
        DefaultDetector = 20,
        StratosMicra10 = 21,
        StratosHSSD = 22,
        StratosHSSD2 = 23,
        StratosQuadra = 24,
    }

    /// <summary>
    /// The command byte at frame position 2, numbered in the order the encoder uses them.
    /// </summary>
    public enum Command : byte
    {
        Reset = 0,
        Query = 1,
        Isolate = 2,
        Histogram = 3,
        EventLog = 4,
        ChartRecord = 5,
        GetFunction = 6,
        PutFunction = 7,
        LatchRelay = 8,
        Language = 9,
        GetFile = 10,
        EraseFile = 11,
        Status = 12,
        ConfigurationSession = 13,
        ExecuteOperation = 14,
        GetDateTime = 15,
        SetDateTime = 16,
        ReadNetworkMaps = 17,
        ProgrammedIsolate = 18,
        UpgradeFile = 19,
        WaitFileProcessed = 20,
        WriteFile = 21,
        NetworkStatus = 22,
        GetStatusFlags = 23,
        Diagnostics = 24,
        SetNetworkAccessLevel = 25,
    }

    /// <summary>
    /// File identifiers, two hex characters. None is 0; the rest are numbered in the order the code
    /// lists them.
    /// </summary>
    public enum FileID : byte
    {
        None = 0,
        ChartRecord = 1,
        ChartGraphical = 2,
        EventLog = 3,
        DanishLanguageFile = 4,
        DCUApplicationBinary = 5,
        DCUBootloaderBinary = 6,
        DCUManufacturingDataFile = 7,
        DefaultLogoFile = 8,
        DutchLanguageFile = 9,
        English2LanguageFile = 10,
        EnglishLanguageFile = 11,
        FrenchLanguageFile = 12,
        GermanLanguageFile = 13,
        ItalianLanguageFile = 14,
        MandarinLanguageFile = 15,
        MCUApplicationBinary = 16,
        MCUBootloader1Binary = 17,
        MCUBootloader2Binary = 18,
        MCUManufacturingDataFile = 19,
        MCUManufacturingTestBinary = 20,
        MCURecoveryBinary = 21,
        NorwegianLanguageFile = 22,
        PortugueseLanguageFile = 23,
        RussianLanguageFile = 24,
        SpanishLanguageFile = 25,
        SPUApplicationBinary = 26,
        SwedishLanguageFile = 27,
        UserLogoFile = 28,
    }

    /// <summary>
    /// Alarm bits of the status flags, two hex characters.
    /// </summary>
    [Flags]
    public enum AlarmFlags
    {
        None = 0x0,
    }

    /// <summary>
    /// Fault bits of the status flags, ten hex characters, so the set needs a long.
    /// </summary>
    [Flags]
    public enum FaultFlags : long
    {
        None = 0x0,
    }

    /// <summary>
    /// Status byte of a short response, two hex characters.
    /// </summary>
    [Flags]
    public enum BasicStatusFlags
    {
        None = 0x0,
    }

    /// <summary>
    /// Error code of a write-file or wait-processed reply; None is what a reply without an error
    /// gives.
    /// </summary>
    public enum FileErrorCode
    {
        None = 0,
    }

    /// <summary>
    /// Chart request mode, one hex character.
    /// </summary>
    public enum ChartMode
    {
        Graphical = 0,
        Date = 1,
        All = 2,
        ID = 3,
    }

    /// <summary>
    /// Event log request mode, one hex character. It shares the field with EventLogSearchMethod.
    /// </summary>
    public enum EventLogMode
    {
        Date = 0,
        Id = 1,
        All = 2,
        DateTime = 3,
        Erase = 4,
    }

    /// <summary>
    /// The encoder's names for the event log modes it sends.
    /// </summary>
    public enum EventLogSearchMethod
    {
        SearchByTimestamp = EventLogMode.Date,
        SearchByEventIndex = EventLogMode.Id,
        AllEvents = EventLogMode.All,
    }

    /// <summary>
    /// Operation of an execute-operation poll, two hex characters.
    /// </summary>
    public enum ExecuteOperationID
    {
        DeleteOverheatingTable,
        DeleteStudDetectionFix,
        SetCoolingStatus,
        SaveParameters,
        LoadParameters,
        RebootDevice,
        JaltatoTest
    }

    /// <summary>
    /// Operation of a configuration-session poll, one hex character: Start opens the session, the
    /// puts that follow take effect when Apply ends it and are dropped when Discard ends it.
    /// </summary>
    public enum ConfigurationSessionOperation
    {
        Start,
        Apply,
        Discard
    }

    /// <summary>
    /// Event codes of the legacy event log, two hex characters.
    /// </summary>
    public enum TelrovexEventType : byte
    {
        E_UNKNOWN = 0,
        E_NOEVENT = 1,
        E_AUXAL = 2,
        E_PREAL = 3,
        E_FIRE1AL = 4,
        E_FIRE2AL = 5,
        E_FIRE2AL2 = 6,
        E_ISOLATE = 7,
        E_NOTISOLATE = 8,
        E_REMISOLATEON = 9,
        E_REMISOLATEOFF = 10,
        E_PISOLATE = 11,
        E_REFFAULT = 12,
        E_FALARM = 13,
        E_OVERRIDE = 14,
        E_PISOLATEOFF = 15,
        E_BUSISOLATEON = 16,
        E_BUSISOLATEOFF = 17,
        E_RESET = 18,
        E_RRESET = 19,
        E_BUSRESET = 20,
        E_COMMSFAULT = 21,
        E_TEST = 22,
        E_FLOWSETUP = 23,
        E_FLOWSETUPOFF = 24,
        E_FLOWFAIL = 25,
        E_DAYST = 26,
        E_NIGHTST = 27,
        E_REMDAYNIGHTON = 28,
        E_REMDAYNIGHTOFF = 29,
        E_FAST = 30,
        E_FASTOFF = 31,
        E_INTOVER = 32,
        E_ACCESS = 33,
        E_TIMEOUT = 34,
        E_BADACCESS = 35,
        E_FNCHANGE = 36,
        E_FNDOWNLOAD = 37,
        E_BADFNDOWNLOAD = 38,
        E_WATCHDOG = 39,
        E_POWER = 40,
        E_POWEROFF = 41,
        E_MAINS = 42,
        E_BATT = 43,
        E_HEADFAULT = 44,
        E_FLOWLO = 45,
        E_FLOWHI = 46,
        E_RENEW = 47,
        E_FILTER = 48,
        E_LOOPFAULT = 49,
        E_PROCESS = 50,
        E_RTCFAIL = 51,
        E_BMSCONNECT = 52,
        E_BMSDISCONNECT = 53,
        E_FLOWCAL = 54,
        E_STANDBY = 55,
        E_NORMAL = 56,
        E_REMCLASSOVERON = 57,
        E_REMCLASSOVEROFF = 58,
        E_BLOWERROR = 59,
        E_BLOWON = 60,
        E_BLOWOFF = 61,
        E_MS_AUX3 = 62,
        E_MS_AUX4 = 63,
        E_MS_AUX5 = 64,
        E_MS_AUX6 = 65,
        E_MS_AUX7 = 66,
        E_WARNCOUNT = 67,
        E_FLOWLOW = 68,
        E_FLOWHIGH = 69,
    }

    /// <summary>
    /// Legacy chart rates: the fire rates take 0 to 9 and the flow rates 10 to 19, in the same
    /// period order.
    /// </summary>
    public enum TelrovexChartRate
    {
        Fire1Sec = 0,
        Fire5Sec = 1,
        Fire12Sec = 2,
        Fire30Sec = 3,
        Fire1Min = 4,
        Fire2Min = 5,
        Fire5Min = 6,
        Fire10Min = 7,
        Fire20Min = 8,
        Fire50Min = 9,
        Flow1Sec = 10,
        Flow5Sec = 11,
        Flow12Sec = 12,
        Flow30Sec = 13,
        Flow1Min = 14,
        Flow2Min = 15,
        Flow5Min = 16,
        Flow10Min = 17,
        Flow20Min = 18,
        Flow50Min = 19,
    }

    /// <summary>
    /// Chart recording rate, one hex character.
    /// </summary>
    public enum MultisenseChartRate
    {
        sec1 = 0,
        sec5 = 1,
        sec12 = 2,
        sec30 = 3,
        sec60 = 4,
    }

    /// <summary>
    /// Device language, two hex characters.
    /// </summary>
    public enum Languages
    {
        English = 0,
        English2 = 1,
        Mandarin = 2,
        Norwegian = 3,
        Swedish = 4,
        French = 5,
        German = 6,
        Spanish = 7,
        Portuguese = 8,
        Italian = 9,
        Danish = 10,
        Dutch = 11,
    }

    public enum DateFormat
    {
        US = 0,
        European = 1,
    }

    public enum BacklightMode
    {
        Auto = 0,
        AlwaysOn = 1,
    }

    /// <summary>
    /// Input influence, one hex character.
    /// </summary>
    public enum InputInfluence
    {
        Local = 0,
        Cluster = 1,
    }

    /// <summary>
    /// Output influence, one hex character.
    /// </summary>
    public enum Influence
    {
        Local = 0,
        Cluster = 1,
        External = 2,
    }

    /// <summary>
    /// Input function, two hex characters.
    /// </summary>
    public enum InputFunction
    {
        BatteryCheck = 0,
        MainsCheck = 1,
        RemoteReset = 2,
        RemoteIsolate = 3,
        RemoteDayNight = 4,
        RemoteClassifireOverride = 5,
        Unused = 6,
    }

    /// <summary>
    /// APIC function, two hex characters.
    /// </summary>
    public enum ApicFunction
    {
        RemoteReset = 0,
        Unused = 1,
    }

    public enum BMSProtocol
    {
        None = 0,
        ModBus = 1,
        BacNet = 2,
    }

    public enum BMSChannel
    {
        Ethernet = 0,
        Serial = 1,
    }

    /// <summary>
    /// Command module mode, written as its number to FuncID.CMMode.
    /// </summary>
    public enum CMMode
    {
        Primary = 0,
        Secundary = 1,
    }

    public enum DiagnosticsType
    {
        Untested = 0,
    }

    /// <summary>
    /// Special bus addresses. Frames to Temporary go out through the command module, at its
    /// reserved address.
    /// </summary>
    public enum DeviceAddress
    {
        Temporary = 0,
        ReservedForCommandModule = 1,
    }

    /// <summary>
    /// Positions in the inputs list.
    /// </summary>
    public enum Inputs
    {
        Input1 = 0,
        Input2 = 1,
    }

    /// <summary>
    /// Positions in the outputs list.
    /// </summary>
    public enum Outputs
    {
        Output1 = 0,
        Output2 = 1,
        Output3 = 2,
    }

    /// <summary>
    /// Display window of a chart request, two hex characters.
    /// </summary>
    public enum DisplayWindow
    {
        Full = 0,
    }

    public enum HexTable
    {
        Cr = 0x0D,
    }

    /// <summary>
    /// Bus scan state at the head of a network maps reply, one hex character.
    /// </summary>
    public enum BusScanStatus
    {
        BusScanInProgress = 0,
        BusScanFinished = 1,
        NoBusScan = 2,
    }

    public enum ConfigOperationLogCode
    {
        Apply = 0,
        Default = 1,
        Discard = 2,
    }

    public enum IMLogCode
    {
        CodBootFault = 0,
        CodeAppFault = 1,
        FwCFGFault = 2,
        MFGFault = 3,
        FwCalFault = 4,
        FwDataMonitorFault = 5,
    }

    public enum EMLogCode
    {
        EC_EXM_FLT_UNSUPPORT_FLASH = 0,
        EC_EXM_FLT_WRITE_FAILURE = 1,
        EC_EXM_FLT_READ_FAILURE = 2,
        EC_EXM_FLT_INIT_CRC_ERROR = 3,
        EC_EXM_FLT_INIT_CHECK_FAILED = 4,
        EC_EXM_FLT_INIT_SYS_ERROR = 5,
        EC_EXM_FLT_RAM_CODE_CHK_FAILED = 6,
        EC_EXM_FLT_FLASH_CODE_CHK_FAILED = 7,
        EC_EXM_FLT_RAM_DATA_CHK_FAILED = 8,
        EC_EXM_FLT_FILESYSTEM_CHK_FAILED = 9,
        EC_EXM_FLT_LANGUAGE_FILE_INVALID = 10,
        EC_EXM_FLT_CONFIG_FILE_INVALID = 11,
        EC_EXM_FLT_RAM_CONFIG_INVALID = 12,
        EC_EXM_FLT_EVENTLOG_FILE_INVALID = 13,
        EC_EXM_FLT_DATA_MONITOR_FAULT = 14,
        EC_EXM_FLT_MANUFACT_FILE_INVALID = 15,
        EC_EXM_FLT_RAM_MANUFACT_INVALID = 16,
        EC_EXM_FLT_LOGO_FILE_INVALID = 17,
    }

    public enum TelrovexFilterType
    {
        Resets = 0,
        Isolates = 1,
        Tests = 2,
        Alarms = 3,
        DayNigth = 4,
        FastLearn = 5,
        FuntionChanges = 6,
        FunctionDownloads = 7,
        FlowSetup = 8,
        AccessCode = 9,
        Demo = 10,
        PowerUps = 11,
        Faults = 12,
    }

    public enum MultisenseFilterType
    {
        Alarms = 0,
        Warnings = 1,
        FlagsInformation = 2,
        OtherInformation = 3,
        TelrovexInformation = 4,
        Faults = 5,
    }
}
