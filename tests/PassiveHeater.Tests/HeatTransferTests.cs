using Xunit;

namespace PassiveHeater.Tests
{
    public class HeatTransferTests
    {
        // Each expected value was worked out by hand from the formulas, for 27 ºC (300 K) air,
        // 60 l/min through a 20 mm bore and a 25 mm outer diameter.
        private static void Near(double expected, double actual)
        {
            Assert.Equal(expected, actual, System.Math.Abs(expected) * 1e-4);
        }

        [Fact]
        public void OneSegmentThroughACopperPipe()
        {
            Air air = new Air(27, 20);
            air.CalculateAirProperties(27);
            Near(1.17683, air.Density);
            Near(1.85352e-5, air.Viscosity);
            Near(1006.43, air.SpecificHeat);
            Near(0.0260686, air.Conductivity);
            air.CalculateBasicFlow(air.Density, 60);
            Near(1.17683e-3, air.BasicFlow);
            double speed = air.CalcAirSpeed(air.BasicFlow, 0.02);
            Near(3.18310, speed);
            double reynolds = air.CalculateReynolds(speed, 0.02);
            Near(4042.00, reynolds);

            Tube tube = new Tube(PipeType.COPPER) { InnerDiameter = 0.02, OuterDiameter = 0.025 };
            double friction = tube.CalculateFriction(reynolds);
            Near(0.0403533, friction);
            double nusselt = tube.CalculateNusselt(friction, reynolds);
            Near(13.5294, nusselt);
            tube.CalcHeatTransfer(air.Conductivity, nusselt);
            Near(17.6347, tube.ConvectionHeatTransfer);
            tube.CalcThermalResistance();
            Near(9.02512, tube.InternalThermalResistance);
            tube.CalcTubeConductivity();
            Near(0.00710288, tube.TubeConductivity);
        }

        [Fact]
        public void OutsideResistanceOfHorizontalAndVerticalPipes()
        {
            // Horizontal: surface 40 ºC in 20 ºC air, Rayleigh 2.81e4 picks C 0.48 and exponent 0.25.
            Near(19.4772, new Air(27, 20).CalcTFilm(0.025, 40));
            // Vertical, 1 m up: surface 10 ºC, Rayleigh 1.14e9 in the wall correlation.
            Near(39.1849, new Air(27, 20).CalcTFilm(0.025, 10, 1.0));
            // Vertical with the surface warmer than the air, as for the horizontal pipe above.
            Near(34.2371, new Air(27, 20).CalcTFilm(0.025, 40, 1.0));
        }

        [Fact]
        public void LaminarFlowAndPipeMaterials()
        {
            Assert.Equal(3.66, new Tube(PipeType.ABS).CalculateNusselt(0.05, 1999));
            // Stainless steel conducts heat as the segment loop takes it; an index outside the enum, as
            // from an empty pipe-type list, keeps the plastic wall and roughness.
            Tube stainless = new Tube(PipeType.STAINLESS) { InnerDiameter = 0.02, OuterDiameter = 0.025 };
            stainless.CalcTubeConductivity();
            Near(0.0246628, stainless.TubeConductivity);
            Tube unknown = new Tube((PipeType)(-1)) { InnerDiameter = 0.02, OuterDiameter = 0.025 };
            unknown.CalcTubeConductivity();
            Near(2.08908, unknown.TubeConductivity);
            Near(0.0403361, unknown.CalculateFriction(4042));
        }
    }
}
