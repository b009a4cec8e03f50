/*
 * Stand-in for CustomDXF's AciColor (the library is not served): a colour as a DXF writes it,
 * the AutoCAD Color Index (group code 62) nearest to the given RGB value.
 */
using System;

namespace CustomDXF
{
    [Serializable]
    public class AciColor
    {
        // Index, red, green, blue of the standard colours 1 to 9 of the AutoCAD Color Index.
        private static readonly int[,] Standard =
        {
            { 1, 255, 0, 0 }, { 2, 255, 255, 0 }, { 3, 0, 255, 0 }, { 4, 0, 255, 255 }, { 5, 0, 0, 255 },
            { 6, 255, 0, 255 }, { 7, 255, 255, 255 }, { 8, 128, 128, 128 }, { 9, 192, 192, 192 }
        };

        /// <summary>The colour of the entity's layer (index 256).</summary>
        public static AciColor ByLayer
        {
            get { return new AciColor { Index = 256 }; }
        }

        private AciColor()
        {
        }

        public AciColor(byte r, byte g, byte b)
        {
            int best = int.MaxValue;
            for (int i = 0; i < Standard.GetLength(0); i++)
            {
                int dr = r - Standard[i, 1], dg = g - Standard[i, 2], db = b - Standard[i, 3];
                int distance = dr * dr + dg * dg + db * db;
                if (distance < best)
                {
                    best = distance;
                    Index = (short)Standard[i, 0];
                }
            }
        }

        public short Index { get; private set; }
    }
}
