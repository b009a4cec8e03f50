/*
 * Display-unit command module that installs Multisense display settings at construction and
 * declares fixed counts and field lengths.
 */
namespace ZensaVel
{
    public class MultisenseDisplay : CommandModule
    {
        //MultiSenseConstants
        private const int NumberInputs = 2;
        private const int NumberAPICS = 3;
        private const int NumberOutputs = 3;
        private const int TxtAddressLength = 48;
        private const int MACLength = 17;
        private const int NumberAccounts = 4;

        public MultisenseDisplay()
        {
            this.Settings = new MultisenseDisplaySettings();

        }

        public MultisenseDisplay(byte address)
            : this()
        {
            Address = address;
            Settings.DevInfo = new DeviceInfoMultisense { DeviceAddress = address };
        }
    }
}
