namespace CommLib
{
    /// <summary>
    /// Common base of the serial transports. The enum values are the ones the Win32 DCB takes.
    /// </summary>
    public abstract class SerialCommunicationBase
    {
        public enum Parity
        {
            None = 0,
            Odd = 1,
            Even = 2
        }

        public enum StopBit
        {
            One = 0,
            Two = 2
        }
    }

    /// <summary>
    /// Result of SerialCommunication.IsPortAvailable.
    /// </summary>
    public enum PortStatus
    {
        error = -1,
        unavailable = 0,
        available = 1
    }
}
