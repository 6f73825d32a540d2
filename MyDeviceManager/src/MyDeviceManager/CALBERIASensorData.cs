/*
 * Describes the sensors a device can report and decodes one measurement packet. Sensor IDs are
 * indexes into sensorIDStrings. Static helpers map an ID to its name, to a sensor type (RTD, TC or
 * unknown) and to a shared lookup table, and map a type to a unit suffix. An instance is filled
 * from a BinaryReader, either the full 20-byte packet or just the 2-byte sensor ADC value, and is
 * then formatted for the console by packet type.
 */
using System;
using System.IO;

namespace MyDeviceManager
{
    public class CALBERIASensorData
    {
        /// <summary>
        /// Sensor type categories. getSensorTypeFromID returns one of these three values for any
        /// ID, and getSensorTypePostfix turns one into a unit suffix.
        /// </summary>
        public const byte SENSOR_TYPE_UNKOWN = 0;
        public const byte SENSOR_TYPE_TC = 1;
        public const byte SENSOR_TYPE_RTD = 2;

        //CALBERIA sensor types
        public static string[] sensorIDStrings = { "UNKNOWN", 
                                                    "pt-50", "pt-100", "pt-500", "pt-1000", 
                                                    "0-10V", 
                                                    "TC-B", "TC-E", "TC-J", "TC-K", "TC-L","TC-N", "TC-R", "TC-S", "TC-T", "TC-U", 
                                                    "Ni-100", "Ni-120", "Ni-200", "Ni-500", "Ni-1000", 
                                                    "NiFe-604", "NiFe-507.5", 
                                                    "4-20mA" };

        /// <summary>
        /// Each ID equals the index of its name in sensorIDStrings, and toConsoleString and
        /// GetSensorIDFromString depend on that. A new sensor therefore needs its constant and its
        /// string at the same position, and also needs cases in getSensorTypeFromID and
        /// getLookupTableForSensor, otherwise it falls to their defaults.
        /// </summary>
        public const byte SENSOR_ID_UNKOWN        = 0;
        public const byte SENSOR_ID_pt_50         = 1;
        public const byte SENSOR_ID_pt_100        = 2;
        public const byte SENSOR_ID_pt_500        = 3;
        public const byte SENSOR_ID_pt_1000       = 4;
        public const byte SENSOR_ID_0_10V         = 5;
        public const byte SENSOR_ID_TC_B          = 6;
        public const byte SENSOR_ID_TC_E          = 7;
        public const byte SENSOR_ID_TC_J          = 8;
        public const byte SENSOR_ID_TC_K          = 9;
        public const byte SENSOR_ID_TC_L          = 10;
        public const byte SENSOR_ID_TC_N          = 11;
        public const byte SENSOR_ID_TC_R          = 12;
        public const byte SENSOR_ID_TC_S          = 13;
        public const byte SENSOR_ID_TC_T          = 14;
        public const byte SENSOR_ID_TC_U          = 15;
        public const byte SENSOR_ID_Ni_100        = 16;
        public const byte SENSOR_ID_Ni_120        = 17;
        public const byte SENSOR_ID_Ni_200        = 18;
        public const byte SENSOR_ID_Ni_500        = 19;
        public const byte SENSOR_ID_Ni_1000       = 20;
        public const byte SENSOR_ID_NiFe_604      = 21;
        public const byte SENSOR_ID_NiFe_507      = 22;
        public const byte SENSOR_ID_4_20mA        = 23;

        //CALBERIA sensor LookupTables
        //PT100
        public static short[] table_PT100 = { -2200,  895,  926, 1355, 1777, 2194, 2605, 3013, 3416, 3816, 4213, 4608, 5000, 5389, 5777, 6162,  //H A pt 100
                                               6545, 6925, 7303, 7679, 8052, 8424, 8793, 9159, 9523, 9885,10245,10602,10957,11310,11660,12009,  //H U pt 100
                                              12354,12698,13039,13378,13714,14049,14381,14710,15037,15362,15685,16006,16324,16639,16953,17264,  //H T pt 100
                                              17573,17879,18183,18485, 18785, 19082, 19377, 19650  //H pt 100
                                            };

        //Type B
        public static short[] table_TYPE_B = { -400,  -20,   -9,    0,    9,   18,   26,   35,   44,   53,   62,   71,   80,   89,  110,  133,  //V H B
                                               158,  186,  215,  247,  280,  316,  353,  393,  435,  478,  524,  571,  621,  672,  725,  780,  //V H B
                                               837,  896,  956, 1018, 1082, 1148, 1215, 1284, 1355, 1427, 1501, 1577, 1654, 1733, 1813, 1895, //V H B
                                               1978, 2063, 2149, 2237, 2326, 2417, 2509, 2602, 2697, 2792, 2890, 2988, 3087, 3188, 3290, 3393, //V H B
                                               3497, 3602, 3708, 3816, 3924, 4033, 4143, 4254, 4365, 4478, 4591, 4705, 4819, 4934, 5049, 5165, //V H B
                                               5281, 5398, 5514, 5631, 5748, 5865, 5982, 6099, 6216, 6333, 6449, 6565, 6680, 6795, 6910, 7000 //V H B
                                             }; //V H B

        /// <summary>
        /// Like the other tables, this one is handed out by reference through
        /// getLookupTableForSensor. The tables have different lengths (this one and table_TYPE_T
        /// differ, for example), so code reading them has to take the length from the array itself.
        /// </summary>
        public static short[] table_TYPE_E = { -2200, -4650, -4412, -4136, -3816, -3453, -3053, -2618, -2151, -1653, -1127,  -576,     0,   596,  1210,// V H E
                                               1842,  2492,  3159,  3842,  4540,  5251,  5975,  6710,  7456,  8210,  8972,  9742, 10518, 11300, 12087, 12878, //V H E
                                              13674, 14473, 15275, 16079, 16886, 17693, 18502, 19312, 20121, 20931, 21739,22546,23352,24156,24958,25758,//V H E
                                              26556, 27351, 28144, 28935, 29723, 30508, 31291, 32072, 32450  //V H E
                                            };//V H E

        //TYPE J
        public static short[] table_TYPE_J = { -2200, -4200, -3945, -3701, -3410, -3079, -2713, -2316, -1893, -1446,  -980,  -497,     0,   509,  1029, //V H J
                                                1558,  2093,  2634,  3180,  3729,  4281,  4834,  5389,  5944,  6500,  7055,  7609,  8163,  8717,  9269, 9821, //V H J
                                               10372, 10924, 11476, 12028, 12582, 13138, 13696, 14258, 14823, 15394, 15969, 16551, 17139, 17735, 18337,18948,//V H J
                                               19566, 20191, 20732, 21459, 22101, 22747, 23393, 24037, 24676, 25311, 25938, 26559, 27173, 27780, 28381, //V H J
                                               28976, 29567, 30153, 30736, 31317, 31896, 32474, 32600 //V H J
                                               }; //V H J

        //TYPE K
        public static short[] table_TYPE_K = { -2200, -3100, -2945, -2775, -2570, -2334, -2069, -1777, -1460, -1121,  -763,  -389,     0,   399,   806, //V H K
                                                1218,  1633,  2048,  2460,  2867,  3270,  3670,  4069,  4470,  4873,  5280,  5691,  6104,  6520,  6937,  7356, //V H K
                                                7777,  8198,  8621,  9045,  9470,  9896,  10322, 10748, 11175, 11601, 12027, 12452, 12877, 13301, 13723, 14144, //V H K
                                               14564, 14982, 15399, 15814, 16226, 16637, 17046, 17454, 17859, 18262, 18663, 19062, 19459, 19854, 20247, 20638,//V H K
                                               21026, 21413, 21797, 22179, 22559, 22936, 23311, 23683, 24052, 24419, 24782, 25143, 25500, 25854, 26205, 26553, //V H K
                                               26897, 27239, 27550 //V H K
                                            }; //V H K

        //TYPE L
        public static short[] table_TYPE_L = { -2200, -4350, -4075, -3780, -3465, -3130, -2765, -2375, -1945, -1490, -1015,  -510,     0,   525,  1055, //V H L
                                                1595,  2135,  2685,  3235,  3795,  4355,  4915,  5475,  6035,  6595,  7155,  7720,  8280,  8840,  9400,  9960, //V H L
                                               10520, 11080, 11645, 12215, 12785, 13355, 13925, 14505, 15085, 15665, 16245, 16835, 17425, 18020, 18625, 19235, //V H L
                                               19860, 20490, 21135, 21785, 22445, 23110, 23785, 24470, 25160, 25860, 26570, 27000 //V H L
                                              }; //V H L

        //TYPE N
        public static short[] table_TYPE_N = { -2200, -2100, -1995, -1883, -1745, -1585, -1404, -1203,  -986,  -754,  -511,  -259,    0,    262,   532, //V H N
                                                809,  1094,  1387,  1687,  1994,  2309,  2629,  2956,  3289,  3627,  3970,  4318,  4670,  5027,  5387, 5750, //V H N
                                               6117,  6487,  6859,  7234,  7612,  7992,  8374,  8757,  9143,  9529,  9917, 10306, 10696, 11087, 11479, 11871, //V H N
                                              12263, 12656, 13049, 13441, 13834, 14227, 14619, 15012, 15403, 15795, 16185, 16575, 16965, 17353, 17741, 18128, //V H N
                                              18513, 18897, 19281, 19663, 20043, 20422, 20800, 21176, 21550, 21923, 22294, 22663, 23030, 23394, 23756, 24000 //V H N
                                             }; //V H N

        //TYPE R
        public static short[] table_TYPE_R = { -600, -140, -94, -50, 0, 55, 116, 181, 250, 323, 400, 479, 562, 647, 734, 824, 915,1008,1103,1200,1298,1398,1498, //V H R
                                               1600,1704,1808,1913,2020,2127,2235, 2345, 2455, 2566, 2678, 2791, 2906, 3020, 3136, 3253, 3371, 3490, 3610, 3730,//V H R
                                              3852, 3975, 4098, 4223, 4348, 4475, 4602, 4730, 4860, 4990, 5121, 5253, 5385, 5519, 5653, 5789, 5925, 6061, 6198,//V H R
                                              6336, 6475, 6614, 6753, 6893, 7033, 7173, 7314, 7455, 7596, 7737, 7879, 8020, 8161, 8302, 8443, 8584, 8725, 8866,//V H R
                                              9006, 9146, 9285, 9424, 9563, 9701, 9838, 9975, 10111, 10244, 10374, 10501, 10600 //V H R
                                             };//V H R

        //TYPE S
        public static short[] table_TYPE_S = { -600, -150, -97, -51, 0, 56, 117, 182, 251, 323, 397, 475, //V H S
                                               555, 636, 720, 806, 893, 981, 1070, 1161, 1253, 1346, 1440, 1534, 1629, 1725, 1822, 1920,//V H S
                                              2018, 2116, 2216, 2316, 2416, 2517, 2619, 2721, 2824, 2928, 3032, 3137, 3243, 3349, 3456,//V H S
                                              3564, 3672, 3781, 3891, 4001, 4113, 4224, 4337, 4450, 4564, 4678, 4793, 4909, 5025, 5142,//V H S
                                              5260, 5378, 5497, 5616, 5735, 5855, 5975, 6095, 6216, 6337, 6458, 6579, 6701, 6822, 6943, //V H S
                                              7065, 7186, 7307, 7428, 7549, 7670, 7791, 7911, 8031, 8150, 8269, 8388, 8506, 8624, 8741, //V H S
                                              8858, 8973, 9087, 9197, 9304, 9400 //V H S
                                             };//V H S

        //TYPE T
        public static short[] table_TYPE_T = { -2200, -2950, -2801, -2630, -2432, -2209, -1961, -1689, -1394, -1076,  -737,  -378, //V H T
                                                   0,   395,   806,  1234,  1679,  2139,  2614,  3103,  3604,  4118,  4644,  5181,  5729,  6287,  6854,  7431, //V H T
                                                8016,  8609,  9211,  9820, 10436, 10900 //V H T
                                             };//V H T

        //TYPE U
        public static short[] table_TYPE_U = { -2200, -3000, -2850, -2660, -2455, -2230, -1975, -1700, -1405, -1090,  -750,  -385, //V H U
                                                  0,   400,   815,  1240,  1675,  2125,  2590,  3065,  3560,  4075,  4600,  5145,  5705,  6275,  6855,  7445, //V H U
                                               8045,  8650,  9260,  9875, 10495, 11120, 11750, 12390, 13040, 13700, 14370, 15050, 15740, 15850 //V H U
                                              };//V H U


        /// <summary>
        /// toConsoleString prints RTD as hundredths of an ohm and TC as units of 1/500 mV. For
        /// example, RTD 10000 prints as 100.00ohm and TC 2050 prints as 4.100mV.
        /// </summary>
        public ushort RTD;
        public short TC;

        //refResistor values
        public ushort refResistorVal;
        /// <summary>
        /// toConsoleString divides this by 10 and prints one decimal, so 253 shows as 25.3.
        /// calcTemp is printed the same way.
        /// </summary>
        public short chipTemp;

        //pre-computed temperature in C
        public short calcTemp;

        //current in mA * 1000
        public ushort outputCurrent;

        //external binary data
        public byte sensorID;
        /// <summary>
        /// This raw byte is printed unscaled after "pga:".
        /// </summary>
        public byte ADCData_2_pga;
        /// <summary>
        /// The three ADCData fields are raw signed readings. The 0x90 output prints them unscaled
        /// and padded to six characters.
        /// </summary>
        public short ADCData_refResistor;
        public short ADCData_chipTemp;
        public short ADCData_sensor;

        /// <summary>
        /// Reads only the 2-byte sensor ADC value and leaves every other field as it was. The
        /// caller must position the reader at that value.
        /// </summary>
        public void readJustDataConfigStream(BinaryReader reader)
        {
            ADCData_sensor   = reader.ReadInt16();
        }

        /// <summary>
        /// Consumes exactly 20 bytes: two single bytes, then nine little-endian 16-bit values in
        /// declaration-like order. The ADC fields come first, then the converted RTD, TC,
        /// reference, chip temperature, calculated temperature and output current. A short stream
        /// throws EndOfStreamException after partially updating the fields.
        /// </summary>
        public void readFromByteStream(BinaryReader reader)
        {
            sensorID            = reader.ReadByte();
            ADCData_2_pga       = reader.ReadByte();
            ADCData_refResistor = reader.ReadInt16();
            ADCData_chipTemp    = reader.ReadInt16();
            ADCData_sensor      = reader.ReadInt16();
            RTD = reader.ReadUInt16();
            TC  = reader.ReadInt16();
            refResistorVal= reader.ReadUInt16();
            chipTemp = reader.ReadInt16();
            calcTemp = reader.ReadInt16();
            outputCurrent = reader.ReadUInt16();
        }

        /// <summary>
        /// Returns "mV" for the TC type and "Ω" for the RTD type. Unknown types, and any value with
        /// no case, keep the initial empty string.
        /// </summary>
        public static string getSensorTypePostfix(byte _sensorType)
        {
            string res = "";
            switch (_sensorType)
            {
                case SENSOR_TYPE_UNKOWN: res = ""; break;

                case SENSOR_TYPE_TC: res = "mV"; break;

                case SENSOR_TYPE_RTD: res = "Ω"; break;
            }
            return res;
        }

        /// <summary>
        /// Builds a one-packet console line. Only packet type 0x90 is formatted in full; every
        /// other value gives an error line that still names the sensor. The fixed-point fields are
        /// scaled by division and formatted with ToString, which uses the current culture's decimal
        /// separator.
        /// </summary>
        public string toConsoleString(byte _packetType)
        {
            string res = "";
            string myRealSensorName = "";
            
            // sensorID is a byte, so only values above the last index (23) need catching. This
            // keeps sensorIDStrings from throwing IndexOutOfRangeException on an unexpected ID.
            if (sensorID > sensorIDStrings.Length - 1) myRealSensorName = "WRONG DEVICE ID";
            else myRealSensorName = sensorIDStrings[sensorID];
           

            switch (_packetType)
            {
                case 0x90:
                    // Scales and formats the fields. outputCurrent is divided by 1000, so 12000
                    // prints as 12.000. The raw ADC values are padded but not scaled.
                    res = "[DALL]: SensorID:" + sensorID.ToString().PadLeft(2, ' ') + "RefRes: " + ADCData_refResistor.ToString().PadLeft(6, ' ') + "chipTemp: " + ADCData_chipTemp.ToString().PadLeft(6, ' ') 
                        + "\tSens:" + ADCData_sensor.ToString().PadLeft(6, ' ') + "\t\r\n"
                        + myRealSensorName 
                        + "\tpga:" + ADCData_2_pga + "\tRTD:" + (RTD / 100.0).ToString("F2") + "ohm\tTC:" + (TC / 500.0).ToString("F3") + "mV" 
                        + "\tRefRes:"+refResistorVal.ToString().PadLeft(6, ' ') + "\tchipTemp:" + (chipTemp / 10.0).ToString("F1") 
                        + "\tcalcTemp:" + (calcTemp / 10.0).ToString("F1") + "\toutputCurrent:" +(outputCurrent/1000.0).ToString("F3");
                    break;

                default:
                    // The packet type itself is not included in this message.
                    res = "[ERROR]: Device config UNKNOW PACKET\t"+myRealSensorName;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Maps an ID to a type category through an explicit case per ID. IDs above 23 hit the
        /// default and stay unknown.
        /// </summary>
        public static byte getSensorTypeFromID(byte _sensorID)
        {
            byte res = SENSOR_TYPE_UNKOWN;
             switch (_sensorID)
            {
                case SENSOR_ID_UNKOWN       : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_pt_50        : res = SENSOR_TYPE_RTD;    break;
                case SENSOR_ID_pt_100       : res = SENSOR_TYPE_RTD;    break;
                case SENSOR_ID_pt_500       : res = SENSOR_TYPE_RTD;    break;
                case SENSOR_ID_pt_1000      : res = SENSOR_TYPE_RTD;    break;
                // 0-10V is grouped with the thermocouples as TC, so getSensorTypePostfix gives it
                // an "mV" suffix.
                case SENSOR_ID_0_10V        : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_B         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_E         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_J         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_K         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_L         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_N         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_R         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_S         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_T         : res = SENSOR_TYPE_TC;     break;
                case SENSOR_ID_TC_U         : res = SENSOR_TYPE_TC;     break;
                // The nickel, nickel-iron and 4-20mA IDs, like ID 0, all map to the unknown type
                // and therefore get an empty unit suffix.
                case SENSOR_ID_Ni_100       : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_Ni_120       : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_Ni_200       : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_Ni_500       : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_Ni_1000      : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_NiFe_604     : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_NiFe_507     : res = SENSOR_TYPE_UNKOWN; break;
                case SENSOR_ID_4_20mA       : res = SENSOR_TYPE_UNKOWN; break;
                default: break;
            }
            return res;
        }

        /// <summary>
        /// Returns the shared static table for an ID, not a copy, so writing into the result
        /// changes it for every later caller. All four platinum IDs share table_PT100. IDs without
        /// a table (0, 0-10V, nickel, nickel-iron, 4-20mA and anything above 23) get the
        /// placeholder from the first line.
        /// </summary>
        public static Int16[] getLookupTableForSensor(byte _sensorID)
        {
            // When no case assigns a table, this newly allocated two-element array of zeros is
            // what the method returns.
            Int16[] res = new Int16[2];
            switch (_sensorID)
            {
                case SENSOR_ID_UNKOWN       : break;
                case SENSOR_ID_pt_50        : res = table_PT100; break;
                case SENSOR_ID_pt_100       : res = table_PT100; break;
                case SENSOR_ID_pt_500       : res = table_PT100; break;
                case SENSOR_ID_pt_1000      : res = table_PT100; break;
                case SENSOR_ID_0_10V        : break;
                case SENSOR_ID_TC_B         : res = table_TYPE_B; break;
                case SENSOR_ID_TC_E         : res = table_TYPE_E; break;
                case SENSOR_ID_TC_J         : res = table_TYPE_J; break;
                case SENSOR_ID_TC_K         : res = table_TYPE_K; break;
                case SENSOR_ID_TC_L         : res = table_TYPE_L; break;
                case SENSOR_ID_TC_N         : res = table_TYPE_N; break;
                case SENSOR_ID_TC_R         : res = table_TYPE_R; break;
                case SENSOR_ID_TC_S         : res = table_TYPE_S; break;
                case SENSOR_ID_TC_T         : res = table_TYPE_T; break;
                case SENSOR_ID_TC_U         : res = table_TYPE_U; break;
                case SENSOR_ID_Ni_100       : break;
                case SENSOR_ID_Ni_120       : break;
                case SENSOR_ID_Ni_200       : break;
                case SENSOR_ID_Ni_500       : break;
                case SENSOR_ID_Ni_1000      : break;
                case SENSOR_ID_NiFe_604     : break;
                case SENSOR_ID_NiFe_507     : break;
                case SENSOR_ID_4_20mA       : break;
                default: break;
            }
            return res;
        }

        /// <summary>
        /// Linear search over sensorIDStrings; the index found is the ID because the two line up.
        /// For example, "TC-K" returns 9 and "NiFe-507.5" returns 22.
        /// </summary>
        public static byte GetSensorIDFromString(string _sensorName)
		{
			for (byte i = 0; i < sensorIDStrings.Length; i++)
			{
				// string.Equals(string) is an exact, case-sensitive ordinal comparison, so "tc-k"
				// does not match and falls through to SENSOR_ID_UNKOWN. A null _sensorName throws
				// NullReferenceException here.
				if (_sensorName.Equals(sensorIDStrings[i])) return (i);
			}
			return SENSOR_ID_UNKOWN;
		}
    }
}
