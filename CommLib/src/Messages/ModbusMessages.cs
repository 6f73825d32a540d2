using System;
using System.Linq;

namespace CommLib.Messages
{
    /// <summary>
    /// A Modbus RTU frame as it goes on the line: address, function, data, then the CRC.
    /// </summary>
    public abstract class ModbusMessage
    {
        protected byte[] packet;

        public byte[] Packet { get { return packet; } }

        public override string ToString()
        {
            return packet == null ? "" : BitConverter.ToString(packet);
        }
    }

    public abstract class ModbusRequest : ModbusMessage
    {
        protected ModbusRequest(byte deviceAddress, byte functionCode, params byte[] data)
        {
            byte[] frame = new byte[] { deviceAddress, functionCode }.Concat(data).ToArray();
            packet = frame.Concat(ProtocolDefinitions.CalculateCrc(frame)).ToArray();
        }

        /// <summary>
        /// A request whose data is two words, high byte first: an address and a count or value.
        /// </summary>
        protected ModbusRequest(byte deviceAddress, byte functionCode, UInt16 address, UInt16 word)
            : this(deviceAddress, functionCode, GeneralFunctions.BitConversation.GetBytes(address)
                  .Concat(GeneralFunctions.BitConversation.GetBytes(word)).ToArray())
        {
        }

        public byte DeviceAddress { get { return packet[0]; } }
        public byte FunctionCode { get { return packet[1]; } }
    }

    public abstract class ModbusResponse : ModbusMessage
    {
        private string errorMessage = "";

        protected ModbusResponse(byte[] received)
        {
            packet = received ?? new byte[0];
        }

        /// <summary>
        /// Why the last check failed; empty when it passed.
        /// </summary>
        public string ErrorMessage { get { return errorMessage; } }

        /// <summary>
        /// Checks a reply read with its expected length: that something came, the address
        /// (skipped when deviceAddress is -1), an exception reply, the function, the byte count
        /// field (skipped when byteCount is -1) and the CRC over the whole frame.
        /// </summary>
        protected bool Check(int deviceAddress, byte functionCode, int byteCount)
        {
            errorMessage = "";
            if (packet.Length < 5 || packet.All(b => b == 0))
                errorMessage = "Cevap yok";
            else if (deviceAddress != -1 && packet[0] != deviceAddress)
                errorMessage = "Yanlış adres: " + packet[0];
            else if (packet[1] == (functionCode | ProtocolDefinitions.ExceptionFlag) && CrcMatches(3))
                errorMessage = "Modbus hata kodu: " + packet[2];
            else if (packet[1] != functionCode)
                errorMessage = "Yanlış fonksiyon: " + packet[1];
            else if (byteCount != -1 && packet[2] != byteCount)
                errorMessage = "Yanlış uzunluk: " + packet[2];
            else if (!CrcMatches(packet.Length - 2))
                errorMessage = "CRC hatası";
            return errorMessage == "";
        }

        protected bool Fail(string message)
        {
            errorMessage = message;
            return false;
        }

        private bool CrcMatches(int length)
        {
            byte[] crc = ProtocolDefinitions.CalculateCrc(packet, length);
            return packet[length] == crc[0] && packet[length + 1] == crc[1];
        }
    }

    public class ReadCoilStatusRequest : ModbusRequest
    {
        public ReadCoilStatusRequest(byte deviceAddress, UInt16 startingAddress, UInt16 numOfBits)
            : base(deviceAddress, ProtocolDefinitions.ReadCoilStatus, startingAddress, numOfBits)
        {
            NumberOfBits = numOfBits;
        }

        public UInt16 NumberOfBits { get; private set; }
    }

    public class ReadCoilStatusResponse : ModbusResponse
    {
        private int numberOfBits = -1;

        public ReadCoilStatusResponse(byte[] received) : base(received) { }

        public bool IsValidForRequest(ReadCoilStatusRequest request)
        {
            if (!Check(request.DeviceAddress, request.FunctionCode, (request.NumberOfBits + 7) / 8))
                return false;
            numberOfBits = request.NumberOfBits;
            return true;
        }

        /// <summary>
        /// The coils, first coil from bit 0 of the first data byte; as many as the request asked
        /// for once the reply is checked, else every bit of the data bytes.
        /// </summary>
        public bool[] Data
        {
            get
            {
                int count = numberOfBits >= 0 ? numberOfBits : packet[2] * 8;
                bool[] coils = new bool[count];
                for (int i = 0; i < count; i++)
                    coils[i] = (packet[3 + i / 8] & (1 << (i % 8))) != 0;
                return coils;
            }
        }
    }

    public class ReadHoldingRegistersRequest : ModbusRequest
    {
        public ReadHoldingRegistersRequest(byte deviceAddress, UInt16 startingAddress, UInt16 numOfRegisters)
            : base(deviceAddress, ProtocolDefinitions.ReadHoldingRegisters, startingAddress, numOfRegisters)
        {
            NumberOfRegisters = numOfRegisters;
        }

        public UInt16 NumberOfRegisters { get; private set; }
    }

    public class ReadHoldingRegistersResponse : ModbusResponse
    {
        public ReadHoldingRegistersResponse(byte[] received) : base(received) { }

        public bool IsValidForRequest(ReadHoldingRegistersRequest request)
        {
            return Check(request.DeviceAddress, request.FunctionCode, request.NumberOfRegisters * 2);
        }

        /// <summary>
        /// The register values, high byte first on the line.
        /// </summary>
        public Int16[] Data
        {
            get
            {
                Int16[] values = new Int16[packet[2] / 2];
                for (int i = 0; i < values.Length; i++)
                    values[i] = GeneralFunctions.BitConversation.GetShort(new[] { packet[3 + 2 * i], packet[4 + 2 * i] });
                return values;
            }
        }
    }

    public class WriteSingleRegisterRequest : ModbusRequest
    {
        public WriteSingleRegisterRequest(byte deviceAddress, UInt16 outputAddress, Int16 outputValue)
            : base(deviceAddress, ProtocolDefinitions.WriteSingleRegister, outputAddress, (UInt16)outputValue)
        {
        }
    }

    public class WriteSingleRegisterResponse : ModbusResponse
    {
        public WriteSingleRegisterResponse(byte[] received) : base(received) { }

        /// <summary>
        /// The device echoes the request frame when it has written the value.
        /// </summary>
        public bool IsValidForRequest(WriteSingleRegisterRequest request)
        {
            if (!Check(request.DeviceAddress, request.FunctionCode, -1))
                return false;
            if (!packet.SequenceEqual(request.Packet))
                return Fail("Yanlış cevap: " + this);
            return true;
        }
    }

    public class ReadDeviceModelRequest : ModbusRequest
    {
        public ReadDeviceModelRequest(byte deviceAddress)
            : base(deviceAddress, ProtocolDefinitions.ReadDeviceModel)
        {
        }
    }

    /// <summary>
    /// Reply of six bytes: address, function, model high byte, model low byte, CRC.
    /// </summary>
    public class ReadDeviceModelResponse : ModbusResponse
    {
        public ReadDeviceModelResponse(byte[] received) : base(received) { }

        public bool IsValidForRequest()
        {
            return Check(-1, ProtocolDefinitions.ReadDeviceModel, -1);
        }

        public Int16 DataShort
        {
            get { return GeneralFunctions.BitConversation.GetShort(new[] { packet[2], packet[3] }); }
        }
    }
}
