namespace PipeCAD.Core
{
    /// <summary>
    /// Kinds of pipe run that the exploder handles apart from the sampling pipes
    /// </summary>
    public enum PipeTypes
    {
        RETURN = (int)Common.Layer.EXHAUST_PIPE,   // The exhaust (return air) pipe: it has no endcap
        DUMMY = RETURN + 1                          // First index past the runs of a detector
    }
}
