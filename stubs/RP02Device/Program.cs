/*
 * Stand-in for the RP-02 access-control unit, which can't be had here.
 * A console program that answers as the unit does in shared/RP02-protocol.md, on a pseudo-terminal
 * linked as a serial port, and builds and reads its frames with RP02Prog's own MyPacket.
 * Start: mono RP02Device.exe [link] [address]   (defaults: /dev/ttyUSB0, 0x12AB)
 * Commands on standard input, one per line, for what happens at the unit:
 *   pit N NUMBER MASK DESCRIPTION   a PIT in slot N (NUMBER 10 hex digits, MASK 4 binary digits)
 *   reader NUMBER MASK              a PIT held to the reader
 *   access N S                      PIT N at sensor S (an empty slot N: unknown access)
 *   password TEXT                   the unit's password
 *   quit
 * It prints a line for each frame it receives (<-) and sends (->), and "ok: " and each command done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ctecka;

namespace RP02Device
{
    static class Program
    {
        #region libc

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);
        [DllImport("libc", SetLastError = true)] static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);
        const int O_RDWR = 0x2;
        const int O_NOCTTY = 0x100;

        #endregion

        #region the unit

        static int _master;
        static ushort _address = 0x12AB;
        static byte _counter = 0;
        static readonly object _lock = new object();
        static bool _connected = false; // a program holds the serial port
        static bool _loggedIn = false;

        static List<byte>[] _PITs = new List<byte>[1000]; // number (5), mask, description (16)
        static List<List<byte>> _History = new List<List<byte>>(); // date and time (6, BCD), mask << 4 | units, hundreds << 4 | tens, description (16)
        static List<byte> _Setup = new List<byte> { 0x80, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        static List<byte> _Password = null; // 6 bytes, FF padded

        #endregion

        static int Main(string[] args)
        {
            string link = args.Length > 0 ? args[0] : "/dev/ttyUSB0";
            if (args.Length > 1) _address = Convert.ToUInt16(args[1], 16);
            for (int i = 0; i < _PITs.Length; i++) _PITs[i] = Empty(22);

            _master = posix_openpt(O_RDWR | O_NOCTTY);
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
            {
                Console.WriteLine("No pseudo-terminal: error " + Marshal.GetLastWin32Error());
                return 1;
            }
            string slave = Marshal.PtrToStringAnsi(ptsname(_master));
            if ((long)readlink(link, new byte[1], (IntPtr)1) >= 0) unlink(link); // a link left by an earlier run
            if (symlink(slave, link) != 0)
            {
                Console.WriteLine("Can't link " + link + ": error " + Marshal.GetLastWin32Error());
                return 1;
            }
            Console.CancelKeyPress += (s, e) => unlink(link);
            Console.WriteLine("RP-02 stand-in '" + _address.ToString("X4") + "' on " + link + " (" + slave + ")");

            new Thread(ReadLoop) { IsBackground = true }.Start();
            new Thread(StatusLoop) { IsBackground = true }.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    if (Command(line.Trim().Split(new char[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries)))
                        Console.WriteLine("ok: " + line.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("? " + ex.Message);
                }
            }
            unlink(link);
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// A command typed at the unit
        /// </summary>
        static bool Command(string[] w)
        {
            if (w.Length == 0) return false;
            if (w[0] == "pit" && w.Length >= 4)
            {
                List<byte> pit = Number(w[2]);
                pit.Add(Convert.ToByte(w[3], 2));
                string description = w.Length > 4 ? w[4] : "";
                for (int i = 0; i < 16; i++) pit.Add((byte)(i < description.Length ? description[i] : ' '));
                _PITs[int.Parse(w[1])] = pit;
            }
            else if (w[0] == "reader" && w.Length == 3)
            {
                List<byte> data = Number(w[1]);
                data.Add(Convert.ToByte(w[2], 2));
                Send(null, Frame(MyPacket.MyDevice.reader_b01, MyPacket.MyMessageType.b01, data));
            }
            else if (w[0] == "access" && w.Length == 3)
            {
                int position = int.Parse(w[1]);
                int sensor = int.Parse(w[2]);
                if (_PITs[position].Take(5).All(b => b == 0xFF))
                {
                    Send(null, Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { 0xC0, 0x00, 0x00 }));
                    return true;
                }
                List<byte> data = new List<byte> { 0xC0 };
                data.AddRange(Position(position, (byte)(1 << sensor)));
                Send(null, Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, data));

                DateTime now = DateTime.Now;
                List<byte> record = new List<byte>();
                foreach (int n in new int[] { now.Day, now.Month, now.Year % 100, now.Hour, now.Minute, now.Second })
                {
                    record.Add((byte)((n / 10) << 4 | n % 10));
                }
                record.AddRange(Position(position, (byte)(1 << sensor)));
                record.AddRange(_PITs[position].GetRange(6, 16));
                lock (_lock)
                {
                    if (_History.Count == 1000) _History.RemoveAt(0);
                    _History.Add(record);
                }
            }
            else if (w[0] == "password" && w.Length == 2)
            {
                _Password = Enumerable.Range(0, 6).Select(i => i < w[1].Length ? (byte)w[1][i] : (byte)0xFF).ToList();
            }
            else
            {
                Console.WriteLine("? pit N NUMBER MASK DESCRIPTION | reader NUMBER MASK | access N S | password TEXT | quit");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the serial line: the single byte 3F, or frames FF ... FE
        /// </summary>
        static void ReadLoop()
        {
            byte[] buffer = new byte[256];
            List<byte> frame = null;
            while (true)
            {
                int n = (int)read(_master, buffer, (IntPtr)buffer.Length);
                if (n <= 0)
                {
                    _connected = false; // EIO while no program holds the port
                    Thread.Sleep(50);
                    continue;
                }
                _connected = true;
                for (int i = 0; i < n; i++)
                {
                    if (frame == null && buffer[i] == 0x3F)
                    {
                        Console.WriteLine("<- 3F");
                        _loggedIn = false;
                        Send(new List<byte> { 0x3F }, Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { 0x02, 0x00, 0x00, 0x00 }));
                    }
                    else if (frame == null && buffer[i] == MyPacket.Header)
                    {
                        frame = new List<byte> { buffer[i] };
                    }
                    else if (frame != null)
                    {
                        frame.Add(buffer[i]);
                        if (buffer[i] == MyPacket.Footer)
                        {
                            Received(frame);
                            frame = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Answers a frame from the PC: echoes it, then the answer of the protocol
        /// </summary>
        static void Received(List<byte> aFrame)
        {
            MyPacket packet = new MyPacket(aFrame);
            List<byte> data = packet.Data;
            Console.WriteLine("<- " + MyGLOBAL.ByteToHex(packet.Packet_data.ToArray()));
            if (packet.CRC_sum != 0 || data == null) return;

            MyPacket.MyMessageType type = packet.MessageType;
            int kind = data[0] >> 4;
            MyPacket answer = null;
            lock (_lock)
            {
                bool passwordFrame = type == MyPacket.MyMessageType.b10 && data.Count == 7 && (kind == 0x0E || kind == 0x0F);
                if (_Password != null && !_loggedIn && !passwordFrame)
                {
                    answer = Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { 0xE0 });
                }
                else if (type == MyPacket.MyMessageType.b00 && kind == 1)
                {
                    answer = Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, _Setup);
                }
                else if (type == MyPacket.MyMessageType.b00 && (kind == 2 || kind == 3))
                {
                    answer = PITs(Position(data), kind == 2 ? 1 : 8);
                }
                else if (type == MyPacket.MyMessageType.b00 && kind == 4)
                {
                    int position = Position(data);
                    List<byte> records = Position(position, 8);
                    for (int i = position; i < position + 8; i++) records.AddRange(i < _History.Count ? _History[i] : Empty(24));
                    answer = Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b01, records);
                }
                else if (type == MyPacket.MyMessageType.b11 && kind == 1 && data.Count == 24)
                {
                    _PITs[Position(data)] = data.GetRange(2, 22);
                    answer = PITs(Position(data), 1);
                }
                else if (passwordFrame && kind == 0x0E)
                {
                    _loggedIn = _Password == null || _Password.SequenceEqual(data.GetRange(1, 6));
                    answer = Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { (byte)(_loggedIn ? 0xF0 : 0xE0) });
                }
                else if (passwordFrame && kind == 0x0F)
                {
                    _Password = data.GetRange(1, 6);
                    _loggedIn = true;
                    answer = Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { 0xF0 });
                }
                else if (type == MyPacket.MyMessageType.b10 && data[0] == 0xD6)
                {
                    for (int i = 0; i < _PITs.Length; i++) _PITs[i] = Empty(22);
                    _History.Clear();
                    answer = Status();
                }
                else if (type == MyPacket.MyMessageType.b10 && data.Count == 7 && (data[0] >> 6) == 2)
                {
                    _Setup = data;
                }
            }
            Send(aFrame, answer);
        }

        /// <summary>
        /// Sends the status frame every 3 s
        /// </summary>
        static void StatusLoop()
        {
            while (true)
            {
                Thread.Sleep(3000);
                Send(null, Status());
            }
        }

        /// <summary>
        /// Writes the echo and the answer together; a frame of its own only while a program holds the port
        /// </summary>
        static void Send(List<byte> aEcho, MyPacket aAnswer)
        {
            if (aEcho == null && !_connected) return;
            List<byte> bytes = new List<byte>();
            if (aEcho != null) bytes.AddRange(aEcho);
            if (aAnswer != null) bytes.AddRange(aAnswer.Packet_data_encoded);
            lock (_lock)
            {
                write(_master, bytes.ToArray(), (IntPtr)bytes.Count);
                if (aEcho != null) Console.WriteLine("-> echo");
                if (aAnswer != null) Console.WriteLine("-> " + MyGLOBAL.ByteToHex(aAnswer.Packet_data.ToArray()));
            }
        }

        static MyPacket Frame(MyPacket.MyDevice aDevice, MyPacket.MyMessageType aType, List<byte> aData)
        {
            _counter = (byte)((_counter + 1) & 0x0F);
            return new MyPacket(aDevice, aType, _counter, _address, aData);
        }

        static MyPacket Status()
        {
            return Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, new List<byte> { 0xC1, 0x00, 0x00 });
        }

        /// <summary>
        /// Answer with n PITs from a position (not past 999)
        /// </summary>
        static MyPacket PITs(int aPosition, int aCount)
        {
            aCount = Math.Min(aCount, 1000 - aPosition);
            List<byte> data = Position(aPosition, (byte)aCount);
            for (int i = aPosition; i < aPosition + aCount; i++) data.AddRange(_PITs[i]);
            return Frame(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b11, data);
        }

        /// <summary>
        /// Position 0-999 from the two bytes: units in the low nibble of byte 0, byte 1 = hundreds << 4 | tens
        /// </summary>
        static int Position(List<byte> aData)
        {
            return (aData[0] & 0x0F) + (aData[1] & 0x0F) * 10 + (aData[1] >> 4) * 100;
        }

        /// <summary>
        /// Position as two bytes, with aHigh in the high nibble of byte 0
        /// </summary>
        static List<byte> Position(int aPosition, byte aHigh)
        {
            return new List<byte> { (byte)(aHigh << 4 | aPosition % 10), (byte)((aPosition / 100) << 4 | (aPosition / 10) % 10) };
        }

        static List<byte> Number(string aHex)
        {
            return Enumerable.Range(0, 5).Select(i => Convert.ToByte(aHex.Substring(2 * i, 2), 16)).ToList();
        }

        static List<byte> Empty(int aCount)
        {
            return Enumerable.Repeat((byte)0xFF, aCount).ToList();
        }
    }
}
