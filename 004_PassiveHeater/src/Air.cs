/*
 * Models air for heat-transfer sums. It keeps the inlet and ambient temperatures given at
 * construction and computes density, viscosity, specific heat and conductivity from fits in
 * Kelvin. These properties feed mass flow, velocity, Reynolds number and an outside convective
 * resistance. CalculateAirProperties must run before CalculateReynolds or CalcAirSpeed, because
 * those read the Density and Viscosity fields, which stay zero until it sets them. CalcTFilm
 * ignores those fields and works out its own properties at the film temperature.
 */
using System;

namespace PassiveHeater
{
    public class Air
    {
        private const double PRANDTL = 0.733;
        private const double GRAVITY = 9.807;
        private const double ZERO_TEMP = 273.0;
        private const double ZERO_VISCOSITY = 1.71E-5;
        /// <summary>
        /// R_AIR is the specific gas constant of air in J/(kg·K); with AMBIENT_PRESSURE in Pa it
        /// gives ideal-gas density.
        /// </summary>
        private const double R_AIR = 287.0;
        private const double AMBIENT_PRESSURE = 101325.0;
        public double InletTemperature;
        public double AmbientTemperature;
        public double Density;
        public double Viscosity;
        public double Conductivity;
        public double SpecificHeat;
        public double BasicFlow;
        
        public Air(double inlet, double ambient)
        {
            InletTemperature = inlet;
            AmbientTemperature = ambient;
         }

        /// <summary>
        /// calculate basic flow
        /// </summary>
        /// <param name="density">density</param>
        /// <param name="flow">flow</param>
        public void CalculateBasicFlow(double density, double flow)
        {
            // Treats flow as litres per minute: dividing by 60000 (1000 L/m³ × 60 s/min) gives
            // m³/s, so density 1.2 and flow 30 give 0.0006 kg/s.
            BasicFlow = density * flow / 60000.0; //[kg/s]
        }

        /// <summary>
        /// Calculate the properties of the air at the given temperature
        /// </summary>
        /// <param name="temperature">temperatureValue</param>
        public void CalculateAirProperties(double temperature)
        {
            // Celsius input becomes Kelvin by adding 273.0, and all four fits expect Kelvin.
            double Kelvin = temperature + ZERO_TEMP;
            Density =  CalcDensity(Kelvin);
            Viscosity = CalcViscosity(Kelvin);
            SpecificHeat = CalcSpecificHeat(Kelvin);
            Conductivity = CalcConductivity(Kelvin);
        }

        public double CalcDensity(double temperature)
        {
          // Ideal gas law ρ = p/(R·T); at 293 K this gives 101325/(287·293) ≈ 1.205 kg/m³.
          return AMBIENT_PRESSURE / (R_AIR * temperature);
        }

        public double CalcSpecificHeat(double temperature)
        {
            return 1000.0 * (1.03409 - 0.000284887 * temperature + 7.816819e-7 *
                 Math.Pow(temperature, 2) - 4.970786e-10 * Math.Pow(temperature, 3) + 
                 1.077024e-13 * Math.Pow(temperature, 4));
        }

        public double CalcConductivity(double temperature)
        {
            return -0.002276501 + 0.00012598485 * temperature - 1.4815235e-7 * Math.Pow(temperature, 2)
                + 1.736e-10 * Math.Pow(temperature, 3) - 1.066657e-13 * Math.Pow(temperature, 4)
                + 2.47700e-17 * Math.Pow(temperature, 5);
        }

        public double CalcViscosity(double temperature)
        {
            // The polynomial gives micro-units, and the 1e-6 scales it to Pa·s; at 300 K it comes
            // to about 18.5, so 1.85e-5.
            return (-0.98601 + 0.09080125 * temperature - 0.0001176 * Math.Pow(temperature, 2) + 
                1.2349703e-7 * Math.Pow(temperature, 3) - 5.7971299e-11 * Math.Pow(temperature, 4))*1e-6; 
        }

        /// <summary>
        /// calcola il numero di Re.
        /// </summary> fluid density * velocity * cylinder diameter / fluid viscosity
        /// <param name="v_zero">speed</param>
        /// <param name="innerDiameter">inner diameter</param>
        public double CalculateReynolds(double v_zero, double innerDiameter)
        {
            // Re = ρ·v·D/μ, which divides by zero-derived fields unless CalculateAirProperties ran
            // first.
            return Density * v_zero * innerDiameter / Viscosity;
        }

        /// <summary>
        /// Calculate the air speed
        /// </summary>
        /// <param name="basicFlow">basic flow</param>
        public double CalcAirSpeed(double basicFlow, double innerDiameter)
        {
            double rad = innerDiameter;
            double projDiuren = rad / 2.0;
            // Mass flow over density and cross-section π(D/2)² gives mean speed; 0.0006 kg/s at ρ
            // 1.2 in a 0.0215 m bore gives about 1.38 m/s.
            return basicFlow / (Density * Math.PI * (projDiuren * projDiuren));
        }

        /// <summary>
        /// Calculate the film temperature of a cylinder
        /// </summary>
        /// <param name="Ts">external temperature</param>
        /// <param name="height">height</param>
        /// <param name="outerDiameter">external diameter</param>
        public double CalcTFilm(double outerDiameter, double Ts, double height=0.0)
        {            
            // Returns the outside convective resistance 1/(h·A) of one 0.10 m length in K/W, not a
            // temperature. A height of 0 selects the horizontal-cylinder fit on the diameter; any
            // other height selects the vertical fit on the height.
            double exp, Ra;
            double C, H_average;
            //temperature in Kelvin
            double FilmTemperature = (AmbientTemperature + Ts) / 2.0 + 273.15;

            //Properties of the air based on temperature.
            double beta = 1 / FilmTemperature;
            // All properties are taken at the film temperature, the mean of ambient and surface in
            // Kelvin, and beta = 1/T is the ideal-gas expansion coefficient.
            double myu = CalcViscosity(FilmTemperature);
            double p = CalcDensity(FilmTemperature);
            double division1 = myu / p;
            double conduc = CalcConductivity(FilmTemperature);
            double specHeat = CalcSpecificHeat(FilmTemperature);
            // division1 is kinematic viscosity μ/ρ and division2 is thermal diffusivity k/(ρ·cp),
            // so Ra = g·β·ΔT·L³/(ν·α).
            double division2 = conduc / (p * specHeat);

            if(height==0.0)// cylinder
            {
                // Math.Abs makes Ra the same whether the surface is hotter or colder than ambient.
                Ra = (GRAVITY * beta * Math.Abs(AmbientTemperature - Ts) * Math.Pow(
                outerDiameter, 3) ) / (division1 * division2);
                // The Ra bands pick C and the exponent for Nu = C·Ra^exp; for example, Ra 5000
                // gives C 0.85 and exponent 0.188.
                if (Ra < 1.0E-2)
                {
                    C = 0.675;
                    exp = 0.058;
                }
                else if (Ra < 1.0E2)
                {
                    C = 1.02;
                    exp = 0.148;
                }
                else if (Ra < 1.0E4)
                {
                    C = 0.85;
                    exp = 0.188;
                }
                else if (Ra < 1.0E7)
                {
                    C = 0.48;
                    exp = 0.25;
                }
                else
                {
                    C = 0.125;
                    exp = 0.333;
                }
                //Average heat transfer coefficient
                H_average = C * Math.Pow(Ra, exp) * conduc / outerDiameter;
            }
            else // wall
            {
                Ra = (GRAVITY * beta * Math.Abs(AmbientTemperature - Ts) * Math.Pow(
                height, 3)) / (division1 * division2);

                // M and Y set the curvature correction, using the ratio of height to
                // outerDiameter.
                double M = 0.5168 * Math.Pow(Ra, 0.25);

                double Y = 1.8 * (height / outerDiameter) / M;

                double factor2 = (2.0 / (Math.Log(1.0 + 2.0 / M)) * Y / Math.Log(1.0 + Y));
                double factor1 = 0.1031 * Math.Pow(Ra, 0.3333333) / (1.0 + 1.0262E9 / Ra);
                // The two factors are blended as a sixth-power mean. When Ra is 0 (surface at
                // ambient), H_average is 0, and the final double division returns positive
                // infinity instead of throwing.
                H_average = Ra > 0.0 ? (Math.Pow((Math.Pow(factor2, 6.0) + Math.Pow(factor1, 6.0)), 0.1666666666)) * conduc / height : 0.0;
            }

           // The area is the outside surface of a 0.10 m length; D 0.027 m and h 5 W/(m²·K) give
           // about 23.6 K/W.
           double area = Math.PI * outerDiameter * 0.10;
           return 1 / (area * H_average);                 
        }
    }
}
