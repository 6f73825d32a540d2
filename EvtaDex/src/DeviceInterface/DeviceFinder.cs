/*
 * Scans serial ports for Modbus units by trying every combination of port, baud rate, parity and
 * address, and reports each unit that answers to its PreloadInterface owner. The constructor loads
 * the table of known device definitions through DeviceFactory. LoadParameters must then supply the
 * four candidate arrays, and Owner must be set before findDevices runs, since both are used
 * without null checks. findDevices holds one ModbusSerialBase open for each port, baud and parity
 * combination and asks SearchForSingleDevice to read the model at each address, which turns it
 * into a named Device. Progress, found devices and the end of the search go to the owner, and
 * AbortRequested stops the scan between addresses.
 */
using System;
using System.Collections;

using CommLib;
using CommLib.Settings;
using DevLib;
using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    public class DeviceFinder
    {
        /// <summary>
        /// Checked only before each address read, so an abort takes effect once the current read
        /// returns; neither ResetFinder nor finishSearch clears it.
        /// </summary>
        bool abortRequested;
        ModbusSerialBase rtu;
        /// <summary>
        /// Maps device codes to Device definitions from DeviceFactory. It stays null if loading
        /// threw, and SearchForSingleDevice then returns null for every address.
        /// </summary>
        Hashtable supportedDevices;

        #region search parameter's arrays
        
        private string[] comPorts;
        /// <summary>
        /// The timeouts are derived from the baud index as (3 - j) times 100; SerialCommunication.Open
        /// replaces them with its fixed timeouts.
        /// </summary>
        private uint[] baudRates;
        private int[] parities;
        private byte[] addresses;

        #endregion

        #region last search parameter's indexes
        
        /// <summary>
        /// Starting indexes for the loops of findDevices; only ResetFinder writes them, always back
        /// to zero.
        /// </summary>
        private int lastPortIndex;
        private int lastBaudIndex;
        private int lastParityIndex;
        private byte lastAddressIndex;
        
        #endregion

        private bool searchFinished;
        private PreloadInterface owner;
        
        public DeviceFinder()
        {
            detectSupportedsDevices();
            rtu = null;
        }

        public void LoadParameters(
            string[] _comPorts, uint[] _baudRates,
            int[] _parities, byte[] _addresses)
        {
            comPorts = _comPorts;
            baudRates = _baudRates;
            parities = _parities;
            addresses = _addresses;
        }

        /// <summary>
        /// Index 0 gives even parity, 1 odd and 2 none; any other value falls back to even,
        /// matching the two stop bits GetStopBits picks for it.
        /// </summary>
        private static SerialCommunicationBase.Parity GetParity(
            int par)
        {
            switch ( par )
            {
                case 0:
                    return SerialCommunicationBase.Parity.Even;
                case 1:
                    return SerialCommunicationBase.Parity.Odd;
                case 2:
                    return SerialCommunicationBase.Parity.None;
                default:
                    return SerialCommunicationBase.Parity.Even;
            }
        }

        /// <summary>
        /// Paired with GetParity: even parity (index 0 or an unknown index) uses two stop bits,
        /// while odd and none use one.
        /// </summary>
        private static SerialCommunicationBase.StopBit GetStopBits(
            int par)
        {
            switch (par)
            {
                case 0:
                    return SerialCommunicationBase.StopBit.Two;
                case 1:
                    return SerialCommunicationBase.StopBit.One;
                case 2:
                    return SerialCommunicationBase.StopBit.One;
                default:
                    return SerialCommunicationBase.StopBit.Two;
            }
        }

        /// <summary>
        /// Sets the search back to the first port, baud, parity and address; the definitions
        /// table is kept, so later searches still name the units.
        /// </summary>
        public void ResetFinder()
        {
            lastAddressIndex = 0;
            lastBaudIndex = 0;
            lastParityIndex = 0;
            lastPortIndex = 0;
            searchFinished = false;
        }

        public PreloadInterface Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Always returns null; found devices are passed to owner.updateDeviceList instead. The
        /// progress total is the product of the four array lengths, so 2 ports, 3 bauds, 3 parities
        /// and 10 addresses give 180 steps.
        /// </summary>
        public Device findDevices()
        {
            int totalCasesToTry = comPorts.Length*
                                  baudRates.Length*
                                  parities.Length*
                                  addresses.Length;

            owner.startProgressBar(totalCasesToTry);

            // Closes a connection left from an earlier search before the loops open their own.
            if ( rtu != null )
            {
                rtu.CloseProtocol();
                rtu = null;
            }

            int progress = 0;

            for ( int i = lastPortIndex; i < comPorts.Length; i++)
            {
                string comPort = comPorts[i];

                for ( int j = lastBaudIndex;
                      j < baudRates.Length; j++ )
                {
                    uint baud = baudRates[j];

                    for ( int k = lastParityIndex;
                          k < parities.Length; k++ )
                    {
                        bool deviceFound = false;
                        int par = parities[k];

                        // Each combination gets its own settings object, and that same object is
                        // handed to every device found with it.
                        SerialConnectionSettings settings =
                            new SerialConnectionSettings
                                (comPort, baud,
                                 GetParity(par),
                                 (uint) ((3 - j)*100),
                                 (uint) ((3 - j)*100));

                        try
                        {
                            // Only one port is held open at a time, so the previous combination's
                            // connection is closed first.
                            if ( rtu != null )
                            {
                                rtu.CloseProtocol();
                            }

                            rtu = new ModbusSerialBase();

                            settings.StopBit = GetStopBits(par);

                            rtu.OpenProtocol(settings);
                        }

                        catch
                        {
                            // An open failure skips the whole address loop, so all of its
                            // addresses are counted at once to keep the bar in step with the
                            // total.
                            progress += addresses.Length;

                            if ( rtu != null )
                            {
                                rtu.CloseProtocol();
                                rtu = null;
                            }

                            continue;
                        }

                        for ( byte l = lastAddressIndex;
                              l < addresses.Length; l++ )
                        {
                            if ( abortRequested )
                            {
                                finishSearch();
                                return null;
                            }
                            
                            progress++;
                            owner.updateProgressBar(progress);

                            byte address = addresses[l];

                            Device device = SearchForSingleDevice(
                                                address);

                            if ( device != null )
                            {
                                device.Address = address;

                                device.
                                    SerialCommunicationSettings =
                                    settings;

                                owner.updateDeviceList(device);
                                deviceFound = true;
                            }
                        }

                        // Once any address has answered, the remaining parities for this port and
                        // baud are not tried, but the next baud rate is still scanned.
                        if ( deviceFound )
                            break;
                    }
                }
            }

            finishSearch();

            return null;
        }

        private void finishSearch()
        {
            searchFinished = true;
            owner.resetProgressBar();

            if ( rtu != null )
            {
                rtu.CloseProtocol();
                rtu = null;
            }
        }

        private void detectSupportedsDevices()
        {
            try
            {
                DeviceFactory factory = new DeviceFactory();

                supportedDevices = factory.SupportedDevices;
            }

            catch ( Exception hata )
            {
                Console.WriteLine(hata);
            }
        }

        /// <summary>
        /// Returns null when the read throws for any reason, including rtu not being open, and when
        /// no definitions table was loaded. A model missing from the table gives a Device with code
        /// 18 and the localized Unknown name and category. A known model gives a new Device that
        /// copies the name and category of its definition rather than the definition itself.
        /// </summary>
        public Device SearchForSingleDevice(int address)
        {
            Console.WriteLine("Address: " + address);
            short model;

            try
            {
                HiPerfTimer hpt = new HiPerfTimer();
                hpt.Start();
                model = rtu.ReadDeviceModel((byte) address);
                hpt.Stop();
            }

            catch
            {
                return null;
            }

            if ( supportedDevices == null )
                return null;

            Device device;

            if ( supportedDevices[(int) model] == null )
            {
                device = new Device(18, SLocale.GetString("Unknown"),
                    SLocale.GetString("Unknown"));
            }

            else
            {
                device = new Device(model,
                    ((Device) supportedDevices[(int) model]).Name,
                    ((Device) supportedDevices[(int) model]).Category);
            }

            return device;
        }

        public bool SearchFinished
        {
            get { return searchFinished; }
            set { searchFinished = value; }
        }
        
        public bool AbortRequested
        {
            get { return abortRequested; }
            set { abortRequested = value; }
        }
    }
}
