/*
 * Holds the second to fourth Multisense access codes as strings and compares them.
 */
namespace ZensaVel
{
    public class DeviceMultisensePasswords : DevicePasswords
    {
        public string AccessCode2 { get; set; }

        public string AccessCode3 { get; set; }

        public string AccessCode4 { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            DeviceMultisensePasswords passwords = obj as DeviceMultisensePasswords;
            if (passwords == null)
                return false;
            // string.Compare is case-sensitive, treats two nulls as equal, and treats null as
            // differing from any string, even an empty one. An unset code therefore matches only
            // another unset code.
            if (string.Compare(AccessCode2, passwords.AccessCode2) == 0 &&
                string.Compare(AccessCode3, passwords.AccessCode3) == 0 &&
                string.Compare(AccessCode4, passwords.AccessCode4) == 0)
                return true;
            return false;
        }

        public override int GetHashCode() { return AccessCode2 == null ? 0 : System.StringComparer.CurrentCulture.GetHashCode(AccessCode2); }

        #endregion

    }
}
