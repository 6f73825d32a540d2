/*
 * Looks up localized strings in this assembly's Locale resources, using the culture held in Cinfo.
 */
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace EvtaDex.Localization
{
    public class SLocale
    {
        public static string GetString(string varName)
        {
            ResourceManager rm = new ResourceManager("EvtaDex.Localization.Locale",
                                   Assembly.GetExecutingAssembly());
            return (rm.GetString(varName, Cinfo));
        }

        /// <summary>
        /// Public and mutable; assigning another culture changes every later lookup.
        /// </summary>
        public static CultureInfo Cinfo = new CultureInfo("tr-TR");
    }
}
