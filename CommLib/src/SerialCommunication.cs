/*
 * Talks to a serial port directly through the Win32 calls wrapped by NativeMethods. Open reads
 * commSettings and opens the named port exclusively as a synchronous handle in hPort. It then
 * applies queue sizes, line settings and fixed timeouts, and sets portOpen. Send and Receive do
 * blocking WriteFile and ReadFile calls on that handle, and Send purges the buffers first. Close
 * and Dispose release the handle, Dispose also from the finalizer, while IsPortAvailable probes a
 * name with a separate short-lived handle.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Timers;
using CommLib.Settings;
using CommLib.Errors;
namespace CommLib
{
    class SerialCommunication : SerialCommunicationBase, IDisposable
    {
        public SerialConnectionSettings commSettings;
        private IntPtr hPort;
        bool portOpen;
        
        #region IDisposable Members
        bool disposed = false;
        /// <summary>
        /// Together these PurgeComm flags abort pending reads and writes and empty both driver
        /// buffers.
        /// </summary>
        const uint PURGE_RXABORT = 0x0002;
        const uint PURGE_RXCLEAR = 0x0008;
        const uint PURGE_TXABORT = 0x0001;
        const uint PURGE_TXCLEAR = 0x0004;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public bool IsDeviceAvailable
        {
            get { return true; }
        }
        /// <summary>
        /// Closes hPort when it is still open.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Runs on the finalizer path as well, because hPort is a raw OS handle, not a
                // managed object.
                if (portOpen)
                    Close();
                if (disposing)
                {
                    commSettings = null;
                }
                disposed = true;
            }
        }
        ~SerialCommunication()
        {
            Dispose(false);
        }
        #endregion
        /// <summary>
        /// Adding \\.\ in front of the name.
        /// </summary>
        private static string AltName(string s)
        {
            // A trailing colon is dropped and a name already starting with a backslash is kept as
            // is: COM12: becomes \\.\COM12, and \\.\COM3 comes back unchanged.
            if (s.EndsWith(":", StringComparison.Ordinal)) s = s.Substring(0, s.Length - 1);
            if (s.StartsWith(@"\", StringComparison.Ordinal)) return s;
            return @"\\.\" + s;
        }
     /// <returns> -1 for error, 0 for unavailable, 1 for available </returns>
        public PortStatus IsPortAvailable(string s)
        {
            // The name is tried as given, then in device form. Share mode 0 asks for exclusive
            // access, so ERROR_ACCESS_DENIED counts as unavailable and any other failure as error.
            // The error code is read right after each CreateFile, and a successful probe handle is
            // closed at once.
            IntPtr test = NativeMethods.CreateFile(s, NativeMethods.GENERIC_WRITE | NativeMethods.GENERIC_READ, 0, IntPtr.Zero, NativeMethods.OPEN_EXISTING, NativeMethods.FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            int Error = Marshal.GetLastWin32Error();
            if (test == NativeMethods.INVALID_HANDLE_VALUE)
            {
                if (Error == NativeMethods.ERROR_ACCESS_DENIED) return PortStatus.unavailable;
                test = NativeMethods.CreateFile(AltName(s), NativeMethods.GENERIC_WRITE | NativeMethods.GENERIC_READ, 0, IntPtr.Zero, NativeMethods.OPEN_EXISTING, NativeMethods.FILE_FLAG_OVERLAPPED, IntPtr.Zero);
                Error = Marshal.GetLastWin32Error();
                if (test == NativeMethods.INVALID_HANDLE_VALUE)
                    return ((Error == NativeMethods.ERROR_ACCESS_DENIED) ? PortStatus.unavailable : PortStatus.error);
            }
            NativeMethods.CloseHandle(test);
            return PortStatus.available;
        }

        public void Open()
        {
            if (portOpen)
                throw new SerialCommunicationException("Port zaten açık");
            NativeMethods.DCB dcb=new NativeMethods.DCB();
            NativeMethods.COMMTIMEOUTS timeouts;
            SerialConnectionSettings scs = commSettings;
            string PortName = scs.PortName;
            // An empty PortName returns without opening and without an exception, leaving PortOpen
            // false.
            if (PortName.Length == 0) { return; }
            // PortName must have the form COMn: COM12 splits into an empty string and 12, and
            // since 12 > 9 the device prefix is added, while COM3 is opened as is.
            string[] nameParts = PortName.Split(new[] { "COM" }, StringSplitOptions.None);
            if (Convert.ToInt16(nameParts[1]) > 9) { PortName = "\\\\.\\" + PortName; }
            hPort = NativeMethods.CreateFile(PortName, NativeMethods.GENERIC_WRITE | NativeMethods.GENERIC_READ, 0, IntPtr.Zero,
                NativeMethods.OPEN_EXISTING, 0, IntPtr.Zero);
            int ErrorCode = Marshal.GetLastWin32Error();
            if (hPort.ToInt32() == NativeMethods.INVALID_HANDLE_VALUE.ToInt32())
            {
                if (ErrorCode == NativeMethods.ERROR_ACCESS_DENIED)
                    throw new SerialCommunicationException("Port Açılamadı");
                throw new SerialCommunicationException("Port Hatası");
            }

            // Set before configuration, so if a later step throws, the handle stays open and
            // PortOpen is true until Close is called, as OpenProtocol does.
            portOpen = true;
            // Queue sizes are applied only when at least one is nonzero; otherwise the driver
            // keeps its own sizes.
            if (scs.RxQueue != 0 || scs.TxQueue != 0)
            {
                //Changing queue size
                if (!NativeMethods.SetupComm(hPort, (uint)scs.RxQueue, (uint)scs.TxQueue))
                    throw new SerialCommunicationException("Yanlış Kuyruk Ayarı");
            }
            //Getting state to init dcb           
            if (!NativeMethods.GetCommState(hPort, ref dcb))
                throw new SerialCommunicationException("İletişim durumu alınamadı");

            //Baudrate may not be valid !
            dcb.BaudRate = (int)scs.BaudRate;
            // GetCommState filled the DCB first, so fields not set here keep the driver's values.
            // Parity can be cast directly because the System.IO.Ports.Parity values match the
            // Win32 DCB codes.
            dcb.ByteSize = (byte)scs.DataBit;
            dcb.Parity = (byte)scs.Parity;
            dcb.StopBits = (byte)scs.StopBit;
            // init gets true for parity checking only with Odd or Even parity, and TxWhenRxXoff is
            // passed negated.
            dcb.init(scs.Parity == Parity.Odd || scs.Parity == Parity.Even, scs.TxFlowCTS, scs.TxFlowDSR, scs.DTR, scs.RxGateDSR, !scs.TxWhenRxXoff, scs.TxFlowX, scs.RxFlowX, scs.RTS);
            dcb.XoffChar = (byte)scs.XoffChar;
            dcb.XonChar = (byte)scs.XonChar;
            if (!NativeMethods.SetCommState(hPort, ref dcb))
                throw new SerialCommunicationException("Yanlış kuyruk ayarı"); 

            if (!NativeMethods.GetCommTimeouts(hPort, out timeouts)) 
                throw new SerialCommunicationException("Zaman aşımı alma hatası"); 

            // These fixed values overwrite the settings object assigned to commSettings, such as
            // the one passed to OpenProtocol. By Win32 rules a read may take 15 + 3 × n ms in
            // total and 5 ms between bytes, so 25 bytes allow 90 ms, and an 8-byte write allows 50
            // + 24 = 74 ms.
            commSettings.ReadIntervalTimeout = 5;
            commSettings.ReadTotalTimeoutConstant = 15;
            commSettings.ReadTotalTimeoutMultiplier = 3;
            commSettings.WriteTotalTimeoutConstant = 50;
            commSettings.WriteTotalTimeoutMultiplier = 3;
            timeouts.ReadIntervalTimeout = commSettings.ReadIntervalTimeout;
            timeouts.ReadTotalTimeoutConstant = commSettings.ReadTotalTimeoutConstant;
            timeouts.ReadTotalTimeoutMultiplier = commSettings.ReadTotalTimeoutMultiplier;
            timeouts.WriteTotalTimeoutConstant = commSettings.WriteTotalTimeoutConstant;
            timeouts.WriteTotalTimeoutMultiplier = commSettings.WriteTotalTimeoutMultiplier;
            if (!NativeMethods.SetCommTimeouts(hPort, ref timeouts))
                throw new SerialCommunicationException("Yanlış zamanaşımı hatası"); 

            if (!NativeMethods.GetCommTimeouts(hPort, out timeouts))
                throw new SerialCommunicationException("Zaman aşımı alma hatası"); 
        }
        public void Close()
        {
            // Cancels outstanding I/O before closing the handle. Neither result is checked, so
            // Close always ends with portOpen false.
            NativeMethods.CancelIo(hPort);
            NativeMethods.CloseHandle(hPort);
            portOpen = false;
        }
        public void Send(byte[] giden)
        {
            try
            {
                // Purges both directions before each write so bytes left from an earlier exchange
                // are not read as part of this reply.
                PurgeCommunication();
                uint bytesWritten;
                bool success = NativeMethods.WriteFile(hPort, giden, (uint)giden.Length, out bytesWritten, IntPtr.Zero);
                if (!success)
                {
                    uint errors;
                    // Clears the port's error state, then uses IsPortAvailable to choose between
                    // the port error and the send error message.
                    NativeMethods.ClearCommError(hPort, out errors, IntPtr.Zero);
                    if (IsPortAvailable(commSettings.PortName) != PortStatus.available)
                        throw new WriteFileError("Port hatası");
                    throw new WriteFileError("gönderme hatası");
                }
            }
            catch (Exception e)
            {
                // Every exception, including the WriteFileError above, is rethrown as
                // SerialCommunicationException and keeps only its message.
                throw new SerialCommunicationException(e.Message);
            }
            catch
            {
                throw new SerialCommunicationException("yazma hatası");

            }

        }
        public void PurgeCommunication()
        {
            if (!NativeMethods.PurgeComm(hPort, PURGE_RXABORT | PURGE_RXCLEAR | PURGE_TXABORT | PURGE_TXCLEAR))
                throw new SerialCommunicationException("purge hatası");
        }

        public byte[] Receive(byte numOfBytes)
        {
            try
            {
                // A count of 0 returns null, which WriteCustomMessage turns into an empty array.
                if(numOfBytes<1) return null;
                byte[] bytesIn = new byte[numOfBytes];
                uint bytesRead;
                // Blocks until numOfBytes arrive or the read timeouts set in Open expire. The
                // array is returned at full length even when fewer bytes came, with its unfilled
                // tail left zero.
                bool success = NativeMethods.ReadFile(hPort, bytesIn, (uint)numOfBytes, out bytesRead, IntPtr.Zero);
                if (!success)
                {
                    uint errors;
                    NativeMethods.ClearCommError(hPort, out errors, IntPtr.Zero);
                    if (IsPortAvailable(commSettings.PortName) != PortStatus.available)
                        throw new ReadFileError("Port hatası");
                    throw new ReadFileError("okuma hatası");
                }
                return bytesIn;
            }
            catch
            {
                // Any failure, including ReadFileError, becomes one SerialCommunicationException
                // with the same message, so callers cannot tell the causes apart.
                throw new SerialCommunicationException("okuma hatası");
            }
        }

        public bool PortOpen { get { return portOpen; } }
    }
}
