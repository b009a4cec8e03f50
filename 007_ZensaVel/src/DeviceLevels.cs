using System;

namespace ZensaVel
{
    /// <summary>
    /// Base class for device levels settings
    /// </summary>
    public abstract class DeviceLevels
    {
        /// <summary>
        /// The max alarm factor
        /// </summary>
        public const int MaxAlarmFactor = 8;
        /// <summary>
        /// The min alarm factor
        /// </summary>
        public const int MinAlarmFactor = 0;
        /// <summary>
        /// The max nano alarm
        /// </summary>
        public const int MaxNanoAlarmFactor = 9;
        /// <summary>
        /// The min nano alarm
        /// </summary>
        public const int MinNanoAlarmFactor = 6;
        /// <summary>
        /// Max Fire2Level
        /// </summary>
        public const int MaxFire2Level = 25;
        /// <summary>
        /// Min Fire2Level
        /// </summary>
        public const int MinFire2Level = 1;
        /// <summary>
        /// Max Fire2 delay
        /// </summary>
        public const int MaxFire2Delay = 90;
        /// <summary>
        /// Min Fire2 delay
        /// </summary>
        public const int MinFire2Delay = 0;
        /// <summary>
        /// Max Fire1Level
        /// </summary>
        public const int MaxFire1Level = 10;
        /// <summary>
        /// Min Fire1Level
        /// </summary>
        public const int MinFire1Level = 8;
        /// <summary>
        /// Max Fire1 delay
        /// </summary>
        public const int MasFire1Delay = 90;
        /// <summary>
        /// Min Fire1 delay
        /// </summary>
        public const int MinFire1Delay = 0;
        /// <summary>
        /// Max PreAlarmLevel
        /// </summary>
        public const int MaxPreAlarmLevel = 8;
        /// <summary>
        /// Min PreAlarmLevel
        /// </summary>
        public const int MinPreAlarmLevel = 3;
        /// <summary>
        /// Max PreAlarm delay
        /// </summary>
        public const int MaxPreAlarmDelay = 90;
        /// <summary>
        /// Min PreAlarm delay
        /// </summary>
        public const int MinPreAlarmDelay = 0;
        /// <summary>
        /// Max AuxLevel
        /// </summary>
        public const int MaxAuxLevel = 10;
        /// <summary>
        /// Min AuxLevel
        /// </summary>
        public const int MinAuxLevel = 2;
        /// <summary>
        /// Max Aux delay
        /// </summary>
        public const int MaxAuxDelay = 90;
        /// <summary>
        /// Min Aux delay
        /// </summary>
        public const int MinAuxDelay = 0;
        /// <summary>
        /// Max ClassifireOverride
        /// </summary>
        public const int MaxClassifireOverride = 99;
        /// <summary>
        /// Min ClassifireOverride
        /// </summary>
        public const int MinClassifireOverride = 0;
        /// <summary>
        /// Detector level
        /// </summary>
        public Byte DetectorLevel { get; set; }

        /// <summary>
        /// Fire 1 level
        /// </summary>
        public Byte Fire1Level { get; set; }

        /// <summary>
        /// Fire 1 delay
        /// </summary>
        public Byte Fire1Delay { get; set; }

        /// <summary>
        /// Fire 2 level
        /// </summary>
        public Byte Fire2Level { get; set; }

        /// <summary>
        /// Fire 2 delay
        /// </summary>
        public Byte Fire2Delay { get; set; }

        /// <summary>
        /// PreAlarm level
        /// </summary>
        public Byte PreAlarmLevel { get; set; }

        /// <summary>
        /// PreAlarm delay
        /// </summary>
        public Byte PreAlarmDelay { get; set; }

        /// <summary>
        /// Auxilliary level
        /// </summary>
        public Byte AuxLevel { get; set; }

        /// <summary>
        /// Auxilliary delay
        /// </summary>
        public Byte AuxDelay { get; set; }

        /// <summary>
        /// Alarm factor
        /// </summary>
        public Byte AlarmFactor { get; set; }

        /// <summary>
        /// Classifire override
        /// </summary>
        public Byte ClassifireOverride { get; set; }

        /// <summary>
        /// Auto fast learn fnable
        /// </summary>
        public Boolean AutoFastLearnEnable { get; set; }
    }
}
