// Stand-in for FTDI's managed driver wrapper (FTD2XX_NET), which no package registry serves.
// Compile-only: it holds just the members FtdCommunication calls and answers as if no FTDI
// adapter were attached, so every open fails and nothing is read or written.
namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE = 1,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3
        }

        public enum FT_DATA_BITS : byte
        {
            FT_BITS_7 = 7,
            FT_BITS_8 = 8
        }

        public enum FT_STOP_BITS : byte
        {
            FT_STOP_BITS_1 = 0,
            FT_STOP_BITS_2 = 2
        }

        public enum FT_PARITY : byte
        {
            FT_PARITY_NONE = 0,
            FT_PARITY_ODD = 1,
            FT_PARITY_EVEN = 2
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
        }

        public bool IsOpen
        {
            // IsOpen is always false in this stub, whereas the real wrapper reports whether a
            // device handle is open.
            get { return false; }
        }

        public FT_STATUS OpenBySerialNumber(string serialNumber)
        {
            // Ignores the serial number and always answers FT_DEVICE_NOT_FOUND; the real call
            // opens the matching attached adapter.
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS SetDataCharacteristics(byte dataBits, byte stopBits, byte parity)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetBaudRate(uint baudRate)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetLatency(byte latency)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Close()
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
