/*
 * Enumerates FTDI USB devices through FTD2XX.dll and turns each one into a DeviceStructure. It
 * opens each device by index, reads the EEPROM strings with FT_EE_ReadEx, reads the first ten
 * bytes of the EEPROM user area, and closes the handle again. GetAllDevices is the entry point. It
 * reuses one list field, clearing and refilling it on every call, and returns that same object, so
 * a list returned earlier changes on the next call. A device that fails to open is listed as
 * unavailable, while a device whose EEPROM or user-area reads fail is left out. Status failures
 * are written to the console and never thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using DevLib;
using System.Windows.Forms;

namespace EvtaDex.DeviceInterface
{
    public class UsbConnector
    {
        #region Constants

        /// <summary>
        /// Baud rates are the plain bits-per-second numbers, so each constant's value equals the
        /// rate in its name.
        /// </summary>
        public const UInt32 FT_BAUD_300 = 300;
        public const UInt32 FT_BAUD_600 = 600;
        public const UInt32 FT_BAUD_1200 = 1200;
        public const UInt32 FT_BAUD_2400 = 2400;
        public const UInt32 FT_BAUD_4800 = 4800;
        public const UInt32 FT_BAUD_9600 = 9600;
        public const UInt32 FT_BAUD_14400 = 14400;
        public const UInt32 FT_BAUD_19200 = 19200;
        public const UInt32 FT_BAUD_38400 = 38400;
        public const UInt32 FT_BAUD_57600 = 57600;
        public const UInt32 FT_BAUD_115200 = 115200;
        public const UInt32 FT_BAUD_230400 = 230400;
        public const UInt32 FT_BAUD_460800 = 460800;
        public const UInt32 FT_BAUD_921600 = 921600;

        // Word Lengths
        public const byte FT_BITS_8 = 8;
        public const byte FT_BITS_7 = 7;
        public const byte FT_BITS_6 = 6;
        public const byte FT_BITS_5 = 5;

        // Stop Bits
        public const byte FT_STOP_BITS_1 = 0;
        /// <summary>
        /// Stop-bit values are codes rather than counts: one stop bit is 0, one and a half is 1 and
        /// two is 2.
        /// </summary>
        public const byte FT_STOP_BITS_1_5 = 1;
        public const byte FT_STOP_BITS_2 = 2;

        // Parity
        public const byte FT_PARITY_NONE = 0;
        /// <summary>
        /// Parity codes run from 0 for none up to 4 for space, in the order listed.
        /// </summary>
        public const byte FT_PARITY_ODD = 1;
        public const byte FT_PARITY_EVEN = 2;
        public const byte FT_PARITY_MARK = 3;
        public const byte FT_PARITY_SPACE = 4;

        // Flow Control
        public const UInt16 FT_FLOW_NONE = 0x0000;
        /// <summary>
        /// Each flow-control mode is a single bit in the high byte of the 16-bit word.
        /// </summary>
        public const UInt16 FT_FLOW_RTS_CTS = 0x0100;
        public const UInt16 FT_FLOW_DTR_DSR = 0x0200;
        public const UInt16 FT_FLOW_XON_XOFF = 0x0400;

        // Purge rx and tx buffers
        public const byte FT_PURGE_RX = 1;
        public const byte FT_PURGE_TX = 2;

        // Events
        public const UInt32 FT_EVENT_RXCHAR = 1;
        public const UInt32 FT_EVENT_MODEM_STATUS = 2;


        /// <summary>
        /// These list flags sit in the top three bits of a 32-bit word; with FT_LIST_NUMBER_ONLY,
        /// FT_ListDevices writes the device count into its first argument, as GetAllDevices relies
        /// on.
        /// </summary>
        public const UInt32 FT_LIST_NUMBER_ONLY = 0x80000000;
        public const UInt32 FT_LIST_BY_INDEX = 0x40000000;
        public const UInt32 FT_LIST_ALL = 0x20000000;

        public const UInt32 FT_OPEN_BY_SERIAL_NUMBER = 1;
        public const UInt32 FT_OPEN_BY_DESCRIPTION = 2;

        #endregion

        #region "FTD2Lib as"

        /// <summary>
        /// The first argument is a ref UInt32 so that the number-only listing can write the count
        /// straight into it, with IntPtr.Zero passed for the unused second argument.
        /// </summary>
        [DllImport("FTD2XX.dll", CharSet = CharSet.Ansi)]
        private static extern FT_STATUS FT_ListDevices(
            ref UInt32 pvArg1,
            IntPtr pvArg2,
            UInt32 dwFlags
        );
        /// <summary>
        /// Opens the device at a zero-based index and writes its handle into ftHandle; every handle
        /// opened this way must later be released with FT_Close.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        private static extern FT_STATUS FT_Open(
            UInt32 uiPort,
            ref UInt32 ftHandle
        );
        [DllImport("FTD2XX.dll", CharSet = CharSet.Ansi)]
        private static extern FT_STATUS FT_Close(UInt32 ftHandle);

        /// <summary>
        /// Reports the size in bytes of the EEPROM user area for an open handle.
        /// </summary>
        [DllImport("FTD2XX.dll", CharSet = CharSet.Ansi)]
        private static extern FT_STATUS FT_EE_UASize(
            UInt32 ftHandle,
            ref UInt32 size);

        /// <summary>
        /// Copies up to bufferSize bytes of the user area into a pinned buffer and reports how many
        /// were read in readSize.
        /// </summary>
        [DllImport("FTD2XX.dll", CharSet = CharSet.Ansi)]
        private static extern unsafe FT_STATUS FT_EE_UARead(
            UInt32 ftHandle,
            byte* readBuffer,
            UInt32 bufferSize,
            ref UInt32 readSize);

        /// <summary>
        /// Fills the structure and also writes the four EEPROM strings into the separate
        /// caller-supplied buffers, so those buffers must stay pinned for the whole call.
        /// </summary>
        [DllImport("FTD2XX.dll", CharSet = CharSet.Ansi)]
        private static extern unsafe FT_STATUS FT_EE_ReadEx(
            UInt32 ftHandle,
            ft_program_data* prData,
            byte* man,
            byte* manId,
            byte* desc,
            byte* serialNum
            );


        // FTChipId dll Functions
        [DllImport("FTChipId.dll", CharSet = CharSet.Ansi)]
        private static extern FTID_STATUS FTID_GetNumDevices(ref UInt32 numOfDev);

        [DllImport("FTChipId.dll", CharSet = CharSet.Ansi)]
        private static extern FTID_STATUS FTID_GetDeviceChipID(UInt32 devIndex, ref UInt32 buffer);

        [DllImport("FTChipId.dll", CharSet = CharSet.Ansi)]
        private static extern FTID_STATUS FTID_GetChipIDFromHandle(UInt32 ftHandle, ref UInt32 buffer);


        /// <summary>
        /// Members without an explicit value continue from the previous one, so
        /// FTID_PASSED_NULL_POINTER is 0x15, FTID_INVALID_LANGUAGE_CODE 0x16 and
        /// FTID_INVALID_RHANDLE 0x17.
        /// </summary>
        enum FTID_STATUS
        {
            FTID_SUCCESS = 0x00,
            FTID_INVALID_HANDLE,
            FTID_DEVICE_NOT_FOUND,
            FTID_DEVICE_NOT_OPENED,
            FTID_IO_ERROR,
            FTID_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FTID_INVALID_PARAMETER,
            FTID_BUFFER_SIZE_TOO_SMALL = 0x14,
            FTID_PASSED_NULL_POINTER,
            FTID_INVALID_LANGUAGE_CODE,
            FTID_INVALID_RHANDLE,
            FTID_INVALID_STATUS_CODE = 0xff,
        };

        /// <summary>
        /// Values are numbered implicitly from 0 in declaration order, so the order must match the
        /// native return codes; FT_OK (0) is the only success value the code tests for.
        /// </summary>
        private enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR
        }
        /// <summary>
        /// Passed by pointer to native code, so the field order and sizes define the memory layout,
        /// and inserting or reordering a field shifts every field after it.
        /// </summary>
        private struct ft_program_data
        {
            public UInt32 Signature1;
            public UInt32 Signature2;
            public UInt32 Version;	// EEPROM structure version
            public Int16 VendorId;
            public Int16 ProductId;
            public unsafe byte* Manufacturer;
            public unsafe byte* ManufacturerId;
            public unsafe byte* Description;
            public unsafe byte* SerialNumber;
            public Int16 MaxPower;
            public Int16 PnP;
            public Int16 SelfPowered;
            public Int16 RemoteWakeup;
            // Rev4 extensions
            public byte Rev4;
            public byte IsoIn;
            public byte IsoOut;
            public byte PullDownEnable;
            public byte SerNumEnable;
            public byte USBVersionEnable;
            public Int16 USBVersion;
            // Rev 5 (FT2232H) Extensions
            public byte Rev5;
            public byte IsoInA;
            public byte IsoInB;
            public byte IsoOutA;
            public byte IsoOutB;
            public byte PullDownEnable5;
            public byte SerNumEnable5;
            public byte USBVersionEnable5;
            public Int16 USBVersion5;
            public byte AIsHighCurrent;
            public byte BIsHighCurrent;
            public byte IFAIsFifo;
            public byte IFAIsFifoTar;
            public byte IFAIsFastSer;
            public byte AIsVCP;
            public byte IFBIsFifo;
            public byte IFBIsFifoTar;
            public byte IFBIsFastSer;
            public byte BIsVCP;
            public byte UseExtOsc;
            public byte HighDriveIOs;
            public byte EndpointSize;
            public byte PullDownEnableR;
            public byte SerNumEnableR;
            // Rev 6 (FT232R) extensions
            public byte InvertTXD;
            public byte InvertRXD;
            public byte InvertRTS;
            public byte InvertCTS;
            public byte InvertDTR;
            public byte InvertDSR;
            public byte InvertDCD;
            public byte InvertRI;
            public byte Cbus0;
            public byte Cbus1;
            public byte Cbus2;
            public byte Cbus3;
            public byte Cbus4;
            public byte RIsVCP;
        }
        #endregion

        /// <summary>
        /// Each call to GetAllDevices clears the list and fills it again.
        /// </summary>
        private readonly List<DeviceStructure> deviceList = new List<DeviceStructure>();
        public UsbConnector()
        {
        }


        /// <summary>
        /// Builds the list in index order, and each opened handle is closed before moving to the
        /// next index.
        /// </summary>
        internal List<DeviceStructure> GetAllDevices()
        {
            UInt32 numOfDevices = 0;
            FT_STATUS ftStatus;
            // Clearing first keeps devices from an earlier call out of the result, because the
            // returned list is this same field.
            deviceList.Clear();
            ftStatus = FT_ListDevices(ref numOfDevices, IntPtr.Zero, UsbConnector.FT_LIST_NUMBER_ONLY);
            // If the count cannot be read, the method returns the list still empty.
            if (ftStatus != FT_STATUS.FT_OK)
            {
                Console.WriteLine("number of devices error occured");
            }
            else
            {
                // The loop index doubles as the FT_Open port and as the stored CihazIndex; a count
                // of zero skips the loop entirely.
                for (UInt32 index = 0; index < numOfDevices; index++)
                {
                    DeviceStructure newCard = new DeviceStructure();
                    UInt32 ftHandle = 0;

                    ftStatus = FT_Open(index, ref ftHandle);
                    if (ftStatus != FT_STATUS.FT_OK)
                    {
                        Console.WriteLine("FT open failed");
                        // Only this failure path still adds an entry, leaving every other field at
                        // its default, so the list can include devices that could not be opened.
                        newCard.Available = false;
                        deviceList.Add(newCard);
                        continue;
                    }

                    // ftData is a local value, so its address can be taken without a fixed
                    // statement, unlike the managed arrays below.
                    ft_program_data ftData = new ft_program_data();
                    unsafe
                    {
                        ft_program_data* ftDataPtr = &ftData;
                        Byte[] manufacturerBuffer = new byte[32];
                        Byte[] manufacturerIdBuffer = new byte[32];
                        Byte[] descriptionBuffer = new byte[64];
                        Byte[] serialNumberBuffer = new byte[32];
                        // All four buffers have to be pinned at the same time because FT_EE_ReadEx
                        // fills them in one call. The description takes up to 64 bytes, the
                        // others up to 32.
                        fixed (byte* manufacturer = manufacturerBuffer)
                        {
                            fixed (byte* manufacturerId = manufacturerIdBuffer)
                            {
                                fixed (byte* description = descriptionBuffer)
                                {
                                    fixed (byte* serialNumber = serialNumberBuffer)
                                    {
                                        ftStatus = FT_EE_ReadEx(ftHandle, ftDataPtr, manufacturer, manufacturerId, description, serialNumber);
                                    }
                                }
                            }
                        }
                        // On a failed EEPROM read the handle is closed before continuing, and the
                        // device is not added.
                        if (ftStatus != FT_STATUS.FT_OK)
                        {
                            Console.WriteLine("read data failed");
                            FT_Close(ftHandle);
                            continue;
                        }
                        // The whole 32-byte buffer is decoded and the trailing NULs trimmed, so
                        // "A1B2" followed by 28 zero bytes becomes "A1B2".
                        newCard.ChipSerialNumber = Encoding.ASCII.GetString(serialNumberBuffer).TrimEnd('\0');
                        // get user area size
                        UInt32 userAreaSizeI = 0;
                        // Only the status decides what happens next; the reported size is not
                        // compared with the ten bytes read below.
                        ftStatus = FT_EE_UASize(ftHandle, ref userAreaSizeI);
                        if (ftStatus == FT_STATUS.FT_OK)
                        {
                        }
                        else
                        {
                            FT_Close(ftHandle);
                            continue;

                        }

                        UInt32 myBytes = 0;
                        // The first ten user-area bytes hold three values: bytes 0–3 CihazSeriNo,
                        // bytes 4–5 ProgramKodu and bytes 6–9 LisansKodu.
                        Byte[] rBuffer = new byte[10];
                        fixed (byte* pby = rBuffer)
                        {
                            ftStatus = FT_EE_UARead(ftHandle, pby, 10, ref myBytes);
                        }


                        if (ftStatus == FT_STATUS.FT_OK)
                        {
                            // The pieces are copied into separate arrays so that each BitConverter
                            // call starts at offset 0.
                            byte[] dataA = new byte[4];
                            byte[] dataB = new byte[4];
                            byte[] dataC = new byte[2];
                            Array.Copy(rBuffer, 0, dataA, 0, 4);
                            Array.Copy(rBuffer, 4, dataC, 0, 2);
                            Array.Copy(rBuffer, 6, dataB, 0, 4);

                            newCard.Uretici = Encoding.ASCII.GetString(manufacturerBuffer);
                            newCard.Uretici = newCard.Uretici.TrimEnd('\0');
                            // BitConverter uses the host byte order, so on a little-endian machine
                            // the bytes 10 27 00 00 give 10000.
                            newCard.CihazSeriNo = BitConverter.ToUInt32(dataA, 0);
                            newCard.ProgramKodu = BitConverter.ToUInt16(dataC, 0);
                            newCard.LisansKodu = BitConverter.ToUInt32(dataB, 0);
                            newCard.CihazIndex = index;
                            newCard.Available = true;
                            // Only this path adds a device marked available; if the user-area read
                            // fails, the device is closed below without being added.
                            deviceList.Add(newCard);

                        }
                        // Close the device handle
                        FT_STATUS status = FT_Close(ftHandle);
                        if (status != FT_STATUS.FT_OK)
                        {
                            Console.WriteLine("close status error occured");
                        }
                    }
                }
            }
            // The caller receives the shared field itself, so a later call clears and refills the
            // same object.
            return deviceList;
        }
    }
}
