/*
 * Holds the hole calculation settings as one shared instance. The constructor sets defaults,
 * overwrites them from the HOLECALCOPTIONS section read through XmlReader, and then registers
 * itself as Singleton. Lengths use inch ranges and fallbacks when Translator reports US language
 * mode, and metric ones otherwise. Any exception while reading or parsing switches to a fixed set
 * of fallback values. The Check methods test candidate values against fixed or detector-dependent
 * ranges and only return an ErrorMsg code; they never change the stored fields, so callers must
 * assign accepted values themselves.
 */
using PipeCAD.CadObjects;
using PipeCAD.Languages;
using System;

namespace PipeCAD.Misc
{
    public class CalcOptions
    {
        /// <summary>
        /// Backing field for Singleton. It is filled either lazily by the getter or by any
        /// constructor call, so the most recently constructed instance is the one returned.
        /// </summary>
        private static CalcOptions _singleton;
        public double BalanceMinLimit;      //%
        public double HoleSizeChange;       //mm, inch depends on US language mode
        public double MinHoleSize;          //mm, inch depends on US language mode
        public double MaxHoleSize;          //mm, inch depends on US language mode
        public double MaxTransitTime;       //sec
        /// <summary>
        /// Held as a double, but FillDataFromXML parses it as an int and CheckAlarmFactor validates
        /// an int.
        /// </summary>
        public double AlarmFactor;
        public double Sensitivity;          //%/m
        public bool AlarmFactorActivated;
        public double Temperature; //in degrees celcius
        public double Pressure; //in mBar
        /// <summary>
        /// Used as an index into the DetectorObject sensitivity and alarm factor tables, so it has
        /// to stay below UNASSIGNED.
        /// </summary>
        public DetectorObject.detectorType DetectorType;

        public static CalcOptions Singleton {
            set {
                // Assigning the instance already held does nothing.
                if (_singleton != value) {
                    _singleton = value;
                }
            }

            get {
                // Constructing a new instance here runs the constructor, which itself assigns
                // Singleton before the getter stores the same object and returns it.
                if (_singleton == null) {
                    _singleton = new CalcOptions();
                }
                return (_singleton);
            }
        }

        /// <summary>
        /// Starts from zero limits, 20 degrees Celsius and 1013 mBar, then lets FillDataFromXML
        /// overwrite whatever the stored settings provide. The last line makes every newly built
        /// instance the shared one, replacing any earlier instance.
        /// </summary>
        public CalcOptions()
        {
            BalanceMinLimit = 0;
            HoleSizeChange = 0;
            MinHoleSize = 0;
            MaxHoleSize = 0;
            MaxTransitTime = 0;
            AlarmFactor = 0;
            DetectorType = DetectorObject.detectorType.MICRA10;
            Sensitivity = 0;
            Temperature = 20;
            Pressure = 1013;
            AlarmFactorActivated = false;
            // Must run after the defaults above, because most settings are only taken over when
            // the stored value is positive; otherwise they keep these zeros.
            FillDataFromXML();
            CalcOptions.Singleton = this;
        }

        private void FillDataFromXML()
        {
            // All raw strings are read first, then parsed, then each value is applied only if it
            // passes its own test. An exception anywhere in this sequence, whether from the
            // reader, the parser or a table index, jumps to the catch block. Fields assigned
            // before the failure are then partly overwritten by the fallbacks, while DetectorType
            // keeps whatever value it had reached.
            try
            {
                string strBalanceMin = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                                          XmlReader.InternalNode.TOLERANCE);
                string strHoleSizeChange = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                                             XmlReader.InternalNode.CHANGE);
                string strMinHoleSize = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                                           XmlReader.InternalNode.MIN);
                string strMaxHoleSize = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                                           XmlReader.InternalNode.MAX);
                string strMaxTransitTime = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                                              XmlReader.InternalNode.TRANSIT);
                string strAlarmFactor = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,XmlReader.InternalNode.ALARMFACTOR);
                string strAlarmFactorActivated = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.ALARMFACTORACTIVATED);
                string strDetectorType = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TYPE);
                double balanceMin = Translator.Singleton.DoubleParse(strBalanceMin);
                double holeSizeChange = Translator.Singleton.DoubleParse(strHoleSizeChange);
                double minHoleSize = Translator.Singleton.DoubleParse(strMinHoleSize);
                double maxHoleSize = Translator.Singleton.DoubleParse(strMaxHoleSize);
                double maxTransitTime = Translator.Singleton.DoubleParse(strMaxTransitTime);
                int alarmFactor = Translator.Singleton.IntParse(strAlarmFactor);
                // Only a stored value of exactly 1 turns the alarm factor on; 0, 2 or any other
                // integer leaves it off.
                bool alarmFactorActivated = Translator.Singleton.IntParse(strAlarmFactorActivated) == 1 ? true : false;
                int detectorType;
                // A string that fails to parse leaves detectorType at 0, which is then handled
                // like any other stored value below.
                int.TryParse(strDetectorType, out detectorType);
                // Values below UNASSIGNED are cast directly. UNASSIGNED itself or anything larger
                // falls back to MICRA100.
                if (detectorType < (int)DetectorObject.detectorType.UNASSIGNED)
                {
                    DetectorType = (DetectorObject.detectorType)detectorType;
                }
                else
                {
                    DetectorType = DetectorObject.detectorType.MICRA100;
                }

                // Zero or negative stored values are ignored, so BalanceMinLimit keeps its
                // constructor value of 0. The range in CheckBalanceMin is not applied here.
                if (balanceMin > 0)
                {
                    BalanceMinLimit = balanceMin;
                }

                // A positive value outside the accepted range is replaced by a language-specific
                // default. For example, a metric value of 3 fails CheckHoleSizeChange (0.1 to 2)
                // and becomes 0.1, while a stored 0 keeps the constructor's 0.
                if (holeSizeChange > 0)
                {
                    if (CheckHoleSizeChange(holeSizeChange) == ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        HoleSizeChange = holeSizeChange;
                    }
                    else
                    {
                        if (Translator.Singleton.IsUSLanguage == true)
                        { HoleSizeChange = 0.015; }
                        else
                        { HoleSizeChange = 0.1; };
                    }
                }

                // Same pattern as the hole size change: an out-of-range positive value falls back
                // to 1 metric or 0.046875 in US mode, which is the lower bound of
                // CheckMinHoleSize.
                if (minHoleSize > 0)
                {
                    if (CheckMinHoleSize(minHoleSize) == ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        MinHoleSize = minHoleSize;
                    }
                    else
                    {
                        if (Translator.Singleton.IsUSLanguage == true)
                        { MinHoleSize = 0.046875; }
                        else
                        { MinHoleSize = 1; };
                    }
                }

                // An out-of-range positive value falls back to 8 metric or 0.3125 in US mode,
                // which is the upper bound of CheckMaxHoleSize.
                if (maxHoleSize > 0)
                {
                    if (CheckMaxHoleSize(maxHoleSize) == ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        MaxHoleSize = maxHoleSize;
                    }
                    else
                    {
                        if (Translator.Singleton.IsUSLanguage == true)
                        { MaxHoleSize = 0.3125; }
                        else
                        { MaxHoleSize = 8; };
                    }
                }

                if (maxTransitTime > 0)
                {
                    MaxTransitTime = maxTransitTime;
                }

                if (alarmFactor > 0)
                {
                    AlarmFactor = alarmFactor;
                }

                // Unlike the numeric settings, this is copied unconditionally, so a missing or
                // non-1 value switches it off.
                AlarmFactorActivated = alarmFactorActivated;

                // Sensitivity is not read from the stored settings. It is set to the minimum
                // sensitivity of the chosen detector, taken from the table that matches the
                // language mode.
                if (Translator.Singleton.IsUSLanguage == true)
                {
                    Sensitivity = DetectorObject.MinSensitivity_US[(int)DetectorType];
                }
                else
                {
                    Sensitivity = DetectorObject.MinSensitivity[(int)DetectorType];
                }
            }
            catch
            {
                // Fallback set used when reading or parsing fails. Unlike the try path, it turns
                // the alarm factor on and uses a fixed sensitivity of 0.003 rather than a detector
                // table entry.
                BalanceMinLimit = 95;
                if (Translator.Singleton.IsUSLanguage == true)
                {
                    HoleSizeChange = 0.015;
                    MinHoleSize = 0.046875;
                    MaxHoleSize = 0.3125;
                }
                else
                {
                    HoleSizeChange = 0.5;
                    MinHoleSize = 2;
                    MaxHoleSize = 6;
                }
                MaxTransitTime = 120;
                AlarmFactor = 0;
                Sensitivity = 0.003;
                AlarmFactorActivated = true;
                Temperature = 20;
                Pressure = 1013;
            }
        }

        //Min 20 - 100
        public ErrorMsg.ErrorType CheckBalanceMin(double balanceMinLimit)
        {
            // Bounds are inclusive: exactly 20 or 100 passes, while 19.9 returns the tolerance
            // error.
            if (balanceMinLimit > 100 || balanceMinLimit < 20)
            {
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_TOLERANCE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min 0.1 - 2 (0.015 and 0.081 for US)
        public ErrorMsg.ErrorType CheckHoleSizeChange(double holeSizeChange)
        {
            // Bounds are inclusive and follow the language mode at call time, so the same number
            // can pass in one mode and fail in the other. For example, 0.05 passes in US mode but
            // is below the metric minimum of 0.1.
            if (Translator.Singleton.IsUSLanguage == true)
            {
                if (holeSizeChange > 0.081 || holeSizeChange < 0.015)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_CHANGE;
                }
            }
            else
            {
                if (holeSizeChange > 2 || holeSizeChange < 0.1)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_CHANGE;
                }
            };
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min 1 - 8 (in US depends only between 0.046875 and 0.3125)
        public ErrorMsg.ErrorType CheckMinHoleSize(double holeSize)
        {
            // CheckMinHoleSize and CheckMaxHoleSize use identical ranges and differ only in the
            // error code they return.
            if (Translator.Singleton.IsUSLanguage == true)
            {
                if (holeSize > 0.3125 || holeSize < 0.046875)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MIN;
                }
            }
            else
            {
                if (holeSize > 8 || holeSize < 1)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MIN;
                }
            };
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min 1 - 8 (in US depends only between 0.046875 and 0.3125)
        public ErrorMsg.ErrorType CheckMaxHoleSize(double holeSize)
        {
            if (Translator.Singleton.IsUSLanguage == true)
            {
                if (holeSize > 0.3125 || holeSize < 0.046875)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MAX;
                }
            }
            else
            {
                if (holeSize > 8 || holeSize < 1)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MAX;
                }
            };
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        public ErrorMsg.ErrorType CheckMinMaxHoleSize(double minHoleSize, double maxHoleSize)
        {
            // Equal minimum and maximum are accepted; only a minimum strictly larger than the
            // maximum is rejected.
            if (minHoleSize > maxHoleSize)
            {
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MINMAX;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min -10 - 50
        public ErrorMsg.ErrorType CheckTemperature(double temperature)
        {
            // The range of -10 to 50 is applied to the value returned by
            // Translator.Convert2Degrees, not to the raw argument.
            if (Translator.Singleton.Convert2Degrees(temperature, 1) > 50 ||
                (Translator.Singleton.Convert2Degrees(temperature, 1) < -10))
            {
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_TEMPERATURE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min 700 - 1100
        public ErrorMsg.ErrorType CheckPressure(double pressure)
        {
            // Inclusive bounds in mBar, the same in both language modes.
            if (pressure > 1100 ||
                (pressure < 700))
            {
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_PRESSURE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Min 10 - 240
        public ErrorMsg.ErrorType CheckTransitTime(double transitTime)
        {
            // Inclusive bounds in seconds: 240 passes and 241 fails.
            if (transitTime > 240 ||
                (transitTime < 10))
            {
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_TRANSIT;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        //Limits depend on detectorType
        public ErrorMsg.ErrorType CheckSensitivity(double sensitivity, DetectorObject.detectorType detectorType)
        {
            if (Translator.Singleton.IsUSLanguage == true)
            {
                // In US mode only the upper limit is rounded to two decimals before comparing. For
                // example, a table maximum of 0.1234 becomes 0.12, so 0.123 is rejected. The
                // detector type must be a valid index into the tables.
                if (sensitivity > Math.Round(DetectorObject.MaxSensitivity_US[(int)detectorType], 2) ||
                    (sensitivity < DetectorObject.MinSensitivity_US[(int)detectorType]))
                {
                    // NANO and MULTISENSE map to their own error codes; every other detector type
                    // returns the generic sensitivity error.
                    if (detectorType == DetectorObject.detectorType.NANO)
                    {
                        return ErrorMsg.ErrorType.ERR_CALCOPTIONS_NANO_SENSITIVITY;
                    }
                    if (detectorType == DetectorObject.detectorType.MULTISENSE)
                    {
                        return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MS_SENSITIVITY;
                    }
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_SENSITIVITY;
                }
            }
            else
            {
                if (sensitivity > DetectorObject.MaxSensitivity[(int)detectorType] ||
                       (sensitivity < DetectorObject.MinSensitivity[(int)detectorType]))
                {
                    if (detectorType == DetectorObject.detectorType.NANO)
                    {
                        return ErrorMsg.ErrorType.ERR_CALCOPTIONS_NANO_SENSITIVITY;
                    }
                    if (detectorType == DetectorObject.detectorType.MULTISENSE)
                    {
                        return ErrorMsg.ErrorType.ERR_CALCOPTIONS_MS_SENSITIVITY;
                    }
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_SENSITIVITY;
                }
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        public ErrorMsg.ErrorType CheckAlarmFactor(int alarmFactor,DetectorObject.detectorType detectorType)
        {
            // Alarm factor limits come from the same tables in both language modes, and only NANO
            // has a dedicated error code.
            if (alarmFactor > DetectorObject.MaxAlarmFactor[(int)detectorType] ||
                    (alarmFactor < DetectorObject.MinAlarmFactor[(int)detectorType]))
            {
                if(detectorType==DetectorObject.detectorType.NANO)
                {
                    return ErrorMsg.ErrorType.ERR_CALCOPTIONS_NANOALARMFACTOR;
                }
                return ErrorMsg.ErrorType.ERR_CALCOPTIONS_ALARMFACTOR;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }
    }
}
