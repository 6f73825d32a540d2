namespace EvtaDexInterface
{
    /// <summary>
    /// One register write queued for the generic device form: target device address, register
    /// address and the signed 16-bit value.
    /// </summary>
    public class WritePacket
    {
        public readonly byte deviceAddress;
        public readonly ushort regAddress;
        public readonly short regValue;

        public WritePacket(byte dA, ushort rA, short rV)
        {
            deviceAddress = dA;
            regAddress = rA;
            regValue = rV;
        }
    }
}
