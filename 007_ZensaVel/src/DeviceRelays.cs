/*
 * Holds the on or off state of five relays: general fault, auxiliary, pre-alarm, fire 1 and fire
 * 2. Each relay sits behind a property with its own backing field. There is no Equals override, so
 * instances compare by reference.
 */
namespace ZensaVel
{
    public class DeviceRelays
    {
        private bool _generalFault;

        public bool GeneralFault 
        { 
            get { return _generalFault; } 
            // Writes the field only when the value differs; setting the same value leaves it
            // untouched, and no notification is raised either way.
            set
            {
                if (this._generalFault != value)
                    this._generalFault = value;
            }
        }

        private bool _auxAlarm;

        public bool AuxAlarm 
        { 
            get { return _auxAlarm; } 
            set
            {
                if (this._auxAlarm != value)
                    this._auxAlarm = value;
            }
        }

        private bool _preAlarm;

        public bool PreAlarm 
        { 
            get { return _preAlarm; } 
            set
            {
                if (this._preAlarm != value)
                    this._preAlarm = value;
            }
        }

        private bool _fire1Alarm;

        public bool Fire1Alarm 
        { 
            get { return _fire1Alarm; } 
            set
            {
                if (this._fire1Alarm != value)
                    this._fire1Alarm = value;
            }
        }

        private bool _fire2Alarm;

        public bool Fire2Alarm 
        { 
            get { return _fire2Alarm; } 
            set
            {
                if (this._fire2Alarm != value)
                    this._fire2Alarm = value;
            }
        }

    }
}
