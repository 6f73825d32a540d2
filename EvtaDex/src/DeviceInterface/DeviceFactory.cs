using System;
using System.Collections;

using DevLib;
using EvtaDex.FileIO;
using EvtaDex.Utilities;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Loads every device definition file at construction and indexes the definitions by device
    /// code.
    /// </summary>
    public class DeviceFactory
    {
        readonly Hashtable supportedDevices = new Hashtable();
        readonly Hashtable supportedDeviceFileNames = new Hashtable();

        public DeviceFactory()
        {
            detectSupportedDevicesFromBinaryFile();
        }

        private void detectSupportedDevicesFromBinaryFile()
        {
            FileReader fileReader = new FileReader();

            // A missing device folder gives no files, so the table stays empty.
            string[] deviceFileNames = fileReader.GetDeviceFileNames() ?? new string[0];

            foreach ( string supportedDeviceFileName in deviceFileNames )
            {
                try
                {
                    Device device = (Device) IOHelper.DeSerializeFromFile(supportedDeviceFileName);

                    if ( device != null )
                    {
                        AddSupportedDevice(supportedDeviceFileName, device);
                    }
                }

                catch ( Exception hata )
                {
                    Console.WriteLine(hata.ToString());
                    // A file that fails to load is skipped, and the remaining files still load.
                    continue;
                }
            }
        }

        private void AddSupportedDevice(
            string fileName, Device device)
        {
            // Hashtable.Add throws on a duplicate code, so of two files defining the same code the
            // second is skipped through the catch above.
            supportedDevices.Add(
                device.Code, device);

            supportedDeviceFileNames.Add(
                device.Code, fileName);
        }

        /// <summary>
        /// Returns a clone so that callers can change the device without altering the shared
        /// definition. An unknown code makes the cast yield null, and Clone then throws.
        /// </summary>
        public Device GetCreatedDevice(int deviceCode)
        {
            return ((Device) supportedDevices[deviceCode]).Clone();
        }

        public Hashtable SupportedDevices
        {
            get { return supportedDevices; }
        }
    }
}
