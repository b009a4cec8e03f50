/*
 * Holds one bus device's details as bindable properties. Each setter goes through SetProperty on
 * BindableBase, so bound views can refresh when a value changes.
 */
using RemoteModel.Helpers;
using ZensaVel;

namespace RemoteSW.Views
{
    public class DeviceInfoView : BindableBase
    {
        private byte _deviceAddress;

        public byte DeviceAddress
        {
            get { return _deviceAddress; }
            set { SetProperty<byte>( ref _deviceAddress, value ); }
        }

        private DeviceType _deviceType;

        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set { SetProperty( ref _deviceType, value ); }
        }

        private string _deviceText;

        public string DeviceText
        {
            get { return _deviceText; }
            set { SetProperty( ref _deviceText, value ); }
        }

        /// <summary>
        /// The firmware version is kept as display text, so no numeric parsing or comparison
        /// happens here.
        /// </summary>
        private string _fwVersion;

        public string FwVersion
        {
            get { return _fwVersion; }
            set { SetProperty( ref _fwVersion, value ); }
        }

        /// <summary>
        /// The parent is kept as text, not as a reference to another DeviceInfoView, so entries are
        /// not linked to each other.
        /// </summary>
        private string _parent;

        public string Parent
        {
            get { return _parent; }
            set { SetProperty( ref _parent, value ); }
        }

        private bool _isFound;

        public bool IsFound
        {
            get { return _isFound; }
            set { SetProperty( ref _isFound, value ); }
        }
    }
}
