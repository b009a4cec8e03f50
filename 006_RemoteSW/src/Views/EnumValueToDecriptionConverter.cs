/*
 * Translates enum values into display strings for WPF bindings, in two steps. The first step looks
 * up a resource key for the value in a static table keyed by enum type and then by member. The
 * second step passes that key to the injected Translator to get text in the current language. The
 * table is built once, when the type is first used, and is shared by every converter instance;
 * Convert only reads it. When the key lookup or the translation throws, the two event-log enum
 * types fall back to a translated unknown label followed by the value itself, and every other enum
 * type gets an empty string. Conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using RemoteModel.Communications;
using RemoteModel.Model;
using RemoteSW.Languages;
using ZensaVel;

namespace RemoteSW.Views
{
  /// <summary>
  /// Declares the source type as Enum and the target type as string, for tools that read
  /// value-conversion metadata. WPF does not check this at run time, so Convert still receives
  /// whatever object the binding supplies and must check the type itself.
  /// </summary>
  [ValueConversion(typeof(Enum), typeof(string))]
  public sealed class EnumValueToDecriptionConverter : IValueConverter
  {
    /// <summary>
    /// Two-level lookup table: the outer key is the runtime enum type, and the inner key is the
    /// boxed enum member, mapped to a translation resource key. Boxed enums compare equal only when
    /// both the type and the underlying value match, so Influence.Local and InputInfluence.Local
    /// are separate entries even though they share the key "DS_IO_INFLUENCE_LOCAL". Many members
    /// may share one resource key. For example, E_PISOLATE and E_PISOLATEOFF both show as
    /// "EV_PROG_ISOLATE". The collection initializer calls Add, so listing the same member twice,
    /// or two enum aliases with the same numeric value, throws during type initialization, and then
    /// every use of this class fails. The E_MS_AUX members map to the "E_UNKNOWN" key directly.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<Enum, string>> EnumDescriptions = new Dictionary<Type, Dictionary<Enum, string>>
                                                                                          {
                                                                                            {
                                                                                              typeof(InputFunction), new Dictionary<Enum, string>
                                                                                                                     {
                                                                                                                       { InputFunction.BatteryCheck, "COMMON_BATTERY_CHECK" },
                                                                                                                       { InputFunction.MainsCheck, "COMMON_MAINS_CHECK" },
                                                                                                                       { InputFunction.RemoteReset, "DS_IO_REMOTE_RESET" },
                                                                                                                       { InputFunction.RemoteIsolate, "DS_IO_REMOTE_ISOLATE" },
                                                                                                                       { InputFunction.RemoteDayNight, "DS_IO_REMOTE_DAYNIGHT" },
                                                                                                                       { InputFunction.RemoteClassifireOverride, "DS_IO_REMOTE_CLASSIFIREOVERRIDE" },
                                                                                                                       { InputFunction.Unused, "DS_IO_UNUSED" }
                                                                                                                     }
                                                                                            },
                                                                                            {
                                                                                              typeof(ApicFunction), new Dictionary<Enum, string>
                                                                                                                    {
                                                                                                                      { ApicFunction.RemoteReset, "DS_IO_REMOTE_RESET" },
                                                                                                                      { ApicFunction.Unused, "DS_IO_UNUSED" }
                                                                                                                    }
                                                                                            },
                                                                                            {
                                                                                              typeof(Influence), new Dictionary<Enum, string>
                                                                                                                 {
                                                                                                                   { Influence.Local, "DS_IO_INFLUENCE_LOCAL" },
                                                                                                                   { Influence.Cluster, "DS_IO_INFLUENCE_CLUSTER" },
                                                                                                                   { Influence.External, "DS_IO_INFLUENCE_EXTERNAL" },
                                                                                                                 }
                                                                                            },
                                                                                            {
                                                                                              typeof(InputInfluence), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { InputInfluence.Local, "DS_IO_INFLUENCE_LOCAL" },
                                                                                                                        { InputInfluence.Cluster, "DS_IO_INFLUENCE_CLUSTER" },
                                                                                                                      }
                                                                                            },
                                                                                            {
                                                                                              typeof(OutputFunction), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { OutputFunction.GeneralAlarm, "EC_ROLE_OUT_GENERAL_ALARM" },
                                                                                                                        { OutputFunction.AuxAlarm, "EC_ROLE_OUT_AUX_ALARM" },
                                                                                                                        { OutputFunction.PreAlarm, "EC_ROLE_OUT_PRE_ALARM" },
                                                                                                                        { OutputFunction.Fire1Alarm, "EC_ROLE_OUT_FIRE1_ALARM" },
                                                                                                                        { OutputFunction.Fire2Alarm, "EC_ROLE_OUT_FIRE2_ALARM" },
                                                                                                                        { OutputFunction.GeneralFault, "EC_ROLE_OUT_GENERAL_FAULT" },
                                                                                                                        { OutputFunction.BatteryFault, "EC_ROLE_OUT_BATTERY_FAULT" },
                                                                                                                        { OutputFunction.MainsFault, "EC_ROLE_OUT_MAINS_FAULT" },
                                                                                                                        { OutputFunction.PowerOffFault, "EC_ROLE_OUT_POWER_OFF_FAULT" },
                                                                                                                        { OutputFunction.FlowFault, "EC_ROLE_OUT_FLOW_FAULT" },
                                                                                                                        { OutputFunction.FilterBlocked, "EC_ROLE_OUT_DUST_FILTER_BLOCKED" },
                                                                                                                        { OutputFunction.FilterRemoved, "EC_ROLE_OUT_DUST_FILTER_REMOVED" },
                                                                                                                        { OutputFunction.LaserFault, "EC_ROLE_OUT_LASER_HEAD_FAULT" },
                                                                                                                        { OutputFunction.BlowerFault, "EC_ROLE_OUT_BLOWER_FAULT" },
                                                                                                                        { OutputFunction.FrontCoverRemoved, "EC_ROLE_OUT_FRONT_COVER_REMOVED" },
                                                                                                                        { OutputFunction.GeneralWarning, "EC_ROLE_OUT_GENERAL_WARNING" },
                                                                                                                        { OutputFunction.DisableMode, "EC_ROLE_OUT_DISABLE_MODE" },
                                                                                                                        { OutputFunction.TestMode, "EC_ROLE_OUT_TEST_MODE" }
                                                                                                                      }
                                                                                            },
                                                                                            {
                                                                                              typeof(BMSProtocol), new Dictionary<Enum, string>
                                                                                                                   {
                                                                                                                     { BMSProtocol.None, "COMMON_NONE" },
                                                                                                                     { BMSProtocol.ModBus, "DS_BMS_MODBUS" },
                                                                                                                     { BMSProtocol.BacNet, "DS_BMS_BACNET" }
                                                                                                                   }
                                                                                            },
                                                                                            {
                                                                                              typeof(BMSChannel), new Dictionary<Enum, string>
                                                                                                                  {
                                                                                                                    { BMSChannel.Ethernet, "COMMON_ETH" },
                                                                                                                    { BMSChannel.Serial, "COMMON_SERIAL" }
                                                                                                                  }
                                                                                            },
                                                                                            {
                                                                                              typeof(MultisenseEventType), new Dictionary<Enum, string>
                                                                                                                           {
                                                                                                                             { MultisenseEventType.EV_NONE, "EV_NONE" },
                                                                                                                             { MultisenseEventType.EV_AUX_ALR, "EV_AUX_ALR" },
                                                                                                                             { MultisenseEventType.EV_PRE_ALR, "EV_PRE_ALR" },
                                                                                                                             { MultisenseEventType.EV_F1_ALR, "EV_F1_ALR" },
                                                                                                                             { MultisenseEventType.EV_F2_ALR, "EV_F2_ALR" },
                                                                                                                             { MultisenseEventType.EV_MATRIX_SCAN_AUX_ALR, "EV_MATRIX_SCAN_AUX_ALR" },
                                                                                                                             { MultisenseEventType.EV_MATRIX_SCAN_PRE_ALR, "EV_MATRIX_SCAN_PRE_ALR" },
                                                                                                                             { MultisenseEventType.EV_MATRIX_SCAN_F1_ALR, "EV_MATRIX_SCAN_F1_ALR" },
                                                                                                                             { MultisenseEventType.EV_MATRIX_SCAN_F2_ALR, "EV_MATRIX_SCAN_F2_ALR" },
                                                                                                                             { MultisenseEventType.EV_FLOW_LOW_FLT, "EV_FLOW_LOW_FLT" },
                                                                                                                             { MultisenseEventType.EV_FLOW_HIGH_FLT, "EV_FLOW_HIGH_FLT" },
                                                                                                                             { MultisenseEventType.EV_FLOW_SENSOR_FLT, "EV_FLOW_SENSOR_FLT" },
                                                                                                                             { MultisenseEventType.EV_LONG_TERM_FLOW_LOW_FLT, "EV_LONG_TERM_FLOW_LOW_FLT" },
                                                                                                                             { MultisenseEventType.EV_LONG_TERM_FLOW_HIGH_FLT, "EV_LONG_TERM_FLOW_HIGH_FLT" },
                                                                                                                             { MultisenseEventType.EV_FLOW_UNSTABLE_FLT, "EV_FLOW_UNSTABLE_FLT" },
                                                                                                                             { MultisenseEventType.EV_TEMPERATURE_FLT, "EV_TEMPERATURE_FLT" },
                                                                                                                             { MultisenseEventType.EV_FILTER_BLOCKED_FLT, "EV_FILTER_BLOCKED_FLT" },
                                                                                                                             { MultisenseEventType.EV_FILTER_REMOVED_FLT, "EV_FILTER_REMOVED_FLT" },
                                                                                                                             { MultisenseEventType.EV_LASER_HEAD_FLT, "EV_LASER_HEAD_FLT" },
                                                                                                                             { MultisenseEventType.EV_BLW_MOTOR_FLT, "EV_BLW_MOTOR_FLT" },
                                                                                                                             { MultisenseEventType.EV_BLW_POWER_FLT, "EV_BLW_POWER_FLT" },
                                                                                                                             { MultisenseEventType.EV_NODE_OFFLINE_FLT, "EV_NODE_OFFLINE_FLT" },
                                                                                                                             { MultisenseEventType.EV_REPEAT_ADDR_FLT, "EV_REPEAT_ADDR_FLT" },
                                                                                                                             { MultisenseEventType.EV_MAX_CLUST_DETS_FLT, "EV_MAX_CLUST_DETS_FLT" },
                                                                                                                             { MultisenseEventType.EV_NO_CLUST_DETS_FLT, "EV_NO_CLUST_DETS_FLT" },
                                                                                                                             { MultisenseEventType.EV_SNP_OPEN_LOOP_FLT, "EV_SNP_OPEN_LOOP_FLT" },
                                                                                                                             { MultisenseEventType.EV_SN_OPEN_LOOP_FLT, "EV_SN_OPEN_LOOP_FLT" },
                                                                                                                             { MultisenseEventType.EV_REFERENCE_FLT, "EV_REFERENCE_FLT" },
                                                                                                                             { MultisenseEventType.EV_INVALID_ADDR_FLT, "EV_INVALID_ADDR_FLT" },
                                                                                                                             { MultisenseEventType.EV_FRONT_COVER_FLT, "EV_FRONT_COVER_FLT" },
                                                                                                                             { MultisenseEventType.EV_INPUT_OPEN_FLT, "EV_INPUT_OPEN_FLT" },
                                                                                                                             { MultisenseEventType.EV_INPUT_SHORT_FLT, "EV_INPUT_SHORT_FLT" },
                                                                                                                             { MultisenseEventType.EV_BATTERY_FLT, "EV_BATTERY_FLT" },
                                                                                                                             { MultisenseEventType.EV_MAINS_FLT, "EV_MAINS_FLT" },
                                                                                                                             { MultisenseEventType.EV_POWER_SUP_LOW_FLT, "EV_POWER_SUP_LOW_FLT" },
                                                                                                                             { MultisenseEventType.EV_INT_MEM_SUP_FLT, "EV_INT_MEM_SUP_FLT" },
                                                                                                                             { MultisenseEventType.EV_EXT_MEM_SUP_FLT, "EV_EXT_MEM_SUP_FLT" },
                                                                                                                             { MultisenseEventType.EV_WATCHDOG_RST_FLT, "EV_WATCHDOG_RST_FLT" },
                                                                                                                             { MultisenseEventType.EV_RTC_FLT, "EV_RTC_FLT" },
                                                                                                                             { MultisenseEventType.EV_NO_CALIB_FLT, "EV_NO_CALIB_FLT" },
                                                                                                                             { MultisenseEventType.EV_VERSION_INC_FLT, "EV_VERSION_INC_FLT" },
                                                                                                                             { MultisenseEventType.EV_SUBSTYSTEM_FLT, "EV_SUBSTYSTEM_FLT" },
                                                                                                                             { MultisenseEventType.EV_RTC_SYNC_FLT, "EV_RTC_SYNC_FLT" },
                                                                                                                             { MultisenseEventType.EV_TASK_SUPERVISON_FLT, "EV_TASK_SUPERVISON_FLT" },
                                                                                                                             { MultisenseEventType.EV_MULT_DISPLAYS_FLT, "EV_MULT_DISPLAYS_FLT" },
                                                                                                                             { MultisenseEventType.EV_NO_PIPE_CALIB_FLT, "EV_NO_PIPE_CALIB_FLT" },
                                                                                                                             { MultisenseEventType.EV_INVALID_PIPE_CALIB_FLT, "EV_INVALID_PIPE_CALIB_FLT" },
                                                                                                                             { MultisenseEventType.EV_DISPLAY_OFFLINE_FLT, "EV_DISPLAY_OFFLINE_FLT" },
                                                                                                                             { MultisenseEventType.EV_CM_REDUNDANCY_FLT, "EV_CM_REDUNDANCY_FLT" },
                                                                                                                             { MultisenseEventType.EV_CRITICAL_TEMP, "EV_CRITICAL_TEMP" },
                                                                                                                             { MultisenseEventType.EV_FLOW_LOW_RANGE_LIM_WRN, "EV_FLOW_LOW_RANGE_LIM_WRN" },
                                                                                                                             { MultisenseEventType.EV_FLOW_HIGH_RANGE_LIM_WRN, "EV_FLOW_HIGH_RANGE_LIM_WRN" },
                                                                                                                             { MultisenseEventType.EV_DISABLED_WRN, "EV_DISABLED_WRN" },
                                                                                                                             { MultisenseEventType.EV_INSTALL_TEST_WRN, "EV_INSTALL_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_UI_TEST_WRN, "EV_UI_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_INPUT_TEST_WRN, "EV_INPUT_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_OUTPUT_TEST_WRN, "EV_OUTPUT_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_DETECTION_ABORTED_WRN, "EV_DETECTION_ABORTED_WRN" },
                                                                                                                             { MultisenseEventType.EV_FAST_LEARN, "EV_FAST_LEARN" },
                                                                                                                             { MultisenseEventType.EV_POWER_SAVE_MODE, "EV_POWER_SAVE_MODE" },
                                                                                                                             { MultisenseEventType.EV_TFT_TEST_WRN, "EV_TFT_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_KEYS_TEST_WRN, "EV_KEYS_TEST_WRN" },
                                                                                                                             { MultisenseEventType.EV_PIPE_CALIB, "EV_PIPE_CALIB" },
                                                                                                                             { MultisenseEventType.EV_CLASSIF_OVERRIDE, "EV_CLASSIF_OVERRIDE" },
                                                                                                                             { MultisenseEventType.EV_DETECTOR_REPLACED_WRN, "EV_DETECTOR_REPLACED_WRN" },
                                                                                                                             { MultisenseEventType.EV_MAXIMUM_TEMP, "EV_MAXIMUM_TEMP" },
                                                                                                                             { MultisenseEventType.EV_DAY_NIGHT, "EV_DAY_NIGHT" },
                                                                                                                             { MultisenseEventType.EV_INTERMEDIATE_LEARN, "EV_INTERMEDIATE_LEARN" },
                                                                                                                             { MultisenseEventType.EV_MANUF_TEST, "EV_MANUF_TEST" },
                                                                                                                             { MultisenseEventType.EV_SENSOR_NOISE, "EV_SENSOR_NOISE" },
                                                                                                                             { MultisenseEventType.EV_PROG_ISOLATE, "EV_PROG_ISOLATE" },
                                                                                                                             { MultisenseEventType.EV_POWER_SAVE_IGNORED, "EV_POWER_SAVE_IGNORED" },
                                                                                                                             { MultisenseEventType.EV_NORMAL_MODE, "EV_NORMAL_MODE" },
                                                                                                                             { MultisenseEventType.EV_SYS_DEACT, "EV_SYS_DEACT" },
                                                                                                                             { MultisenseEventType.EV_FW_UPDATED, "EV_FW_UPDATED" },
                                                                                                                             { MultisenseEventType.EV_SYSTEM_RESET, "EV_SYSTEM_RESET" },
                                                                                                                             { MultisenseEventType.EV_LOG_ERASED, "EV_LOG_ERASED" },
                                                                                                                             { MultisenseEventType.EV_CHART_ERASED, "EV_CHART_ERASED" },
                                                                                                                             { MultisenseEventType.EV_OUTPUT_STS_CH, "EV_OUTPUT_STS_CH" },
                                                                                                                             { MultisenseEventType.EV_INTERM_OVERRIDE, "EV_INTERM_OVERRIDE" },
                                                                                                                             { MultisenseEventType.EV_USER_ACC_OK, "EV_USER_ACC_OK" },
                                                                                                                             { MultisenseEventType.EV_USER_ACC_KO, "EV_USER_ACC_KO" },
                                                                                                                             { MultisenseEventType.EV_USER_ACC_LOGOUT, "EV_USER_ACC_LOGOUT" },
                                                                                                                             { MultisenseEventType.EV_USER_ACC_TOUT, "EV_USER_ACC_TOUT" },
                                                                                                                             { MultisenseEventType.EV_LANGUAGE_CHANGED, "EV_LANGUAGE_CHANGED" },
                                                                                                                             { MultisenseEventType.EV_ALM_FACTOR_CHANGED, "EV_ALM_FACTOR_CHANGED" },
                                                                                                                             { MultisenseEventType.EV_D_N_HOUR_CHANGED, "EV_D_N_HOUR_CHANGED" },
                                                                                                                             { MultisenseEventType.EV_RTC_SYNCED, "EV_RTC_SYNCED" },
                                                                                                                             { MultisenseEventType.EV_STARTUP, "EV_STARTUP" },
                                                                                                                             { MultisenseEventType.EV_CONFIG_OPERATION, "EV_CONFIG_OPERATION" },
                                                                                                                             { MultisenseEventType.EV_CONFIG_CHANGED, "EV_CONFIG_CHANGED" },
                                                                                                                             { MultisenseEventType.EV_BMS_CONNECTED, "EV_BMS_CONNECTED" },
                                                                                                                             { MultisenseEventType.EV_CMD_MOD_STATUS, "EV_CMD_MOD_STATUS" },
                                                                                                                             { MultisenseEventType.EV_FUNCTION_CHANGED, "EV_FUNCTION_CHANGED" },
                                                                                                                             { MultisenseEventType.EV_FUNCTION_DOWNLOAD, "EV_FUNCTION_DOWNLOAD" },
                                                                                                                             { MultisenseEventType.EV_BAD_FUNCTION_DOWNLOAD, "EV_BAD_FUNCTION_DOWNLOAD" },
                                                                                                                             { MultisenseEventType.EV_DIAGNOSTICS, "EV_DIAGNOSTICS" },
                                                                                                                             { MultisenseEventType.EV_FLOW_CALIB, "EV_FLOW_CALIB" },
                                                                                                                             { MultisenseEventType.EV_FLOW_SETUP, "EV_FLOW_SETUP" }
                                                                                                                           }
                                                                                            },
                                                                                            {
                                                                                              typeof(MultisenseFilterType), new Dictionary<Enum, string>
                                                                                                                            {
                                                                                                                              { MultisenseFilterType.Alarms, "FILTER_ALARMS" },
                                                                                                                              { MultisenseFilterType.Warnings, "FILTER_WARNING" },
                                                                                                                              { MultisenseFilterType.FlagsInformation, "FILTER_INFOFLAG" },
                                                                                                                              { MultisenseFilterType.OtherInformation, "FILTER_INFOOTHER" },
                                                                                                                              { MultisenseFilterType.TelrovexInformation, "FILTER_INFOAS" },
                                                                                                                              { MultisenseFilterType.Faults, "FILTER_FAULTS" }
                                                                                                                            }
                                                                                            },
                                                                                            {
                                                                                              typeof(TelrovexEventType), new Dictionary<Enum, string>
                                                                                                                         {
                                                                                                                           { TelrovexEventType.E_UNKNOWN, "E_UNKNOWN" },
                                                                                                                           { TelrovexEventType.E_NOEVENT, "EV_NONE" },
                                                                                                                           { TelrovexEventType.E_AUXAL, "EV_AUX_ALR" },
                                                                                                                           { TelrovexEventType.E_PREAL, "EV_PRE_ALR" },
                                                                                                                           { TelrovexEventType.E_FIRE1AL, "EV_F1_ALR" },
                                                                                                                           { TelrovexEventType.E_FIRE2AL, "EV_F2_ALR" },
                                                                                                                           { TelrovexEventType.E_FIRE2AL2, "E_FIRE2AL2" },
                                                                                                                           { TelrovexEventType.E_ISOLATE, "EV_DISABLED_WRN_ON" },
                                                                                                                           { TelrovexEventType.E_NOTISOLATE, "EV_DISABLED_WRN_OFF" },
                                                                                                                           { TelrovexEventType.E_REMISOLATEON, "E_REMISOLATEON" },
                                                                                                                           { TelrovexEventType.E_REMISOLATEOFF, "E_REMISOLATEOFF" },
                                                                                                                           { TelrovexEventType.E_PISOLATE, "EV_PROG_ISOLATE" },
                                                                                                                           { TelrovexEventType.E_REFFAULT, "EV_REFERENCE_FLT" },
                                                                                                                           { TelrovexEventType.E_FALARM, "EV_F1_ALR" },
                                                                                                                           { TelrovexEventType.E_OVERRIDE, "EV_CLASSIF_OVERRIDE" },
                                                                                                                           { TelrovexEventType.E_PISOLATEOFF, "EV_PROG_ISOLATE" },
                                                                                                                           { TelrovexEventType.E_BUSISOLATEON, "E_BUSISOLATEON" },
                                                                                                                           { TelrovexEventType.E_BUSISOLATEOFF, "E_BUSISOLATEOFF" },
                                                                                                                           { TelrovexEventType.E_RESET, "EV_SYSTEM_RESET" },
                                                                                                                           { TelrovexEventType.E_RRESET, "E_RRESET" },
                                                                                                                           { TelrovexEventType.E_BUSRESET, "E_BUSRESET" },
                                                                                                                           { TelrovexEventType.E_COMMSFAULT, "E_COMMSFAULT" },
                                                                                                                           { TelrovexEventType.E_TEST, "EV_DIAGNOSTICS" },
                                                                                                                           { TelrovexEventType.E_FLOWSETUP, "EV_FLOW_SETUP" },
                                                                                                                           { TelrovexEventType.E_FLOWSETUPOFF, "EV_FLOW_SETUP" },
                                                                                                                           { TelrovexEventType.E_FLOWFAIL, "EV_FLOW_SENSOR_FLT" },
                                                                                                                           { TelrovexEventType.E_DAYST, "EV_DAY_NIGHT_OFF" },
                                                                                                                           { TelrovexEventType.E_NIGHTST, "EV_DAY_NIGHT_ON" },
                                                                                                                           { TelrovexEventType.E_REMDAYNIGHTON, "EV_D_N_HOUR_CHANGED_ON" },
                                                                                                                           { TelrovexEventType.E_REMDAYNIGHTOFF, "EV_D_N_HOUR_CHANGED_OFF" },
                                                                                                                           { TelrovexEventType.E_FAST, "EV_FAST_LEARN" },
                                                                                                                           { TelrovexEventType.E_FASTOFF, "FID_FAST_LEARN" },
                                                                                                                           { TelrovexEventType.E_INTOVER, "EV_INTERM_OVERRIDE" },
                                                                                                                           { TelrovexEventType.E_ACCESS, "EV_USER_ACC_OK" },
                                                                                                                           { TelrovexEventType.E_TIMEOUT, "EV_USER_ACC_TOUT" },
                                                                                                                           { TelrovexEventType.E_BADACCESS, "EV_USER_ACC_KO" },
                                                                                                                           { TelrovexEventType.E_FNCHANGE, "EV_FUNCTION_CHANGED" },
                                                                                                                           { TelrovexEventType.E_FNDOWNLOAD, "EV_FUNCTION_DOWNLOAD" },
                                                                                                                           { TelrovexEventType.E_BADFNDOWNLOAD, "EV_BAD_FUNCTION_DOWNLOAD" },
                                                                                                                           { TelrovexEventType.E_WATCHDOG, "EV_WATCHDOG_RST_FLT" },
                                                                                                                           { TelrovexEventType.E_POWER, "EC_ST_MODE_POWER_ON" },
                                                                                                                           { TelrovexEventType.E_POWEROFF, "E_POWEROFF" },
                                                                                                                           { TelrovexEventType.E_MAINS, "EV_MAINS_FLT" },
                                                                                                                           { TelrovexEventType.E_BATT, "EV_BATTERY_FLT" },
                                                                                                                           { TelrovexEventType.E_HEADFAULT, "EV_LASER_HEAD_FLT" },
                                                                                                                           { TelrovexEventType.E_FLOWLO, "EV_FLOW_LOW_FLT" },
                                                                                                                           { TelrovexEventType.E_FLOWHI, "EV_FLOW_HIGH_FLT" },
                                                                                                                           { TelrovexEventType.E_RENEW, "EV_FILTER_BLOCKED_FLT" },
                                                                                                                           { TelrovexEventType.E_FILTER, "EV_FILTER_REMOVED_FLT" },
                                                                                                                           { TelrovexEventType.E_LOOPFAULT, "EV_SN_OPEN_LOOP_FLT" },
                                                                                                                           { TelrovexEventType.E_PROCESS, "E_PROCESS" },
                                                                                                                           { TelrovexEventType.E_RTCFAIL, "EV_RTC_FLT" },
                                                                                                                           { TelrovexEventType.E_BMSCONNECT, "EV_BMS_CONNECTED" },
                                                                                                                           { TelrovexEventType.E_BMSDISCONNECT, "EV_BMS_CONNECTED" },
                                                                                                                           { TelrovexEventType.E_FLOWCAL, "EV_FLOW_CALIB" },
                                                                                                                           { TelrovexEventType.E_STANDBY, "E_STANDBY" },
                                                                                                                           { TelrovexEventType.E_NORMAL, "E_NORMAL" },
                                                                                                                           { TelrovexEventType.E_REMCLASSOVERON, "EV_CLASSIF_OVERRIDE" },
                                                                                                                           { TelrovexEventType.E_REMCLASSOVEROFF, "EV_CLASSIF_OVERRIDE" },
                                                                                                                           { TelrovexEventType.E_BLOWERROR, "E_BLOWERROR" },
                                                                                                                           { TelrovexEventType.E_BLOWON, "E_BLOWON" },
                                                                                                                           { TelrovexEventType.E_BLOWOFF, "E_BLOWOFF" },
                                                                                                                           { TelrovexEventType.E_MS_AUX3, "E_UNKNOWN" },
                                                                                                                           { TelrovexEventType.E_MS_AUX4, "E_UNKNOWN" },
                                                                                                                           { TelrovexEventType.E_MS_AUX5, "E_UNKNOWN" },
                                                                                                                           { TelrovexEventType.E_MS_AUX6, "E_UNKNOWN" },
                                                                                                                           { TelrovexEventType.E_MS_AUX7, "E_UNKNOWN" }
                                                                                                                         }
                                                                                            },
                                                                                            {
                                                                                              typeof(TelrovexFilterType), new Dictionary<Enum, string>
                                                                                                                          {
                                                                                                                            { TelrovexFilterType.Resets, "FILTER_RESETS" },
                                                                                                                            { TelrovexFilterType.Isolates, "FILTER_ISOLATES" },
                                                                                                                            { TelrovexFilterType.Tests, "FILTER_TESTS" },
                                                                                                                            { TelrovexFilterType.Alarms, "FILTER_ALARMS" },
                                                                                                                            { TelrovexFilterType.DayNigth, "FILTER_DAYNIGHT" },
                                                                                                                            { TelrovexFilterType.FastLearn, "FILTER_FASTLEARN" },
                                                                                                                            { TelrovexFilterType.FuntionChanges, "FILTER_FUNCTIONCHANGES" },
                                                                                                                            { TelrovexFilterType.FunctionDownloads, "FILTER_FUNCTIONDOWNLOADS" },
                                                                                                                            { TelrovexFilterType.FlowSetup, "FILTER_FLOWSETUPS" },
                                                                                                                            { TelrovexFilterType.AccessCode, "FILTER_ACCESSCODE" },
                                                                                                                            { TelrovexFilterType.Demo, "FILTER_DEMO" },
                                                                                                                            { TelrovexFilterType.PowerUps, "FILTER_POWERUPS" },
                                                                                                                            { TelrovexFilterType.Faults, "FILTER_FAULTS" }
                                                                                                                          }
                                                                                            },
                                                                                            {
                                                                                              typeof(ParamIDLogCode), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_LEVEL_PREALARM, "EC_CFG_NEW_LEVEL_PREALARM" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_LEVEL_AUX, "EC_CFG_NEW_LEVEL_AUX" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_LEVEL_FIRE1, "EC_CFG_NEW_LEVEL_FIRE1" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_LEVEL_FIRE2, "EC_CFG_NEW_LEVEL_FIRE2" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_ALARM_FACTOR, "EC_CFG_NEW_ALARM_FACTOR" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CASCADE_MODE, "EC_CFG_NEW_CASCADE_MODE" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_DELAY_PREALARM, "EC_CFG_NEW_DELAY_PREALARM" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_DELAY_AUX, "EC_CFG_NEW_DELAY_AUX" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_DELAY_FIRE1, "EC_CFG_NEW_DELAY_FIRE1" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_DELAY_FIRE2, "EC_CFG_NEW_DELAY_FIRE2" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_DELAY_OVERRIDE, "EC_CFG_NEW_DELAY_OVERRIDE" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_FLOW_HIGH_LIMIT, "EC_CFG_NEW_FLOW_HIGH_LIMIT" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_FLOW_LOW_LIMIT, "EC_CFG_NEW_FLOW_LOW_LIMIT" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_BLOWER_SPEED, "EC_CFG_NEW_BLOWER_SPEED" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_POWER_SAVE_MODE, "EC_CFG_NEW_POWER_SAVE_MODE" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_AUTOFAST_LEARN, "EC_CFG_NEW_CSF_AUTOFAST_LEARN" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_DEMO_MODE, "EC_CFG_NEW_CSF_DEMO_MODE" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_OVERRIDE_OFFSET, "EC_CFG_NEW_CSF_OVERRIDE_OFFSET" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_LDD, "EC_CFG_NEW_CSF_LDD" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_REFERENCE_ENABLE, "EC_CFG_NEW_CSF_REFERENCE_ENABLE" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_REFERENCE_LEVEL, "EC_CFG_NEW_CSF_REFERENCE_LEVEL" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_REF_BACKOFFSET, "EC_CFG_NEW_CSF_REF_BACKOFFSET" },
                                                                                                                        { ParamIDLogCode.EC_CFG_NEW_CSF_REF_ADDRESS, "EC_CFG_NEW_CSF_REF_ADDRESS" }
                                                                                                                      }
                                                                                            },
                                                                                            {
                                                                                              typeof(ConfigOperationLogCode), new Dictionary<Enum, string>
                                                                                                                              {
                                                                                                                                { ConfigOperationLogCode.Apply, "EC_CFG_APPLY" },
                                                                                                                                { ConfigOperationLogCode.Default, "EC_CFG_DEFAULT" },
                                                                                                                                { ConfigOperationLogCode.Discard, "EC_CFG_DISCARD" }
                                                                                                                              }
                                                                                            },
                                                                                            {
                                                                                              typeof(StartupModeLogCode), new Dictionary<Enum, string>
                                                                                                                          {
                                                                                                                            { StartupModeLogCode.PowerOff, "EC_ST_MODE_POWER_OFF" },
                                                                                                                            { StartupModeLogCode.PowerOn, "EC_ST_MODE_POWER_ON" },
                                                                                                                            { StartupModeLogCode.Wakeup, "EC_ST_MODE_WAKEUP" },
                                                                                                                            { StartupModeLogCode.ResetPin, "EC_ST_MODE_RESET_PIN" },
                                                                                                                            { StartupModeLogCode.SWReset, "EC_ST_MODE_SW_RESET" },
                                                                                                                            { StartupModeLogCode.WDTReset, "EC_ST_MODE_WDT_RESET" }
                                                                                                                          }
                                                                                            },
                                                                                            {
                                                                                              typeof(TimeSyncSourceLogCode), new Dictionary<Enum, string>
                                                                                                                             {
                                                                                                                               { TimeSyncSourceLogCode.Auto, "EC_APP_DT_SYNC_AUTO" },
                                                                                                                               { TimeSyncSourceLogCode.Manual, "EC_APP_DT_SYNC_MANUAL" },
                                                                                                                               { TimeSyncSourceLogCode.Startup, "EC_APP_DT_SYNC_STARTUP" },
                                                                                                                               { TimeSyncSourceLogCode.Daylight, "EC_APP_DT_SYNC_DAYLIGHT" }
                                                                                                                             }
                                                                                            },
                                                                                            {
                                                                                              typeof(OutRoleLogCode), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { OutRoleLogCode.GeneralAlarm, "EC_ROLE_OUT_GENERAL_ALARM" },
                                                                                                                        { OutRoleLogCode.AuxAlarm, "EC_ROLE_OUT_AUX_ALARM" },
                                                                                                                        { OutRoleLogCode.PreAlarm, "EC_ROLE_OUT_PRE_ALARM" },
                                                                                                                        { OutRoleLogCode.Fire1Alarm, "EC_ROLE_OUT_FIRE1_ALARM" },
                                                                                                                        { OutRoleLogCode.Fire2Alarm, "EC_ROLE_OUT_FIRE2_ALARM" },
                                                                                                                        { OutRoleLogCode.GeneralFault, "EC_ROLE_OUT_GENERAL_FAULT" },
                                                                                                                        { OutRoleLogCode.BatteryFault, "EC_ROLE_OUT_BATTERY_FAULT" },
                                                                                                                        { OutRoleLogCode.MainsFault, "EC_ROLE_OUT_MAINS_FAULT" },
                                                                                                                        { OutRoleLogCode.PowerOffFault, "EC_ROLE_OUT_POWER_OFF_FAULT" },
                                                                                                                        { OutRoleLogCode.FlowFault, "EC_ROLE_OUT_FLOW_FAULT" },
                                                                                                                        { OutRoleLogCode.DustFilterBlocked, "EC_ROLE_OUT_DUST_FILTER_BLOCKED" },
                                                                                                                        { OutRoleLogCode.DustFilterRemoved, "EC_ROLE_OUT_DUST_FILTER_REMOVED" },
                                                                                                                        { OutRoleLogCode.LaserHeadFault, "EC_ROLE_OUT_LASER_HEAD_FAULT" },
                                                                                                                        { OutRoleLogCode.BlowerFault, "EC_ROLE_OUT_BLOWER_FAULT" },
                                                                                                                        { OutRoleLogCode.FrontCoverRemoved, "EC_ROLE_OUT_FRONT_COVER_REMOVED" },
                                                                                                                        { OutRoleLogCode.GeneralWarning, "EC_ROLE_OUT_GENERAL_WARNING" },
                                                                                                                        { OutRoleLogCode.DisableMode, "EC_ROLE_OUT_DISABLE_MODE" },
                                                                                                                        { OutRoleLogCode.TestMode, "EC_ROLE_OUT_TEST_MODE" }
                                                                                                                      }
                                                                                            },
                                                                                            {
                                                                                              typeof(VerLogCode), new Dictionary<Enum, string>
                                                                                                                  {
                                                                                                                    { VerLogCode.Hardware, "EC_VER_HARDWARE" },
                                                                                                                    { VerLogCode.Manufacturing, "EC_VER_MANUFACTURING" },
                                                                                                                    { VerLogCode.Config, "EC_VER_CONFIG" },
                                                                                                                    { VerLogCode.DCMCalibration, "EC_VER_DCM_CALIBRATION" },
                                                                                                                    { VerLogCode.ExternalMemory, "EC_VER_EXTERNAL_MEMORY" },
                                                                                                                    { VerLogCode.ZensavelPlus, "EC_VER_ZENSAVEL_PLUS" },
                                                                                                                    { VerLogCode.Zensavel, "EC_VER_ZENSAVEL" },
                                                                                                                    { VerLogCode.SpuFw, "EC_VER_SPU_FW" },
                                                                                                                    { VerLogCode.EventLogFile, "EC_VER_EVENT_LOG_FILE" },
                                                                                                                    { VerLogCode.LanguageFile, "EC_VER_LANGUAGE_FILE" },
                                                                                                                    { VerLogCode.KeyPad, "EC_VER_KEYPAD" }
                                                                                                                  }
                                                                                            },
                                                                                            {
                                                                                              typeof(SubLogCode), new Dictionary<Enum, string>
                                                                                                                  {
                                                                                                                    { SubLogCode.Orientation, "EC_SUBS_ORIENTATION" },
                                                                                                                    { SubLogCode.Address, "EC_SUBS_ADDRESS" },
                                                                                                                    { SubLogCode.CPLD, "EC_SUBS_CPLD" },
                                                                                                                    { SubLogCode.I2C, "EC_SUBS_I2C" },
                                                                                                                    { SubLogCode.SPU, "EC_SUBS_SPU" }
                                                                                                                  }
                                                                                            },
                                                                                            {
                                                                                              typeof(SourceLogCode), new Dictionary<Enum, string>
                                                                                                                     {
                                                                                                                       { SourceLogCode.User, "EC_SRC_USER" },
                                                                                                                       { SourceLogCode.Input, "EC_SRC_INPUT" },
                                                                                                                       { SourceLogCode.Network, "EC_SRC_NETWORK" },
                                                                                                                       { SourceLogCode.Auto, "EC_SRC_AUTO" }
                                                                                                                     }
                                                                                            },
                                                                                            {
                                                                                              typeof(PipeLogCode), new Dictionary<Enum, string>
                                                                                                                   {
                                                                                                                     { PipeLogCode.Rejected, "EC_PIPE_CAL_REJECTED" },
                                                                                                                     { PipeLogCode.Accepted, "EC_PIPE_CAL_ACCEPTED" },
                                                                                                                     { PipeLogCode.AbortRange, "EC_PIPE_CAL_ABORT_RANGE" },
                                                                                                                     { PipeLogCode.AbortFlow, "EC_PIPE_CAL_ABORT_FLOW" },
                                                                                                                     { PipeLogCode.Start, "EC_PIPE_CAL_START" },
                                                                                                                     { PipeLogCode.FastCompleted, "EC_PIPE_CAL_FASTCOMPLETED" },
                                                                                                                     { PipeLogCode.Completed, "EC_PIPE_CAL_COMPLETED" },
                                                                                                                     { PipeLogCode.SpecialStart, "EC_PIPE_CAL_SPECIALSTART" },
                                                                                                                     { PipeLogCode.SpecialFastCompleted, "EC_PIPE_CAL_SPECIALFASTCOMPLETED" },
                                                                                                                     { PipeLogCode.SpecialCompleted, "EC_PIPE_CAL_SPECIALCOMPLETED" }
                                                                                                                   }
                                                                                            },
                                                                                            {
                                                                                              typeof(IMLogCode), new Dictionary<Enum, string>
                                                                                                                 {
                                                                                                                   { IMLogCode.CodBootFault, "EC_FW_COD_BOOT_FAULT" },
                                                                                                                   { IMLogCode.CodeAppFault, "EC_FW_COD_APP_FAULT" },
                                                                                                                   { IMLogCode.FwCFGFault, "EC_FW_CFG_FAULT" },
                                                                                                                   { IMLogCode.MFGFault, "EC_MFG_FAULT" },
                                                                                                                   { IMLogCode.FwCalFault, "EC_FW_CAL_FAULT" },
                                                                                                                   { IMLogCode.FwDataMonitorFault, "EC_FW_DATA_MONITOR_FAULT" }
                                                                                                                 }
                                                                                            },
                                                                                            {
                                                                                              typeof(EMLogCode), new Dictionary<Enum, string>
                                                                                                                 {
                                                                                                                   { EMLogCode.EC_EXM_FLT_UNSUPPORT_FLASH, "EC_EXM_FLT_UNSUPPORT_FLASH" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_WRITE_FAILURE, "EC_EXM_FLT_WRITE_FAILURE" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_READ_FAILURE, "EC_EXM_FLT_READ_FAILURE" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_INIT_CRC_ERROR, "EC_EXM_FLT_INIT_CRC_ERROR" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_INIT_CHECK_FAILED, "EC_EXM_FLT_INIT_CHECK_FAILED" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_INIT_SYS_ERROR, "EC_EXM_FLT_INIT_SYS_ERROR" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_RAM_CODE_CHK_FAILED, "EC_EXM_FLT_RAM_CODE_CHK_FAILED" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_FLASH_CODE_CHK_FAILED, "EC_EXM_FLT_FLASH_CODE_CHK_FAILED" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_RAM_DATA_CHK_FAILED, "EC_EXM_FLT_RAM_DATA_CHK_FAILED" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_FILESYSTEM_CHK_FAILED, "EC_EXM_FLT_FILESYSTEM_CHK_FAILED" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_LANGUAGE_FILE_INVALID, "EC_EXM_FLT_LANGUAGE_FILE_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_CONFIG_FILE_INVALID, "EC_EXM_FLT_CONFIG_FILE_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_RAM_CONFIG_INVALID, "EC_EXM_FLT_RAM_CONFIG_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_EVENTLOG_FILE_INVALID, "EC_EXM_FLT_EVENTLOG_FILE_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_DATA_MONITOR_FAULT, "EC_EXM_FLT_DATA_MONITOR_FAULT" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_MANUFACT_FILE_INVALID, "EC_EXM_FLT_MANUFACT_FILE_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_RAM_MANUFACT_INVALID, "EC_EXM_FLT_RAM_MANUFACT_INVALID" },
                                                                                                                   { EMLogCode.EC_EXM_FLT_LOGO_FILE_INVALID, "EC_EXM_FLT_LOGO_FILE_INVALID" }
                                                                                                                 }
                                                                                            },
                                                                                            {
                                                                                              typeof(FuncID), new Dictionary<Enum, string>
                                                                                                              {
                                                                                                                { FuncID.AccessCode, "FID_ACCESS_CODE" },
                                                                                                                { FuncID.AccessCode2, "FID_ACCES_CODE2" },
                                                                                                                { FuncID.FactoryDefault, "FID_FACT_DEF" },
                                                                                                                { FuncID.NumDetectors, "FID_NUM__DETECTORS" },
                                                                                                                { FuncID.ReferenceEnable, "FID_REF_ENABLE" },
                                                                                                                { FuncID.RemoteReferenceEnable, "FID_REM_REF_ENABLE" },
                                                                                                                { FuncID.ReferenceLevel, "FID_REF_LEVEL" },
                                                                                                                { FuncID.ReferenceBackoff, "FID_REF_BACKOFF" },
                                                                                                                { FuncID.FastLearn, "FID_FAST_LEARN" },
                                                                                                                { FuncID.PrealarmLevel, "FID_PREALARM_LEVEL" },
                                                                                                                { FuncID.AuxLevel, "FID_AUX_LEVEL" },
                                                                                                                { FuncID.Fire1Delay, "FID_FIRE1_DELAY" },
                                                                                                                { FuncID.PreAlarmDelay, "FID_PREALARM_DELAY" },
                                                                                                                { FuncID.AuxDelay, "FID_AUX_DELAY" },
                                                                                                                { FuncID.Hour, "FID_HOUR" },
                                                                                                                { FuncID.Minute, "FID_MINUTE" },
                                                                                                                { FuncID.Day, "FID_DAY" },
                                                                                                                { FuncID.Month, "FID_MONTH" },
                                                                                                                { FuncID.Year, "FID_YEAR" },
                                                                                                                { FuncID.BatteryCheck, "FID_BATTERY_CHECK" },
                                                                                                                { FuncID.MainsCheck, "FID_MAINS_CHECK" },
                                                                                                                { FuncID.FlowSensorEnabled, "FID_FLOW_SENSOR_ENABLE" },
                                                                                                                { FuncID.DemoMode, "FID_DEMO_MODE" },
                                                                                                                { FuncID.FlowDelay, "FID_FLOW_DELAY" },
                                                                                                                { FuncID.AlarmLatch, "FID_ALARM_LATCH" },
                                                                                                                { FuncID.RemoteReset, "FID_REMOTE_RESET" },
                                                                                                                { FuncID.Cascading, "FID_CASCADING" },
                                                                                                                { FuncID.NetworkingFaults, "DS_ACTIONS_NETWORKING" },
                                                                                                                { FuncID.TimeOverride, "FID_TIME_OVERRIDE" },
                                                                                                                { FuncID.UserAccesCodeB1, "FID_USER_ACCESS_CODE_B1" },
                                                                                                                { FuncID.UserAccesCodeB2, "FID_USER_ACCESS_CODE_B2" },
                                                                                                                { FuncID.DayStart, "FID_DAY_START" },
                                                                                                                { FuncID.NightStart, "FID_NIGHT_START" },
                                                                                                                { FuncID.Isolate, "FID_ISOLATE" },
                                                                                                                { FuncID.Test, "FID_TEST" },
                                                                                                                { FuncID.Reset, "FID_RESET" },
                                                                                                                { FuncID.AlarmFactor, "FID_ALARM_FACTOR" },
                                                                                                                { FuncID.ClassiOverride, "FID_CLASSI_OVERRIDE" },
                                                                                                                { FuncID.RemoteIsolate, "FID_REMOTE_ISOLATE" },
                                                                                                                { FuncID.ProgIsolate, "FID_PROG_ISOLATE" },
                                                                                                                { FuncID.BlowerSpeed, "FID_BLOWER_SPEED" },
                                                                                                                { FuncID.WatchdogCount, "FID_WATCHDOG_COUNT" },
                                                                                                                { FuncID.FlowSetup, "FID_FLOW_SETUP" },
                                                                                                                { FuncID.DeviceType, "FID_DEVICE_TYPE" },
                                                                                                                { FuncID.FWNumber, "FID_FW_NUMBER" },
                                                                                                                { FuncID.ChartRate, "FID_CHART_RATE" },
                                                                                                                { FuncID.FaultLatch, "FID_FAULT_LATCH" },
                                                                                                                { FuncID.RemoteMimc, "FID_REMOTE_MIMIC" },
                                                                                                                { FuncID.PowerSave, "FID_POWER_SAVE" },
                                                                                                                { FuncID.FilterStatus, "FID_FILTER_STATUS" },
                                                                                                                { FuncID.AutoFastLearn, "FID_AUTO_FAST_LEARN" },
                                                                                                                { FuncID.LaserDust, "FID_LASER_DUST" },
                                                                                                                { FuncID.RemoteDayNight, "FID_REMOTE_DAY_NIGHT" },
                                                                                                                { FuncID.Bargraph, "FID_BARGRAPH" },
                                                                                                                { FuncID.FilterExpirMonth, "FID_FILTER_EXPIR_MONTH" },
                                                                                                                { FuncID.FilterExpirYear, "FID_FILTER_EXPIR_YEAR" },
                                                                                                                { FuncID.Runtime10000, "FID_RUNTIME_10000" },
                                                                                                                { FuncID.Runtime100, "FID_RUNTIME_100" },
                                                                                                                { FuncID.Runtime1, "FID_RUNTIME_1" },
                                                                                                                { FuncID.ReferDetector, "FID_REFER_DETECTOR" },
                                                                                                                { FuncID.OutputReferEnable, "FID_OUTPUT_REFER_ENABLE" },
                                                                                                                { FuncID.DetLevel, "FID_DET_LEVEL" },
                                                                                                                { FuncID.DevText, "FID_DEV_TEXT" },
                                                                                                                { FuncID.CurrentFlow1, "FID_CURRENT_FLOW1" },
                                                                                                                { FuncID.LowFlow1, "FID_LOW_FLOW1" },
                                                                                                                { FuncID.HighFlow1, "FID_HIGH_FLOW1" },
                                                                                                                { FuncID.CurrentFlow2, "FID_CURRENT_FLOW2" },
                                                                                                                { FuncID.LowFlow2, "FID_LOW_FLOW2" },
                                                                                                                { FuncID.HighFlow2, "FID_HIGH_FLOW2" },
                                                                                                                { FuncID.CurrentFlow3, "FID_CURRENT_FLOW3" },
                                                                                                                { FuncID.LowFlow3, "FID_LOW_FLOW3" },
                                                                                                                { FuncID.HighFlow3, "FID_HIGH_FLOW3" },
                                                                                                                { FuncID.CurrentFlow4, "FID_CURRENT_FLOW4" },
                                                                                                                { FuncID.LowFlow4, "FID_LOW_FLOW4" },
                                                                                                                { FuncID.HighFlow4, "FID_HIGH_FLOW4" },
                                                                                                                { FuncID.F1AlarmLevel, "FID_F1ALARM_LEVEL" },
                                                                                                                { FuncID.F2AlarmLevelMSB, "FID_F2ALARM_LEVEL_MSB" },
                                                                                                                { FuncID.F2AlarmLevelLSB, "FID_F2ALARM_LEVEL_LSB" },
                                                                                                                { FuncID.F2AlarmDelay, "FID_F2ALARM_DELAY" },
                                                                                                                { FuncID.LoopBus, "FID_LOOP_BUS" },
                                                                                                                { FuncID.MatrixEnable, "FID_MATRIXSCAN_ENABLE" },
                                                                                                                { FuncID.MatrixAddress, "FID_MATRIXSCAN_ADDRESS" },
                                                                                                                { FuncID.MatrixMask1, "FID_MATRIXSCAN_MASK1" },
                                                                                                                { FuncID.MatrixMask2, "FID_MATRIXSCAN_MASK2" },
                                                                                                                { FuncID.MatrixMask3, "FID_MATRIXSCAN_MASK3" },
                                                                                                                { FuncID.MatrixMask4, "FID_MATRIXSCAN_MASK4" },
                                                                                                                { FuncID.MatrixMask5, "FID_MATRIXSCAN_MASK5" },
                                                                                                                { FuncID.MatrixMask6, "FID_MATRIXSCAN_MASK6" },
                                                                                                                { FuncID.MatrixMask7, "FID_MATRIXSCAN_MASK7" },
                                                                                                                { FuncID.MatrixMask8, "FID_MATRIXSCAN_MASK8" },
                                                                                                                { FuncID.MatrixMask9, "FID_MATRIXSCAN_MASK9" },
                                                                                                                { FuncID.MatrixMask10, "FID_MATRIXSCAN_MASK10" },
                                                                                                                { FuncID.MatrixMask11, "FID_MATRIXSCAN_MASK11" },
                                                                                                                { FuncID.MatrixMask12, "FID_MATRIXSCAN_MASK12" },
                                                                                                                { FuncID.MatrixMask13, "FID_MATRIXSCAN_MASK13" },
                                                                                                                { FuncID.MatrixMask14, "FID_MATRIXSCAN_MASK14" },
                                                                                                                { FuncID.LoopTimeout, "FID_LOOP_TIMEOUT" },
                                                                                                                { FuncID.APICAddress, "FID_APIC_ADDRESS" },
                                                                                                                { FuncID.BusScanEnabled, "FID_BUSSCAN_ENABLE" },
                                                                                                                { FuncID.BusScanProgress, "FID_BUSSCAN_PROGRESS" },
                                                                                                                { FuncID.BusMask, "FID_BUS_MASK" },
                                                                                                                { FuncID.CMMode, "FID_CM_MODE" },
                                                                                                                { FuncID.EndOfFuncs, "FID_END_OF_FUNCS" }
                                                                                                              }
                                                                                            },
                                                                                            {
                                                                                              typeof(BacklightMode), new Dictionary<Enum, string>
                                                                                                                     {
                                                                                                                       { BacklightMode.Auto, "DS_CONTROLPANEL_BACKLIGHT_AUTO" },
                                                                                                                       { BacklightMode.AlwaysOn, "DS_CONTROLPANEL_BACKLIGHT_ALWAYSON" }
                                                                                                                     }
                                                                                            },
                                                                                            {
                                                                                              typeof(SoftKey), new Dictionary<Enum, string>
                                                                                                               {
                                                                                                                 { SoftKey.Unused, "DS_CONTROLPANEL_SK_UNUSED" },
                                                                                                                 { SoftKey.Reset, "DS_CONTROLPANEL_SK_RESET" },
                                                                                                                 { SoftKey.Test, "DS_CONTROLPANEL_SK_TEST" },
                                                                                                                 { SoftKey.Disable, "DS_CONTROLPANEL_SK_DISABLE" }
                                                                                                               }
                                                                                            },
                                                                                            {
                                                                                              typeof(ZensaVel.Languages), new Dictionary<Enum, string>
                                                                                                                 {
                                                                                                                   { ZensaVel.Languages.English, "DS_CONTROLPANEL_LANGUAGES_ENGLISH" },
                                                                                                                   { ZensaVel.Languages.English2, "DS_CONTROLPANEL_LANGUAGES_ENGLISH2" },
                                                                                                                   { ZensaVel.Languages.Mandarin, "DS_CONTROLPANEL_LANGUAGES_MANDARIN" },
                                                                                                                   { ZensaVel.Languages.Norwegian, "DS_CONTROLPANEL_LANGUAGES_NORWEGIAN" },
                                                                                                                   { ZensaVel.Languages.Swedish, "DS_CONTROLPANEL_LANGUAGES_SWEDISH" },
                                                                                                                   { ZensaVel.Languages.French, "DS_CONTROLPANEL_LANGUAGES_FRENCH" },
                                                                                                                   { ZensaVel.Languages.German, "DS_CONTROLPANEL_LANGUAGES_GERMAN" },
                                                                                                                   { ZensaVel.Languages.Spanish, "DS_CONTROLPANEL_LANGUAGES_SPANISH" },
                                                                                                                   { ZensaVel.Languages.Portuguese, "DS_CONTROLPANEL_LANGUAGES_PORTUGUESE" },
                                                                                                                   { ZensaVel.Languages.Italian, "DS_CONTROLPANEL_LANGUAGES_ITALIAN" },
                                                                                                                   { ZensaVel.Languages.Danish, "DS_CONTROLPANEL_LANGUAGES_DANISH" },
                                                                                                                   { ZensaVel.Languages.Dutch, "DS_CONTROLPANEL_LANGUAGES_DUTCH" }
                                                                                                                 }
                                                                                            },
                                                                                            {
                                                                                              typeof(Units), new Dictionary<Enum, string>
                                                                                                             {
                                                                                                               { Units.Metric, "DS_CONTROLPANEL_METRIC" },
                                                                                                               { Units.US, "DS_CONTROLPANEL_USUNITS" }
                                                                                                             }
                                                                                            },
                                                                                            {
                                                                                              typeof(DateFormat), new Dictionary<Enum, string>
                                                                                                                  {
                                                                                                                    { DateFormat.US, "DS_CONTROLPANEL_USUNITS" },
                                                                                                                    { DateFormat.European, "DS_CONTROLPANEL_EUROPEAN" }
                                                                                                                  }
                                                                                            },
                                                                                            {
                                                                                              typeof(TimeFormat), new Dictionary<Enum, string>
                                                                                                                  {
                                                                                                                    { TimeFormat.h24, "DS_CONTROLPANEL_24H" },
                                                                                                                    { TimeFormat.h12, "DS_CONTROLPANEL_12H" }
                                                                                                                  }
                                                                                            },
                                                                                            {
                                                                                              typeof(SavingDayLight), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { SavingDayLight.European, "DS_CONTROLPANEL_EUROPEAN" },
                                                                                                                        { SavingDayLight.US, "DS_CONTROLPANEL_USUNITS" },
                                                                                                                        { SavingDayLight.Austalian, "DS_CONTROLPANEL_AUSTRALIAN" },
                                                                                                                        { SavingDayLight.Manual, "DS_CONTROLPANEL_MANUAL" }
                                                                                                                      }
                                                                                            },
                                                                                            {
                                                                                              typeof(MultisenseChartRate), new Dictionary<Enum, string>
                                                                                                                           {
                                                                                                                             { MultisenseChartRate.sec1, "DS_MISC_1SEC" },
                                                                                                                             { MultisenseChartRate.sec5, "DS_MISC_5SEC" },
                                                                                                                             { MultisenseChartRate.sec12, "DS_MISC_12SEC" },
                                                                                                                             { MultisenseChartRate.sec30, "DS_MISC_30SEC" },
                                                                                                                             { MultisenseChartRate.sec60, "DS_MISC_60SEC" }
                                                                                                                           }
                                                                                            },
                                                                                            {
                                                                                              typeof(TelrovexChartRate), new Dictionary<Enum, string>
                                                                                                                         {
                                                                                                                           { TelrovexChartRate.Fire1Sec, "DS_MISC_1SEC" },
                                                                                                                           { TelrovexChartRate.Fire5Sec, "DS_MISC_5SEC" },
                                                                                                                           { TelrovexChartRate.Fire12Sec, "DS_MISC_12SEC" },
                                                                                                                           { TelrovexChartRate.Fire30Sec, "DS_MISC_30SEC" },
                                                                                                                           { TelrovexChartRate.Fire1Min, "DS_MISC_1MIN" },
                                                                                                                           { TelrovexChartRate.Fire2Min, "DS_MISC_2MIN" },
                                                                                                                           { TelrovexChartRate.Fire5Min, "DS_MISC_5MIN" },
                                                                                                                           { TelrovexChartRate.Fire10Min, "DS_MISC_10MIN" },
                                                                                                                           { TelrovexChartRate.Fire20Min, "DS_MISC_20MIN" },
                                                                                                                           { TelrovexChartRate.Fire50Min, "DS_MISC_50MIN" },
                                                                                                                           { TelrovexChartRate.Flow1Sec, "DS_MISC_1SEC_AF" },
                                                                                                                           { TelrovexChartRate.Flow5Sec, "DS_MISC_5SEC_AF" },
                                                                                                                           { TelrovexChartRate.Flow12Sec, "DS_MISC_12SEC_AF" },
                                                                                                                           { TelrovexChartRate.Flow30Sec, "DS_MISC_30SEC_AF" },
                                                                                                                           { TelrovexChartRate.Flow1Min, "DS_MISC_1MIN_AF" },
                                                                                                                           { TelrovexChartRate.Flow2Min, "DS_MISC_2MIN_AF" },
                                                                                                                           { TelrovexChartRate.Flow5Min, "DS_MISC_5MIN_AF" },
                                                                                                                           { TelrovexChartRate.Flow10Min, "DS_MISC_10MIN_AF" },
                                                                                                                           { TelrovexChartRate.Flow20Min, "DS_MISC_20MIN_AF" },
                                                                                                                           { TelrovexChartRate.Flow50Min, "DS_MISC_50MIN_AF" }
                                                                                                                         }
                                                                                            },
                                                                                            {
                                                                                              typeof(NanoChartRate), new Dictionary<Enum, string>
                                                                                                                     {
                                                                                                                       { NanoChartRate.Fire2Min, "DS_MISC_2MIN" },
                                                                                                                       { NanoChartRate.Fire5Min, "DS_MISC_5MIN" },
                                                                                                                       { NanoChartRate.Fire10Min, "DS_MISC_10MIN" },
                                                                                                                       { NanoChartRate.Fire20Min, "DS_MISC_20MIN" },
                                                                                                                       { NanoChartRate.Fire50Min, "DS_MISC_50MIN" },
                                                                                                                       { NanoChartRate.Flow2Min, "DS_MISC_2MIN_AF" },
                                                                                                                       { NanoChartRate.Flow5Min, "DS_MISC_5MIN_AF" },
                                                                                                                       { NanoChartRate.Flow10Min, "DS_MISC_10MIN_AF" },
                                                                                                                       { NanoChartRate.Flow20Min, "DS_MISC_20MIN_AF" },
                                                                                                                       { NanoChartRate.Flow50Min, "DS_MISC_50MIN_AF" }
                                                                                                                     }
                                                                                            },
                                                                                            {
                                                                                              typeof(CMMode), new Dictionary<Enum, string>
                                                                                                              {
                                                                                                                { CMMode.Primary, "DS_BUSSETUP_PRIMARY" },
                                                                                                                { CMMode.Secundary, "DS_BUSSETUP_SECONDARY" }
                                                                                                              }
                                                                                            },
                                                                                            {
                                                                                              typeof(ConnectionType), new Dictionary<Enum, string>
                                                                                                                      {
                                                                                                                        { ConnectionType.USB, "COMMON_USB" },
                                                                                                                        { ConnectionType.Serial, "COMMON_SERIAL" },
                                                                                                                        { ConnectionType.EthernetConverter, "COMMON_ETHCONVERTER" },
                                                                                                                        { ConnectionType.Bluetooth, "COMMON_BLUETOOTH" }
                                                                                                                      }
                                                                                            }
                                                                                          };

    /// <summary>
    /// Supplies the text for each resource key found in the table. It must be assigned before the
    /// first Convert call. The fallback path also reads it, outside the try block, so an unset
    /// Translator makes an event-type conversion throw out of Convert rather than return a label.
    /// </summary>
    public ITranslator Translator { get; set; }

    /// <summary>
    /// Returns null for null or non-enum input, the translated text when both lookups and the
    /// translation succeed, and otherwise either the unknown-event label or an empty string.
    /// Example: InputFunction.BatteryCheck selects the InputFunction table, gives
    /// "COMMON_BATTERY_CHECK", and returns Translator["COMMON_BATTERY_CHECK"]. The table is chosen
    /// from the runtime type of value alone, so the same enum value gives the same text in every
    /// binding.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null source, such as an unset binding path or a null nullable enum, gives null rather
      // than the empty string used for lookup failures. It also keeps GetType on the next line
      // from throwing.
      if (value == null) return null;
      // The runtime type of the boxed value selects the outer table. A nullable enum that has a
      // value arrives boxed as its underlying enum type, so it finds the same table as the plain
      // enum.
      Type type = value.GetType();
      // Plain numbers and strings return null even when they equal an enum's numeric value or
      // name. A binding must supply the enum itself for the table to match.
      if (!type.IsEnum) return null;

      // Stays empty when the lookup fails for any enum type other than the two event-log types.
      // The binding then shows blank text rather than null.
      string retValue = "";
      // The try block covers three failures: the enum type has no table, the member is missing
      // from its table (KeyNotFoundException from the Dictionary indexer), and anything thrown
      // while reading the Translator. The catch below handles all three the same way, with no
      // exception details.
      try
      {
        // The `as Enum` cast always succeeds here because the type check above confirmed an enum,
        // so the inner lookup gets a boxed Enum key. Example: TelrovexEventType.E_RESET maps to
        // "EV_SYSTEM_RESET", which the Translator turns into the shown text. A Multisense event
        // and an Telrovex event can therefore show identical text when they share a key.
        retValue = Translator[EnumDescriptions[type][(value as Enum)]];
      }
      catch
      {
        // Only the two event-log types get a visible fallback. Event codes are read from devices,
        // so their numeric values may not match any listed member; every other enum type keeps the
        // empty string.
        if (type == typeof(MultisenseEventType) || type == typeof(TelrovexEventType))
        {
          // String concatenation calls ToString on the boxed enum. For a number with no named
          // member, such as (MultisenseEventType)250, that gives the digits, producing
          // Translator["E_UNKNOWN"] + ": 250". For a named member that is missing from the table,
          // it gives the member name instead. E_MS_AUX3 through E_MS_AUX7 never reach this line,
          // because they map to "E_UNKNOWN" in the table and so show the bare label without a
          // value.
          retValue = Translator["E_UNKNOWN"] + ": " + value;
        }
      }
      // A single exit point returns the translated text, the unknown-event label, or the empty
      // default.
      return retValue;
    }

    /// <summary>
    /// Translated text cannot be mapped back to a single enum value, because many members share one
    /// resource key.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Any binding that uses this converter must be one-way, since writing back to the source
      // always throws here.
      throw new NotSupportedException();
    }
  }
}
