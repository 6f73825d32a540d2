using System.Windows.Forms;

using EvtaDex.Localization;

namespace EvtaDex.Utilities
{
    public static class PathInformation
    {
        public static readonly string LanguagePath = string.Format("{0}\\{1}", Application.StartupPath, SLocale.Cinfo);
        public static readonly string DeviceDataFilePath = string.Format("{0}\\ordvc", LanguagePath);
        public static readonly string DeviceDataFileExtension = ".oddf";
        public static readonly string HelpFilePath = string.Format("{0}\\help\\dcs01.pdf",LanguagePath);
        public static readonly string CompanyDataFilePath = string.Format("{0}\\cinf", LanguagePath);
    }
}
