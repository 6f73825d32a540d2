using System;

namespace CommLib.Errors
{
    /// <summary>
    /// A failure of the serial port itself: opening, configuring, sending or receiving.
    /// </summary>
    public class SerialCommunicationException : Exception
    {
        public SerialCommunicationException(string message) : base(message) { }
    }

    public class WriteFileError : Exception
    {
        public WriteFileError(string message) : base(message) { }
    }

    public class ReadFileError : Exception
    {
        public ReadFileError(string message) : base(message) { }
    }

    /// <summary>
    /// A reply that is missing or does not answer the request.
    /// </summary>
    public class ModbusException : Exception
    {
        public ModbusException(string message) : base(message) { }
    }
}
