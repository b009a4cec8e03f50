/*
 * Describes one input by its function, influence and external address; two inputs are equal when
 * all three match.
 */
namespace ZensaVel
{
    public class Input : InputOutput
    {
        public InputInfluence IOInfluence { get; set; }

        public InputFunction IOFunction { get; set; }

        public int ExternalAddress { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // obj that is not an Input (an Output or null) makes the cast yield null and is
            // not equal.
            Input input = obj as Input;
            if (input == null)
                return false;
            if (this.IOFunction == input.IOFunction &&
                this.ExternalAddress == input.ExternalAddress &&
                this.IOInfluence == input.IOInfluence)
                return true;
            return false;
        }

        public override int GetHashCode() { return ExternalAddress.GetHashCode(); }

        #endregion
    }
}
