/*
 * Checks that BitConversation writes 16-bit values high byte first, writes a negative short as
 * two's complement, and reads both back.
 */
using CommLib.Messages;
using Xunit;

namespace EvtaDex.Tests
{
    public class CommLibTests
    {
        [Fact]
        public void BitConversationPutsTheHighByteFirst()
        {
            // 300 = 1 × 256 + 44, so the bytes are 1 then 44.
            Assert.Equal(new byte[] { 1, 44 }, GeneralFunctions.BitConversation.GetBytes((ushort)300));
            Assert.Equal(new byte[] { 0xFF, 0xFE }, GeneralFunctions.BitConversation.GetBytes((short)-2));
            Assert.Equal(-2, GeneralFunctions.BitConversation.GetShort(new byte[] { 0xFF, 0xFE }));
            Assert.Equal(300, GeneralFunctions.BitConversation.GetShort(GeneralFunctions.BitConversation.GetBytes((ushort)300)));
        }
    }
}
