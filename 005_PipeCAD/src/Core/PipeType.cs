namespace PipeCAD.Core
{
    public class PipeType
    {
        // It's name, pretty self explanatory, just a string.
        public string name = string.Empty;

        // The pipe BOM part number.
        public string partNumber = string.Empty;

        // The material of the pipe, an int, you can get the number for 
        // the materials with the help of the UISettings class,
        // you can get a list of all the available materials there.
        public int material;

        // Self explanatory, in millimeters.
        public double innerDiameter;

        // Idem.
        public double outerDiameter;

        // And one last member, the length of the pipe (not really mandatory).
        public double length;
    }
}
