using System;
using System.Collections.Generic;
using System.Linq;

namespace ctecka
{            
    /// <summary>
    /// Data packet send/recieve from/to master device
    /// </summary>
    public class MyPacket
    {
        /// <summary>
        /// Serial packet - DeviceType
        /// </summary>
        public enum MyDevice : byte
        {
            /// <summary>
            /// These values fill bits 7..6 of the type byte, so only 0..3 fit.
            /// </summary>
            master_b00 = 0x0,
            reader_b01 = 0x1,
            output_b10 = 0x2,
            PC_b11 = 0x3
        }

        /// <summary>
        /// Serial packet - MessageType
        /// </summary>
        public enum MyMessageType : byte
        {
            /// <summary>
            /// These values fill bits 5..4 of the type byte, so only 0..3 fit.
            /// </summary>
            b00 = 0x0,
            b01 = 0x1,
            b10 = 0x2,
            b11 = 0x3
        }

        #region elements

        public const byte Header = 0xFF; //Packet start
        public const byte Footer = 0xFE; //Packet end
        /// <summary>
        /// Stays 0xFF if decoding fails before the sum is taken, so such a packet still reads as
        /// invalid.
        /// </summary>
        private byte _CRC_sum = 0xFF; //If CRC sum != 0, packet is invalid!

        private List<byte> _Packet_data_encoded; //Encoded packet data
        private List<byte> _Packet_data; //Packet raw data (Not encoded)


        #endregion

        #region Access methods

        public List<byte> Packet_data_encoded
        {
            get { return _Packet_data_encoded; }
        }

        public List<byte> Packet_data
        {
            get { return _Packet_data; }
        }

        public byte CRC
        {
            get
            {
                // Fewer than 3 bytes cannot hold header, CRC and footer, so 0xFF is returned.
                if (Packet_data == null || Packet_data.Count < 3) return 0xFF;
                return Packet_data[Packet_data.Count - 2];                
            }
        }

        public byte CRC_sum
        {
            get
            {                
                return _CRC_sum;
            }
        }

        /// <summary>
        /// Type byte for all packets
        /// </summary>
        public byte Packet_type_byte
        {
            get
            {
                return Packet_data[1];
            }
        }

        /// <summary>
        /// Device Type
        /// </summary>
        public MyDevice DeviceType
        {
            get
            {
                // Example: type byte 0xD5 gives device 3 (PC_b11), message type 1 and counter 5.
                return (MyDevice)((Packet_type_byte >> 6) & 0x03);
            }
        }

        /// <summary>
        /// Message type
        /// </summary>
        public MyMessageType MessageType
        {
            get
            {
                return (MyMessageType)((Packet_type_byte >> 4) & 0x03);
            }
        }

        /// <summary>
        ///  Counter outgoing from RP-02, incoming from reader or master device (maximum value 15)
        /// </summary>
        public byte Counter
        {
            get
            {
                return (byte)(Packet_type_byte & 0x0F);

            }
        }

        /// <summary>
        /// Serial number (0-65535). Bytes 2/3 in packet. 
        /// </summary>
        public ushort SerialNumber
        {
            get
            {
                // Little-endian: byte 2 is low and byte 3 is high. Example: 0x34, 0x12 gives
                // 0x1234 (4660).
                return (ushort)((Packet_data[3] << 8) | Packet_data[2]);
            }
        }

        public string SerialNumberHEX
        {
            get
            {
                // The high byte goes first so the hex text reads most significant first.
                return MyGLOBAL.ByteToHex(new byte[] { Packet_data[3], Packet_data[2] });
            }
        }

        /// <summary>
        /// Get data without: header, footer, type, serial number. Only data are returned.
        /// </summary>
        public List<byte> Data
        {
            get
            {
                List<byte> data = null;
                if (Packet_data != null)
                {
                    if (Packet_data.Count >= 6)
                    {
                        // Skips header, type and the two serial bytes, plus CRC and footer.
                        // Example: a 10-byte packet gives GetRange(4, 4).
                        data = Packet_data.GetRange(4, Packet_data.Count - 6);
                    }
                }
                return data;
            }
        }

        #endregion

        #region special informations

        /// <summary>
        /// Return true if 2 packets has same size and same data inside
        /// </summary>
        /// <param name="aPacket">MyPacket(). Packet that will be compared.</param>
        /// <returns>True if two packets are same, false if two packets are different</returns>
        public bool IsSame(MyPacket aPacket)
        {
            if (aPacket != null)
            {
                if (aPacket.Packet_data != null)
                {
                    // Compares decoded bytes, not encoded ones.
                    if (aPacket.Packet_data.Count == this.Packet_data.Count)
                    {
                        for (int i = 0; i < aPacket.Packet_data.Count; i++)
                        {
                            if (aPacket.Packet_data[i] != Packet_data[i]) return false;
                        } //for
                        return true;
                    } //if count == count
                    else
                    {
                        return false;
                    } //else :(count == count)
                } //if != null
                else
                {
                    return false;
                } //else :(aPacket.Packet_data != null)
            } //if != null
            else
            {
                return false;
            } //else :(aPacket != null)
        } //IsSame

        /// <summary>
        /// Return true if packet is recieved PIT log from RP-02
        /// </summary>
        public bool Is_PIT_incoming_1or8
        {
            get
            {
                return DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b11 && Data.Count >= 24 ? true : false;                
            }
        }

        /// <summary>
        /// If packed is incoming from RP-02, and contains PIT logs, return PIT logs
        /// </summary>
        public List<MyPIT_info> PITs
        {
            get
            {
                if (!Is_PIT_incoming_1or8) return null;

                // Example: Data[0]=0x37 and Data[1]=0x12 give 3 records. The first position is 7 +
                // 2*10 + 1*100 = 127.
                List<MyPIT_info> PITs_ = new List<MyPIT_info>();

                //Byte 0 (n...Id-n...Id+3)
                int N_PIT_packet = (Data[0] >> 4) & 0x0F; //Max value 0x05

                //Byte 0..1 (n..Id .. n...Id+3)
                int PIT_position_0 = (Data[0] & 0x0F) + ((Data[1] & 0x0F) * 10) + (((Data[1] >> 4) & 0x0F) * 100); //Max value 0x999

                //Always 22 bytes
                for (int i = 0; i < N_PIT_packet; i++)
                {
                    //If not enough data
                    if (Data.Count < (2 + i * 22 + 22)) break;
                    // Record i starts at 2 + 22*i. If the packet holds fewer records than
                    // announced, the list is cut short without an error.
                    List<byte> PIT_bytes = Data.GetRange(2 + i * 22, 22);

                    //Create structure
                    MyPIT_info aPIT = new MyPIT_info(PIT_position_0 + i, PIT_bytes.GetRange(0, 5), PIT_bytes[5], PIT_bytes.GetRange(6, 16));
                    // Each record is split into 5 bytes, 1 byte and 16 bytes, and gets position
                    // first + i.
                    PITs_.Add(aPIT);
                }

                return PITs_;
            }
        }

        /// <summary>
        /// Return true if packet is recieved history log
        /// </summary>
        public bool Is_History_incoming
        {
            get
            {
                return DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b01 && Data.Count >= 26 ? true : false;
            }
        }

        /// <summary>
        /// If packed is incoming from RP-02, and contains history logs, return history logs
        /// </summary>
        public List<MyHistory_info> History
        {
            get
            {
                if (!Is_History_incoming) return null;

                List<MyHistory_info> History_ = new List<MyHistory_info>();

                //Byte 0 (n...Id-n...Id+3)
                int N_PIT_packet = (Data[0] >> 4) & 0x0F; //Max value 0x05

                //Byte 0..1 (n..Id .. n...Id+3)
                int PIT_position_0 = (Data[0] & 0x0F) + ((Data[1] & 0x0F) * 10) + (((Data[1] >> 4) & 0x0F) * 100); //Max value 0x999

                //Always 24 bytes
                for (int i = 0; i < N_PIT_packet; i++)
                {
                    //If not enough data
                    if (Data.Count < (2 + i * 24 + 24)) break;
                    List<byte> History_bytes = Data.GetRange(2 + i * 24, 24);

                    //Create structure
                    byte Mask_ = (byte)(((History_bytes[6] & 0xF0) >> 4) & 0x0F);
                    // Example: byte 6 = 0xA3 and byte 7 = 0x45 give mask 0x0A and position 3 +
                    // 5*10 + 4*100 = 453.
                    int Position_PIT_ = (History_bytes[6] & 0x0F) + ((History_bytes[7] & 0x0F) * 10) + (((History_bytes[7] >> 4) & 0x0F) * 100);

                    // Record i starts at 2 + 24*i. Bytes 0..5 are passed singly and bytes 8..23 as
                    // a 16-byte block.
                    MyHistory_info aHistory = new MyHistory_info(PIT_position_0 + i, History_bytes[0], History_bytes[1], History_bytes[2], History_bytes[3], History_bytes[4], History_bytes[5], Mask_, Position_PIT_, History_bytes.GetRange(8, 16));
                    History_.Add(aHistory);
                }

                return History_;
            }
        }

        /// <summary>
        /// Return true if packed is RP-02 setup
        /// </summary>
        public bool Is_Setup_incoming
        {
            get
            {
                // The && order reads Data[0] only once the length is known to be 7.
                return DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b10 && (Data.Count == 1 + 6) && ((Data[0] >> 6) & 0x03) == 2 ? true : false;
            }
        }

        /// <summary>
        /// Return true if packet is password request from RP-02 (not correct password or not filled password)
        /// </summary>
        public bool Is_password_request_incoming
        {
            get
            {
                // High nibble 14 (0xE) with exactly one data byte.
                return (DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b10 && (Data.Count == 1) && ((Data[0] >> 4) & 0x0F) == 14) ? true : false;
            }
        }

        public bool Is_password_accept_incoming
        {
            get
            {
                // High nibble 15 (0xF) with exactly one data byte.
                return (DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b10 && (Data.Count == 1) && ((Data[0] >> 4) & 0x0F) == 15) ? true : false;
            }
        }

        public bool Is_Submenu_incoming
        {
            get
            {
                // High nibble 12 (0xC) with exactly three data bytes.
                return DeviceType == MyDevice.PC_b11 && MessageType == MyMessageType.b10 && (Data.Count == 1 + 2) && ((Data[0] >> 4) & 0x0F) == 12 ? true : false;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MyPacket(List<byte> aEncodedPacketData)
        {
            //Copy encoded packet and decode it
            _Packet_data_encoded = aEncodedPacketData;
            // Holds the caller's list itself, so later changes to it show through
            // Packet_data_encoded.
            _Packet_data = Packet_decode(aEncodedPacketData);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aDevice">Device type</param>  
        /// <param name="aMessageType">Message type</param>
        /// <param name="aCounter">Count</param> 
        /// <param name="aSerialNumber">Serial number</param>
        /// <param name="aData">Data</param>
        public MyPacket(MyDevice aDevice, MyMessageType aMessageType, byte aCounter, ushort aSerialNumber, List<byte> aData)
        {
            List<byte> l = new List<byte>();
            l.Add(Header);
            // Example: PC_b11, b01 and counter 5 give 0xC0 | 0x10 | 0x05 = 0xD5. The counter is
            // cut to 4 bits.
            l.Add((byte)(((byte)aDevice << 6) | ((byte)aMessageType << 4) | (aCounter & 0x0F))); //Type
            l.Add((byte)(aSerialNumber & 0x00FF)); //Number
            l.Add((byte)((aSerialNumber & 0xFF00) >> 8)); //Number
            l.AddRange(aData); //Data
            // Slot only. Packet_encode writes the real CRC here.
            l.Add(0x00); //CRC
            l.Add(Footer);

            _Packet_data = l;
            Packet_encode(); //Encode raw data to encoded packet
        }

        public MyPacket(List<byte> aDecodedPacketData, bool pTest)
        {
            // The list is kept by reference, and Packet_encode writes the CRC into it.
            _Packet_data = aDecodedPacketData;
            Packet_encode(); //Encode raw data to encoded packet
        }
        #endregion

        #region crypt

        /// <summary>
        /// Method for decryption(Encoded->Raw packet)
        /// </summary>
        /// <param name="aEncodedPacketData">Encoded data</param>
        /// <returns>Packet decoded</returns>
        private List<byte> Packet_decode(List<byte> aEncodedPacketData)
        {
            try
            {
                // Works on a copy so the encoded list stays as received.
                List<byte> decodedPacketData = aEncodedPacketData.GetRange(0, aEncodedPacketData.Count);

                //CRC write/check
                byte crc_test = decodedPacketData[0];

                // Count is re-read each pass because RemoveAt shrinks the list. The last byte
                // (footer) is never unescaped or summed.
                for (int i = 1; i < decodedPacketData.Count - 1; i++)
                {
                    //Convert 0xFD to 0xFE, 0xFD or 0xFF 
                    if (decodedPacketData[i] == 0xFD)
                    {
                        // Example: FD 01 becomes 0xFE, FD 02 becomes 0xFF, and FD 00 stays 0xFD.
                        decodedPacketData[i] = (byte)(decodedPacketData[i] + decodedPacketData[i + 1]);
                        decodedPacketData.RemoveAt(i + 1);
                    }

                    //CRC write/check
                    crc_test += decodedPacketData[i];
                }
                // The header, the bytes and the CRC add to 0 mod 256 for a valid packet.
                _CRC_sum = crc_test;

                //Decode data
                Data_decode(ref decodedPacketData, 1, decodedPacketData.Count - 3);

                // Only indices 1..Count-3 (type, serial, data) are deciphered. Unescaping and CRC
                // use the still-enciphered bytes, as in Packet_encode.
                return decodedPacketData;
            }
            catch
            {
                // Any failure (null input, a too-short list) gives null, and then Data and CRC
                // fall back to null and 0xFF.
                return null;
            }
        }

        /// <summary>
        /// Method for crypto(Raw->Encoded packet)
        /// </summary>
        /// <returns>Status</returns>
        private int Packet_encode()
        {
            try
            {
                // Works on a copy, so Packet_data keeps the plain bytes.
                List<byte> packet = _Packet_data.GetRange(0, _Packet_data.Count);

                //Crypto
                Data_encode(ref packet, 1, packet.Count - 3);

                //Compute CRC
                byte crc = 0x00;
                // The CRC covers the header and the enciphered bytes, and is taken before
                // escaping. Decoding sums in the same state.
                for (int i = 0; i < packet.Count - 2; i++)
                {
                    crc += packet[i];
                }
                // Two's complement, so the total becomes 0 mod 256. Example: sum 0x34 gives 0xCC,
                // and 0x34 + 0xCC = 0x100.
                crc = (byte)(0xFF - crc + 0x01);
                packet[packet.Count - 2] = crc;

                //Convert 0xFD, 0xFE and 0xFF to 0xFD + 00/01/02
                for (int i = 1; i < packet.Count - 1; i++)
                {
                    // Only the header may be 0xFF and only the footer 0xFE. Any inner byte from
                    // 0xFD up becomes 0xFD followed by 0, 1 or 2.
                    if (packet[i] >= 0xFD)
                    {
                        byte first = 0;
                        if (packet[i] == 0xFE) first = 0x01;
                        else if (packet[i] == 0xFF) first = 0x02;

                        packet[i] = first;
                        packet.Insert(i, 0xFD);
                        // Steps past the inserted pair. Otherwise the new 0xFD would be escaped
                        // again without end.
                        i++;
                    }
                }

                _Packet_data_encoded = packet;
                // The raw copy gets the same CRC so the CRC property matches the sent packet.
                _Packet_data[Packet_data.Count - 2] = crc;
                _CRC_sum = 0x00;

                return 0;
            }
            catch
            {
                // On failure the encoded list is left unchanged.
                return -1;
            }
        }

        /// <summary>
        /// Decode raw data
        /// </summary>
        /// <param name="data">Encoded data</param>
        /// <param name="aBegin">Data start index</param>
        /// <param name="aEnd">Data end index</param>
        /// <returns>Status</returns>
        int Data_decode(ref List<byte> data, int aBegin, int aEnd)
        {
            //Key table (placeholder)
            byte[] tab_encode = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            // Runs backwards so data[i-1] is still enciphered when used as the key index, matching
            // Data_encode.
            for (int i = aEnd; i > aBegin; i--)
            {
                data[i] = (byte)(data[i] ^ tab_encode[(data[i - 1] >> 4) & 0x0F]);
            }
            // The low nibble is kept and indexes the key, so this step undoes itself.
            data[aBegin] = (byte)((data[aBegin] & 0x0F) | ((data[aBegin] ^ tab_encode[data[aBegin] & 0x0F]) & 0xF0));

            return 0;
        }

        /// <summary>
        /// Encode raw data
        /// </summary>
        /// <param name="data">Raw data</param>
        /// <param name="aBegin">Data start index</param>
        /// <param name="aEnd">Data end index</param>
        /// <returns>Status</returns>
        int Data_encode(ref List<byte> data, int aBegin, int aEnd)
        {
            //Key table (placeholder)
            byte[] tab_encode = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            // The first byte keeps its low nibble, and only the high nibble is changed, keyed by
            // that low nibble.
            data[aBegin] = (byte)((data[aBegin] & 0x0F) | ((data[aBegin] ^ tab_encode[data[aBegin] & 0x0F]) & 0xF0));
            for (int i = aBegin + 1; i < aEnd + 1; i++)
            {
                // Runs forwards, so data[i-1] is already enciphered: each byte is keyed by the
                // previous output byte.
                data[i] = (byte)(data[i] ^ tab_encode[(data[i - 1] >> 4) & 0x0F]);
            }

            return 0;
        }
        #endregion
    }

}
