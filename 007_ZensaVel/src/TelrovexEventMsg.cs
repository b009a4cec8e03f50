/*
 * Telrovex event record: the shared EventMsg fields plus an event type that cannot change after
 * construction.
 */
using System;

namespace ZensaVel
{
    public class TelrovexEventMsg : EventMsg
    {
        public TelrovexEventType EventType { get; private set; }

        /// <summary>
        /// Event log filter group of the event type.
        /// </summary>
        public TelrovexFilterType FilterType
        {
            get
            {
                switch (EventType)
                {
                    case TelrovexEventType.E_RESET: case TelrovexEventType.E_RRESET: case TelrovexEventType.E_BUSRESET:
                        return TelrovexFilterType.Resets;
                    case TelrovexEventType.E_ISOLATE: case TelrovexEventType.E_NOTISOLATE: case TelrovexEventType.E_REMISOLATEON:
                    case TelrovexEventType.E_REMISOLATEOFF: case TelrovexEventType.E_PISOLATE: case TelrovexEventType.E_PISOLATEOFF:
                    case TelrovexEventType.E_BUSISOLATEON: case TelrovexEventType.E_BUSISOLATEOFF:
                        return TelrovexFilterType.Isolates;
                    case TelrovexEventType.E_TEST:
                        return TelrovexFilterType.Tests;
                    case TelrovexEventType.E_NOEVENT: case TelrovexEventType.E_AUXAL: case TelrovexEventType.E_PREAL:
                    case TelrovexEventType.E_FIRE1AL: case TelrovexEventType.E_FIRE2AL: case TelrovexEventType.E_FIRE2AL2:
                    case TelrovexEventType.E_FALARM: case TelrovexEventType.E_MS_AUX3: case TelrovexEventType.E_MS_AUX4:
                    case TelrovexEventType.E_MS_AUX5: case TelrovexEventType.E_MS_AUX6: case TelrovexEventType.E_MS_AUX7:
                        return TelrovexFilterType.Alarms;
                    case TelrovexEventType.E_DAYST: case TelrovexEventType.E_NIGHTST: case TelrovexEventType.E_REMDAYNIGHTON:
                    case TelrovexEventType.E_REMDAYNIGHTOFF:
                        return TelrovexFilterType.DayNigth;
                    case TelrovexEventType.E_FAST: case TelrovexEventType.E_FASTOFF:
                        return TelrovexFilterType.FastLearn;
                    case TelrovexEventType.E_FNCHANGE:
                        return TelrovexFilterType.FuntionChanges;
                    case TelrovexEventType.E_FNDOWNLOAD: case TelrovexEventType.E_BADFNDOWNLOAD:
                        return TelrovexFilterType.FunctionDownloads;
                    case TelrovexEventType.E_FLOWSETUP: case TelrovexEventType.E_FLOWSETUPOFF: case TelrovexEventType.E_FLOWCAL:
                        return TelrovexFilterType.FlowSetup;
                    case TelrovexEventType.E_ACCESS: case TelrovexEventType.E_TIMEOUT: case TelrovexEventType.E_BADACCESS:
                        return TelrovexFilterType.AccessCode;
                    // The overrides change how alarms are raised, as a demonstration does.
                    case TelrovexEventType.E_OVERRIDE: case TelrovexEventType.E_INTOVER: case TelrovexEventType.E_REMCLASSOVERON:
                    case TelrovexEventType.E_REMCLASSOVEROFF:
                        return TelrovexFilterType.Demo;
                    case TelrovexEventType.E_POWER: case TelrovexEventType.E_POWEROFF: case TelrovexEventType.E_STANDBY:
                    case TelrovexEventType.E_NORMAL: case TelrovexEventType.E_BLOWON: case TelrovexEventType.E_BLOWOFF:
                        return TelrovexFilterType.PowerUps;
                    default:
                        return TelrovexFilterType.Faults;
                }
            }
        }

        public TelrovexEventMsg(DateTime eventDateTime, byte address, TelrovexEventType msgType, byte aux1, byte aux2, byte aux3)
            : base(address, aux1, aux2, aux3, eventDateTime)
        {
            this.EventType = msgType;
        }
    }
}
