/*
 * Progress of a file transfer: the file in hand and, for reads, how large the whole file is.
 */
using ZensaVel;

namespace RemoteModel.Core
{
    public class FileProgress
    {
        /// <summary>
        /// File being read or written.
        /// </summary>
        public FileID CurrentFileID { get; set; }

        /// <summary>
        /// Samples the device announced for the file being read; 0 until its header is in.
        /// </summary>
        public double TotalNumberOfSamples { get; set; }

        /// <summary>
        /// Segments the file is sent in.
        /// </summary>
        public int TotalSegments { get; set; }
    }
}
