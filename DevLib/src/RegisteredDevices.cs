/*
 * Keeps the list of known logger devices and answers lookups by serial number or definition number
 * with linear scans that return the first match. Serial numbers are matched as the decimal text of
 * DeviceStructure.CihazSeriNo. Definition numbers are three-digit strings, and NewCounter picks
 * the lowest unused one. GetChannel combines the two lookups, since a channel code names both its
 * logger and its channel.
 */
using System;
using System.Collections.Generic;

namespace DevLib
{
    [Serializable]
    public sealed class RegisteredDevices
    {
        List<LoggerDevice> deviceList;

        public RegisteredDevices()
        {
            deviceList = new List<LoggerDevice>();
        }

        public void AddDevice(LoggerDevice device)
        {
            // Recreates the list if it is null. Duplicates are not checked, so the same device can
            // be added twice.
            if (deviceList == null)
            {
                deviceList = new List<LoggerDevice>();
            }
            deviceList.Add(device);
        }
        public void DeleteDevice(LoggerDevice device)
        {
            // Removes only the first occurrence. LoggerDevice does not override Equals, so
            // List.Remove matches the same instance.
            deviceList.Remove(device);
        }

        public bool Exists(string serialNumber)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                // Compares exact text: serial 1234 matches "1234" but not "01234" or " 1234".
                if (deviceList[i].Device.DeviceStructure.CihazSeriNo.ToString() == serialNumber)
                {
                    return true;
                }
            }
            return false;
        }
        public LoggerDevice GetLoggerDeviceWithDefinitionNumber(string defNumber)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                if (deviceList[i].DefinitionNumber == defNumber)
                {
                    return deviceList[i];
                }
            }
            // Returns null when no device has that definition number; GetDeviceNumber and
            // GetLoggerDevice likewise return null on no match.
            return null;
        }
        public string GetDeviceNumber(string serialNumber)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                if (deviceList[i].Device.DeviceStructure.CihazSeriNo.ToString() == serialNumber)
                {
                    return deviceList[i].DefinitionNumber;
                }
            }
            return null;
        }
        public LoggerDevice GetLoggerDevice(string serialNumber)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                if (deviceList[i].Device.DeviceStructure.CihazSeriNo.ToString() == serialNumber)
                {
                    return deviceList[i];
                }
            }
            return null;
        }

        public Channel GetChannel(string channelCode)
        {
            // Characters 1 to 3 of the code select the logger and character 5 selects the channel,
            // so "A001B3" finds DefinitionNumber "001" and returns its third channel. If no logger
            // matches, ld is null and the next call throws NullReferenceException.
            LoggerDevice ld = GetLoggerDeviceWithDefinitionNumber(channelCode.Substring(1, 3));
            return ld.GetChannel(channelCode);
        }

        public int Count
        {
            get { return deviceList.Count; }
        }

        bool DefinitionExists(string defNum)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                if (deviceList[i].DefinitionNumber == defNum)
                {
                    return true;
                }
            }

            return false;
        }
        public int NewCounter
        {
            get
            {
                // Returns 1 without scanning when the list is null.
                if (deviceList == null)
                {
                    return 1;
                }
                // Tries "001" through "999" in order and returns the first free number as an int,
                // so with "001" and "003" taken it returns 2. Each try rescans the whole list. A
                // result of -1 means all 999 numbers are in use.
                for (int i = 1; i <= 999; i++)
                {
                    if (!DefinitionExists(i.ToString("000")))
                    {
                        return i;
                    }
                }
                return -1; // İlk DefinitionNumberı boşta bulamazsa
            }
        }
        public List<LoggerDevice> DeviceList
        {
            get { return deviceList; }
        }

        // Bütün tanımlı cihazların seri numaralarını yanyana yapıştırıp 
        // bir string olarak geri döndürür.
        public override string ToString()
        {
            string list = "";

            for (int i = 0; i < DeviceList.Count; i++)
            {
                // Each serial number is followed by a space, a newline and another space.
                list += deviceList[i].Device.DeviceStructure.CihazSeriNo + " \n ";
            }

            return list;
        }

    }
}
