/*
 * Declares the kernel32 calls a Win32 serial port needs, with the DCB and COMMTIMEOUTS structures
 * laid out field by field as the API reads them. The extern methods only marshal their arguments.
 * Each one returns false, or CreateFile returns INVALID_HANDLE_VALUE, on failure, and because
 * SetLastError is set, Marshal.GetLastWin32Error gives the cause. DCB.init fills the length and
 * flag word of a DCB. The other DCB fields stay as the caller set them.
 */
using System;
using System.Runtime.InteropServices;

namespace CommLib
{
    /// <summary>
    /// The kernel32 serial port functions, constants and structures as Win32 defines them.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// GENERIC_READ and GENERIC_WRITE are OR-ed into dwDesiredAccess; OPEN_EXISTING is required
        /// because a COM port is a device that cannot be created.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;
        internal const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Same bit value as GENERIC_WRITE, but it goes in dwFlagsAndAttributes, so the two never
        /// clash.
        /// </summary>
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        /// <summary>
        /// The error Win32 reports when CreateFile finds the port already open elsewhere.
        /// </summary>
        internal const int ERROR_ACCESS_DENIED = 5;
        /// <summary>
        /// CreateFile signals failure with -1, not with a zero handle, so results must be compared
        /// with this value.
        /// </summary>
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Sequential layout keeps the fields in Win32 order, so the 16-bit and 8-bit members land
        /// at the offsets SetCommState expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DCB
        {
            public int DCBlength;
            public int BaudRate;
            public int PackedValues;
            public short wReserved;
            public short XonLim;
            public short XoffLim;
            public byte ByteSize;
            public byte Parity;
            /// <summary>
            /// StopBits uses the Win32 codes: 0 one, 1 one and a half, 2 two, which is why
            /// StopBit.Two is 2.
            /// </summary>
            public byte StopBits;
            public byte XonChar;
            public byte XoffChar;
            public byte ErrorChar;
            public byte EofChar;
            public byte EvtChar;
            public short wReserved1;

            /// <summary>
            /// Packs the flag bit fields of the Win32 DCB: fBinary (always set), fParity,
            /// fOutxCtsFlow, fOutxDsrFlow, fDtrControl (2 bits), fDsrSensitivity,
            /// fTXContinueOnXoff, fOutX, fInX, then fRtsControl (2 bits) at bit 12.
            /// </summary>
            public void init(bool parity, bool outCts, bool outDsr, int dtr, bool inDsr, bool txc, bool xOut, bool xIn, int rts)
            {
                // Marshal.SizeOf gives 28 here: three ints (12), three shorts (6), eight bytes (8)
                // and a final short (2).
                DCBlength = Marshal.SizeOf(typeof(DCB));
                // Windows only supports binary mode, so fBinary is set before any flag is OR-ed
                // in.
                PackedValues = 0x0001;
                if (parity) PackedValues |= 0x0002;
                if (outCts) PackedValues |= 0x0004;
                if (outDsr) PackedValues |= 0x0008;
                // Each two-bit control code is masked before shifting. For example dtr 1, txc
                // true, rts 1 and the rest false give 0x0001|0x0010|0x0080|0x1000 = 0x1091.
                PackedValues |= (dtr & 0x03) << 4;
                if (inDsr) PackedValues |= 0x0040;
                if (txc) PackedValues |= 0x0080;
                if (xOut) PackedValues |= 0x0100;
                if (xIn) PackedValues |= 0x0200;
                // Bits 10, 11 and 14 (fErrorChar, fNull, fAbortOnError) are left clear.
                PackedValues |= (rts & 0x03) << 12;
            }
        }

        /// <summary>
        /// All values are milliseconds. A read's total limit is ReadTotalTimeoutMultiplier times
        /// the bytes asked for, plus ReadTotalTimeoutConstant.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct COMMTIMEOUTS
        {
            public uint ReadIntervalTimeout;
            public uint ReadTotalTimeoutMultiplier;
            public uint ReadTotalTimeoutConstant;
            public uint WriteTotalTimeoutMultiplier;
            public uint WriteTotalTimeoutConstant;
        }

        /// <summary>
        /// CharSet.Auto binds the Unicode CreateFileW on current Windows.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// When a timeout expires, ReadFile still returns true and reports the bytes actually read,
        /// possibly 0.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadFile(IntPtr hFile, [Out] byte[] lpBuffer, uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite,
            out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetupComm(IntPtr hFile, uint dwInQueue, uint dwOutQueue);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetCommState(IntPtr hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetCommState(IntPtr hFile, [In] ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetCommTimeouts(IntPtr hFile, out COMMTIMEOUTS lpCommTimeouts);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetCommTimeouts(IntPtr hFile, [In] ref COMMTIMEOUTS lpCommTimeouts);

        /// <summary>
        /// The PURGE_ flag values are not defined here; callers pass the raw Win32 values.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool PurgeComm(IntPtr hFile, uint dwFlags);

        /// <summary>
        /// After a line error, Windows halts the port until this is called. lpStat is an IntPtr so
        /// IntPtr.Zero can skip the COMSTAT result.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ClearCommError(IntPtr hFile, out uint lpErrors, IntPtr lpStat);

        /// <summary>
        /// Cancels only the I/O that the calling thread started on the handle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CancelIo(IntPtr hFile);
    }
}
