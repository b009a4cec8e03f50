namespace PipeCAD.Misc
{
    /// <summary>
    /// A product of the settings file's product section: the node id (the part kind), its description and part number.
    /// </summary>
    public class XmlProductObject
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string PartNumber { get; set; }
    }
}
