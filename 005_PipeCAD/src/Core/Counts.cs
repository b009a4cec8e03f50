using System.Windows;
using System.Windows.Documents; // for FlowDocument etc
using System.Windows.Media; // visual, for matrix
using System.Windows.Controls; // for PrintDocumentImageableArea
using System.Windows.Media.Media3D; // media3D for points
using System.Security;
using Microsoft.Win32;

namespace PipeCAD.Core
{
    /// <summary>
    /// Class Counts
    /// This class stores the counts for all of the consumables in the pipelayout
    /// </summary>
    class Counts
    {
        public int bends45;
        public int bends90;
        public int sockets;
        public int clips;

        public Counts()
        {
            bends45 = 0;
            bends90 = 0;
            sockets = 0;
            clips = 0;
        }
    }
}
