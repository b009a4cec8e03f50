namespace PipeCAD.Core
{
    /// <summary>
    /// This class is the saved database itself, which hold the precious identifiers!
    /// </summary>
    public class SavedDatabase
    {
        // Identifies the detector it self.
        public int detectorId;
        
        // Simple member.
        public bool resultsValid;

        // More results members.
        public double totalFlow;
        public double pipeBalance;
        public int aspiratorSpeed;
        public double temperature;
        public double pressure;
        public double[] flowRate;
        public double[] holeBalance;
        public double[] transitTime;
        public double[] meanHoleFlow;
        public int[] bends45;
        public int[] bends90;
        public int[] sockets;
        public int[] clips;

        // This array hold a list for each layer, that's what makes all the 
        // trick, the holes and all the ancilary things now have an identifier!.
        public SavedList[] objectsList;
    }
}
