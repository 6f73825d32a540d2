/*
 * Holds a device's flash configuration and calibration values and converts them to and from
 * little-endian byte blocks. The config block is 12 bytes and the calibration block is 20 bytes.
 * Each toByteArray method writes its fields in exactly the order the matching readFromByteStream
 * method reads them, so each pair must be changed together to keep the layout in step. The console
 * string methods only format the current field values.
 */
using System;
using System.IO;

namespace MyDeviceManager
{
    public class CALBERIADeviceConfig
    {
        /// <summary>
        /// These are distinct single-bit values, so both can be combined with OR into one byte and
        /// tested separately with AND.
        /// </summary>
        public const byte BIT_CONFIG_4_20MA =         1;
        public const byte BIT_CONFIG_ENABLE_COLD_JUNCTION = 2;

        public byte sensorType;
        public byte sensorID;
        public byte modbusAdress;
        public byte bitConfig;
        public Int16 minValue;
        public Int16 maxValue;
        public Int16 offset;

        //calibration
        public UInt16 _4maValue;
        public UInt16 _20maValue;
        
        /// <summary>
        /// filter is serialized with the config block, not the calibration block, even though it is
        /// declared among the calibration fields.
        /// </summary>
        public UInt16 filter;
        public UInt16 RRC1;
        public UInt16 RRC2;
        public UInt16 RRC3;
        public UInt16 RRC4;
        public Int16 RTC1;
        public Int16 RTC2;
        public Int16 RVC1;
        public Int16 RVC2;

        /// <summary>
        /// Writes each 16-bit field low byte first. The block order is 4mA, 20mA, RRC1, RRC2, RTC1,
        /// RTC2, RVC1, RVC2, RRC3, RRC4. That differs from the declaration order, so RRC3 and RRC4
        /// come last.
        /// </summary>
        public byte[] toByteArrayCalibration()
        {
            // For signed fields the right shift is arithmetic and the mask keeps only the high
            // byte, so RTC1 = -200 (0xFF38) is written as 0x38 then 0xFF.
            byte[] res =  { (byte)(_4maValue  & 0xFF), (byte) (_4maValue  >> 8& 0xFF),
                            (byte)(_20maValue & 0xFF), (byte) (_20maValue >> 8& 0xFF),
                            (byte) (RRC1   & 0xFF), (byte)(RRC1 >> 8 & 0xFF), 
                            (byte) (RRC2   & 0xFF), (byte) (RRC2 >> 8 & 0xFF), 
                            (byte) (RTC1   & 0xFF), (byte) (RTC1 >> 8 & 0xFF), 
                            (byte) (RTC2   & 0xFF), (byte) (RTC2 >> 8 & 0xFF), 
                            (byte) (RVC1   & 0xFF), (byte) (RVC1 >> 8 & 0xFF), 
                            (byte) (RVC2   & 0xFF), (byte) (RVC2 >> 8 & 0xFF),
                            (byte) (RRC3   & 0xFF), (byte) (RRC3 >> 8 & 0xFF),
                            (byte) (RRC4   & 0xFF), (byte) (RRC4 >> 8 & 0xFF)
                          };
            return res;
        }

        /// <summary>
        /// The four single-byte fields go first as they are. minValue, maxValue, offset and filter
        /// follow as two bytes each, low byte first, giving 12 bytes.
        /// </summary>
        public byte[] toByteArrayConfig()
        {
            byte[] res = { sensorType, sensorID, modbusAdress, bitConfig,
                            (byte) (minValue & 0xFF), (byte)(minValue >> 8 & 0xFF),
                            (byte) (maxValue     & 0xFF), (byte)(maxValue >> 8 & 0xFF),
                            (byte) (offset       & 0xFF), (byte)(offset >> 8 & 0xFF),
                            (byte) (filter       & 0xFF), (byte)(filter >> 8 & 0xFF), 
                         };
            return res;
        }

        /// <summary>
        /// BinaryReader reads little-endian, which matches toByteArrayConfig. If fewer than 12
        /// bytes remain it throws EndOfStreamException, and any fields read before that point are
        /// already overwritten.
        /// </summary>
        public void readFromByteStreamConfig(BinaryReader reader)
        {
            sensorType  = reader.ReadByte();
            sensorID  = reader.ReadByte();
            modbusAdress = reader.ReadByte();
            bitConfig  = reader.ReadByte();
            minValue  = reader.ReadInt16();
            maxValue    = reader.ReadInt16();
            offset      = reader.ReadInt16();
            filter = reader.ReadUInt16();
        }

        /// <summary>
        /// Reads the 20-byte calibration block in the same order toByteArrayCalibration writes it,
        /// including RRC3 and RRC4 at the end.
        /// </summary>
        public void readFromByteStreamCalibration(BinaryReader reader)
        {
            _4maValue         = reader.ReadUInt16();
            _20maValue        = reader.ReadUInt16();

            RRC1        = reader.ReadUInt16();
            RRC2        = reader.ReadUInt16();
            RTC1        = reader.ReadInt16();
            RTC2        = reader.ReadInt16();
            RVC1        = reader.ReadInt16();
            RVC2        = reader.ReadInt16();
            RRC3        = reader.ReadUInt16();
            RRC4        = reader.ReadUInt16();
        }

        /// <summary>
        /// sensorType is not part of this text; only the other config fields and filter are shown.
        /// </summary>
        public string toConsoleStringConfig()
        {
            string res = "[INFO]: Device Flash Config: " 
                        + "\r\n\tSensorID:\t"    + sensorID 
                        + " \r\n\tModbusAddr:\t"  + modbusAdress 
                        + " \r\n\tbitConfig:\t"   + bitConfig
                        + "\r\n\tMin:\t\t"       + minValue
                        + "\r\n\tMax:\t\t"       + maxValue
                        + "\r\n\tOffset:\t\t"    + offset
                        + "\r\n\tFilter:\t\t"    + filter;
            return res;
        }

        public string toConsoleStringCalibration()
        {
            string res = "[INFO]: Device Flash Calibration:"
                + "\r\n\t4mA:\t\t" + _4maValue
                + "\r\n\t20mA:\t\t" + _20maValue
                + "\r\n\tRRC1:\t" + RRC1 + "\tRRC2:\t" + RRC2
                + "\r\n\tRTC1:\t" + RTC1 + "\tRTC2:\t" + RTC2
                + "\r\n\tRVC1:\t" + RVC1 + "\tRVC2:\t" + RVC2
                + "\r\n\tRRC3:\t" + RRC3 + "\tRRC4:\t" + RRC4;
            return res;
        }
    }
}
