/*
 * Builds the display row for one event log message: the constructor copies the address, timestamp
 * and message, then picks a formatter by the message's runtime type and stores the three detail
 * strings it produces. Each formatter creates its own description converter bound to the same
 * translator. It starts all three outputs empty and fills only the columns its event type uses, so
 * unused columns stay empty strings. The E_-prefixed event family is decoded by a single switch.
 * The EV_-prefixed family first handles end-of-condition records (Aux1 of 0) in a shared early
 * return, then decodes the rest from translator keys plus raw or scaled byte values.
 */
using ZensaVel;
using System;
using Sockets = ZensaVel;


namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Every property has a private setter and is assigned only in the constructor, so an instance
    /// describes exactly one message and its texts stay in the language active when it was built.
    /// </summary>
    public class EventMsgConverter
    {
        #region Const Filds
        /// <summary>
        /// Aux2 value that means "disabled" in enable/disable function-change records. Any other
        /// value is read as enabled, and for contact inputs Aux2 minus this value gives the input
        /// number, e.g. 110 gives input 1.
        /// </summary>
        public const int Disable = 109;
        public const int Enable = 110;
        private const int ParamOn = 1;
        private const int ParamOff = 0;

        #endregion

        #region Private Filds
        /// <summary>
        /// Used for every key lookup and handed to each description converter, so all three columns
        /// come out in one language.
        /// </summary>
        private Languages.ITranslator _translator;
        #endregion

        #region Ctor
        /// <summary>
        /// Genera la data en formato string
        /// </summary>
        /// <param name="eventMsg">El mensaje de evento a partir del cual se obtendran los datos auxiliares</param>
        public EventMsgConverter(Sockets.EventMsg eventMsg, Languages.ITranslator translator)
        {
            // Must be assigned before the formatters run below, since both read it.
            _translator = translator;
            this.Address = eventMsg.Address;
            this.EventDateTime = eventMsg.EventDateTime;
            // The whole message is kept so the grid can reach fields that are not copied into
            // their own properties.
            this.EventMsg = eventMsg;
            // Se aplica traducción a la descripción de los falgs auxiliares
            this.Aux1 = "1";
            this.Aux2 = "2";
            this.Aux3 = "3";

            // Locals are needed because C# does not allow properties as out arguments; the empty
            // defaults remain when neither formatter runs.
            string aux1 = "";
            string aux2 = "";
            string aux3 = "";

            // Dispatch is by runtime type. A message of any other type skips both formatters, and
            // all three columns end up as empty strings.
            if (eventMsg is Sockets.TelrovexEventMsg)
                CreateASAuxiliarInformationFromModel((Sockets.TelrovexEventMsg)eventMsg, out aux1, out aux2, out aux3);
            else if(eventMsg is Sockets.MultisenseEventMsg)
                CreateMSAuxilliarInformationFromModel((Sockets.MultisenseEventMsg)eventMsg, out aux1, out aux2, out aux3);   
            
            this.Aux1 = aux1;
            this.Aux2 = aux2;
            this.Aux3 = aux3;

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Decodes the E_-prefixed event family. Each case reads Aux1..Aux3 according to the event
        /// type and prefixes every value with a space and a translated label. Event types without a
        /// case leave all three strings empty.
        /// </summary>
        private void CreateASAuxiliarInformationFromModel(Sockets.TelrovexEventMsg eventMsg, out string aux1, out string aux2, out string aux3)
        {
            // A fresh converter is made per call and given the same translator, so enum
            // descriptions match the label language.
            Views.EnumValueToDecriptionConverter enumValueToDecriptionConverter = new Views.EnumValueToDecriptionConverter();
            enumValueToDecriptionConverter.Translator = _translator;
            
            // The out parameters must be assigned on every path, and empty is the result for
            // columns an event type does not use.
            aux1 = "";
            aux2 = "";
            aux3 = "";

            switch (eventMsg.EventType)
            {
                case TelrovexEventType.E_PROCESS:
                    aux1 = " " + _translator["E_AUX_ERR"] + " " + eventMsg.Aux1;
                    // Only error code 9 carries a second value: Aux2 is the high byte and Aux3 the
                    // low byte, shown as four hex digits. For example Aux2 0x12 and Aux3 0x34 give
                    // 0x1234, shown as "1234".
                    if(eventMsg.Aux1 == 9)
                        aux2 = " " + _translator["E_AUX_XOR"] + " " + ( (eventMsg.Aux2 << 8) + eventMsg.Aux3).ToString("X4");
                    break;
                case TelrovexEventType.E_LOOPFAULT:
                    aux1 = " " + _translator["E_AUX_ERRRATE"] + " " + eventMsg.Aux1;
                    break;
                case TelrovexEventType.E_FNCHANGE:
                    // Function IDs from KsValue up to, but not including, HornSpeaker are all
                    // reported as the DevText function. Their new and old values are single
                    // characters taken from Aux2 and Aux3 rather than numbers.
                    if (eventMsg.Aux1 >= (int)FuncID.KsValue && eventMsg.Aux1 < (int)FuncID.HornSpeaker)
                    {
                        aux1 = " " + _translator["E_AUX_FN"] + " " + enumValueToDecriptionConverter.Convert(FuncID.DevText, null, null, null);
                        // Character code 32 is a space, which would be invisible in the grid, so
                        // the translated word for space is shown instead. Any other code is shown
                        // as its character, e.g. 65 appears as "A".
                        if (eventMsg.Aux2 == 32) aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_SPACE"];
                        else aux2 = " " + _translator["EV_AUX_NEW"] + " " + ((char)eventMsg.Aux2).ToString();
                        if (eventMsg.Aux3 == 32) aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_SPACE"];
                        else aux3 = " " + _translator["EV_AUX_OLD"] + " " + ((char)eventMsg.Aux3).ToString();
                    }
                    else
                    {
                        // The logged ID is one below the FuncID value it describes, so an Aux1 of
                        // 4 is described as FuncID value 5. The same +1 is applied again when
                        // testing for enable/disable functions.
                        aux1 = " " + _translator["E_AUX_FN"] + " " + enumValueToDecriptionConverter.Convert((FuncID)(eventMsg.Aux1 + 1), null, null, null);
                        bool isInput;
                        // Functions that can only be switched on or off are shown as
                        // Enable/Disable words. The old state is always written as the opposite of
                        // the new one, since the record is read as a toggle.
                        if (IsEnableDisableResponse((FuncID)(eventMsg.Aux1 + 1), out isInput))
                        {
                            if (isInput)
                            {
                                if (eventMsg.Aux2 == Disable)
                                {
                                    aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_DISABLE"];
                                    aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_ENABLE"];
                                }
                                else
                                {
                                    // Contact-driven enables also carry which input caused them,
                                    // e.g. an Aux2 of 111 appears as input 2.
                                    aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_ENABLE"] + " (" + _translator["BV_INPUT"] + " " + (eventMsg.Aux2 - Disable) + ")";
                                    aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_DISABLE"];
                                }
                            }
                            else
                            {
                                // Functions changed from the HMI use the same Disable test, but no
                                // input number is derived.
                                if (eventMsg.Aux2 == Disable)
                                {
                                    aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_DISABLE"];
                                    aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_ENABLE"];
                                }
                                else
                                {
                                    aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_ENABLE"];
                                    aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_DISABLE"];
                                }
                            }

                        }
                        else
                        {
                            // Functions outside the enable/disable list show their new and old
                            // values as plain numbers.
                            aux2 = " " + _translator["EV_AUX_NEW"] + " " + eventMsg.Aux2;
                            aux3 = " " + _translator["EV_AUX_OLD"] + " " + eventMsg.Aux3;

                        }
                    }
                    break;
                case TelrovexEventType.E_FIRE1AL:
                case TelrovexEventType.E_FIRE2AL:
                case TelrovexEventType.E_FIRE2AL2:
                case TelrovexEventType.E_PREAL:
                case TelrovexEventType.E_AUXAL:
                    // All five alarm kinds share one layout: level in Aux1, time in Aux2 and
                    // seconds in Aux3, each printed unscaled.
                    aux1 = " " + _translator["E_AUX_LEVEL"] + " " + eventMsg.Aux1;
                    aux2 = " " + _translator["E_AUX_TIME"] + " " + eventMsg.Aux2;
                    aux3 = " " + _translator["E_AUX_SEC"] + " " + eventMsg.Aux3;
                    break;
                case TelrovexEventType.E_WARNCOUNT:
                    aux1 = " " + _translator["E_AUX_WCOUNT"] + " " + eventMsg.Aux1;
                    break;
                case TelrovexEventType.E_FLOWLOW:
                case TelrovexEventType.E_FLOWHIGH:
                    aux1 = " " + _translator["E_AUX_FLOW"] + " " + eventMsg.Aux1;
                    aux2 = " " + _translator["E_PIPE"] + " " + eventMsg.Aux2;
                    break;
                case TelrovexEventType.E_FLOWSETUPOFF:
                case TelrovexEventType.E_FASTOFF:
                case TelrovexEventType.E_REMCLASSOVEROFF:
                    aux1 = " " + _translator["EV_AUX_END"];
                    break;
                case TelrovexEventType.E_FLOWCAL:
                    // The pipe number is shown one-based, so an Aux1 of 0 appears as pipe 1.
                    aux1 = " " + _translator["E_PIPE"] + " " + (eventMsg.Aux1 + 1);
                    // The low and high limits are stored divided by 8, e.g. an Aux2 of 10 is shown
                    // as 80.
                    aux2 = " " + _translator["E_AUX_LOW"] + " " + (eventMsg.Aux2 * 8);
                    aux3 = " " + _translator["E_AUX_HIGH"] + " " + (eventMsg.Aux3 * 8);
                    break;
                // Unlisted E_ event types leave all three columns empty.
                default:
                    break;
            }
        }

        /// <summary>
        /// Determina si la función pasada se trata de una función que pueda ser modificada por comando desde
        /// el equipo.
        /// </summary>
        /// <param name="id">ID de función que vendrá en el mensaje de log.</param>
        /// <param name="isInput">true si la función es modificable por contacto; false si es modificable por HMI.</param>
        /// <returns>true si la función está en la lista de modificables.</returns>
        private bool IsEnableDisableResponse(FuncID id, out bool isInput)
        {
            // Assigned first so the out parameter is set on every path, including IDs that match
            // no case.
            isInput = false;
            switch (id)
            {
                // These functions are reported as changed from the HMI, so isInput stays false.
                case FuncID.ReferenceEnable:
                case FuncID.FastLearn:
                case FuncID.DemoMode:
                case FuncID.AlarmLatch:
                case FuncID.Cascading:
                case FuncID.TimeOverride:
                case FuncID.ProgIsolate:
                case FuncID.FlowSetup:
                case FuncID.FaultLatch:
                case FuncID.PowerSave:
                case FuncID.AutoFastLearn:
                case FuncID.LaserDust:
                case FuncID.FactoryDefault:
                    return true;
                // These functions are reported as changed by a contact input, so the caller adds
                // the input number when they are enabled.
                case FuncID.RemoteDayNight:
                case FuncID.RemoteIsolate: 
                case FuncID.RemoteReset:
                case FuncID.MainsCheck:
                case FuncID.BatteryCheck:
                    isInput = true;
                    return true;
            }
            // Any other ID makes the caller fall back to printing raw new and old numbers.
            return false;
        }

        //Details Event Grid
        private void CreateMSAuxilliarInformationFromModel(Sockets.MultisenseEventMsg eventMsg, out string aux1, out string aux2, out string aux3)
        {
            // A separate converter instance, bound to the same translator, is used for all enum
            // descriptions in this method.
            Views.EnumValueToDecriptionConverter enumValueToDecriptionConverter = new Views.EnumValueToDecriptionConverter();
            enumValueToDecriptionConverter.Translator = _translator;
            

            aux1 = "";
            aux2 = "";
            aux3 = "";

            // An Aux1 of 0 marks the end of one of the listed conditions. Those records show only
            // the end text and return, so the second switch never sees them. For example, a
            // classification override with Aux1 0 shows no source.
            if (eventMsg.Aux1 == 0)
            {
                switch (eventMsg.EventType)
                {
                    case MultisenseEventType.EV_AUX_ALR:
                    case MultisenseEventType.EV_PRE_ALR:
                    case MultisenseEventType.EV_F1_ALR:
                    case MultisenseEventType.EV_F2_ALR:
                    case MultisenseEventType.EV_FLOW_LOW_FLT:
                    case MultisenseEventType.EV_FLOW_HIGH_FLT:
                    case MultisenseEventType.EV_FLOW_SENSOR_FLT:
                    case MultisenseEventType.EV_FLOW_LOW_RANGE_LIM_WRN:
                    case MultisenseEventType.EV_FLOW_HIGH_RANGE_LIM_WRN:
                    case MultisenseEventType.EV_TEMPERATURE_FLT:
                    case MultisenseEventType.EV_FILTER_BLOCKED_FLT:
                    case MultisenseEventType.EV_FILTER_REMOVED_FLT:
                    case MultisenseEventType.EV_LASER_HEAD_FLT:
                    case MultisenseEventType.EV_BLW_MOTOR_FLT:
                    case MultisenseEventType.EV_BLW_POWER_FLT:
                    case MultisenseEventType.EV_REPEAT_ADDR_FLT:
                    case MultisenseEventType.EV_MAX_CLUST_DETS_FLT:
                    case MultisenseEventType.EV_NO_CLUST_DETS_FLT:
                    case MultisenseEventType.EV_SNP_OPEN_LOOP_FLT:
                    case MultisenseEventType.EV_SN_OPEN_LOOP_FLT:
                    case MultisenseEventType.EV_REFERENCE_FLT:
                    case MultisenseEventType.EV_INVALID_ADDR_FLT:
                    case MultisenseEventType.EV_FRONT_COVER_FLT:
                    case MultisenseEventType.EV_BATTERY_FLT:
                    case MultisenseEventType.EV_MAINS_FLT:
                    case MultisenseEventType.EV_POWER_SUP_LOW_FLT:
                    case MultisenseEventType.EV_RTC_SYNC_FLT:
                    case MultisenseEventType.EV_TASK_SUPERVISON_FLT:
                    case MultisenseEventType.EV_INSTALL_TEST_WRN:
                    case MultisenseEventType.EV_UI_TEST_WRN:
                    case MultisenseEventType.EV_INPUT_TEST_WRN:
                    case MultisenseEventType.EV_OUTPUT_TEST_WRN:
                    case MultisenseEventType.EV_DETECTION_ABORTED_WRN:
                    case MultisenseEventType.EV_FAST_LEARN:
                    case MultisenseEventType.EV_MANUF_TEST:
                    case MultisenseEventType.EV_CLASSIF_OVERRIDE:
                    case MultisenseEventType.EV_PROG_ISOLATE:
                    case MultisenseEventType.EV_POWER_SAVE_MODE:
                    case MultisenseEventType.EV_BMS_CONNECTED:
                    case MultisenseEventType.EV_CMD_MOD_STATUS:
                    case MultisenseEventType.EV_FLOW_CALIB:
                    case MultisenseEventType.EV_FLOW_SETUP:
                    case MultisenseEventType.EV_TFT_TEST_WRN:
                    case MultisenseEventType.EV_KEYS_TEST_WRN:
                    case MultisenseEventType.EV_LONG_TERM_FLOW_LOW_FLT:
                    case MultisenseEventType.EV_LONG_TERM_FLOW_HIGH_FLT:
                    case MultisenseEventType.EV_POWER_SAVE_IGNORED:
                    case MultisenseEventType.EV_MULT_DISPLAYS_FLT:
                    case MultisenseEventType.EV_NO_PIPE_CALIB_FLT:
                    case MultisenseEventType.EV_INVALID_PIPE_CALIB_FLT:
                    case MultisenseEventType.EV_FLOW_UNSTABLE_FLT:
                    case MultisenseEventType.EV_DISPLAY_OFFLINE_FLT:
                    case MultisenseEventType.EV_CM_REDUNDANCY_FLT:
                    case MultisenseEventType.EV_MATRIX_SCAN_AUX_ALR:
                    case MultisenseEventType.EV_MATRIX_SCAN_PRE_ALR:
                    case MultisenseEventType.EV_MATRIX_SCAN_F1_ALR:
                    case MultisenseEventType.EV_MATRIX_SCAN_F2_ALR:
                    case MultisenseEventType.EV_MAXIMUM_TEMP:
                    case MultisenseEventType.EV_CRITICAL_TEMP:
                        // Appending to the empty string gives the end text without the leading
                        // space used by other columns.
                        aux1 += _translator["EV_AUX_END"];
                        return;
                    default:
                        break;
                }
            }

            // This switch is reached by every record whose Aux1 is not 0, and by Aux1-0 records of
            // types missing from the list above.
            switch (eventMsg.EventType)
            {
                case MultisenseEventType.EV_SYS_DEACT:
                    // Only 1 and 0 are mapped. Any other Aux1 leaves the column empty.
                    if (eventMsg.Aux1 == 1)
                        aux1 = _translator["EV_SYS_DEACT_ON"];
                    else if (eventMsg.Aux1 == 0)
                        aux1 = _translator["EV_SYS_DEACT_OFF"];
                    break;
                case MultisenseEventType.EV_AUX_ALR:
                case MultisenseEventType.EV_PRE_ALR:
                case MultisenseEventType.EV_F1_ALR:
                case MultisenseEventType.EV_F2_ALR:
                    if (eventMsg.Aux1 == 1)
                        aux1 = " " + _translator["EV_AUX_LEVEL"] + " " + System.Math.Round(eventMsg.Aux2 / 2.55, 2) + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                    break;
                case MultisenseEventType.EV_FLOW_LOW_FLT:
                case MultisenseEventType.EV_FLOW_HIGH_FLT:
                case MultisenseEventType.EV_FLOW_LOW_RANGE_LIM_WRN:
                case MultisenseEventType.EV_FLOW_HIGH_RANGE_LIM_WRN:
                case MultisenseEventType.EV_LONG_TERM_FLOW_LOW_FLT:
                case MultisenseEventType.EV_LONG_TERM_FLOW_HIGH_FLT:
                    if (eventMsg.Aux1 == 1)
                    {
                        // Both flows are scaled by 22.43/20, e.g. 40 gives 44.86. The limit comes
                        // from Aux2 and goes to column two, and the current value comes from Aux3
                        // and goes to column one.
                        aux2 = " " + _translator["EV_AUX_LIM"] + " " + System.Math.Round(eventMsg.Aux2 * 22.43 / 20.0, 2) + " " + _translator["COMMON_FLOW_UNIT_LPM"];
                        aux1 = " " + _translator["EV_AUX_CUR"] + " " + System.Math.Round(eventMsg.Aux3 * 22.43 / 20.0, 2) + " " + _translator["COMMON_FLOW_UNIT_LPM"];
                    }
                    break;
                case MultisenseEventType.EV_LASER_HEAD_FLT:
                    if (eventMsg.Aux1 == 1)
                        aux1 = " " + _translator["EV_AUX_PROCESS_CODE"] + " " + eventMsg.Aux2.ToString();
                    break;
                case MultisenseEventType.EV_NODE_OFFLINE_FLT:
                    // These fault types are not in the early-return list, so an end record shows
                    // the end text followed by the address, while an active record shows only the
                    // address.
                    if (eventMsg.Aux1 == 0)
                        aux1 += " " + _translator["EV_AUX_END"];
                    aux1 += " " + _translator["EV_AUX_ADDRESS"] + " " + eventMsg.Aux2.ToString();
                    break;
                case MultisenseEventType.EV_INPUT_OPEN_FLT:
                case MultisenseEventType.EV_INPUT_SHORT_FLT:
                    // Same as the node fault: an end record gets the end text before the input
                    // number, and Aux2 is printed unchanged.
                    if (eventMsg.Aux1 == 0)
                        aux1 += " " + _translator["EV_AUX_END"];
                    aux1 += " " + _translator["EV_AUX_INPUT"] + " " + eventMsg.Aux2.ToString();
                    break;
                case MultisenseEventType.EV_PIPE_CALIB:
                    aux1 = " " + _translator["EV_AUX_CODE"];
                    // Unlike the other code events below, the pipe calibration code is read from
                    // Aux1, not Aux2.
                    aux2 = " " + enumValueToDecriptionConverter.Convert((PipeLogCode)eventMsg.Aux1, null, null, null);
                    break;
                case MultisenseEventType.EV_INT_MEM_SUP_FLT:
                    aux1 = " " + _translator["EV_AUX_CODE"];
                    aux2 = " " + enumValueToDecriptionConverter.Convert((IMLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_EXT_MEM_SUP_FLT:
                    aux1 = " " + _translator["EV_AUX_CODE"];
                    aux2 = " " + enumValueToDecriptionConverter.Convert((EMLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_SUBSTYSTEM_FLT:
                    aux1 = " " + _translator["EV_AUX_CODE"];
                    aux2 = " " + enumValueToDecriptionConverter.Convert((SubLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_VERSION_INC_FLT:
                    aux1 = " " + _translator["EV_AUX_CODE"];
                    aux2 = " " + enumValueToDecriptionConverter.Convert((VerLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_WATCHDOG_RST_FLT:
                    // The raw Aux2 value is shown in parentheses with no label.
                    aux1 = " (" + eventMsg.Aux2 + ") ";
                    break;
                case MultisenseEventType.EV_DISABLED_WRN:
                    // Any Aux1 other than 1 is shown as the off text here. The source description
                    // from Aux2 is appended in both cases.
                    if (eventMsg.Aux1 == 1)
                        aux1 = " " + _translator["EV_DISABLED_WRN_ON"];
                    else
                        aux1 = " " + _translator["EV_DISABLED_WRN_OFF"];
                    aux1 += " " + enumValueToDecriptionConverter.Convert((SourceLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_SENSOR_NOISE:
                    // The sensor number always comes first, and the end marker is appended after
                    // it only when Aux1 is 0.
                    aux1 = " " + _translator["EV_AUX_SENSOR"] + " " + eventMsg.Aux2;
                    if (eventMsg.Aux1 == 0)
                        aux1 += " " + _translator["EV_AUX_END"];
                    break;
                case MultisenseEventType.EV_OUTPUT_STS_CH:
                    if (eventMsg.Aux1 == 1)
                    {
                        // An active output change shows the raw Aux2 number in column one and the
                        // role decoded from Aux3 in column two.
                        aux1 = " " + eventMsg.Aux2;
                        aux2 = " " + enumValueToDecriptionConverter.Convert((OutRoleLogCode)eventMsg.Aux3, null, null, null);
                    }
                    else if (eventMsg.Aux1 == 0)
                        aux1 += " " + _translator["EV_AUX_END"];
                    break;
                case MultisenseEventType.EV_DAY_NIGHT:
                    // Aux1 values other than 0 and 1 leave the prefix empty, but the source from
                    // Aux2 is still appended.
                    if (eventMsg.Aux1 == 0)
                        aux1 = _translator["EV_DAY_NIGHT_OFF"];
                    else if (eventMsg.Aux1 == 1)
                        aux1 = _translator["EV_DAY_NIGHT_ON"];
                    aux1 += " " + enumValueToDecriptionConverter.Convert((SourceLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_CLASSIF_OVERRIDE:
                    // Reached only for Aux1 values other than 0, because Aux1-0 records of this
                    // type already returned with the end text.
                    aux1 = " " + enumValueToDecriptionConverter.Convert((SourceLogCode)eventMsg.Aux2, null, null, null);
                    break;
                case MultisenseEventType.EV_RTC_SYNCED:
                    // The synchronisation source is decoded from Aux1 itself.
                    aux1 = " " + enumValueToDecriptionConverter.Convert((TimeSyncSourceLogCode)eventMsg.Aux1, null, null, null);
                    break;
                case MultisenseEventType.EV_FW_UPDATED:
                case MultisenseEventType.EV_SYSTEM_RESET:
                case MultisenseEventType.EV_LOG_ERASED:
                case MultisenseEventType.EV_CHART_ERASED:
                    // These maintenance events show Aux1 as a plain code number.
                    aux1 = " " + _translator["EV_AUX_CODE"] + " " + eventMsg.Aux1.ToString();
                    break;
                case MultisenseEventType.EV_USER_ACC_OK:
                case MultisenseEventType.EV_USER_ACC_KO:
                case MultisenseEventType.EV_USER_ACC_LOGOUT:
                case MultisenseEventType.EV_USER_ACC_TOUT:
                    // Every login outcome shows the Aux1 value under the generic level label.
                    aux1 = " " + _translator["E_AUX_LEVEL"] + " " + eventMsg.Aux1;
                    break;
                case MultisenseEventType.EV_ALM_FACTOR_CHANGED:
                    aux1 = " " + _translator["EV_AUX_NEW"] + " " + eventMsg.Aux1.ToString();
                    aux2 = " " + _translator["EV_AUX_OLD"] + " " + eventMsg.Aux2.ToString();
                    break;
                case MultisenseEventType.EV_D_N_HOUR_CHANGED:
                    if (eventMsg.Aux1 == 0)
                        aux1 = _translator["EV_D_N_HOUR_CHANGED_OFF"];
                    else if (eventMsg.Aux1 == 1)
                        aux1 = _translator["EV_D_N_HOUR_CHANGED_ON"];
                    aux2 = " " + _translator["EV_AUX_NEW"] + " " + eventMsg.Aux2.ToString();
                    aux3 = " " + _translator["EV_AUX_OLD"] + " " + eventMsg.Aux3.ToString();
                    break;
                case MultisenseEventType.EV_STARTUP:
                    aux1 = " " + enumValueToDecriptionConverter.Convert((ZensaVel.StartupModeLogCode)eventMsg.Aux1, null, null, null);
                    break;
                case MultisenseEventType.EV_CONFIG_OPERATION:
                    aux1 = " " + enumValueToDecriptionConverter.Convert((ConfigOperationLogCode)eventMsg.Aux1, null, null, null);
                    break;
                case MultisenseEventType.EV_FUNCTION_CHANGED:
                    // Same character handling and +1 ID offset as the E_ function-change case, but
                    // there is no enable/disable decoding: other functions always show numbers.
                    if (eventMsg.Aux1 >= (int)FuncID.KsValue && eventMsg.Aux1 < (int)FuncID.HornSpeaker)
                    {
                        aux1 = " " + _translator["E_AUX_FN"] + " " + enumValueToDecriptionConverter.Convert(FuncID.DevText, null, null, null);
                        if (eventMsg.Aux2 == 32) aux2 = " " + _translator["EV_AUX_NEW"] + " " + _translator["COMMON_SPACE"];
                        else aux2 = " " + _translator["EV_AUX_NEW"] + " " + ((char)eventMsg.Aux2).ToString();
                        if (eventMsg.Aux3 == 32) aux3 = " " + _translator["EV_AUX_OLD"] + " " + _translator["COMMON_SPACE"];
                        else aux3 = " " + _translator["EV_AUX_OLD"] + " " + ((char)eventMsg.Aux3).ToString();
                    }
                    else
                    {
                        aux1 = " " + _translator["E_AUX_FN"] + " " + enumValueToDecriptionConverter.Convert((FuncID)(eventMsg.Aux1 + 1), null, null, null);
                        aux2 = " " + _translator["EV_AUX_NEW"] + " " + eventMsg.Aux2.ToString();
                        aux3 = " " + _translator["EV_AUX_OLD"] + " " + eventMsg.Aux3.ToString();
                    }
                    break;
                case MultisenseEventType.EV_CONFIG_CHANGED:
                    // The enum name of Aux1 is used as the translation key. A value without a name
                    // turns into its digits, and those digits are then looked up as the key.
                    aux1 = " " + _translator[((ParamIDLogCode)eventMsg.Aux1).ToString()];
                    if(eventMsg.Aux1 == 3)
                    {
                        // For parameter 3 the new value is a 16-bit number, Aux2 low and Aux3
                        // high, divided by 100. For example Aux2 232 and Aux3 3 give 1000, shown
                        // as 10.
                        aux2 = " " + _translator["EV_AUX_NEW"] + " " + System.Math.Round(((eventMsg.Aux2 + (eventMsg.Aux3 * 256))/100.0),2);
                    }
                    else
                        aux2 = " " + _translator["EV_AUX_NEW"] + " " + eventMsg.Aux2.ToString();
                    break;
                case MultisenseEventType.EV_DETECTOR_REPLACED_WRN:
                case MultisenseEventType.EV_MATRIX_SCAN_AUX_ALR:
                case MultisenseEventType.EV_MATRIX_SCAN_PRE_ALR:
                case MultisenseEventType.EV_MATRIX_SCAN_F1_ALR:
                case MultisenseEventType.EV_MATRIX_SCAN_F2_ALR:
                    // An Aux1 of 1 puts the address in column one and any other value puts it in
                    // column two. For the matrix-scan types an Aux1 of 0 never gets here, because
                    // those records already returned.
                    string aux =  " " + _translator["COMMON_ADDRESS"] + " " + eventMsg.Aux2;
                    if (eventMsg.Aux1 == 1)
                        aux1 = aux;
                    else 
                        aux2 = aux;
                    break;
                default:
                    // Unlisted EV_ event types keep their empty columns.
                    break;
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Set once in the constructor from the message. The Aux texts hold the formatted details,
        /// or empty strings for unused columns.
        /// </summary>
        public DateTime EventDateTime { get; private set; }
        public byte Address { get; private set; }
        public string Aux1 { get; private set; }
        public string Aux2 { get; private set; }
        public string Aux3 { get; private set; }
        public Sockets.EventMsg EventMsg { get; private set; }
        #endregion
    }
}
