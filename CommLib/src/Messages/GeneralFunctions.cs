using System;
using System.Text;

namespace CommLib.Messages
{
    //functions that are used to various purposes but are otherwise unrelated
    public static class GeneralFunctions
    {
        //this function group is about bitconversation.
        public static class BitConversation
        {
            public static byte[] GetBytes(ushort number)
            {
                // High byte first: 300 becomes { 1, 44 }.
                return new byte[] { (byte)(number / 256), (byte)(number % 256) };
            }
            public static byte[] GetBytes(short number)
            {
               byte[] c = BitConverter.GetBytes(number);
               // The BitConverter bytes are swapped so the high byte comes first on a
               // little-endian host, so -2 becomes { 0xFF, 0xFE }.
               return new byte[] { c[1], c[0] };
            }
            public static short GetShort(byte[] number)
            {
                // Needs at least two bytes. Sums above 32767 wrap negative, so { 0xFF, 0xFE }
                // gives -2.
                return (short)(number[0] * 256 + number[1]);
            }
           
        }
    }
}
