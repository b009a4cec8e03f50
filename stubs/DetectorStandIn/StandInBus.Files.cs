/*
 * Stand-in for the devices' files (a device is not rebuilt): the event log, chart records and file
 * store the file polls read and write.
 */
using ZensaVel;

namespace DetectorStandIn
{
    public partial class StandInBus
    {
        /// <summary>
        /// No file is served yet (issue 8): file polls get no answer.
        /// </summary>
        private partial byte[] AnswerFiles(StandInDevice device, StartChar start, Command command, byte[] poll)
        {
            return null;
        }
    }
}
