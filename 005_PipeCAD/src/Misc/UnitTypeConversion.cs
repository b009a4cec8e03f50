namespace PipeCAD.Misc
{
    /// <summary>
    /// Kind of value that the Translator converts between metric and US units.
    /// DIST: a distance, in metres or in feet.
    /// </summary>
    public enum UnitTypeConversion
    {
        DIST
    }
}
