namespace PipeCAD.Misc
{
    /// <summary>
    /// A line of the bill of materials: a product and how many of it the layout needs.
    /// </summary>
    public class BomProduct
    {
        public XmlProductObject xmlProduct;
        public int count;
    }
}
