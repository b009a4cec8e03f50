/*
 * Converts readings for display and back, depending on one shared static flag; when the flag is
 * false every method returns its input unchanged.
 */
namespace RemoteSW.Helpers
{
    public static class UnitsConverter
    {
        /// <summary>
        /// Global switch read on every call, so changing it affects all later conversions at once.
        /// </summary>
        public static bool IsImperialUnits = false;

        public const double ObsMeters2Feet = 3.2808399;
        public const double lpm2cfm = 0.0353146662127;

        /// <summary>
        /// Negative readings are clamped to 0 here but not in ConvertBackObs2Feet; in imperial mode
        /// the value is divided by the factor, e.g. 3.2808399 gives 1.
        /// </summary>
        public static double ConvertObs2Feet( double value)
        {
            if (value < 0)
                value = 0;

            if (IsImperialUnits)
                return value / ObsMeters2Feet;
            else
                return value;
        }

        public static double ConvertBackObs2Feet(double value)
        {
            if (IsImperialUnits)
                return value * ObsMeters2Feet;
            else
                return value;
        }

        public static double ConvertLpm2Cfm(double value)
        {
            if (value < 0)
                value = 0;

            if (IsImperialUnits)
                return value * lpm2cfm;
            else
                return value;
        }

        public static double ConvertBackCfm2Lpm(double value)
        {
            if (IsImperialUnits)
                return value / lpm2cfm;
            else
                return value;
        }

        /// <summary>
        /// Example: 20 gives 68, and ConvertBackCelsius2Fahrenheit turns 68 back into 20.
        /// </summary>
        public static double ConvertCelsius2Fahrenheit(double value)
        {
            if (IsImperialUnits)
                return 1.8 * value + 32;
            else
                return value;
        }

        public static double ConvertBackCelsius2Fahrenheit(double value)
        {
            if (IsImperialUnits)
                return (value - 32) / 1.8;
            else
                return value;
        }

    }
}
