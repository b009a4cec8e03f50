/*
 * Family of devices a link reaches: the legacy ZensaVel bus (Telrovex firmware, HSSD2) or a
 * Multisense (ModuLaser) display speaking PCI.
 */
namespace RemoteModel.Communications
{
    public enum DeviceConnection
    {
        Telrovex,
        Multisense,
        /// <summary>
        /// Another name for Multisense.
        /// </summary>
        Modilaser = Multisense
    }
}
