/*
 * Runs MyRP02 against a separate RP02Device.exe process that serves a serial device on Link, and
 * drives it the way Form1 does: open the port, send a request, then wait for the matching
 * MyStateRP02Change. xUnit builds a new instance for each test, so each test gets a fresh process
 * from the constructor, and Dispose stops it; device contents set up through Unit commands do not
 * carry over. Two queues link the threads: lines the process prints go to _deviceLines, states
 * from MyRP02's callback go to _states, and the wait helpers block on them with timeouts so a
 * missing reply fails the test instead of hanging it. MyGLOBAL fields such as Reading_in_progress
 * and LOG_lb are static and shared, and the assembly runs tests one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    /// <summary>
    /// MyRP02 joined as Form1 joins it, against the RP-02 stand-in on its own serial port
    /// </summary>
    public class MyRP02DeviceTests : IDisposable
    {
        /// <summary>
        /// Device name passed to the process; ConnectsAndReadsPITs expects MyRP02 to report it as
        /// Device_COM_name.
        /// </summary>
        private const string Link = "/dev/ttyUSB97";
        private readonly Process _device;
        /// <summary>
        /// Standard output lines of the device process, filled on the asynchronous read thread and
        /// consumed by WaitLine.
        /// </summary>
        private readonly BlockingCollection<string> _deviceLines = new BlockingCollection<string>();
        /// <summary>
        /// States in the order MyRP02 reported them; WaitState takes and discards entries until the
        /// wanted one appears.
        /// </summary>
        private readonly BlockingCollection<MyStateRP02Change> _states = new BlockingCollection<MyStateRP02Change>();
        private readonly MyRP02 _rp02;

        public MyRP02DeviceTests()
        {
            // Starts the executable under mono from the test output directory, with the path
            // quoted and Link as its argument.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RP02Device.exe") + "\" " + Link);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            _device = Process.Start(start);
            // The handler is attached before BeginOutputReadLine so no line is lost; a null Data
            // marks the end of output and is not queued.
            _device.OutputDataReceived += (s, e) => { if (e.Data != null) _deviceLines.Add(e.Data); };
            _device.BeginOutputReadLine();
            // Blocks until the process prints its startup line, so MyRP02 is created only once the
            // process is running.
            WaitLine("RP-02 stand-in");
            // The callback only queues the state; all assertions happen on the test thread in
            // WaitState.
            _rp02 = new MyRP02(state => _states.Add(state));
        }

        public void Dispose()
        {
            // Closes the port first, clears the static log list box that LogsAccesses sets, then
            // asks the process to quit; the write is allowed to throw, as when a test has already
            // made the process quit.
            _rp02.CloseCommunication();
            MyGLOBAL.LOG_lb = null;
            try { _device.StandardInput.WriteLine("quit"); } catch { }
            _device.WaitForExit(5000);
        }

        private void WaitLine(string aStart)
        {
            string line;
            // Lines not starting with aStart are skipped, and each take waits up to 10 s, so the
            // limit applies per line rather than overall.
            do Assert.True(_deviceLines.TryTake(out line, 10000), "the stand-in didn't print " + aStart);
            while (!line.StartsWith(aStart));
        }

        private void Unit(string aCommand)
        {
            // The command is done only when the process echoes it after "ok: ", so the device
            // state is set before the test continues.
            _device.StandardInput.WriteLine(aCommand);
            WaitLine("ok: " + aCommand);
        }

        private void WaitState(MyStateRP02Change aState, int aTimeout_ms = 10000)
        {
            MyStateRP02Change state;
            // Earlier states are dropped, and the timeout restarts for every state taken, so a
            // stream of other states can stretch the wait beyond aTimeout_ms.
            do Assert.True(_states.TryTake(out state, aTimeout_ms), "no " + aState);
            while (state != aState);
        }

        private void Connect()
        {
            // OpenCommunication is expected to return 0, but the connection counts as made only
            // once RP02_connected arrives.
            Assert.Equal(0, _rp02.OpenCommunication(true, MyGLOBAL.COM_port_number));
            WaitState(MyStateRP02Change.RP02_connected);
        }

        [Fact]
        public void ConnectsAndReadsPITs()
        {
            Unit("pit 2 010821A4F2 0101 Front door");
            Unit("pit 999 0A0B0C0D0E 1000 Garage");
            Connect();
            Assert.Equal("12 AB", _rp02.Device_AdressHEX);
            Assert.Equal(Link, _rp02.Device_COM_name);

            MyGLOBAL.Reading_in_progress = true; // as Form1 starts the read
            _rp02.Send_Q_PITs8_return(0, false);
            WaitState(MyStateRP02Change.PITs_readed);
            // The finished read clears the flag again.
            Assert.False(MyGLOBAL.Reading_in_progress);
            // PITs is indexed by position, so entries 2 and 999 hold the two units set up above,
            // while position 0 was never set and reads as deleted.
            Assert.Equal("01 08 21 A4 F2", _rp02.PITs[2].SerialNumber_HEX);
            Assert.Equal("0101", _rp02.PITs[2].Mask_str);
            Assert.Equal("Front door", _rp02.PITs[2].Description_str);
            Assert.Equal("Garage", _rp02.PITs[999].Description_str);
            Assert.True(_rp02.PITs[0].IsDeleted);
        }

        [Fact]
        public void ReadsRecordList()
        {
            Unit("pit 4 010821A4F2 0101 Front door");
            Unit("access 4 3");
            Connect();

            _rp02.Send_Q_History_return(0);
            WaitState(MyStateRP02Change.Histroy_readed);
            // Only the single access creates a record; unused records are not listed.
            Assert.Single(_rp02.History);
            Assert.Equal(4, _rp02.History[0].Position_PIT);
            // "access 4 3" yields mask 1000, one bit for sensor 3.
            Assert.Equal("1000", _rp02.History[0].Mask_str);
            Assert.Equal("Front door", _rp02.History[0].Description_str);
            // The process timestamps the record when the access happens, so only today's date is
            // compared.
            Assert.StartsWith(DateTime.Now.ToString("dd. MM. yyyy"), _rp02.History[0].DateTime_str);
        }

        [Fact]
        public void WritesMovesAndDeletesPIT()
        {
            Connect();
            var pit = new MyPIT_info(10, MyGLOBAL.HexToByte("01 08 21 A4 F2"), 0x03, MyGLOBAL.HexToByte("47 61 74 65 20 20 20 20 20 20 20 20 20 20 20 20"));
            _rp02.Send_W_PIT_write(new List<MyPIT_info> { pit }, false);
            WaitState(MyStateRP02Change.PIT_writed);

            // as Form1 moves a PIT: delete the old position, write the new one
            var moved = new MyPIT_info(12, pit.SerialNumber, pit.Mask, pit.Description);
            // The entry for position 10 with null serial, mask 255 and null description deletes
            // the old position in the same write; PIT_last_writed_position then ends on 12, the
            // last entry.
            _rp02.Send_W_PIT_write(new List<MyPIT_info> { new MyPIT_info(10, null, 255, null), moved }, false);
            WaitState(MyStateRP02Change.PIT_writed);
            Assert.Equal(12, _rp02.PIT_last_writed_position);

            // Clears the cached entry so that the following read must refill position 12 from the
            // device.
            _rp02.PITs[12] = null;
            _rp02.Send_Q_PITs8_return(0, false);
            WaitState(MyStateRP02Change.PITs_readed);
            Assert.True(_rp02.PITs[10].IsDeleted);
            Assert.Equal("Gate", _rp02.PITs[12].Description_str);

            _rp02.Send_W_PIT_delete(new List<int> { 12 });
            WaitState(MyStateRP02Change.PIT_deleted);
            _rp02.Send_Q_PITs8_return(0, false);
            WaitState(MyStateRP02Change.PITs_readed);
            Assert.True(_rp02.PITs[12].IsDeleted);
        }

        [Fact]
        public void DeletesAll()
        {
            Unit("pit 1 010821A4F2 0101 Front door");
            Unit("access 1 0");
            Connect();
            _rp02.Send_W_DeleteAll();
            WaitState(MyStateRP02Change.RP02_deleted);

            _rp02.Send_Q_PITs8_return(0, false);
            WaitState(MyStateRP02Change.PITs_readed);
            Assert.True(_rp02.PITs[1].IsDeleted);
            _rp02.Send_Q_History_return(0);
            WaitState(MyStateRP02Change.Histroy_readed);
            // Deleting everything also empties the record list.
            Assert.Empty(_rp02.History);
        }

        [Fact]
        public void ReadsAndWritesSetupAndChangesPassword()
        {
            Connect();
            _rp02.Send_Q_setup();
            WaitState(MyStateRP02Change.Setup_readed);
            Assert.Equal(MyGLOBAL.HexToByte("80 00 00 00 00 00 00"), _rp02.SetupPacket.Data);

            _rp02.Send_W_setup(MyGLOBAL.HexToByte("80 01 02 03 04 05 FF"));
            WaitState(MyStateRP02Change.Setup_writed);
            // This call sets the new password, which the later connection requires.
            _rp02.Send_W_password("4321", true);
            WaitState(MyStateRP02Change.Password_accepted);
            Assert.True(SpinWait.SpinUntil(() => _rp02.Comm_state == MyState.idle, 10000)); // Form1 handles the state before MyRP02 goes on

            _rp02.Send_Q_setup();
            WaitState(MyStateRP02Change.Setup_readed);
            Assert.Equal(MyGLOBAL.HexToByte("80 01 02 03 04 05 FF"), _rp02.SetupPacket.Data);

            // a new connection needs the new password
            _rp02.CloseCommunication();
            // The close is confirmed by RP02_disconnected before reconnecting.
            WaitState(MyStateRP02Change.RP02_disconnected);
            Connect();
            _rp02.Send_Q_setup();
            // Without the new password, the setup request is answered with Password_needed.
            WaitState(MyStateRP02Change.Password_needed);
        }

        [Fact]
        public void PasswordIsAskedUntilRightThenRequestResumes()
        {
            Unit("pit 7 010821A4F2 0101 Front door");
            Unit("password 1234");
            Connect();
            _rp02.Send_Q_PITs8_return(0, false);
            WaitState(MyStateRP02Change.Password_needed);

            // A wrong password brings another Password_needed; after the right one, the held-back
            // PIT read completes without a new request.
            _rp02.Send_W_password("9999", false);
            WaitState(MyStateRP02Change.Password_needed);
            _rp02.Send_W_password("1234", false);
            WaitState(MyStateRP02Change.Password_accepted);
            WaitState(MyStateRP02Change.PITs_readed);
            Assert.Equal("Front door", _rp02.PITs[7].Description_str);
        }

        [Fact]
        public void TakesPITFromReaderWhileWaiting()
        {
            Connect();
            _rp02.Wait_for_PIT();
            WaitState(MyStateRP02Change.PIT_from_reader_waiting);
            // The process reports a unit at its reader, which MyRP02 passes on while it waits.
            Unit("reader 1122334455 0011");
            WaitState(MyStateRP02Change.PIT_from_reader);
            Assert.Equal("11 22 33 44 55", _rp02.PIT_from_reader.SerialNumber_HEX);
            Assert.Equal("0011", _rp02.PIT_from_reader.Mask_str);
        }

        [Fact]
        public void LogsAccesses()
        {
            MyGLOBAL.LOG_lb = new ListBox();
            // The newest log entry is expected at index 0.
            Func<object> topLine = () => MyGLOBAL.LOG_lb.Items.Count > 0 ? MyGLOBAL.LOG_lb.Items[0] : null;
            Unit("pit 2 010821A4F2 0101 Front door");
            Connect();

            Unit("access 2 1");
            // The entry comes from an access the device reports unprompted, so the test polls the
            // list box, since there is no state to wait for.
            Assert.True(SpinWait.SpinUntil(() => "PIT \"Front door\" was allowed to access the sensor 1.".Equals(topLine()), 10000));
            // Position 5 holds no PIT, so the access is logged as unknown.
            Unit("access 5 0");
            Assert.True(SpinWait.SpinUntil(() => "Unknown acces!".Equals(topLine()), 10000));
        }

        [Fact]
        public void ReportsDisconnectedAndNotResponding()
        {
            Connect();
            // SIGSTOP freezes the process with the port still open, so MyRP02 gets no replies:
            // first RP02_no_response, then RP02_disconnected; 20 s gives more room than the 10 s
            // default.
            Process.Start("kill", "-STOP " + _device.Id).WaitForExit();
            WaitState(MyStateRP02Change.RP02_no_response, 20000);
            WaitState(MyStateRP02Change.RP02_disconnected);
            // SIGCONT resumes the process so the reconnect below can succeed.
            Process.Start("kill", "-CONT " + _device.Id).WaitForExit();

            Connect();
            // Quitting the process closes the serial link from the device side, and MyRP02 reports
            // RP02_disconnected.
            _device.StandardInput.WriteLine("quit");
            WaitState(MyStateRP02Change.RP02_disconnected);
        }
    }
}
