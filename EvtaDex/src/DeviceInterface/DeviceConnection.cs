using System;
using System.Threading;
using CommLib;
using CommLib.Settings;
using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// A device form's line to its device, on a thread of its own: opens the port, runs the
    /// form's exchange (queued writes, then reads) again and again until stopped, reports each
    /// exchange's status, and closes the port.
    /// </summary>
    internal sealed class DeviceConnection
    {
        private readonly SerialConnectionSettings settings;
        private readonly Action<ModbusSerialBase> exchange;
        private readonly Action<bool, string> reportStatus;
        private Thread thread;
        private volatile bool stopRequested;

        public DeviceConnection(SerialConnectionSettings settings, Action<ModbusSerialBase> exchange, Action<bool, string> reportStatus)
        {
            this.settings = settings;
            this.exchange = exchange;
            this.reportStatus = reportStatus;
        }

        public void Start()
        {
            thread = new Thread(run);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Waits for the exchange under way; the exchange only posts to its form, so the form's
        /// thread can wait here.
        /// </summary>
        public void Stop()
        {
            stopRequested = true;
            if (thread != null)
                thread.Join(3000);
        }

        private void run()
        {
            ModbusSerialBase rtu = new ModbusSerialBase();
            rtu.OpenProtocol(settings);
            if (!rtu.PortOpen)
            {
                reportStatus(false, SLocale.GetString("PortOpenError"));
                return;
            }
            try
            {
                while (!stopRequested)
                {
                    try
                    {
                        exchange(rtu);
                        reportStatus(true, SLocale.GetString("Connected"));
                    }
                    catch (Exception ex)
                    {
                        reportStatus(false, ex.Message);
                    }
                    Thread.Sleep(100);
                }
            }
            finally
            {
                rtu.CloseProtocol();
            }
        }
    }
}
