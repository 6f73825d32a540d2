/*
 * Exercises ModbusSerialBase directly: opening and closing ports, reading the device model,
 * writing and reading holding registers and coils, and raw custom frames. It also covers failures
 * on silent or mis-set lines and the checks that match a reply frame to its request. WithMaster
 * opens a master with the given settings, runs the test and closes the protocol in every case, and
 * the port-sharing tests rely on that release. The last test builds reply frames by hand with
 * Concat and a CRC from ProtocolDefinitions and reads each rejected response's message.
 */
using System;
using CommLib;
using CommLib.Errors;
using CommLib.Messages;
using CommLib.Settings;
using Xunit;

namespace EvtaDex.Tests
{
    /// <summary>
    /// ModbusSerialBase as DeviceFinder uses it, against the simulated devices that test.sh lists
    /// for the kernel32 stand-in: COM3 addresses 1 (model 19) and 2 (model 30) at 9600 even parity.
    /// </summary>
    public class SerialLineTests
    {
        static SerialConnectionSettings Settings(string port = "COM3", uint baud = 9600,
            SerialCommunicationBase.Parity parity = SerialCommunicationBase.Parity.Even)
        {
            // Every line here uses two stop bits, which are set after construction.
            SerialConnectionSettings settings = new SerialConnectionSettings(port, baud, parity, 300, 300);
            settings.StopBit = SerialCommunicationBase.StopBit.Two;
            return settings;
        }

        static void WithMaster(SerialConnectionSettings settings, Action<ModbusSerialBase> action)
        {
            ModbusSerialBase master = new ModbusSerialBase();
            master.OpenProtocol(settings);
            try
            {
                Assert.True(master.PortOpen);
                action(master);
            }
            finally
            {
                // Closing in finally releases the port even when an assertion throws; otherwise
                // later tests could not open it.
                master.CloseProtocol();
            }
        }

        [Fact]
        public void ReadDeviceModelReturnsTheModelOfTheAddressedDevice()
        {
            WithMaster(Settings(), master =>
            {
                Assert.Equal(19, master.ReadDeviceModel(1));
                Assert.Equal(30, master.ReadDeviceModel(2));
            });
        }

        [Fact]
        public void WrittenRegistersAreReadBackAndCounted()
        {
            WithMaster(Settings(), master =>
            {
                // Registers are kept per unit. Address 2's writes show at 501 and 502, the
                // unwritten 500 reads 0, and address 1 reads 0 at 501.
                master.WriteSingleRegister(2, 501, -1234);
                master.WriteSingleRegister(2, 502, 32000);

                Assert.Equal(new short[] { 0, -1234, 32000 }, master.ReadMultipleHoldingRegisters(2, 500, 3));
                Assert.Equal(new short[] { 0 }, master.ReadMultipleHoldingRegisters(1, 501, 1));
                // Two writes and two reads are made, yet each counter stands at 2. The last sent
                // message is the final read request, compared through its hex text.
                Assert.Equal(2, master.CommStatus.NumberOfMessagesSent);
                Assert.Equal(2, master.CommStatus.NumberOfMessagesReceived);
                Assert.Equal(new ReadHoldingRegistersRequest(1, 501, 1).ToString(), master.CommStatus.LastSentMessage.ToString());
            });
        }

        [Fact]
        public void CoilsAreTheBitsOfTheRegisters()
        {
            WithMaster(Settings(), master =>
            {
                // Coils map onto register bits, 16 per register, lowest bit first, so coil 9600 is
                // bit 0 of register 600 (600 × 16). 0x0105 sets bits 0, 2 and 8, which makes coils
                // 9600, 9602 and 9608 true.
                master.WriteSingleRegister(1, 600, 0x0105);

                Assert.Equal(new[] { true, false, true, false, false, false, false, false, true, false },
                    master.ReadCoils(1, 9600, 10));
            });
        }

        [Fact]
        public void CustomMessageReturnsTheRawReply()
        {
            WithMaster(Settings(), master =>
            {
                master.WriteSingleRegister(1, 700, 0x1234);

                // The data 0x02BC, 0x0001 asks for one register at 700. The expected length of 7
                // counts the address, function, byte count, two data bytes and two CRC bytes.
                byte[] reply = master.WriteCustomMessage(0x03, 1, new byte[] { 0x02, 0xBC, 0x00, 0x01 }, 7);

                Assert.Equal(new byte[] { 1, 3, 2, 0x12, 0x34 }, new[] { reply[0], reply[1], reply[2], reply[3], reply[4] });
                Assert.Equal(ProtocolDefinitions.CalculateCrc(new byte[] { 1, 3, 2, 0x12, 0x34 }), new[] { reply[5], reply[6] });
                // With an expected length of 0 the call returns an empty array.
                Assert.Empty(master.WriteCustomMessage(0x03, 1, new byte[] { 0x02, 0xBC, 0x00, 0x01 }, 0));
            });
        }

        [Fact]
        public void SilentAddressWrongBaudAndWrongParityGiveModbusException()
        {
            WithMaster(Settings(), master =>
            {
                // Address 9 has no unit, so each call ends in a ModbusException. Afterwards the
                // sent counter stands at 1 and nothing has been received.
                Assert.Throws<ModbusException>(() => master.ReadDeviceModel(9));
                Assert.Throws<ModbusException>(() => master.ReadMultipleHoldingRegisters(9, 0, 1));
                Assert.Throws<ModbusException>(() => master.WriteSingleRegister(9, 0, 1));
                Assert.Equal(1, master.CommStatus.NumberOfMessagesSent);
                Assert.Equal(0, master.CommStatus.NumberOfMessagesReceived);
            });
            // The unit at address 1 answers only at 9600 with even parity, so the same read fails
            // at 19200 and at odd parity.
            WithMaster(Settings(baud: 19200), master => Assert.Throws<ModbusException>(() => master.ReadDeviceModel(1)));
            WithMaster(Settings(parity: SerialCommunicationBase.Parity.Odd), master => Assert.Throws<ModbusException>(() => master.ReadDeviceModel(1)));
        }

        [Fact]
        public void PortWithoutDeviceOrAlreadyOpenStaysClosed()
        {
            ModbusSerialBase master = new ModbusSerialBase();
            // No unit is on COM9, so opening leaves PortOpen false instead of throwing.
            master.OpenProtocol(Settings("COM9"));
            Assert.False(master.PortOpen);

            WithMaster(Settings(), first =>
            {
                ModbusSerialBase second = new ModbusSerialBase();
                // While the first master holds COM3, a second open of the same port fails quietly
                // and PortOpen stays false.
                second.OpenProtocol(Settings());
                Assert.False(second.PortOpen);
            });
        }

        [Fact]
        public void PortIsReleasedWhenItsConfigurationFailsOrItsMasterIsDisposed()
        {
            ModbusSerialBase refused = new ModbusSerialBase();
            // A baud rate of 0 is refused during configuration. The next WithMaster can still open
            // COM3, so the failed open gave the port back.
            refused.OpenProtocol(Settings(baud: 0));
            Assert.False(refused.PortOpen);
            WithMaster(Settings(), master => Assert.Equal(19, master.ReadDeviceModel(1)));

            ModbusSerialBase disposed = new ModbusSerialBase();
            disposed.OpenProtocol(Settings());
            // Dispose without CloseProtocol must also release the port for the master opened next.
            disposed.Dispose();
            WithMaster(Settings(), master => Assert.Equal(19, master.ReadDeviceModel(1)));
        }

        [Fact]
        public void RepliesThatDoNotAnswerTheRequestAreRejected()
        {
            ReadHoldingRegistersRequest request = new ReadHoldingRegistersRequest(1, 10, 1);
            Func<byte[], byte[]> framed = body => Concat(body, ProtocolDefinitions.CalculateCrc(body));

            // The request frame is address 1, function 3, start 0x000A and count 1, followed by
            // its two CRC bytes.
            Assert.Equal("01-03-00-0A-00-01-A4-08", request.ToString());
            // Seven zero bytes count as no reply at all.
            Assert.Equal("Cevap yok", Rejection(request, new byte[7]));
            // Each framed reply carries a correct CRC and differs from a valid one in a single
            // field: address 2, function 4, or byte count 4 instead of 2.
            Assert.StartsWith("Yanlış adres", Rejection(request, framed(new byte[] { 2, 3, 2, 0, 5 })));
            Assert.StartsWith("Yanlış fonksiyon", Rejection(request, framed(new byte[] { 1, 4, 2, 0, 5 })));
            Assert.StartsWith("Yanlış uzunluk", Rejection(request, framed(new byte[] { 1, 3, 4, 0, 5 })));
            // Correct fields with a zero CRC are rejected for the CRC alone.
            Assert.Equal("CRC hatası", Rejection(request, new byte[] { 1, 3, 2, 0, 5, 0, 0 }));
            // 0x83 is function 3 with the high bit set, the Modbus exception reply, here carrying
            // code 2. Two padding bytes bring the frame to seven bytes, the same length as the
            // valid reply.
            Assert.Equal("Modbus hata kodu: 2", Rejection(request, Concat(framed(new byte[] { 1, 0x83, 2 }), new byte[2])));
            ReadHoldingRegistersResponse valid = new ReadHoldingRegistersResponse(framed(new byte[] { 1, 3, 2, 0, 5 }));
            Assert.True(valid.IsValidForRequest(request));
            Assert.Equal(new short[] { 5 }, valid.Data);
            // A model response needs function 0x11, so with 0x03 it is invalid. Its data bytes
            // 0x12, 0x34 are read high byte first, giving DataShort 0x1234.
            Assert.False(new ReadDeviceModelResponse(framed(new byte[] { 1, 0x03, 0, 19 })).IsValidForRequest());
            Assert.Equal(0x1234, new ReadDeviceModelResponse(framed(new byte[] { 1, 0x11, 0x12, 0x34 })).DataShort);
        }

        static string Rejection(ReadHoldingRegistersRequest request, byte[] received)
        {
            ReadHoldingRegistersResponse response = new ReadHoldingRegistersResponse(received);
            Assert.False(response.IsValidForRequest(request));
            return response.ErrorMessage;
        }

        static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] all = new byte[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }
    }
}
