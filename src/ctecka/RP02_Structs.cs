/*
 * Two data holders filled by MyPacket's PIT and history parsers. MyPIT_info holds one stored
 * entry, and MyHistory_info holds one logged event with its date, time, mask and PIT position.
 * Both keep the raw bytes and build display strings on demand. A deleted entry is recognised by
 * its byte content, not by a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ctecka
{
    /// <summary>
    /// Structure with informations about PIT recieved from reader (message 1) and recieved from RP-02 (message 8)
    /// </summary>
    public class MyPIT_info
    {
        /// <summary>
        /// Entry index computed by the packet parser from decimal digits held in nibbles, plus the
        /// entry's offset within its packet.
        /// </summary>
        public int Position;
        /// <summary>
        /// Five bytes from the packet. If all five are 0xFF, the entry counts as deleted.
        /// </summary>
        public List<byte> SerialNumber;
        public byte Mask;
        public List<byte> Description;

        /// <summary>
        /// SerialNumber in HEX (this number isn't int!)
        /// </summary>
        public string SerialNumber_HEX
        {
            get
            {
                // IsDeleted compares this text after ToUpper against "FF FF FF FF FF", so it
                // depends on the format ByteToHex produces.
                return MyGLOBAL.ByteToHex(SerialNumber.ToArray());
            }
        }

        /// <summary>
        /// Return true if clip is deleted
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return SerialNumber_HEX.ToUpper() == "FF FF FF FF FF";
            }
        }

        /// <summary>
        /// Mask as string (0101)
        /// </summary>
        public string Mask_str
        {
            get
            {
                string mask_str_ = "";
                // Only the low four bits are used, with bit 3 first. For example, Mask 0x05 gives
                // "1", then "01", then "101", then "0101".
                for (int j = 0; j < 4; j++)
                {
                    if ((Mask >> j) % 2 == 1)
                    {
                        mask_str_ = "1" + mask_str_;
                    }
                    else
                    {
                        mask_str_ = "0" + mask_str_;
                    }
                }
                return mask_str_;
            }
        }

        /// <summary>
        /// Description as string
        /// </summary>
        public string Description_str
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Description.Count; i++)
                {
                    // 0xFF bytes are treated as unused filler and skipped. Every other byte
                    // becomes one char, and trailing spaces are trimmed.
                    if (Description[i] != 0xFF)
                    {
                        sb.Append((char)Description[i]);
                    }
                }
                return sb.ToString().TrimEnd(' ');
            }
        }

        public MyPIT_info(int aPosition, List<byte> aSerialNumber, byte aMask, List<byte> aDescription)
        {
            Position = aPosition;
            // A null serial becomes the deleted marker, and a null description becomes 16 0xFF
            // bytes, which gives an empty Description_str.
            if (aSerialNumber == null) aSerialNumber = MyGLOBAL.HexToByte("FF FF FF FF FF");
            SerialNumber = aSerialNumber;
            Mask = aMask;
            if (aDescription == null)
            {
                aDescription = new List<byte>(16);
                for (int i = 0; i < 16; i++)
                {
                    aDescription.Add(0xFF);
                }
            }
            Description = aDescription;
        }
    } //MyPIT_info


    /// <summary>
    /// Structure with informations about one history item recievec from RP-02
    /// </summary>
    public class MyHistory_info
    {
        public int Position_History;
        public byte Day;
        public byte Month;
        public byte Year;
        public byte Hour;
        public byte Minute;
        public byte Second;
        public byte Mask;
        public int Position_PIT;
        public List<byte> Description;

        /// <summary>
        /// Date and time as string
        /// </summary>
        public string DateTime_str
        {
            get
            {
                // Every field goes through ByteToHex, so each byte is shown by its hex digits, and
                // the year gets a "20" prefix.
                return MyGLOBAL.ByteToHex(Day) + ". " + MyGLOBAL.ByteToHex(Month) + ". 20" + MyGLOBAL.ByteToHex(Year) + " - " + MyGLOBAL.ByteToHex(Hour) + ":" + MyGLOBAL.ByteToHex(Minute) + ":" + MyGLOBAL.ByteToHex(Second);
            }
        }

        /// <summary>
        /// Return true if clip is deleted
        /// </summary>
        public bool IsDeleted
        {
            get
            {

                // The entry is deleted when Day is not two decimal digits, that is, when either
                // nibble is above 9. For example, 0xFF counts as deleted and 0x31 does not.
                return ((Day & 0x0F) > 9) || ((Day & 0xF0) > 0x90);
            }
        }

        /// <summary>
        /// Mask as string (0101)
        /// </summary>
        public string Mask_str
        {
            get
            {
                string mask_str_ = "";
                for (int j = 0; j < 4; j++)
                {
                    if ((Mask >> j) % 2 == 1)
                    {
                        mask_str_ = "1" + mask_str_;
                    }
                    else
                    {
                        mask_str_ = "0" + mask_str_;
                    }
                }
                return mask_str_;
            }
        }

        /// <summary>
        /// Description as string
        /// </summary>
        public string Description_str
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Description.Count; i++)
                {
                    if (Description[i] != 0xFF)
                    {
                        sb.Append((char)Description[i]);
                    }
                }
                return sb.ToString().TrimEnd(' ');
            }
        }

        public MyHistory_info(int aPosition_History, byte aDay, byte aMonth, byte aYear, byte aHour, byte aMinute, byte aSecond, byte aMask, int aPosition_PIT, List<byte> aDescription)
        {
            Position_History = aPosition_History;
            Day = aDay;
            Month = aMonth;
            Year = aYear;
            Hour = aHour;
            Minute = aMinute;
            Second = aSecond;
            Mask = aMask;
            Position_PIT = aPosition_PIT;
            // Unlike MyPIT_info, there is no fallback for a null description here, so
            // Description_str needs a non-null list.
            Description = aDescription;
        }
    } //MyHistory_info
}
