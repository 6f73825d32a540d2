/*
 * Converts temperatures between Celsius and Fahrenheit with exact decimal arithmetic.
 */
namespace EvtaDex.Utilities
{
    public static class GeneralFunctions
    {
        public static decimal CelciusToFahrenheit(decimal value)
        {
            return (value * 1.8m + 32);
        }

        public static decimal FahrenheitToCelcius(decimal value)
        {
            // Example: 212 gives (212 - 32) / 1.8 = 100.
            return ((value - 32) / 1.8m);
        }
    }
}
