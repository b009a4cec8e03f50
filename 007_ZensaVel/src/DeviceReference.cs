/*
 * Holds the reference-detector settings: whether it is enabled, which detector is used, and its
 * level and backoff as bytes.
 */
namespace ZensaVel
{
    public class DeviceReference
    {
        public bool ReferenceEnabled { get; set; }

        public byte ReferenceDetector { get; set; }

        public byte ReferenceLevel{ get; set; }

        public byte ReferenceBackoff { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // The byte fields are compared even when ReferenceEnabled is false. Null or any other
            // type gives false.
            DeviceReference reference = obj as DeviceReference;
            if (reference == null)
                return false;
            if (ReferenceEnabled == reference.ReferenceEnabled &&
                ReferenceDetector == reference.ReferenceDetector &&
                ReferenceLevel == reference.ReferenceLevel &&
                ReferenceBackoff == reference.ReferenceBackoff)
                return true;
            return false;
        }

        public override int GetHashCode() { return ReferenceLevel.GetHashCode(); }

        #endregion
    }
}
