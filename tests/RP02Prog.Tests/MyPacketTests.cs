/*
 * Checks MyPacket in both directions: a packet is built from its fields and data, and its
 * Packet_data_encoded frame is parsed back by a second MyPacket whose fields are compared. The
 * tests cover escaping of high byte values inside the frame, a nonzero CRC_sum after a single
 * flipped bit, and the PIT and history lists decoded from answer data, including an empty answer
 * that yields no PIT list at all.
 */
using System.Collections.Generic;
using System.Linq;
using ctecka;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RP02Prog.Tests
{
    public class MyPacketTests
    {
        [Fact]
        public void FrameRoundTripEscapesBytesFromFD()
        {
            var data = new List<byte> { 0x10, 0xFD, 0xFE, 0xFF, 0x00 };
            var sent = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, 3, 0x12AB, data);
            // Drops the first and last byte of the frame, so the check covers only the bytes
            // between them; the data holds 0xFE and 0xFF, yet neither may appear there after
            // encoding.
            List<byte> inner = sent.Packet_data_encoded.GetRange(1, sent.Packet_data_encoded.Count - 2);
            Assert.DoesNotContain((byte)0xFE, inner);
            Assert.DoesNotContain((byte)0xFF, inner);

            var got = new MyPacket(sent.Packet_data_encoded);
            // A CRC_sum of 0 is the result for an intact frame; CorruptedFrameHasCrcSum checks the
            // other case.
            Assert.Equal(0, got.CRC_sum);
            Assert.Equal(data, got.Data);
            Assert.Equal(MyPacket.MyDevice.PC_b11, got.DeviceType);
            Assert.Equal(3, got.Counter);
            // The serial number 0x12AB comes back as two space-separated hex bytes, high byte
            // first.
            Assert.Equal("12 AB", got.SerialNumberHEX);
            Assert.True(got.IsSame(sent));
        }

        [Fact]
        public void CorruptedFrameHasCrcSum()
        {
            var encoded = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b00, 1, 0x12AB, new List<byte> { 0x10, 0x00 }).Packet_data_encoded;
            // Flips the lowest bit of the byte at index 4 of the encoded frame, so the recomputed
            // CRC_sum on parsing must differ from 0.
            encoded[4] ^= 0x01;
            Assert.NotEqual(0, new MyPacket(encoded).CRC_sum);
        }

        [Fact]
        public void AnswerWithoutDataIsNoPITs()
        {
            // With empty answer data the parsed packet has an empty Data list,
            // Is_PIT_incoming_1or8 is false and PITs stays null rather than an empty list.
            var encoded = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b11, 0, 0x12AB, new List<byte>()).Packet_data_encoded;
            var got = new MyPacket(encoded);
            Assert.Empty(got.Data);
            Assert.False(got.Is_PIT_incoming_1or8);
            Assert.Null(got.PITs);
        }

        [Fact]
        public void PITsParsedFromAnswer()
        {
            // 8 PITs from position 123: PIT 123 used, the others empty
            var data = new List<byte> { 0x83, 0x12, 0x01, 0x08, 0x21, 0xA4, 0xF2, 0x05 };
            data.AddRange("Front door      ".Select(c => (byte)c));
            // Seven all-0xFF entries of 22 bytes follow, matching the first entry after its 2
            // leading bytes: 5 serial bytes, 1 mask byte and 16 description bytes.
            data.AddRange(Enumerable.Repeat((byte)0xFF, 7 * 22));
            var encoded = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b11, 0, 0x12AB, data).Packet_data_encoded;

            List<MyPIT_info> pits = new MyPacket(encoded).PITs;
            // Eight entries are expected, numbered consecutively from the start position.
            Assert.Equal(new[] { 123, 124, 125, 126, 127, 128, 129, 130 }, pits.Select(p => p.Position));
            Assert.Equal("01 08 21 A4 F2", pits[0].SerialNumber_HEX);
            // Mask_str shows the mask byte 0x05 as four binary digits.
            Assert.Equal("0101", pits[0].Mask_str);
            Assert.Equal("Front door", pits[0].Description_str);
            Assert.False(pits[0].IsDeleted);
            // An all-0xFF entry is reported as deleted.
            Assert.True(pits[1].IsDeleted);
        }

        [Fact]
        public void HistoryParsedFromAnswer()
        {
            // 8 records from 10: record 10 = PIT 123 at sensor 2 on 5. 12. 2026 14:03:09, the others unused
            var data = new List<byte> { 0x80, 0x01, 0x05, 0x12, 0x26, 0x14, 0x03, 0x09, 0x43, 0x12 };
            data.AddRange("Front door      ".Select(c => (byte)c));
            // Seven unused 24-byte records follow, the size of the first record without its 2
            // leading bytes.
            data.AddRange(Enumerable.Repeat((byte)0xFF, 7 * 24));
            var encoded = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b01, 0, 0x12AB, data).Packet_data_encoded;

            List<MyHistory_info> history = new MyPacket(encoded).History;
            Assert.Equal(8, history.Count);
            Assert.Equal(10, history[0].Position_History);
            // The date and time bytes read as two-digit numbers: 0x05, 0x12, 0x26 give 05. 12.
            // 2026, and 0x14, 0x03, 0x09 give 14:03:09.
            Assert.Equal("05. 12. 2026 - 14:03:09", history[0].DateTime_str);
            Assert.Equal(123, history[0].Position_PIT);
            Assert.Equal("0100", history[0].Mask_str);
            Assert.Equal("Front door", history[0].Description_str);
            Assert.False(history[0].IsDeleted);
            Assert.True(history[1].IsDeleted);
        }
    }
}
