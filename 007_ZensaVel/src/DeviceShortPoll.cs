/*
 * Answer to the last short poll of a detector: its status bits, fault byte and bargraph byte as
 * the short response carries them.
 */
namespace ZensaVel
{
    public class DeviceShortPoll
    {
        /// <summary>
        /// BasicStatusFlags bits: 1 fault, 2 aux, 4 pre-alarm, 8 fire 1, 16 fire 2.
        /// </summary>
        public byte Status { get; set; }

        public byte Faults { get; set; }

        /// <summary>
        /// Bargraph position in the low five bits; bit 0x80 set while fast learn runs.
        /// </summary>
        public byte Bargraph { get; set; }
    }
}
