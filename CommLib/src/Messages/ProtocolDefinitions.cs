namespace CommLib.Messages
{
    /// <summary>
    /// Modbus RTU function codes and the frame check.
    /// </summary>
    public static class ProtocolDefinitions
    {
        public const byte ReadCoilStatus = 0x01;
        public const byte ReadHoldingRegisters = 0x03;
        public const byte WriteSingleRegister = 0x06;
        /// <summary>
        /// Device model query: the reply carries the model code in two bytes, high byte first.
        /// </summary>
        public const byte ReadDeviceModel = 0x11;
        /// <summary>
        /// Set on the function code of a reply that reports an exception code.
        /// </summary>
        public const byte ExceptionFlag = 0x80;

        /// <summary>
        /// Modbus CRC-16 (polynomial 0xA001, start 0xFFFF) over the whole array, returned low
        /// byte first as it goes on the line.
        /// </summary>
        public static byte[] CalculateCrc(byte[] data)
        {
            return CalculateCrc(data, data.Length);
        }

        public static byte[] CalculateCrc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }
    }
}
