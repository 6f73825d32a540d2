namespace EvtaDex.Utilities
{
    public static class GeneralFunctions
    {
        public static decimal CelciusToFahrenheit(decimal value)
        {
            return (value * (decimal)1.8 + (decimal)32);
        }

        public static decimal FahrenheitToCelcius(decimal value)
        {
            return ((value - (decimal)32) / (decimal)1.8);
        }
    }
}
