/*
 * Wraps a Device with the data a logger needs: a name, a definition number, the last port used, a
 * channel-errors flag and an ordered list of channels. RegisteredDevices stores these objects and
 * finds them either by DefinitionNumber or by the serial number in the wrapped Device's
 * DeviceStructure. It then resolves channels through GetChannel.
 */
using System;
using System.Collections.Generic;

namespace DevLib
{
    [Serializable]
    public sealed class LoggerDevice
    {
        #region Members

        string deviceName, definitionNumber, lastComPortUsed;
        /// <summary>
        /// Readonly only fixes the list instance. Channels are added through ChannelList, and their
        /// order decides which channel each code digit selects.
        /// </summary>
        readonly List<Channel> channelList;

        Device device;

        bool useChannelErrors=true;

        #endregion

        #region Initilization

        public LoggerDevice()
        {
            channelList = new List<Channel>();
            device = new Device();
        }

        #endregion

        #region Properties

        public Channel GetChannel(string channelCode)
        {
            // Reads the single character at position 5 of the code as a 1-based channel number:
            // "A001B3" gives 3 and returns channelList[2]. A non-digit there throws
            // FormatException, and a 0 or a number beyond the list throws
            // ArgumentOutOfRangeException.
            return channelList[Convert.ToInt32(channelCode.Substring(5, 1)) - 1];
        }

        public DeviceStructure DeviceStructure
        {
            get { return device.DeviceStructure; }
            set { device.DeviceStructure = value; }
        }
        public string DefinitionNumber
        {
            get { return definitionNumber; }
            set { definitionNumber = value; }
        }

        public string LastComPortUsed
        {
            get { return lastComPortUsed; }
            set { lastComPortUsed = value; }
        }

        public List<Channel> ChannelList
        {
            get { return channelList; }
        }
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        public Device Device
        {
            get { return device; }
            set { device = value; }
        }


        public bool UseChannelErrors
        {
            get { return useChannelErrors; }
            set { useChannelErrors = value; }
        }

        #endregion

        public override string ToString()
        {
            string host =device.DeviceStructure.CihazSeriNo.ToString();
            return "";

        }
    }
}
