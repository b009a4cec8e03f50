/*
 * Multisense event record whose event type, unlike the Telrovex one, can be reassigned after
 * construction.
 */
using System;

namespace ZensaVel
{
    public class MultisenseEventMsg : EventMsg
    {
        public MultisenseEventType EventType { get; set; }

        /// <summary>
        /// Event log filter group of the event type: alarms, faults and warnings by their name
        /// (_ALR, _FLT, _WRN) and the rest as listed.
        /// </summary>
        public MultisenseFilterType FilterType
        {
            get
            {
                switch (EventType)
                {
                    case MultisenseEventType.EV_NONE:
                        return MultisenseFilterType.Alarms;
                    case MultisenseEventType.EV_CRITICAL_TEMP:
                        return MultisenseFilterType.Faults;
                    case MultisenseEventType.EV_FAST_LEARN: case MultisenseEventType.EV_POWER_SAVE_MODE: case MultisenseEventType.EV_PIPE_CALIB:
                    case MultisenseEventType.EV_CLASSIF_OVERRIDE: case MultisenseEventType.EV_MAXIMUM_TEMP:
                        return MultisenseFilterType.Warnings;
                    case MultisenseEventType.EV_DAY_NIGHT: case MultisenseEventType.EV_INTERMEDIATE_LEARN: case MultisenseEventType.EV_MANUF_TEST:
                    case MultisenseEventType.EV_SENSOR_NOISE: case MultisenseEventType.EV_PROG_ISOLATE: case MultisenseEventType.EV_POWER_SAVE_IGNORED:
                    case MultisenseEventType.EV_NORMAL_MODE: case MultisenseEventType.EV_SYS_DEACT:
                        return MultisenseFilterType.FlagsInformation;
                    case MultisenseEventType.EV_FUNCTION_CHANGED: case MultisenseEventType.EV_FUNCTION_DOWNLOAD: case MultisenseEventType.EV_BAD_FUNCTION_DOWNLOAD:
                    case MultisenseEventType.EV_DIAGNOSTICS: case MultisenseEventType.EV_FLOW_CALIB: case MultisenseEventType.EV_FLOW_SETUP:
                        return MultisenseFilterType.TelrovexInformation;
                }
                string name = EventType.ToString();
                if (name.EndsWith("_ALR"))
                    return MultisenseFilterType.Alarms;
                if (name.EndsWith("_FLT"))
                    return MultisenseFilterType.Faults;
                if (name.EndsWith("_WRN"))
                    return MultisenseFilterType.Warnings;
                return MultisenseFilterType.OtherInformation;
            }
        }

        public MultisenseEventMsg(DateTime eventDateTime, byte address, MultisenseEventType msgType, byte aux1, byte aux2, byte aux3)
            : base(address, aux1, aux2, aux3, eventDateTime)
        {
            this.EventType = msgType;
        }

    }
}
