/*
 * Drives a serial device through a request/reply state machine. Each public Send_* method builds a
 * MyPacket, sets _Comm_state to the reply it expects and calls SendPacket, which writes the bytes,
 * remembers the packet and arms a one-shot retry timer. MyRP02_dataRecieved, called back by
 * MySerialCommunication, matches each packet against _Comm_state, updates PITs, History or
 * SetupPacket, reports to the parent through the state delegate and in several states sends the
 * next request itself. Without a reply, _timer_Tick resends the last packet, or during the info
 * query moves on to the next COM port. A second 200 ms timer drops the link after 12 seconds of
 * silence, and while OFFLINE is set, PIT writes and CSV imports change only the local 1000-slot
 * PITs list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace ctecka
{
	public class MyRP02
	{
		/// <summary>
		/// Port names from MySerialCommunication.COMs, tried in order while searching; the index is
		/// the port being tried and stays -1 until a scan finds at least one port.
		/// </summary>
		private List<string> _COMs_available = null;
		private int _COMs_available_index = -1;
		/// <summary>
		/// Replaced by a new instance on every OpenCommunication attempt; IsConnected also depends
		/// on it.
		/// </summary>
		private MySerialCommunication _serial = null;
		private MyDelegateStateRP02Changed _DelegateStateChanged = null;
		/// <summary>
		/// Set when a port opening starts and when a packet arrives that is not the echo of the
		/// last sent one; the status timer compares it against 12 seconds.
		/// </summary>
		public DateTime _TimeLastPacketRecieved;
		/// <summary>
		/// SendStateToParent resets this to null whenever it reports disconnection, no response or
		/// device not found.
		/// </summary>
		public string _Password = null;
		/// <summary>
		/// Retry watchdog, created lazily; every tick stops it first, so it fires at most once per
		/// SendPacket.
		/// </summary>
		Timer _timer = null;
		/// <summary>
		/// Link monitor, started only after the device answers the info query and stopped by
		/// CloseCommunication.
		/// </summary>
		Timer _timerStateInfo = null;
		private readonly object _lock = new object(); // the watchdog and the received packets change the state one at a time

		/// <summary>
		/// The reply currently awaited; MyRP02_dataRecieved dispatches on this value and ignores
		/// every packet while it is disconected.
		/// </summary>
		private MyState _Comm_state = MyState.disconected;
		/// <summary>
		/// Stays true until the info reply arrives; while true, Send_W_PIT_write changes only the
		/// local PITs list.
		/// </summary>
		public bool OFFLINE = true;
		/// <summary>
		/// Resent by the retry timer and compared with incoming packets to recognise the echo;
		/// Packet_sended is true from a send until that echo, and during that time every
		/// non-matching packet is ignored.
		/// </summary>
		private MyPacket Packet_last_sended = null;
		private bool Packet_sended = false;
		/// <summary>
		/// Request interrupted by a password request, replayed with its saved state once the
		/// password is accepted.
		/// </summary>
		private MyPacket auth_packet_to_send = null;
		private MyState auth_state_to_packet = MyState.idle;

		/// <summary>
		/// First position of the PIT block currently being read.
		/// </summary>
		private int _PIT_index = 0;
		/// <summary>
		/// Queue of PITs still to be written or deleted online; each reply from the device sends
		/// the next item.
		/// </summary>
		private List<MyPIT_info> _PIT_list_to_write_delete = new List<MyPIT_info>();
		public int PIT_last_writed_position = 0;
		/// <summary>
		/// Filled with position 1000, outside the 0..999 table, when a reader packet arrives during
		/// W_PIT_waiting.
		/// </summary>
		public MyPIT_info PIT_from_reader = null;
		/// <summary>
		/// Position requested after the device reported an access through its submenu, -1 when none
		/// is pending; a single-PIT reply at this position is logged as an access instead of being
		/// stored.
		/// </summary>
		private int _PIT_from_RP02_index = -1;
		private byte _PIT_from_RP02_sensor = 0;

		private int _History_index = 0;

		/// <summary>
		/// Indexed by position; the constructor fills 1000 null slots so positions 0..999 can be
		/// assigned directly.
		/// </summary>
		public List<MyPIT_info> PITs = null;
		public List<MyHistory_info> History = null;
		public MyPacket SetupPacket = null;

		/// <summary>
		/// Counter of the last received packet; outgoing requests use its successor.
		/// </summary>
		private byte _Counter = 0;
		/// <summary>
		/// Taken from the SerialNumber of the info reply and sent as the target address in every
		/// later request.
		/// </summary>
		private ushort _Device_Adress = 0x0;

		/// <summary>
		/// The timer is created disabled (Infinite due time) and then armed, so the first tick
		/// comes aPeriod ms after this call.
		/// </summary>
		private void _timer_Start(int aPeriod)
		{
			if (_timer == null)
			{
				_timer = new Timer(_timer_Tick, null, Timeout.Infinite, aPeriod);
			}
			_timer.Change(aPeriod, aPeriod);
		}
		/// <summary>
		/// Creates the timer if needed so Change never runs on null; an Infinite due time disables
		/// it.
		/// </summary>
		private void _timer_Stop()
		{
			if (_timer == null)
			{
				_timer = new Timer(_timer_Tick, null, Timeout.Infinite, 1000);
			}
			_timer.Change(Timeout.Infinite, 1000);
		}
		private void _timerStateInfo_Start()
		{
			if (_timerStateInfo == null)
			{
				_timerStateInfo = new Timer(_timerStateInfo_Tick, null, Timeout.Infinite, 200);
			}
			_timerStateInfo.Change(200, 200);
		}
		private void _timerStateInfo_Stop()
		{
			if (_timerStateInfo == null)
			{
				_timerStateInfo = new Timer(_timerStateInfo_Tick, null, Timeout.Infinite, 200);
			}
			_timerStateInfo.Change(Timeout.Infinite, 200);
		}

		public MyState Comm_state { get { return _Comm_state; } }
		public bool IsConnected
		{
			get
			{
				// Needs a state other than disconected as well as a serial object that reports
				// itself connected.
				return _Comm_state != MyState.disconected && _serial != null && _serial.IsConnected;
			}
		}
		/// <summary>
		/// Returns the last received counter, not the next one; callers add 1.
		/// </summary>
		private byte Counter
		{
			get
			{
				return _Counter;
			}
		}
		public ushort Device_Adress
		{
			get { return _Device_Adress; }
		}
		public string Device_AdressHEX
		{
			get
			{
				// Splits the 16-bit address into high and low bytes, e.g. 0xC028 gives 0xC0 then
				// 0x28, before converting to hex.
				return MyGLOBAL.ByteToHex(new byte[] { (byte)((_Device_Adress & 0x0000FF00) >> 8), (byte)(_Device_Adress & 0x000000FF) });
			}
		}
		public string Device_COM_name
		{
			get
			{
				// A fixed global port number wins, e.g. 3 gives "COM3"; otherwise the name of the
				// scanned port; an empty string if neither applies.
				string s = "";
				if (MyGLOBAL.COM_port_number > -1)
				{
					s = "COM" + MyGLOBAL.COM_port_number.ToString();
				}
				else if (_COMs_available != null && _COMs_available_index > -1 && _COMs_available_index < _COMs_available.Count)
				{
					s = _COMs_available[_COMs_available_index];
				}
				return s;
			}
		}

		public MyRP02(MyDelegateStateRP02Changed aDelegateStateChanged)
		{
			_serial = null;
			_Device_Adress = 0x00;
			_DelegateStateChanged = aDelegateStateChanged;
			_timer = null;
			_timerStateInfo = null;
			PITs = new List<MyPIT_info>();
			for (int i = 0; i < 1000; i++)
			{
				PITs.Add(null);
			}
			_PIT_list_to_write_delete = new List<MyPIT_info>();
			History = new List<MyHistory_info>();
			OFFLINE = true;
		}
		/// <summary>
		/// Runs on a thread-pool thread under _lock. In idle it does nothing; in Q_info no answer
		/// came from this port, so the next port is tried; in any other state the last packet is
		/// resent with a 2000 ms watchdog. Exceptions are swallowed.
		/// </summary>
		private void _timer_Tick(object state)
		{
			Monitor.Enter(_lock);
			try
			{
				_timer_Stop();
				if(_Comm_state == MyState.disconected)
				{
					return;
				}
				else if(_Comm_state == MyState.idle)
				{
				}
				else if(_Comm_state == MyState.Q_info)
				{
					OpenCommunication(false, MyGLOBAL.COM_port_number);
				}
				else
				{
					SendPacket(Packet_last_sended, 2000);
				}
			}
			catch
			{
			}
			finally
			{
				Monitor.Exit(_lock);
			}
		}
		/// <summary>
		/// With IgnoreWatchDog set, refreshing the timestamp keeps silence from ever building up.
		/// </summary>
		private void _timerStateInfo_Tick(object state)
		{
			try
			{
				if(MyGLOBAL.IgnoreWatchDog)
				{
					_TimeLastPacketRecieved = DateTime.Now;
					return;
				}
				// For example, a last packet 12.5 s ago overflows: the state becomes disconected
				// and both reports are sent; later ticks skip the check because of the state test
				// above.
				bool TimeOverflowed = (DateTime.Now - _TimeLastPacketRecieved).TotalSeconds > 12.0;
				if(_Comm_state != MyState.disconected)
				{
					if(!IsConnected || TimeOverflowed)
					{
						OFFLINE = true;
						_Comm_state = MyState.disconected;
						if(TimeOverflowed)
						{
							SendStateToParent(MyStateRP02Change.RP02_no_response);
						}
						SendStateToParent(MyStateRP02Change.RP02_disconnected);
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns 0 once an open attempt has started, with the outcome arriving later in
		/// PortOpened, or -1 when no port is left or opening throws. aStartsAgain true begins a
		/// fresh scan; false moves to the next scanned port.
		/// </summary>
		public int OpenCommunication(bool aStartsAgain, int aCOM_number)
		{
			try
			{
				// A fixed port number is never rescanned: a retry for it reports the device as not
				// found straight away.
				if (!aStartsAgain && aCOM_number > -1)
				{
					SendStateToParent(MyStateRP02Change.RP02_not_found);
					return -1;
				}
				// Restarts the 12 s silence measurement from the moment of opening.
				_TimeLastPacketRecieved = DateTime.Now;
				if(_serial != null)
				{
					_serial.ClosePort();
				}
				// Refreshes the port list and starts at index 0; if no port exists the index keeps
				// its old value, -1 before any scan.
				if(aStartsAgain || _COMs_available_index < 0)
				{
					string s = "";
					if (MyGLOBAL.COM_port_number > -1)
					{
						s = " (COM" + MyGLOBAL.COM_port_number.ToString() + ")";
					}
					MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG1", "Searching device") + s, false, true, true);
					_COMs_available = MySerialCommunication.COMs;
					if(_COMs_available!= null && _COMs_available.Count > 0)
					{
						_COMs_available_index = 0;
					}
				}
				else if (!aStartsAgain)
				{
					// For example, with 3 ports and index 2 the index becomes 3, which is past the
					// end, so the search ends.
					_COMs_available_index++;
					if (_COMs_available == null || _COMs_available_index >= _COMs_available.Count)
					{
						SendStateToParent(MyStateRP02Change.RP02_not_found);
						return -1;
					}
				}
				if (_COMs_available_index < 0 && aCOM_number <= -1)
				{
					SendStateToParent(MyStateRP02Change.RP02_not_found);
					return -1;
				}
				// The fixed number is used by default; the scanned name is used only when no fixed
				// number was passed.
				string q = "com" + aCOM_number.ToString();
				if(_COMs_available_index > -1 && aCOM_number <= -1)
				{
					q = _COMs_available[_COMs_available_index];
				}
				_serial = null;
				// A new serial object for each attempt, wired to the packet handler and to
				// PortOpened for open and write results.
				_serial = new MySerialCommunication("9600", "None", "1", "8", q, new MyDelegateDataRecieved(MyRP02_dataRecieved), new MyDelegatePortOpenedWrited(PortOpened));
				MyGLOBAL.DisplayData(MessageType.Normal, "Port opening..." + _serial.PortName, true);
				_serial.OpenPort();
				return 0;
			}
			catch
			{
				SendStateToParent(MyStateRP02Change.RP02_not_found);
				MyGLOBAL.DisplayData(MessageType.Error, "Error to open COM port", true);
				return -1;
			}

		}
		/// <summary>
		/// Ignores callbacks from a port other than the current one. A successful open sends the
		/// info query; a failed open, or any callback with aWriting set, moves on to the next port.
		/// </summary>
		public void PortOpened(string aPortName, bool IsOpenedWritedSuccesfuly, bool aWriting)
		{
			try
			{
				if(aPortName != _serial.PortName)
				{
					return;
				}
				if (!aWriting)
				{
					if (IsOpenedWritedSuccesfuly)
					{
						MyGLOBAL.DisplayData(MessageType.Normal, "Port opened succefully..." + _serial.PortName, true);
						Send_Q_info();
					}
					else
					{
						OpenCommunication(false, MyGLOBAL.COM_port_number);
					}
				}
				else
				{
					OpenCommunication(false, MyGLOBAL.COM_port_number);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// The disconected state makes later packets and any pending retry tick do nothing; the
		/// status timer is stopped here.
		/// </summary>
		public int CloseCommunication()
		{
			try
			{
				if (_serial != null)
				{
					_serial.ClosePort();
				}
				OFFLINE = true;
				_Comm_state = MyState.disconected;
				_timerStateInfo_Stop();
				SendStateToParent(MyStateRP02Change.RP02_disconnected);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		/// <summary>
		/// SendPacket(null) sends the single info byte with a short watchdog; the reply is
		/// recognised in the Q_info branch of MyRP02_dataRecieved.
		/// </summary>
		public int Send_Q_info()
		{
			try
			{
				_Comm_state = MyState.Q_info;
				MyGLOBAL.DisplayData(MessageType.Normal, "Sending request for RP02", true);
				SendPacket(null);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_Q_state()
		{
			try
			{
				// Two zero data bytes; no branch of the receive handler matches Q_loop_state, so
				// only the echo handling sees the reply.
				List<byte> sendData = new List<byte>(new byte[2]);
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b00, (byte)(Counter + 1), _Device_Adress, sendData);

				_Comm_state = MyState.Q_loop_state;
				SendPacket(packToSend);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_Q_setup()
		{
			try
			{
				List<byte> sendData = new List<byte>(new byte[2]);
				// First data byte 0x10 asks for the settings; the reply is kept in SetupPacket.
				sendData[0] = 0x10;
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b00, (byte)(Counter + 1), _Device_Adress, sendData);

				_Comm_state = MyState.Q_setting;
				SendPacket(packToSend);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_Q_PITs8_return(int aPositionFrom, bool aOnlyOne)
		{
			try
			{
				if (aPositionFrom < 0)
				{
					aPositionFrom = 0;
				}
				if(aPositionFrom > 999)
				{
					aPositionFrom = 999;
				}
				_PIT_index = aPositionFrom;
				// The position is clamped to 0..999 and packed as decimal digits: b1 holds the
				// units plus 0x20 for one PIT or 0x30 for a block, and b2 holds the hundreds and
				// tens nibbles. For example, 437 as a block gives b1 0x37 and b2 0x43.
				byte b1 = (byte)(((aPositionFrom % 10) & 0x0F));
				if(aOnlyOne)
				{
					b1 |= 0x20;
				}
				else
				{
					b1 |= 0x30;
				}
				byte b2 = (byte)((((aPositionFrom / 100) << 4) & 0xF0) | (((aPositionFrom / 10) - ((aPositionFrom / 100) * 10)) & 0x0F));
				List<byte> sendData = new List<byte>(new byte[] { b1, b2 });
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b00, (byte)(Counter + 1), _Device_Adress, sendData);

				_Comm_state = MyState.Q_PIT_return;
				SendPacket(packToSend);
				SendStateToParent(MyStateRP02Change.PITs_reading);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_Q_History_return(int aPositionFrom)
		{
			try
			{
				if (aPositionFrom < 0)
				{
					aPositionFrom = 0;
				}
				if (aPositionFrom > 999)
				{
					aPositionFrom = 999;
				}
				_History_index = aPositionFrom;
				// Same digit packing with 0x40 in b1, e.g. position 16 gives b1 0x46 and b2 0x01.
				byte b1 = (byte)(((aPositionFrom % 10) & 0x0F));
				b1 |= 0x40;
				byte b2 = (byte)((((aPositionFrom / 100) << 4) & 0xF0) | (((aPositionFrom / 10) - ((aPositionFrom / 100) * 10)) & 0x0F));
				List<byte> sendData = new List<byte>(new byte[] { b1, b2 });
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b00, (byte)(Counter + 1), _Device_Adress, sendData);

				_Comm_state = MyState.Q_History_return;
				SendPacket(packToSend);
				SendStateToParent(MyStateRP02Change.History_reading);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		/// <summary>
		/// Sends nothing; it only switches from idle to waiting, so the next reader packet is
		/// captured as PIT_from_reader.
		/// </summary>
		public int Wait_for_PIT()
		{
			try
			{
				if(_Comm_state == MyState.idle)
				{
					SendStateToParent(MyStateRP02Change.PIT_from_reader_waiting);
					_Comm_state = MyState.W_PIT_waiting;
				}
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		/// <summary>
		/// Offline, each entry is stored at its position and the last position is remembered; an
		/// empty list still reports success. Online, only the first entry is sent, and the caller's
		/// own list, with that entry removed, becomes the queue that later replies work through. An
		/// empty online list throws and returns -1.
		/// </summary>
		public int Send_W_PIT_write(List<MyPIT_info> aPIT_list, bool aDelete)
		{
			#region Offline
			try
			{
				if (OFFLINE)
				{
					int lastPosition = -1;
					for (int i = 0; i < aPIT_list.Count; i++)
					{
						PITs[aPIT_list[i].Position] = aPIT_list[i];
						lastPosition = aPIT_list[i].Position;
					}
					if (lastPosition > -1)
					{
						PIT_last_writed_position = lastPosition;
					}

					if (aDelete)
					{
						SendStateToParent(MyStateRP02Change.PIT_deleted);
					}
					else
					{
						SendStateToParent(MyStateRP02Change.PIT_writed);
					}
					return 0;
				}
			}
			catch
			{
				return -1;
			}
			#endregion
			#region Online
			try
			{
				MyPIT_info curr_pack = aPIT_list[0];
				_PIT_list_to_write_delete = aPIT_list;
				_PIT_list_to_write_delete.RemoveAt(0);

				if (curr_pack == null)
				{
					return -1;
				}

				// Data layout: packed position with 0x10 in b1, the serial-number bytes, the mask,
				// then the description bytes.
				byte b1 = (byte)(((curr_pack.Position % 10) & 0x0F));
				b1 |= 0x10;// 0x10 pro psaní
				byte b2 = (byte)((((curr_pack.Position / 100) << 4) & 0xF0) | (((curr_pack.Position / 10) - ((curr_pack.Position / 100) * 10)) & 0x0F));

				List<byte> sendData = new List<byte>();
				sendData.Add(b1);
				sendData.Add(b2);
				sendData.AddRange(curr_pack.SerialNumber);
				sendData.Add(curr_pack.Mask);
				sendData.AddRange(curr_pack.Description);
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b11, (byte)(Counter + 1), Device_Adress, sendData);

				if (aDelete)
				{
					_Comm_state = MyState.W_PIT_delete;
				}
				else
				{
					_Comm_state = MyState.W_PIT_write;
				}
				PIT_last_writed_position = curr_pack.Position;
				SendPacket(packToSend);
				if (aDelete)
				{
					SendStateToParent(MyStateRP02Change.PITs_deleting);
				}
				else
				{
					SendStateToParent(MyStateRP02Change.PITs_writing);
				}
                    return 0;
			}
			catch
			{
				return -1;
			}
			#endregion
		}
		public int Send_W_PIT_delete(List<int> aListToDelete)
		{
			try
			{
				if (aListToDelete == null)
				{
					return -1;
				}
				// A deletion is a write of the position with all-0xFF content: five serial bytes,
				// mask 0xFF and sixteen description bytes.
				List<byte> Description = new List<byte>(0x10);
				for (int i = 0; i < 0x10; i++)
				{
					Description.Add(0xFF);
				}
				List<MyPIT_info> PIT_info_list = new List<MyPIT_info>();
				for (int i = 0; i < aListToDelete.Count; i++)
				{
					MyPIT_info pit = new MyPIT_info(aListToDelete[i], new List<byte>(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }), 0xFF, Description);
					PIT_info_list.Add(pit);
				}
				if (!OFFLINE)
				{
					MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG10", "Deleting"), false, true, true);
				}
				return Send_W_PIT_write(PIT_info_list, true);
			}
			catch
			{
				return -1;
			}
		}
		/// <summary>
		/// Completion is detected by the echo alone, in the W_setting check inside
		/// MyRP02_dataRecieved.
		/// </summary>
		public int Send_W_setup(List<byte> aDataSetup)
		{
			try
			{
				if (aDataSetup == null || aDataSetup.Count == 0)
				{
					return -1;
				}
				List<byte> sendData = new List<byte>(aDataSetup);
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, (byte)(Counter + 1), _Device_Adress, sendData);

				_Comm_state = MyState.W_setting;
				SendPacket(packToSend);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_W_password(string aPassword, bool aChange)
		{
			try
			{
				if(aPassword == null)
				{
					aPassword = "";
				}
				List<byte> sendData = new List<byte>();
				// 0xF0 changes the password, 0xE0 authenticates. Six character bytes follow,
				// truncated or padded with 0xFF, e.g. "abc" gives E0 'a' 'b' 'c' FF FF FF. The
				// resulting seven data bytes are what the password-request branch of
				// MyRP02_dataRecieved checks for.
				byte setting = 0xF0;
				if(!aChange)
				{
					setting = 0xE0;
				}
				sendData.Add(setting);
				for (int i = 0; i < 6; i++)
				{
					if (aPassword.Length > i)
					{
						// The cast keeps only the low byte of each char.
						sendData.Add((byte)aPassword[i]);
					}
					else
					{
						sendData.Add(0xFF);
					}
				}
				// For example, a last counter of 14 gives 15, which wraps to 0.
				int packCounter = Counter + 1;
				if (packCounter >= 15)
				{
					packCounter = 0;
				}
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, (byte)packCounter, _Device_Adress, sendData);

				if (aChange)
				{
					_Comm_state = MyState.W_password_set;
					MyGLOBAL.DisplayData(MessageType.Normal, "Changing password", true);
				}
				else
				{
					_Comm_state = MyState.W_password_auth;
					MyGLOBAL.DisplayData(MessageType.Normal, "Sending auth. password", true);
				}
				SendPacket(packToSend);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Send_W_DeleteAll()
		{
			try
			{
				string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG10", "Deleting");
				MyGLOBAL.DisplayData(MessageType.Normal, s, false, true, true);
				// The state is set before sending, so any packet received in W_delete_all clears
				// the local PITs and History.
				_Comm_state = MyState.W_delete_all;
				return Send_W_SubmenuSet(0x01, 0x06);
			}
			catch
			{
				return -1;
			}
		}
		private int Send_W_SubmenuSet(byte aV, byte aMenu)
		{
			try
			{
				List<byte> sendData = new List<byte>();
				// First byte is 0xC0 combined with aV in the high nibble and aMenu in the low one,
				// e.g. aV 1 and menu 6 give 0xD6, followed by two zero bytes; the watchdog allows
				// 5000 ms.
				sendData.Add((byte)(0xC0 | ((aV << 4) & 0xF0) | (aMenu & 0x0F)));
				sendData.Add(0x00);
				sendData.Add(0x00);
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.PC_b11, MyPacket.MyMessageType.b10, (byte)(Counter + 1), _Device_Adress, sendData);

				SendPacket(packToSend, 5000);
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Stop_reading_PITs()
		{
			try
			{
				// Cleared even when no PIT read is running; returning to idle stops the chained
				// block requests in the receive handler.
				MyGLOBAL.Reading_in_progress = false;
				if (_Comm_state == MyState.Q_PIT_return)
				{
					MyGLOBAL.DisplayData(MessageType.Normal, "Stop reading", true);
					MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
					_Comm_state = MyState.idle;
					_PIT_index = 1000;
					SendStateToParent(MyStateRP02Change.PITs_readed);
				}
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Stop_reading_History()
		{
			try
			{
				if (_Comm_state == MyState.Q_History_return)
				{
					_Comm_state = MyState.idle;
					MyGLOBAL.DisplayData(MessageType.Normal, "Stop reading history", true);
					MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
					SendStateToParent(MyStateRP02Change.Histroy_readed);
				}
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int Stop_waiting_PIT()
		{
			try
			{
				if (_Comm_state == MyState.W_PIT_waiting)
				{
					_Comm_state = MyState.idle;
					MyGLOBAL.DisplayData(MessageType.Normal, "Stop PIT waiting", true);
					MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
					SendStateToParent(MyStateRP02Change.PITs_readed);
				}
				return 0;
			}
			catch
			{
				return -1;
			}
		}
		public int SimulaceCtecky()
		{
			try
			{
				// For example, a last counter of 15 gives 16, which wraps to 0. The packet carries
				// the reader device type, a fixed address and six fixed data bytes.
				byte Counter = (byte)(this.Counter + 1);
				if (Counter > 15)
				{
					Counter = 0;
				}
				MyPacket packToSend = new MyPacket(MyPacket.MyDevice.reader_b01, MyPacket.MyMessageType.b01, Counter, 0xC028, new List<byte>(new byte[] { 0x01, 0x08, 0x21, 0xA4, 0xF2, 0x01 }));

				_Comm_state = MyState.reader_simulation;
				SendPacket(packToSend);
				return 0;
			}
			catch
			{
				return -1;
			}
		}

		private void SendPacket(MyPacket aPacket)
		{
			// Default watchdog of 1000 ms.
			SendPacket(aPacket, 1000);
		}
		/// <summary>
		/// Does nothing without a serial object. A real packet is written in encoded form; a null
		/// packet sends the single info byte asynchronously with a 400 ms watchdog, or 2000 ms
		/// under DEBUG. In both cases the packet (null for the info query) is remembered as the one
		/// awaiting its echo, and the retry timer is armed.
		/// </summary>
		private void SendPacket(MyPacket aPacket, int aWatchDogPeriod_ms)
		{
			try
			{
				if (_serial != null)
				{
					Byte[] bytes = null;
					int watchDogDelay = aWatchDogPeriod_ms;
						if(aPacket != null && aPacket.Packet_data_encoded != null)
						{
							bytes = aPacket.Packet_data_encoded.ToArray();
							MyGLOBAL.DisplayData(MessageType.Outgoing, MyGLOBAL.ByteToHex(aPacket.Packet_data.ToArray()) + "\n", true);
							_serial.WriteData(bytes);
						}
						else
						{
							watchDogDelay = 400;
							if (MyGLOBAL.DEBUG)
							{
								watchDogDelay = 2000;
							}
							bytes = new byte[] { 0x3F };
							MyGLOBAL.DisplayData(MessageType.Outgoing, MyGLOBAL.ByteToHex(bytes) + "\n", true);
							_serial.WriteDataAsynchronously(bytes);
						}
					Packet_last_sended = aPacket;
					Packet_sended = true;
					_timer_Start(watchDogDelay);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Parses a fixed hex frame into a MyPacket and writes it; it needs an existing _serial and
		/// catches no exception.
		/// </summary>
		public void SendTry()
		{
			List<byte> b = MyGLOBAL.HexToByte("FF EF 01 00 F0 FF FF FF FF FF FF 5B FE");
			MyPacket p = new MyPacket(b, true);
			_serial.WriteData(p.Packet_data_encoded.ToArray());
			MyGLOBAL.DisplayData(MessageType.Outgoing, MyGLOBAL.ByteToHex(p.Packet_data.ToArray()) + " | " + MyGLOBAL.ByteToHex(p.Packet_data_encoded.ToArray()), true);
		}
		/// <summary>
		/// May run on timer or serial callback threads. The three link-loss states clear _Password
		/// before the delegate is called; delegate exceptions are swallowed.
		/// </summary>
		private void SendStateToParent(MyStateRP02Change aState)
		{
			try
			{
				if (aState == MyStateRP02Change.RP02_disconnected || aState == MyStateRP02Change.RP02_no_response || aState == MyStateRP02Change.RP02_not_found)
				{
					_Password = null;
				}
				if (_DelegateStateChanged == null)
				{
					return;
				}
				_DelegateStateChanged(aState);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs under _lock so it cannot interleave with a retry tick. Every exception is swallowed
		/// and the lock is released in finally.
		/// </summary>
		private void MyRP02_dataRecieved(MyPacket aPacket)
		{
			Monitor.Enter(_lock);
			try
			{
				if (_Comm_state == MyState.disconected)
				{
					return;
				}
				if (aPacket == null)
				{
					return;
				}
				// A packet with a nonzero CRC_sum is logged as an error but still processed below.
				if (aPacket.CRC_sum != 0)
				{
					MyGLOBAL.DisplayData(MessageType.Error, "CRC error for packet: " + MyGLOBAL.ByteToHex(aPacket.Packet_data_encoded.ToArray()) + "\n", true);
				}
				else
				{
					MyGLOBAL.DisplayData(MessageType.Incoming, MyGLOBAL.ByteToHex(aPacket.Packet_data.ToArray()) + "\n", true);
				}
				// Taken from every packet, so the next request uses the device's latest counter
				// plus one.
				_Counter = aPacket.Counter;
				//kdyz bylo posílano něco
				if (Packet_sended && Packet_last_sended != null)
				{
					//je stejný jak tento packet?
					if (!Packet_last_sended.IsSame(aPacket))
					{
						//není stejný...ignoruji
						return;
					}
					else
					{
						// The echo of the last packet completes a settings write and is otherwise
						// only consumed.
						Packet_sended = false;
						if(_Comm_state == MyState.W_setting)
						{
							_Comm_state = MyState.idle;
							SendStateToParent(MyStateRP02Change.Setup_writed);
						}
						return;
					}
				}
				// Only non-echo packets count as signs of life for the 12 s monitor.
				_TimeLastPacketRecieved = DateTime.Now;
				//Pokud je příchozí požadavek na heslo
				if(aPacket.Is_password_request_incoming)
				{
					// A seven-byte last packet is a password packet; skipping it keeps the saved
					// request intact when a password is rejected. During the info query there is
					// nothing to replay.
					if (Packet_last_sended == null || Packet_last_sended.Data.Count != 7)
					{
						if (_Comm_state != MyState.Q_info)
						{
							auth_packet_to_send = Packet_last_sended;
							auth_state_to_packet = _Comm_state;
						}
						else
						{
							auth_packet_to_send = null;
							auth_state_to_packet = MyState.idle;
						}
					}
					// Stopping the retry timer keeps it from resending while the user enters a
					// password.
					_timer_Stop();
					SendStateToParent(MyStateRP02Change.Password_needed);
					return;
				}
				//pokud je příchozí ackn, že heslo bylo přijeto
				if(aPacket.Is_password_accept_incoming)
				{
					SendStateToParent(MyStateRP02Change.Password_accepted);
					// Replays the interrupted request, then restores the state that was waiting
					// for its reply.
					if(auth_packet_to_send != null)
					{
						SendPacket(auth_packet_to_send);
						_Comm_state = auth_state_to_packet;
						auth_packet_to_send = null;
						auth_state_to_packet = MyState.idle;
					}
					else
					{
						_Comm_state = MyState.idle;
					}
					return;
				}
				#region recieved data
				if(_Comm_state == MyState.Q_info)
				{
					// The info reply is a PC-type, b10 packet with four data bytes; its serial
					// number becomes the device address and the link goes online.
					if(aPacket.DeviceType == MyPacket.MyDevice.PC_b11 && aPacket.MessageType == MyPacket.MyMessageType.b10 && aPacket.Data.Count == 4)
					{
						_Device_Adress = aPacket.SerialNumber;
						_Comm_state = MyState.idle;
						OFFLINE = false;
						SendStateToParent(MyStateRP02Change.RP02_connected);
						_timerStateInfo_Start();
					}
				}
				else if(_Comm_state == MyState.Q_setting)
				{
					if(aPacket.Is_Setup_incoming)
					{
						_Comm_state = MyState.idle;
						SetupPacket = aPacket;
						SendStateToParent(MyStateRP02Change.Setup_readed);
					}
				}
				else if (_Comm_state == MyState.Q_PIT_return)
				{
					if(aPacket.Is_PIT_incoming_1or8)
					{
						_Comm_state = MyState.idle;
						MyGLOBAL.DisplayData(MessageType.Normal, "PITs incoming... " + _PIT_index.ToString(), true);
						_Comm_state = MyState.idle;
                            List<MyPIT_info> pits = aPacket.PITs;
						// A single PIT at the pending access position is logged through the
						// localized template instead of stored, and no further read follows.
						if(pits != null && pits.Count == 1 && pits[0].Position == _PIT_from_RP02_index)
						{
							_PIT_from_RP02_index = -1;
							string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG14", "PIT \"{0}\" was allowed to access the sensor {1}.");
							s = s.Replace("{0}", pits[0].Description_str);
							s = s.Replace("{1}", _PIT_from_RP02_sensor.ToString());
							MyGLOBAL.DisplayData(MessageType.Normal, s, false);
						}
						else
						{
							// The block is stored from its first position onward. Reading
							// continues while _PIT_index is below 992, e.g. after the block at 984
							// the next request is 992, and the block at 992 ends the read.
							for (int i = 0; i < pits.Count; i++)
							{
								PITs[pits[0].Position + i] = pits[i];
							}
							string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG2", "Reading data") + " " + (_PIT_index + pits.Count).ToString() + "/1000";
							bool newLine = _PIT_index == 0;
							MyGLOBAL.DisplayData(MessageType.Normal, s, false, newLine, true);
							if (_PIT_index < (1000 - 8))
							{
								// The retry timer is stopped before the next request, which
								// re-arms it.
								_timer_Stop();
								Send_Q_PITs8_return(_PIT_index + 8, false);
							}
							else
							{
								s = "OK";
								MyGLOBAL.DisplayData(MessageType.Normal, s, false, false, false);
								MyGLOBAL.Reading_in_progress = false;
								SendStateToParent(MyStateRP02Change.PITs_readed);
							}
						}
					}
				}
				else if (_Comm_state == MyState.Q_History_return)
				{
					if(aPacket.Is_History_incoming)
					{
						_Comm_state = MyState.idle;
						MyGLOBAL.DisplayData(MessageType.Normal, "History incoming... " + _History_index.ToString(), true);
						_Comm_state = MyState.idle;
						// The first block clears History. Entries are appended up to the first
						// deleted one, which ends the read, as does reaching index 992.
						if(_History_index == 0)
						{
							History.Clear();
						}
						bool readNext = true;
						List<MyHistory_info> his = aPacket.History;
						for(int i = 0; his!= null && i < his.Count; i++)
						{
							if(his[i].IsDeleted)
							{
								readNext = false;
								break;
							}
							History.Add(his[i]);
						}
						if (_History_index >= (1000 - 8))
						{
							readNext = false;
						}
						string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG2", "Reading data");
						if(readNext)
						{
							_timer_Stop();
							Send_Q_History_return(_History_index + 8);
							MyGLOBAL.DisplayData(MessageType.Normal, s, false, false, readNext);
						}
						else
						{
							s = "OK";
							MyGLOBAL.DisplayData(MessageType.Normal, s, false, false, false);
							SendStateToParent(MyStateRP02Change.Histroy_readed);
						}
					}
				}
				else if (_Comm_state == MyState.W_PIT_write)
				{
					if(aPacket.Is_PIT_incoming_1or8)
					{
						_Comm_state = MyState.idle;
						// The device answers a write with the stored PIT, which replaces the local
						// slot; then the next queued item is sent, or completion is reported once
						// the queue is empty.
						if (PITs != null && PITs.Count > aPacket.PITs[0].Position)
						{
							PITs[aPacket.PITs[0].Position] = aPacket.PITs[0];
							if(_PIT_list_to_write_delete.Count > 0)
							{
								_timer_Stop();
								Send_W_PIT_write(_PIT_list_to_write_delete, false);
							}
							else
							{
								SendStateToParent(MyStateRP02Change.PIT_writed);
							}
						}
					}
				}
				else if(_Comm_state == MyState.W_PIT_delete)
				{
					if(aPacket.Is_PIT_incoming_1or8)
					{
						_Comm_state = MyState.idle;
						if (PITs != null && PITs.Count > aPacket.PITs[0].Position)
						{
							PITs[aPacket.PITs[0].Position] = aPacket.PITs[0];
							if (_PIT_list_to_write_delete.Count > 0)
							{
								_timer_Stop();
								Send_W_PIT_write(_PIT_list_to_write_delete, true);
							}
							else
							{
								SendStateToParent(MyStateRP02Change.PIT_deleted);
							}
						}
					}
				}
				else if (_Comm_state == MyState.W_PIT_waiting)
				{
					if(aPacket.DeviceType == MyPacket.MyDevice.reader_b01 && aPacket.MessageType == MyPacket.MyMessageType.b01)
					{
						_Comm_state = MyState.idle;
						// The first five data bytes become the serial number and the sixth the
						// mask.
						PIT_from_reader = new MyPIT_info(1000, aPacket.Data.GetRange(0, 5), aPacket.Data[5], null);
						SendStateToParent(MyStateRP02Change.PIT_from_reader);
					}
				}
				else if (_Comm_state == MyState.W_delete_all)
				{
					// Any packet in this state counts as confirmation; the type is not checked.
					_Comm_state = MyState.idle;
					for (int i = 0; i < PITs.Count; i++)
					{
						PITs[i] = null;
					}
					History.Clear();
					SendStateToParent(MyStateRP02Change.RP02_deleted);
				}
				else if(_Comm_state == MyState.idle)
				{
					if(aPacket.Is_Submenu_incoming)
					{
						List<byte> s = aPacket.Data;
						// The high nibble of s[1] is the menu code, and the digits are units in
						// s[1], tens and hundreds in s[2]. For example, s[1] 0x23 and s[2] 0x01
						// give menu 2 and position 13. Codes 1, 2 and 4 map to sensors 0, 1 and 2,
						// and any other nonzero code to 3; then that single PIT is requested so
						// its reply can be logged.
						if((s[0] & 0x0F) == 0x00)
						{
							byte otevrit_menu = (byte)((s[1] >> 4) & 0x0F);
							int _pit_id = (s[1] & 0x0F) + ((s[2] & 0x0F) * 10) + (((s[2] >> 4) & 0x0F) * 100);
							if(otevrit_menu == 0 || _pit_id > 999)
							{
								MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG13", "Unknown acces!"), false);
							}
							else
							{
								_PIT_from_RP02_index = _pit_id;
								if (otevrit_menu == 1) { otevrit_menu = 0; }
								else if (otevrit_menu == 2) { otevrit_menu = 1; }
								else if (otevrit_menu == 4) { otevrit_menu = 2; }
								else { otevrit_menu = 3; }
								_PIT_from_RP02_sensor = otevrit_menu;
								Send_Q_PITs8_return(_pit_id, true);
							}
						}
					}
				}
				#endregion
			}
			catch
			{
			}
			finally
			{
				Monitor.Exit(_lock);
			}
		}



		/// <summary>
		/// Returns 1 if the dialog is cancelled, 0 when saved, -1 on error. Fields are quoted and
		/// separated by semicolons under a localized header, and null or deleted slots are skipped.
		/// </summary>
		public int SaveCSV_PITs()
		{
			StreamWriter pw = null;
			try
			{
				var sfd = new SaveFileDialog();
				sfd.Filter = "CSV files(.csv)|*.csv";
				sfd.DefaultExt = ".csv";
				sfd.OverwritePrompt = true;
				if (sfd.ShowDialog() != DialogResult.OK)
				{
					return 1;
				}
				pw = new StreamWriter(sfd.FileName);
				pw.WriteLine("\"" + MyLOCALIZATION.ValueFromKeyAndIndex("PIT_position", "position") + "\";\"" +
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_number", "PIT number") + "\";\"" +
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_mask", "mask") + "\";\"" +
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_description", "description") + "\"");
				foreach (MyPIT_info pi in PITs)
				{
					if(pi != null && !pi.IsDeleted)
					{
						pw.WriteLine("\"" + pi.Position.ToString() + "\";\"" + pi.SerialNumber_HEX + "\";\"" + pi.Mask_str + "\";\"" + pi.Description_str + "\"");
					}
				}
				MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG17", "File save to:") + " " + sfd.FileName, false);
				return 0;
			}
			catch
			{
				return -1;
			}
			finally
			{
				// The writer is closed in finally, on error too.
				if (pw != null)
				{
					pw.Close();
				}
			}
		}


		/// <summary>
		/// Same return codes and format as the PIT export, with one row for each non-deleted
		/// history entry.
		/// </summary>
		public int SaveCSV_History()
		{
			StreamWriter pw = null;
			try
			{
				var sfd = new SaveFileDialog();
				sfd.Filter = "CSV files(.csv)|*.csv";
				sfd.DefaultExt = ".csv";
				sfd.OverwritePrompt = true;
				if (sfd.ShowDialog() != DialogResult.OK)
				{
					return 1;
				}
				pw = new StreamWriter(sfd.FileName);
				pw.WriteLine("\"" + MyLOCALIZATION.ValueFromKeyAndIndex("PIT_date", "date") + "\";\"" + 
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_position", "position") + "\";\"" +
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_mask", "mask") + "\";\"" +
								MyLOCALIZATION.ValueFromKeyAndIndex("PIT_description", "description") + "\"");
				foreach (MyHistory_info hi in History)
				{
					if(!hi.IsDeleted)
					{
						pw.WriteLine("\"" + hi.DateTime_str + "\";\"" + hi.Position_PIT.ToString() + "\";\"" + hi.Mask_str + "\";\"" + hi.Description_str + "\"");
					}
				}
				MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG17", "File save to:") + " " + sfd.FileName, false);
				return 0;
			}
			catch
			{
				return -1;
			}
			finally
			{
				if (pw != null)
				{
					pw.Close();
				}
			}
		}

		/// <summary>
		/// The first line is taken as a header, and an empty file returns -1. OFFLINE is set before
		/// all 1000 positions are deleted, so the import replaces the table in memory only and
		/// sends nothing; OFFLINE stays set afterwards.
		/// </summary>
		public int ReadCSV_PITs()
		{
			StreamReader pr = null;
			try
			{
				var ofd = new OpenFileDialog();
				ofd.Filter = "CSV files(.csv)|*.csv";
				ofd.DefaultExt = ".csv";
				if (ofd.ShowDialog() != DialogResult.OK)
				{
					return 1;
				}
				pr = new StreamReader(ofd.FileName);
				MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG3", "File is open:") + " " + ofd.FileName, false);
				string line;
				if ((line = pr.ReadLine()) == null)
				{
					return -1;
				}
				OFFLINE = true;
				List<int> listToDelete = new List<int>();
				for (int i = 0; i < 1000; i++)
				{
					listToDelete.Add(i);
				}
				int deleteStatus = Send_W_PIT_delete(listToDelete);
				if (deleteStatus != 0)
				{
					return -1;
				}
				string errorLine = null;
				int nLine = 1;
				while ((line = pr.ReadLine()) != null)
				{
					nLine++;
					try
					{
						// A line must split into exactly four fields; bad line numbers, counted
						// with the header as 1, are collected, e.g. "3, 7".
						string[] arr = line.Split(";".ToCharArray());
						if (arr == null || arr.Length != 4)
						{
							if (errorLine != null)
							{
								errorLine += ", ";
							}
							errorLine += nLine.ToString();
						}
						else
						{
							for (int i = 0; i < arr.Length; i++)
							{
								// Strips the first and last characters (the quotes) from each
								// field longer than one character.
								if (arr[i].Length > 1)
								{
									arr[i] = arr[i].Substring(1, arr[i].Length - 2);
								}
							}
							byte mask = 0x00;
							// Reads the first four characters of the mask field, where '1' at
							// index i sets bit 0x08 >> i; e.g. "1010" gives 0x0A. A shorter field
							// throws and the line counts as bad.
							for (int i = 0; i < 4; i++)
							{
								if(arr[2][i] == '1')
								{
									mask |= (byte)(0x08 >> i);
								}
							}
							List<byte> bDesription = new List<byte>();
							// The description is cut or padded with spaces to 16 bytes, each
							// character cast to a byte.
							for (int i = 0; i < 0x10; i++)
							{
								if (arr[3].Length > i)
								{
									bDesription.Add((byte)arr[3][i]);
								}
								else
								{
									bDesription.Add((byte)' ');
								}
							}
							MyPIT_info pit = new MyPIT_info(int.Parse(arr[0]), MyGLOBAL.HexToByte(arr[1]), mask, bDesription);
							// A position outside the 1000 slots makes this assignment throw, and
							// the line is reported as bad.
							PITs[pit.Position] = pit;
						}
					}
					catch
					{
						if(errorLine != null)
						{
							errorLine += ", ";
						}
						errorLine += nLine.ToString();
					}
				}
				// Bad lines are reported, but the import still returns 0.
				if (errorLine != null)
				{
					MyGLOBAL.DisplayData(MessageType.Error, MyLOCALIZATION.ValueFromKeyAndIndex("LOG4", "Bad data on the line") + " " + errorLine, false);
				}
                    return 0;
			}
			catch
			{
				return -1;
			}
			finally
			{
				if(pr != null)
				{
					pr.Close();
				}
			}
		}
	}
}
