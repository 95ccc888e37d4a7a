/*
 * Tests MySerialCommunication, reached by reflection, against a pseudo-terminal whose slave side
 * is linked at /dev/ttyUSB96. The test writes raw bytes into the master side and collects, in a
 * BlockingCollection, each packet the class hands to its callback. This lets every expected packet
 * be awaited with its own timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    /// <summary>
    /// MySerialCommunication on a pseudo-terminal of its own, written from this side
    /// </summary>
    public class MyCOMTests
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        [Fact]
        public void PacketsAfterACorruptedOneAreHandledAtOnce()
        {
            const string link = "/dev/ttyUSB96";
            int master = posix_openpt(0x2 | 0x100); // O_RDWR | O_NOCTTY
            Assert.True(master >= 0 && grantpt(master) == 0 && unlockpt(master) == 0);
            // Removes a link left by an earlier run, since symlink fails when the path already
            // exists.
            unlink(link);
            Assert.Equal(0, symlink(Marshal.PtrToStringAnsi(ptsname(master)), link));
            var packets = new BlockingCollection<MyPacket>();
            var opened = new ManualResetEventSlim();
            Type serialType = typeof(MyRP02).Assembly.GetType("ctecka.MySerialCommunication");
            // The four settings strings and the link go to the constructor positionally. Every
            // packet the class receives is added to packets, and a successful open sets opened.
            object serial = Activator.CreateInstance(serialType, "9600", "None", "1", "8", link,
                new MyDelegateDataRecieved(p => packets.Add(p)), new MyDelegatePortOpenedWrited((n, ok, w) => { if (ok) opened.Set(); }));
            try
            {
                serialType.GetMethod("OpenPort").Invoke(serial, null);
                Assert.True(opened.Wait(10000));
                // a long answer spoilt on the line, then a status frame, in one read
                List<byte> bytes = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b11, 1, 0x12AB, new List<byte>(new byte[20])).Packet_data_encoded;
                // Flipping the low bit of one encoded byte spoils the frame's checksum, so its
                // packet is expected with a nonzero CRC_sum.
                bytes[5] ^= 0x01;
                bytes.AddRange(new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, 2, 0x12AB, new List<byte> { 0xC1, 0x00, 0x00 }).Packet_data_encoded);
                // Both frames go into the master in a single write.
                write(master, bytes.ToArray(), (IntPtr)bytes.Count);

                MyPacket packet;
                // The spoilt frame must still be delivered within 5 s, flagged by its CRC_sum. The
                // status frame must then follow within 2 s with no further bytes written.
                Assert.True(packets.TryTake(out packet, 5000));
                Assert.NotEqual(0, packet.CRC_sum);
                Assert.True(packets.TryTake(out packet, 2000), "the status frame waits for more data");
                Assert.Equal(0, packet.CRC_sum);
                Assert.Equal(new List<byte> { 0xC1, 0x00, 0x00 }, packet.Data);
            }
            finally
            {
                // Cleanup runs even when an assert fails: the port is closed, the link is removed
                // and the master descriptor is released.
                serialType.GetMethod("ClosePort").Invoke(serial, null);
                unlink(link);
                close(master);
            }
        }
    }
}
