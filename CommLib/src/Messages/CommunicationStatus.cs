namespace CommLib.Messages
{
    /// <summary>
    /// Counters and last frames of a master's exchanges.
    /// </summary>
    public class CommunicationStatus
    {
        public ModbusMessage LastSentMessage { get; set; }
        public ModbusMessage LastReceivedMessage { get; set; }
        public int NumberOfMessagesSent { get; set; }
        public int NumberOfMessagesReceived { get; set; }
    }
}
