/*
 * Builds data-file locations under a per-culture folder beside the executable, computed once when
 * the class initializes.
 */
using System.IO;
using System.Windows.Forms;

using EvtaDex.Localization;

namespace EvtaDex.Utilities
{
    public static class PathInformation
    {
        /// <summary>
        /// SLocale.Cinfo must already be set, as Main does; a culture such as en-US names the
        /// folder.
        /// </summary>
        public static readonly string LanguagePath = Path.Combine(Application.StartupPath, SLocale.Cinfo.ToString());
        public static readonly string DeviceDataFilePath = Path.Combine(LanguagePath, "ordvc");
        public static readonly string DeviceDataFileExtension = ".oddf";
        public static readonly string HelpFilePath = Path.Combine(LanguagePath, "help", "dcs01.pdf");
        public static readonly string CompanyDataFilePath = Path.Combine(LanguagePath, "cinf");
    }
}
