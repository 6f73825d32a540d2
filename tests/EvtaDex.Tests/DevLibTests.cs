/*
 * Tests DevLib's device model and logger registry against small hand-built data. Device keeps
 * registers and coils by address and ignores writes to unknown addresses. It raises ValueChanged
 * only when a value really changes and refuses a duplicate address or constant name. Its clone
 * changes independently of the original. RegisteredDevices is filled through NewRegistry and
 * searched by serial, by definition number and by channel code, and NewCounter gives the lowest
 * unused definition number.
 */
using System;
using System.Collections.Generic;
using DevLib;
using Xunit;

namespace EvtaDex.Tests
{
    public class DevLibTests
    {
        /// <summary>
        /// Device code 19 named "UST", with one register at address 10 and one coil at address 3;
        /// each test builds its own, so values and handlers do not carry between tests.
        /// </summary>
        static Device NewDevice()
        {
            Device device = new Device(19, "UST", "Transmitter");
            device.AddRegister(new Register { Address = 10, Name = "Input" });
            device.AddCoil(new Coil { Address = 3, Name = "Relay" });
            return device;
        }

        [Fact]
        public void DeviceKeepsValuesByAddressAndRaisesValueChangedOnlyOnChange()
        {
            Device device = NewDevice();
            List<string> events = new List<string>();
            device.GetRegisterByAddress(10).ValueChanged += (sender, e) => events.Add(e.Message);

            // Writing 250 a second time changes nothing, so the assertions expect a single event;
            // addresses 99 and 98 have no register or coil, and writing to them is expected to
            // pass without an exception.
            device.SetRegisterValue(10, 250);
            device.SetRegisterValue(10, 250);
            device.SetRegisterValue(99, 1);
            device.SetCoilValue(3, true);
            device.SetCoilValue(98, true);

            Assert.Equal(250, device.GetRegisterByAddress(10).Value);
            Assert.Equal(new[] { "Value changed" }, events);
            Assert.True(device.GetCoilByAddress(3).Value);
            Assert.Null(device.GetRegisterByAddress(99));
            Assert.Throws<ArgumentException>(() => device.AddRegister(new Register { Address = 10 }));
        }

        [Fact]
        public void ConstantParametersAreFoundByName()
        {
            Device device = NewDevice();
            device.AddConstParameter(new ConstParameter { Name = "ProgramCount", Value = 4 });

            Assert.Equal(4, device.GetConstParameter("ProgramCount").Value);
            Assert.Null(device.GetConstParameter("Missing"));
            Assert.Throws<ArgumentException>(() => device.AddConstParameter(new ConstParameter { Name = "ProgramCount" }));
        }

        [Fact]
        public void CloneCopiesRegistersAndCoilsIndependentlyAndKeepsTheConstants()
        {
            Device device = NewDevice();
            device.Address = 5;
            device.SetRegisterValue(10, 7);
            int fired = 0;
            // The handler is attached after 7 is set and before cloning; fired staying 0 after the
            // copy is written shows that the copy's register does not carry this subscriber.
            device.GetRegisterByAddress(10).ValueChanged += (sender, e) => fired++;
            device.AddConstParameter(new ConstParameter { Name = "StepCount", Value = 8 });

            Device copy = device.Clone();
            copy.SetRegisterValue(10, 8);
            copy.SetCoilValue(3, true);

            // Code, name and address carry over to the copy, while the original register keeps 7
            // after the copy is set to 8.
            Assert.Equal(new object[] { 19, "UST", (byte)5, 7 }, new object[] { copy.Code, copy.Name, copy.Address, (int)device.GetRegisterByAddress(10).Value });
            Assert.Equal(8, copy.GetRegisterByAddress(10).Value);
            Assert.Equal("Input", copy.GetRegisterByAddress(10).Name);
            Assert.False(device.GetCoilByAddress(3).Value);
            Assert.Equal(0, fired);
            Assert.Equal(8, copy.GetConstParameter("StepCount").Value);
        }

        /// <summary>
        /// Logger i gets serial 1000 + i and two channels coded "C" + number + channel, so ("001",
        /// "002") gives serials 1000 and 1001 with codes C0011, C0012, C0021 and C0022.
        /// </summary>
        static RegisteredDevices NewRegistry(params string[] definitionNumbers)
        {
            RegisteredDevices registry = new RegisteredDevices();
            for (int i = 0; i < definitionNumbers.Length; i++)
            {
                LoggerDevice logger = new LoggerDevice { DefinitionNumber = definitionNumbers[i] };
                logger.DeviceStructure.CihazSeriNo = (uint)(1000 + i);
                logger.ChannelList.Add(new Channel(0, "C" + definitionNumbers[i] + "1", "°C", "first"));
                logger.ChannelList.Add(new Channel(1, "C" + definitionNumbers[i] + "2", "%", "second"));
                registry.AddDevice(logger);
            }
            return registry;
        }

        [Fact]
        public void RegistryFindsLoggersBySerialAndDefinitionNumber()
        {
            RegisteredDevices registry = NewRegistry("001", "002");

            Assert.True(registry.Exists("1001"));
            // With a leading zero, "01001" is expected not to match serial 1001.
            Assert.False(registry.Exists("01001"));
            Assert.Equal("002", registry.GetDeviceNumber("1001"));
            Assert.Same(registry.DeviceList[0], registry.GetLoggerDevice("1000"));
            Assert.Same(registry.DeviceList[1], registry.GetLoggerDeviceWithDefinitionNumber("002"));
            Assert.Null(registry.GetLoggerDeviceWithDefinitionNumber("003"));
            Assert.Null(registry.GetDeviceNumber("7"));
            // Each serial is followed by " \n ", in the order the loggers were added.
            Assert.Equal("1000 \n 1001 \n ", registry.ToString());
        }

        [Fact]
        public void NewCounterGivesTheLowestFreeDefinitionNumber()
        {
            // NewCounter takes the lowest free number: with 1 and 2 in use it gives 3, with 1 and
            // 3 it fills the gap with 2, and an empty registry gives 1.
            Assert.Equal(3, NewRegistry("001", "002").NewCounter);
            Assert.Equal(2, NewRegistry("001", "003").NewCounter);
            Assert.Equal(1, new RegisteredDevices().NewCounter);
        }

        [Fact]
        public void ChannelCodeIsResolvedThroughItsLogger()
        {
            RegisteredDevices registry = NewRegistry("001", "002");

            // The stored codes are C0021 and C0022, yet C002x2 is expected to find the second
            // channel of logger 002, so the lookup is not an exact match on the code.
            Channel channel = registry.GetChannel("C002x2");

            Assert.Equal("second", channel.Definition);
            Assert.Equal("002", channel.ChannelDefinitionNumber);
            Assert.Same(channel, registry.DeviceList[1].GetChannel("C002x2"));
            // A logger that does not exist and a third channel on a two-channel logger are
            // expected to surface as these exceptions, not as null.
            Assert.Throws<NullReferenceException>(() => registry.GetChannel("C009x1"));
            Assert.Throws<ArgumentOutOfRangeException>(() => registry.GetChannel("C001x3"));
        }
    }
}
