/*
 * Describes one output by its function, influence and external address; two outputs are equal when
 * all three match.
 */
namespace ZensaVel
{
    public class Output
        :
        InputOutput
    {
        public Influence IOInfluence { get; set; }

        public OutputFunction IOFunction { get; set; }

        public int ExternalAddress { get; set; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            // obj that is not an Output (an Input or null) makes the cast yield null and is
            // not equal.
            Output output = obj as Output;
            if (output == null)
                return false;
            if (output.ExternalAddress == this.ExternalAddress &&
                output.IOFunction == this.IOFunction &&
                output.IOInfluence == this.IOInfluence)
                return true;
            return false;
        }

        public override int GetHashCode() { return ExternalAddress.GetHashCode(); }

        #endregion
    }
}
