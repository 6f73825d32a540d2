namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Model codes of the UST-100 transmitters, as they answer the model query; these models open
    /// in UST100Interface.
    /// </summary>
    public enum CommunicationAddress : ushort
    {
        /// <summary>One input, one output.</summary>
        UST100_TEK = 19,
        /// <summary>One input, two outputs.</summary>
        UST100_TEK_2CAP = 21,
        /// <summary>Two inputs, one output.</summary>
        UST100_CIFT = 22,
        /// <summary>Two inputs, two outputs.</summary>
        UST100_CIFT_2CAP = 20
    }
}
