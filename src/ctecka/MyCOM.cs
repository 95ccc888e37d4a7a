/*
 * Wraps one SerialPort so that settings kept as strings are parsed and applied when the port
 * opens, writes raw bytes, and cuts incoming bytes into MyPacket objects that go to a callback.
 * OpenPort starts a thread that configures and opens the port while a watchdog timer runs; if the
 * timer fires first, the opened/written callback gets false, otherwise it gets true after Open
 * returns. Every DataReceived event, and on Mono a polling thread, appends bytes to one shared
 * buffer. The handler drops bytes before a header, hands out each header-to-footer span and keeps
 * any unfinished tail for the next event. The port settings must hold parsable values before
 * OpenPort is called.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace ctecka
{
    #region MyCOM

    class MySerialCommunication
    {

        /// <summary>
        /// Port settings are stored as text and parsed only in OpenPortAssynchronously, so a bad
        /// value shows up there as a caught exception reported through MyGLOBAL.DisplayData.
        /// </summary>
        private string _baudRate = string.Empty;
        private string _parity = string.Empty;
        private string _stopBits = string.Empty;
        private string _dataBits = string.Empty;
        private string _portName = string.Empty;

        /// <summary>
        /// Receives each framed packet. It is called from the SerialPort event thread or the
        /// polling thread, never from the UI thread.
        /// </summary>
        private MyDelegateDataRecieved _DelegateDataRecieved;

        /// <summary>
        /// The same SerialPort instance is reused for every open and close. Its event handlers are
        /// attached once, in the constructor.
        /// </summary>
        private SerialPort comPort = new SerialPort();
        private Thread tOpenPort;
        /// <summary>
        /// Called with (port name, opened, writing). The parameterless constructor leaves this
        /// delegate and _DelegateDataRecieved unset.
        /// </summary>
        private MyDelegatePortOpenedWrited _DelegatePortOpenedWrited;
        private Thread tWriteData;
        private System.Threading.Timer _timerOpening;
        private System.Threading.Timer _timerWriting;

        /// <summary>
        /// Holds bytes across DataReceived calls until a footer arrives. It is created lazily on
        /// the first data.
        /// </summary>
        private List<byte> Recieved_bytes = null;

        #region _timers

        /// <summary>
        /// Starts timer for port openning
        /// </summary>
        private void _timerOpening_Start()
        {
            // The timeout in milliseconds is 600, or 1000 when MyGLOBAL.DEBUG is set.
            int TIMER_PERIOD = 600;
            if (MyGLOBAL.DEBUG == true)
            {
                TIMER_PERIOD = 1000;
            }

            if (_timerOpening == null)
            {
                // The timer is created with an Infinite due time, so it stays idle until the
                // Change call below arms it.
                _timerOpening = new System.Threading.Timer(new TimerCallback(_timerOpening_Tick), null, System.Threading.Timeout.Infinite, TIMER_PERIOD);
            }
            // Change resets both the due time and the period, so each start waits a full period
            // from now.
            _timerOpening.Change(TIMER_PERIOD, TIMER_PERIOD);
        } //_timerOpening_Start

        /// <summary>
        /// Stops timer for port openning
        /// </summary>
        private void _timerOpening_Stop()
        {
            // The timer is created here if it is missing, so Change can always be called.
            if (_timerOpening == null)
            {
                _timerOpening = new System.Threading.Timer(new TimerCallback(_timerOpening_Tick), null, System.Threading.Timeout.Infinite, 600);
            }
            _timerOpening.Change(System.Threading.Timeout.Infinite, 600);
        } //_timerOpening_Stop

        /// <summary>
        /// Timer for openning port
        /// </summary>
        /// <param name="state">(Unused)</param>
        private void _timerOpening_Tick(Object state)
        {
            try
            {
                // While IgnoreWatchDog is set, the tick returns without stopping the timer. The
                // timer keeps firing each period and checks the flag again.
                if (MyGLOBAL.IgnoreWatchDog == true)
                {
                    return;
                }

                // The timer is stopped before the callback, so one timeout is reported once per
                // start. Any exception from the callback is swallowed.
                _timerOpening_Stop();
                _DelegatePortOpenedWrited(PortName, false, false);
            }
            catch (Exception ex)
            {
            }
        } //_timerOpening_Tick


        /// <summary>
        /// Starts timer for port writing
        /// </summary>
        private void _timerWriting_Start()
        {
            int TIMER_PERIOD = 600;
            if (MyGLOBAL.DEBUG == true)
            {
                TIMER_PERIOD = 1000;
            }

            if (_timerWriting == null)
            {
                _timerWriting = new System.Threading.Timer(new TimerCallback(_timerWriting_Tick), null, System.Threading.Timeout.Infinite, TIMER_PERIOD);
            }
            _timerWriting.Change(TIMER_PERIOD, TIMER_PERIOD);
        } //_timerWriting_Start

        /// <summary>
        /// Stops timer for port writing
        /// </summary>
        private void _timerWriting_Stop()
        {
            if (_timerWriting == null)
            {
                _timerWriting = new System.Threading.Timer(new TimerCallback(_timerWriting_Tick), null, System.Threading.Timeout.Infinite, 600);
            }
            _timerWriting.Change(System.Threading.Timeout.Infinite, 600);
        } //_timerWriting_Stop

        /// <summary>
        /// Timer for writing to port
        /// </summary>
        /// <param name="state">(Unused)</param>
        private void _timerWriting_Tick(Object state)
        {
            try
            {
                // Same pattern as the opening tick, but the callback gets writing = true to mark a
                // write timeout.
                _timerWriting_Stop();
                _DelegatePortOpenedWrited(PortName, false, true);
            }
            catch (Exception ex)
            {
            }
        } //_timerWriting_Tick

        #endregion

        #region getters and setters

        /// <summary>
        /// True only when PortName, compared case-insensitively, is in the current system port list
        /// and comPort is open. For example, "com3" matches "COM3". A null or empty list, or any
        /// exception, gives false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    List<string> myCOMs = MySerialCommunication.COMs;
                    if (myCOMs == null || myCOMs.Count == 0) return false;

                    bool comExist = false;
                    for (int i = 0; i < myCOMs.Count; i++)
                    {
                        if (myCOMs[i].ToUpper() == this.PortName.ToUpper())
                        {
                            comExist = true;
                            break;
                        }
                    }

                    return comExist && (comPort != null) && comPort.IsOpen;
                }
                catch
                {
                    return false;
                }
            }
        }


        public string BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }

        public string Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }

        public string StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }

        public string DataBits
        {
            get { return _dataBits; }
            set { _dataBits = value; }
        }

        public string PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }

        public MyDelegateDataRecieved DelegateDataRecieved
        {
            get { return _DelegateDataRecieved; }
            set { _DelegateDataRecieved = value; }
        }

        /// <summary>
        /// Getter that gets COM port's names
        /// </summary>
        public static List<string> COMs
        {
            get
            {
                try
                {
                    // A fresh snapshot is taken on every read. On failure it returns null, which
                    // IsConnected treats as not connected.
                    return new List<string>(System.IO.Ports.SerialPort.GetPortNames());
                }
                catch
                {
                    return null;
                }
            }
        } //COMs
        #endregion

        #region constructors
        /// <summary>
        /// Stores the settings without parsing them and hooks the port events. Nothing is opened
        /// until OpenPort.
        /// </summary>
        public MySerialCommunication(string baud, string par, string sBits, string dBits, string name, MyDelegateDataRecieved aDelegateDataRecieved, MyDelegatePortOpenedWrited aDelegatePortOpened)
        {
            _baudRate = baud;
            _parity = par;
            _stopBits = sBits;
            _dataBits = dBits;
            _portName = name;

            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
            _DelegateDataRecieved = aDelegateDataRecieved;
            _DelegatePortOpenedWrited = aDelegatePortOpened;
        } //constructor MySerialCommunication

        private void comPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            try
            {
                // Reports the SerialError kind (for example a frame or overrun error) as an error
                // message.
                MyGLOBAL.DisplayData(MessageType.Error, "Error: " + e.EventType.ToString(), true);
            }
            catch (Exception ex)
            {
            }
        } //comPort_ErrorReceived

        /// <summary>
        /// Constructor
        /// </summary>
        public MySerialCommunication()
        {
            _baudRate = string.Empty;
            _parity = string.Empty;
            _stopBits = string.Empty;
            _dataBits = string.Empty;
            // All settings except the port name stay empty, so OpenPort fails on int.Parse until
            // they are set.
            _portName = "COM1";
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }

        #endregion


        #region public methods

        /// <summary>
        /// Method that writes data to serial port.
        /// </summary>
        /// <param name="aData">Data that will be written to serial port. This param must be byte[] array.</param>
        public void WriteData(Object aData)
        {
            try
            {
                // A non-byte[] argument throws InvalidCastException, which is shown through
                // DisplayData. A closed port is opened implicitly with comPort's current settings.
                byte[] myData = (byte[])aData;
                if (!(comPort.IsOpen == true)) comPort.Open();
                comPort.Write(myData, 0, myData.Length);
            }
            catch (Exception ex)
            {
                MyGLOBAL.DisplayData(MessageType.Error, ex.Message, true);
            }
        } //WriteData

        /// <summary>
        /// This method writes data to serial port asynchronously.
        /// </summary>
        /// <param name="aData">Data that will be written to serial port.</param>
        public void WriteDataAsynchronously(byte[] aData)
        {
            try
            {
                try
                {
                    // A previous write thread is aborted only if its state is exactly Running.
                    if (tWriteData != null)
                    {
                        if (tWriteData.ThreadState == System.Threading.ThreadState.Running)
                        {
                            tWriteData.Abort();
                        }
                    }
                }
                catch { }
                // WriteData matches ParameterizedThreadStart, so aData reaches it as an object.
                tWriteData = new Thread(WriteData);
                tWriteData.Start(aData);
            }
            catch
            {
            }
        } //WriteDataAsynchronously

        /// <summary>
        /// Method that opens serial port
        /// </summary>
        public bool OpenPort()
        {
            // The return value only says whether the opening thread started. The real result of
            // the open arrives later through _DelegatePortOpenedWrited.
            try
            {
                try
                {
                    if (tOpenPort != null)
                    {
                        if (tOpenPort.ThreadState == System.Threading.ThreadState.Running)
                        {
                            tOpenPort.Abort();
                        }
                    }
                }
                catch { }
                tOpenPort = new Thread(new ThreadStart(OpenPortAssynchronously));
                tOpenPort.Start();
                return true;
            } //try
            catch (Exception ex)
            {
                MyGLOBAL.DisplayData(MessageType.Error, ex.Message + "\n", true);
                return false;
            }
        } //OpenPort

        /// <summary>
        /// Method that opens port assynchronously
        /// </summary>
        private void OpenPortAssynchronously()
        {
            try
            {
                // The port is closed first because SerialPort refuses to change PortName while it
                // is open.
                if (comPort.IsOpen == true) comPort.Close();
                comPort.BaudRate = int.Parse(_baudRate);
                comPort.DataBits = int.Parse(_dataBits);
                // Enum.Parse expects member names such as "One" or "None". These are the strings
                // SetStopBitValues and SetParityValues put into the combo boxes.
                comPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), _stopBits);
                comPort.Parity = (Parity)Enum.Parse(typeof(Parity), _parity);
                comPort.PortName = _portName;
                // The watchdog is armed just before Open, which can block. If Open throws, the
                // Stop below is skipped, and the still-armed timer later reports failure through
                // the callback.
                _timerOpening_Start();
                comPort.Open();
                _timerOpening_Stop();
                //Mono never raises DataReceived on Linux (mono/mono#14118): poll the port instead
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // Loops while the port is open and calls the DataReceived handler with null
                    // arguments. The handler ignores its arguments. The loop sleeps 5 ms when no
                    // bytes are waiting and ends when the port closes or a read throws.
                    Thread tReadData = new Thread(() =>
                    {
                        try
                        {
                            while (comPort.IsOpen)
                            {
                                if (comPort.BytesToRead > 0) comPort_DataReceived(comPort, null);
                                else Thread.Sleep(5);
                            }
                        }
                        catch { }
                    });
                    // Marked as a background thread so the loop cannot keep the process alive
                    // after the UI exits.
                    tReadData.IsBackground = true;
                    tReadData.Start();
                }
                // Success is reported only after Open has returned and the watchdog has been
                // stopped.
                this._DelegatePortOpenedWrited(_portName, true, false);
            } //try
            catch (Exception ex)
            {
                MyGLOBAL.DisplayData(MessageType.Error, ex.Message + "\n", true);
            }
        } //OpenPortAssynchronously

        /// <summary>
        /// Closes serial port asynchronously.
        /// </summary>
        /// <returns></returns>
        public bool ClosePort()
        {
            // Returns true at once, before the port is actually closed. If the port is not open,
            // no thread is started.
            try
            {
                if (comPort != null && comPort.IsOpen == true)
                {
                    Thread cp = new Thread(new ThreadStart(ClosePortAssynchronously));
                    cp.Start();
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        } //ClosePort
        private void ClosePortAssynchronously()
        {
            try
            {
                if (comPort != null && comPort.IsOpen == true)
                {
                    // Both buffers are discarded before Close, so pending input and output are
                    // dropped, not delivered.
                    comPort.DiscardInBuffer();
                    comPort.DiscardOutBuffer();
                    comPort.Close();
                }
            }
            catch { }
        } //ClosePortAssynchronously


        /// <summary>
        /// Method that sets Parity Values to combobox
        /// </summary>
        /// <param name="obj">Combobox</param>
        public void SetParityValues(Object obj)
        {
            try
            {
                // Adds every Parity member name, the same strings OpenPortAssynchronously later
                // parses. A non-ComboBox argument is ignored.
                foreach (string s in Enum.GetNames(typeof(Parity)))
                {
                    ((ComboBox)obj).Items.Add(s);
                }
            }
            catch
            {
            }
        } //SetParityValues        

        /// <summary>
        /// Method that sets StopBits Values to combobox
        /// </summary>
        /// <param name="obj">Combobox</param>
        public void SetStopBitValues(Object obj)
        {
            try
            {
                // Adds every StopBits member name, including "None", which SerialPort rejects when
                // it is applied.
                foreach (string s in Enum.GetNames(typeof(StopBits)))
                {
                    ((ComboBox)obj).Items.Add(s);
                }
            }
            catch
            {
            }
        } //SetStopBitValues


        /// <summary>
        /// Method that sets Name Values to combobox
        /// </summary>
        /// <param name="obj">Combobox</param>
        public void SetPortNameValues(Object obj)
        {
            try
            {
                // Takes the port names present right now. Ports added later need another call.
                foreach (string s in SerialPort.GetPortNames())
                {
                    ((ComboBox)obj).Items.Add(s);
                }
            }
            catch
            {
            }
        } //SetPortNameValues
        #endregion

        #region HandlersAndEvents
        /// <summary>
        /// Event handler for receiving data
        /// </summary>
        /// <param name="sender">Reference to the object that sends event</param>
        /// <param name="e">Event arguments</param>
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on each DataReceived event and each polling pass. All parsing works on the
            // shared Recieved_bytes buffer.
            try
            {
                //Receive data from serial port and store it in byte array
                int i = comPort.BytesToRead;

                //Read data
                byte[] rec_bytes_portion = new byte[i];
                // Reads exactly the count reported by BytesToRead, so new bytes are always
                // appended after older, unfinished ones.
                comPort.Read(rec_bytes_portion, 0, i);

                //Add new data
                if (Recieved_bytes == null) Recieved_bytes = new List<byte>();
                Recieved_bytes.AddRange(rec_bytes_portion);

                //Recieve whole packer (data + header/footer)                    
                bool block = true;
                // Extracts as many complete packets as the buffer holds before returning.
                while (block == true)
                {
                    //Find first header (0xFF)
                    int i_ofs = 0;
                    // Leading bytes are removed until a header is first. For example, [12, FF, 40,
                    // FE] becomes [FF, 40, FE].
                    while (i_ofs < Recieved_bytes.Count)
                    {
                        if (Recieved_bytes[i_ofs] == MyPacket.Header)
                        {
                            break;
                        }
                        else
                        {
                            Recieved_bytes.RemoveAt(i_ofs);
                        }
                    } //while

                    //If header 0xFF exist, find footer (0xFE)
                    if (Recieved_bytes.Count > 0)
                    {
                        // The scan starts at index 0, the header. A footer at index k makes bytes
                        // 0..k one packet. For example, [FF, 40, 01, 00, 22, FE, FF, 41] yields 6
                        // bytes and leaves [FF, 41].
                        i_ofs = 0;
                        while (i_ofs < Recieved_bytes.Count)
                        {
                            if (Recieved_bytes[i_ofs] == MyPacket.Footer)
                            {
                                List<byte> data = Recieved_bytes.GetRange(0, i_ofs + 1);

                                // The packet is decoded and passed on whatever its CRC is. The
                                // receiver has to check CRC_sum itself.
                                MyPacket aPacket = new MyPacket(data);
                                _DelegateDataRecieved(aPacket);

                                // In either branch the packet's bytes are removed, and the next
                                // pass looks for a new header.
                                if (aPacket.CRC_sum != 0)
                                {
                                    Recieved_bytes.RemoveRange(0, i_ofs + 1);
                                    i_ofs = 0;
                                    break;
                                }
                                else
                                {
                                    Recieved_bytes.RemoveRange(0, i_ofs + 1);
                                    i_ofs = 0;
                                    break;
                                }
                            }
                            else
                            {
                                i_ofs++;
                            }
                        } //while
                        // If no footer was found, i_ofs equals Count and the unfinished packet
                        // stays for the next event. An empty buffer after removal (0 >= 0) also
                        // ends the loop.
                        if (i_ofs >= Recieved_bytes.Count)
                        {
                            block = false;
                        }
                    }
                    else
                    {
                        // The buffer held no header at all, so nothing is left to frame.
                        block = false;
                    }
                } //while                
            }
            catch
            {
            }
        } //comPort_DataReceived

        #endregion
    }
    #endregion
}
