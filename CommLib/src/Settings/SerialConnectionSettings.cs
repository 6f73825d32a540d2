namespace CommLib.Settings
{
    /// <summary>
    /// Settings of a serial line: port, frame format, handshake and timeouts (milliseconds).
    /// </summary>
    public class SerialConnectionSettings : ConnectionSettings
    {
        public string PortName;
        public uint BaudRate;
        public int DataBit = 8;
        public SerialCommunicationBase.Parity Parity;
        public SerialCommunicationBase.StopBit StopBit = SerialCommunicationBase.StopBit.One;
        /// <summary>
        /// FTDI adapters are opened by serial number instead of a port name.
        /// </summary>
        public string DeviceSerialNumber = "";

        // Queue sizes; 0 keeps the driver's defaults.
        public int RxQueue;
        public int TxQueue;

        // Handshake. DTR and RTS take the Win32 control codes: 0 disable, 1 enable, 2 handshake.
        public bool TxFlowCTS;
        public bool TxFlowDSR;
        public int DTR = 1;
        public bool RxGateDSR;
        public bool TxWhenRxXoff = true;
        public bool TxFlowX;
        public bool RxFlowX;
        public int RTS = 1;
        public char XonChar = (char)0x11;
        public char XoffChar = (char)0x13;

        public uint ReadIntervalTimeout;
        public uint ReadTotalTimeoutMultiplier;
        public uint ReadTotalTimeoutConstant;
        public uint WriteTotalTimeoutMultiplier;
        public uint WriteTotalTimeoutConstant;

        public SerialConnectionSettings(string portName, uint baudRate, SerialCommunicationBase.Parity parity,
            uint readTimeout, uint writeTimeout)
        {
            PortName = portName;
            BaudRate = baudRate;
            Parity = parity;
            ReadTotalTimeoutConstant = readTimeout;
            WriteTotalTimeoutConstant = writeTimeout;
        }

        public override string ToString()
        {
            return PortName + " " + BaudRate + " " + Parity;
        }
    }
}
