namespace ZensaVel
{
    /// <summary>
    /// Detector settings specific for multisense detectors
    /// </summary>
    public class MultisenseDetectorSettings : DetectorSettings
    {

        /// <summary>
        /// Device input/output (only Multisense Detector)
        /// </summary>
        public DeviceInputOutput DevInputOutput { get; set; }
    }
}
