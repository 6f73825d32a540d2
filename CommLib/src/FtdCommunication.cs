/*
 * Drives an FTDI USB serial device through the FTD2XX_NET FTDI wrapper and finds it by the serial
 * number in commSettings. Open configures 8 data bits, 2 stop bits, even parity, the baud rate,
 * timeouts and latency. Send and Receive then move raw bytes through the single port field, which
 * Dispose closes and clears. IsDeviceAvailable probes the device by opening it and closing it
 * again.
 */
using System;
using System.Linq;
using FTD2XX_NET;
using CommLib.Settings;
using CommLib.Errors;

namespace CommLib
{
    class FtdCommunication : SerialCommunicationBase, IDisposable
    {
        /// <summary>
        /// Must be set before Open or IsDeviceAvailable, since both read DeviceSerialNumber from
        /// it.
        /// </summary>
        public SerialConnectionSettings commSettings;
        FTDI port = new FTDI();
        #region IDisposable Members
        bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing false, as from the finalizer, only the flag is set. With true the port is
        /// closed and set to null, so later calls on this object throw NullReferenceException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    commSettings = null;
                    port.Close();
                    port = null;
                }
                disposed = true;
            }
        }
        ~FtdCommunication()
        {
            Dispose(false);
        }
        #endregion
        public void Open()
        {
            try
            {
                port = new FTDI();
                FTDI.FT_STATUS ftdOk = port.OpenBySerialNumber(commSettings.DeviceSerialNumber);

                // FT_OK is zero, so the OR-ed status stays FT_OK only if every step returned
                // FT_OK. Any failure makes the check below throw, though the combined value may
                // not name a single status.
                ftdOk |= port.SetDataCharacteristics((byte)FTDI.FT_DATA_BITS.FT_BITS_8, (byte)FTDI.FT_STOP_BITS.FT_STOP_BITS_2, (byte)FTDI.FT_PARITY.FT_PARITY_EVEN);
                ftdOk |= port.SetBaudRate(commSettings.BaudRate);
                ftdOk |= port.SetTimeouts(400, 150);
                ftdOk |= port.SetLatency(64);
                if (ftdOk != FTDI.FT_STATUS.FT_OK)
                    throw new SerialCommunicationException("Port Açma Hatası");
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine(ftdOk);
            }
            catch (Exception e)
            {
                // Every failure, including the status check above, is written to the console with
                // a timestamp and rethrown as one SerialCommunicationException, so the specific
                // cause appears only in the log.
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine(e.ToString());
                throw new SerialCommunicationException("Port Hatası");
            }
        }
        public bool IsDeviceAvailable
        {
            get
            {
                try
                {
                    // Opening by serial number is the probe: the port is closed again on both
                    // outcomes, and any exception also yields false.
                    FTDI.FT_STATUS ftdOk = port.OpenBySerialNumber(commSettings.DeviceSerialNumber);
                    if (port == null)
                        return false;
                    if (ftdOk == FTDI.FT_STATUS.FT_OK)
                    {
                        port.Close();
                        return true;
                    }
                    else
                    {
                        port.Close();
                        return false;
                    }
                }
                catch (Exception e)
                {
                    DateTime dt = DateTime.Now;
                    Console.WriteLine(dt);
                    Console.WriteLine(e.ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Scans the array in order and compares serial numbers with ordinal string equality,
        /// skipping null entries; an empty array or no match gives false.
        /// </summary>
        private bool IsDeviceExistsInList(FTDI.FT_DEVICE_INFO_NODE[] deviceList, string deviceSerial)
        {
            for (int i = 0; i < deviceList.Length; ++i)
            {
                FTDI.FT_DEVICE_INFO_NODE device = deviceList[i];
                if (device != null)
                    if (device.SerialNumber == deviceSerial)
                        return true;
            }
            return false;
        }
        public void Close()
        {
            FTDI.FT_STATUS ftdOk = port.Close();
            if (ftdOk != FTDI.FT_STATUS.FT_OK)
                throw new Exception("Port Close Error");
        }
        public void Send(byte[] giden)
        {
            uint ftBytesWritten = 0;
            FTDI.FT_STATUS ftdOk = port.Write(giden, giden.Length, ref ftBytesWritten);
            if (ftdOk != FTDI.FT_STATUS.FT_OK)
                throw new Exception("Port Write Error");
        }
        /// <summary>
        /// The returned array always has numOfBytes entries. Success is judged only by the status,
        /// so entries the read did not fill stay zero.
        /// </summary>
        public byte[] Receive(byte numOfBytes)
        {
            uint ftBytesRead = 0;
            byte[] bytesIn = new byte[numOfBytes];

            // read bytes from port
            FTDI.FT_STATUS ftdOk = port.Read(bytesIn, (uint)bytesIn.Length, ref ftBytesRead);
            if (ftdOk != FTDI.FT_STATUS.FT_OK)
                throw new Exception(ftdOk.ToString());
            return bytesIn;
        }

        public bool PortOpen { get { return port.IsOpen; } }
    }
}
