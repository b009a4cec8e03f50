namespace PipeCAD.Core
{
    /// <summary>
    /// Index of a detector's pipe run (its tree item and its results databases)
    /// </summary>
    public enum PipeRun
    {
        P4_PIPERUN = (int)Common.Layer.EXHAUST_PIPE    // The exhaust pipe, after the four sampling pipes
    }
}
