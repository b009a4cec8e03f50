namespace PipeCAD.CadObjects
{
    public class MinMax
    {
        public double MinVal;   //< Minimum value. >
        public double MaxVal;   //< Maximum value. >
    };
	

}
