/*
 * Holds matrix-scan settings as an enable flag, a base address and a byte link table, compared
 * element by element in Equals.
 */
namespace ZensaVel
{
    public class DeviceMatrixScan
    {
        public bool MatrixEnable { get; set; }

        public byte BaseAddress { get; set; }

        public byte[] LinkMatrix { get; set; }

        /// <summary>
        /// LinkMatrix starts as 14 zero bytes, so a fresh instance always has a table to compare.
        /// </summary>
        public DeviceMatrixScan() { LinkMatrix = new byte[14]; }

        #region Standard Methods

        public override bool Equals(object obj)
        {
            DeviceMatrixScan matrix = obj as DeviceMatrixScan;
            if (matrix == null || matrix.LinkMatrix.Length != LinkMatrix.Length)
                return false;
            if (matrix.BaseAddress == BaseAddress && matrix.MatrixEnable == MatrixEnable)
            {
                int counter = 0;
                // The loop walks this instance's table; the other table has the same length.
                foreach (byte dev in this.LinkMatrix)
                {
                    if (matrix.LinkMatrix[counter] != dev)
                        return false;
                    counter++;
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode() { return BaseAddress.GetHashCode(); }

        #endregion

    }
}
