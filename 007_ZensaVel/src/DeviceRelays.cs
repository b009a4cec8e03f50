/*
 * Holds the on or off state of five relays: general fault, auxiliary, pre-alarm, fire 1 and fire
 * 2. Each relay sits behind a property with its own backing field. There is no Equals override, so
 * instances compare by reference.
 */
using System.ComponentModel;

namespace ZensaVel
{
    public class DeviceRelays : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _generalFault;

        public bool GeneralFault 
        { 
            get { return _generalFault; } 
            // Writes the field and raises PropertyChanged only when the value differs.
            set
            {
                if (this._generalFault != value)
                {
                    this._generalFault = value;
                    OnPropertyChanged("GeneralFault");
                }
            }
        }

        private bool _auxAlarm;

        public bool AuxAlarm 
        { 
            get { return _auxAlarm; } 
            set
            {
                if (this._auxAlarm != value)
                {
                    this._auxAlarm = value;
                    OnPropertyChanged("AuxAlarm");
                }
            }
        }

        private bool _preAlarm;

        public bool PreAlarm 
        { 
            get { return _preAlarm; } 
            set
            {
                if (this._preAlarm != value)
                {
                    this._preAlarm = value;
                    OnPropertyChanged("PreAlarm");
                }
            }
        }

        private bool _fire1Alarm;

        public bool Fire1Alarm 
        { 
            get { return _fire1Alarm; } 
            set
            {
                if (this._fire1Alarm != value)
                {
                    this._fire1Alarm = value;
                    OnPropertyChanged("Fire1Alarm");
                }
            }
        }

        private bool _fire2Alarm;

        public bool Fire2Alarm 
        { 
            get { return _fire2Alarm; } 
            set
            {
                if (this._fire2Alarm != value)
                {
                    this._fire2Alarm = value;
                    OnPropertyChanged("Fire2Alarm");
                }
            }
        }

        /// <summary>
        /// Releases every relay (all off) without raising PropertyChanged.
        /// </summary>
        public void ResetValues()
        {
            _generalFault = false;
            _auxAlarm = false;
            _preAlarm = false;
            _fire1Alarm = false;
            _fire2Alarm = false;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
