using System;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;

using EvtaDex.DeviceInterface;
using EvtaDex.Localization;

namespace EvtaDex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set the current culture and ui-culture for the localization.
            SLocale.Cinfo = new CultureInfo(Properties.Settings.Default.Language);
            // Set before any form is built, so localized resources load in the configured
            // language; formatting culture stays unchanged.
            Thread.CurrentThread.CurrentUICulture = SLocale.Cinfo;
            
            Application.EnableVisualStyles();
            // Must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new PreloadInterface());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
