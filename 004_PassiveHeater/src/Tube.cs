using System;

namespace PassiveHeater
{
    //tube material
    public enum PipeType
    {
        ABS,
        CPVC,
        STAINLESS,
        COPPER
    }
    public class Tube
    {
        private const double PRANDTL = 0.733;
        public const double PipeSegmentsLength = 0.1; //const value of the pipe segments length [meters]

        public Tube(PipeType pipeType) 
        {
            //default
            Rugosity = 1.5E-6;
            ThermicConductivity = 0.17;
            //choose
            switch (pipeType)
            {                
                case PipeType.ABS:
                    Rugosity = 1.5E-6; //roughness
                    ThermicConductivity = 0.17;//[W/m/C]
                    break;
                case PipeType.CPVC:
                    Rugosity = 1.5E-6; //roughness
                    ThermicConductivity = 0.17;//[W/m/C]
                    break;
                case PipeType.STAINLESS:
                    Rugosity = 2.0E-6; //roughness
                    ThermicConductivity = 14.4;//[W/m/C]
                    break;
                case PipeType.COPPER:
                    Rugosity = 2.0E-6; //roughness
                    ThermicConductivity = 50.0;//[W/m/C]
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// calculate the friction factor
        /// </summary>
        /// <returns>friction factor</returns>
        public double CalculateFriction(double reynolds)
        {
            double fact1 = Math.Pow((Rugosity / (InnerDiameter * 3.7)), 1.11);
            double fact2 = 6.9 / reynolds;
            double fact3 = Math.Log10(fact1 + fact2);
            return Math.Pow((-1.8 * fact3), -2);
        }

        

        /// <summary>
        /// calculate Nusselt
        /// </summary>
        /// <param name="friction">friction</param>
        /// <param name="reynolds">reynolds</param>
        public double CalculateNusselt(double friction, double reynolds)
        {
            if(reynolds<2000.0) //laminar flow
            {
                return 3.66;
            }
            else
            {

                double factor1 = ((friction / 8.0) * (reynolds - 1000.0) * PRANDTL);
                double factor2 = Math.Pow(friction / 8.0, 0.5);
                double exp = -0.187;
                double factor3 = (1.0 + 12.7 * factor2 * exp);
                return (factor1 / factor3);
            }
        }

        /// <summary>
        /// calculate heat transfer
        /// </summary>
        /// <param name="airConductivity">air conductivity</param>
        /// <param name="nusselt">nusselt</param>
        public void CalcHeatTransfer(double airConductivity, double nusselt)
        {
            ConvectionHeatTransfer = nusselt * airConductivity / InnerDiameter;
        }
        
        /// <summary>
        /// calculate thermal resistance
        /// </summary>
        public void CalcThermalResistance()
        {
            InternalThermalResistance = 1 / (Math.PI * InnerDiameter * PipeSegmentsLength * ConvectionHeatTransfer);
        }

        /// <summary>
        /// calculate the tube resistance
        /// </summary>
        public void CalcTubeConductivity()
        {
            double division = Math.Log(OuterDiameter / InnerDiameter);
            double factor = 2.0 * (Math.PI * PipeSegmentsLength * ThermicConductivity);
            TubeConductivity = division / factor;
        }

        public double InnerDiameter = 21.5 / 1000;// default value of inner diameter of the tube [meters]
        public double OuterDiameter = 27.0 / 1000;// default value of outer diameter of the tube [meters]
        public double Rugosity;
        public double ConvectionHeatTransfer;
        public double InternalThermalResistance;
        public double TubeConductivity;
        public double ThermicConductivity;//[W/m/C]
    }
}
