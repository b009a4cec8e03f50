/*
 * Holds the Reset, Test and Isolate front-panel switches and treats two instances as equal when
 * all three match.
 */
namespace ZensaVel
{
    public class DeviceFrontPanel
    {
        public bool Reset { get; set; }

        public bool Test { get; set; }

        public bool Isolate { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // obj that is null or not a DeviceFrontPanel is never equal.
            DeviceFrontPanel dev = obj as DeviceFrontPanel;
            if (dev == null)
                return false;
            if (this.Reset == dev.Reset &&
                this.Test == dev.Test &&
                this.Isolate == dev.Isolate)
                return true;
            return false;
        }

        public override int GetHashCode() { return (Reset ? 1 : 0) | (Test ? 2 : 0) | (Isolate ? 4 : 0); }

        #endregion
    }
}
