/*
 * Runs Modbus exchanges over a SerialCommunication port. OpenProtocol creates and opens the port.
 * Each read or write method builds a request, sends it, waits, reads a reply of fixed expected
 * length and checks it, and CloseProtocol or Dispose releases the port. Invalid replies are logged
 * with both frames and raised as ModbusException. Only ReadMultipleHoldingRegisters updates the
 * commStatus counters, and AvailablePorts caches port names in static state shared by all
 * instances.
 */
using System;
using System.IO.Ports;
using CommLib.Settings;
using CommLib.Messages;
using CommLib.Errors;
using System.Linq;
using System.Threading;

namespace CommLib
{  
    public class ModbusSerialBase : ModbusBase, IDisposable
    {
        /// <summary>
        /// Setting this to true makes the next AvailablePorts read enumerate the ports again; the
        /// getter then sets it back to false.
        /// </summary>
        public static bool refreshPortNames = true;
        private SerialCommunication sc;
        private readonly CommunicationStatus commStatus = new CommunicationStatus();

        private static string[] portNames;

        public static string[] AvailablePorts
        {
            get
            {
                if (refreshPortNames)
                {
                    portNames = System.IO.Ports.SerialPort.GetPortNames();
                    refreshPortNames = false;
                }

                return portNames;
            }
        }
        /// <summary>
        /// Failures are only logged, never rethrown, so callers must check PortOpen. sc is replaced
        /// even when opening fails, and a port that fails to configure is closed again.
        /// </summary>
        public void OpenProtocol(SerialConnectionSettings scs)
        {
            try
            {
                sc = new SerialCommunication();
                sc.commSettings = scs;
                sc.Open();
            }
            catch (Exception e)
            {
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine(e.ToString());
                if (sc.PortOpen)
                    sc.Close();
            }
}

        /// <summary>
        /// sc is null until OpenProtocol runs, so this property, PortOpen and every exchange method
        /// throw NullReferenceException before that.
        /// </summary>
        public SerialConnectionSettings ConnectionSettings 
        {
          get { return sc.commSettings; }
        }
        public bool PortAvailable()
        { 
            // SerialCommunication.IsDeviceAvailable always returns true, so this never reports a
            // missing port.
            return this.sc.IsDeviceAvailable;  
        }

        /// <summary>
        /// Close runs first, so Dispose then finds the port closed and does not close it a second
        /// time.
        /// </summary>
        public void CloseProtocol()
        {
            sc.Close();
            sc.Dispose();
        }
        
        public bool PortOpen { get { return sc.PortOpen; } }

        

        public bool[] ReadCoils(byte deviceAddress, Int16 startingAddress, Int16 numOfBits)
        {
            ReadCoilStatusRequest request = new ReadCoilStatusRequest(deviceAddress, (UInt16)startingAddress, (UInt16)numOfBits);
            sc.Send(request.Packet);

            // A reply holds the address, function code, byte count, the packed bits and a two-byte
            // CRC, so its length is 5 + ceil(numOfBits/8): 10 bits give 5 + 2 = 7 bytes. The
            // length is cast to a byte, which holds it for up to 2000 bits (5 + 250 = 255).
            ReadCoilStatusResponse response = new ReadCoilStatusResponse(sc.Receive((byte)(5 + ((numOfBits + 7) / 8))));

            if (!response.IsValidForRequest(request))
            {
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine("Giden:" + request + "\nGelen:" + response);
                throw new ModbusException(response.ErrorMessage);
            }
            return response.Data;
        }

        public Int16[] ReadMultipleHoldingRegisters(byte deviceAddress, UInt16 startingAddress, UInt16 numOfRegisters)
        {
            ReadHoldingRegistersRequest request = new ReadHoldingRegistersRequest(deviceAddress, startingAddress, numOfRegisters);
            sc.Send(request.Packet);
            // Gives the device time to reply before reading: 10 registers wait 50 + 50 = 100 ms.
            Thread.Sleep(50 + 5 * numOfRegisters);
            commStatus.LastSentMessage = request;
            // Sent messages are counted before the reply is read and received ones only after
            // validation, so a failed exchange leaves the sent count ahead.
            commStatus.NumberOfMessagesSent++;
            // The reply carries two bytes per register plus 5 bytes of framing, so 10 registers
            // expect 25 bytes; up to 125 registers fit the byte-sized length.
            ReadHoldingRegistersResponse response = new ReadHoldingRegistersResponse(sc.Receive((byte)(5 + 2 * numOfRegisters)));
            if (!response.IsValidForRequest(request))
            {
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine("PORT"+sc.commSettings.PortName+" Giden:" + request + "\nGelen:" + response);
                throw new ModbusException(response.ErrorMessage);
            }
            commStatus.LastReceivedMessage = response;
            commStatus.NumberOfMessagesReceived++;
            // Empties the driver buffers after a good reply so leftover bytes cannot mix into the
            // next exchange.
            sc.PurgeCommunication();
            return response.Data;
        }
        public void WriteSingleRegister(byte deviceAddress, UInt16 outputAddress, Int16 outputValue, int timeout = 50)
        {
            WriteSingleRegisterRequest request = new WriteSingleRegisterRequest(deviceAddress, outputAddress, outputValue);
            sc.Send(request.Packet);
            Thread.Sleep(50);
            // The reply to a single-register write is 8 bytes: address, function code, register
            // address, value and CRC. Failures here go to the debug output rather than the
            // console.
            WriteSingleRegisterResponse response = new WriteSingleRegisterResponse(sc.Receive(8));
            if (!response.IsValidForRequest(request))
            {
                DateTime dt = DateTime.Now;
                System.Diagnostics.Debug.WriteLine(dt);
                System.Diagnostics.Debug.WriteLine("Giden:" + request + "\nGelen:" + response);
                throw new ModbusException(response.ErrorMessage);
            }
          
        }

        /// <summary>
        /// Frames channelAddress, functionCode and customFrame, appends the CRC from
        /// ProtocolDefinitions.CalculateCrc, and returns the raw reply without validation. A
        /// returnLength of 0 makes Receive return null, so the caller gets a zero-length array.
        /// </summary>
        public byte[] WriteCustomMessage(byte functionCode,byte channelAddress, byte[] customFrame,byte returnLength)
        {
            sc.PurgeCommunication();
            byte[] totalFrame = new byte[] {channelAddress,functionCode}.Concat(customFrame).ToArray();
            
            byte[] crc = ProtocolDefinitions.CalculateCrc(totalFrame);
            totalFrame =  totalFrame.Concat(crc).ToArray();
            sc.Send(totalFrame);

            Thread.Sleep(100);
            byte[] responseData = new byte[returnLength];
            byte[] received = sc.Receive(returnLength);
            if (received != null)
                responseData = received;
            
            return responseData;
        }

        public Int16 ReadDeviceModel(byte deviceAddress)
        {
            ReadDeviceModelRequest request = new ReadDeviceModelRequest(deviceAddress);
            sc.Send(request.Packet);
            Thread.Sleep(30);
            ReadDeviceModelResponse response = new ReadDeviceModelResponse(sc.Receive(6));

            // The 6-byte reply is checked only on its own, not against the request.
            if (!response.IsValidForRequest())
            {
                DateTime dt = DateTime.Now;
                Console.WriteLine(dt);
                Console.WriteLine("Giden:" + request + "\nGelen:" + response);
                throw new ModbusException("cihaz modelini okumada hata");
            }
            return response.DataShort;
        }
        #region statik
        public CommunicationStatus CommStatus { get { return commStatus; } }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path disposes sc; SerialCommunication has its own finalizer for its
        /// handle.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && sc != null)
            {
                sc.Dispose();
            }
        }
        #endregion
    }
}
