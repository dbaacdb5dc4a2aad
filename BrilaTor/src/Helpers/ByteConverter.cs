using System;
using System.Collections.Generic;
using System.Text;

namespace BrilaTor.Helpers
{
    public class ByteConverter
    {
        /// <summary>
        /// Get byte from array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static byte ArrayToByte(byte[] array, ref uint offset)
        {
            // Each reader advances offset by the number of bytes it consumed, so calls can be
            // chained over one buffer.
            byte ret = array[offset];
            offset++;
            return ret;
        }

        /// <summary>
        /// Get UInt16 from array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt16 ArrayToUInt16(byte[] array, ref uint offset)
        {
            byte[] data = array;
            // BitConverter uses the machine's byte order, so the layout matches UInt16ToArray only
            // on a machine with the same endianness.
            ushort ret = BitConverter.ToUInt16(data, (int)offset);
            offset = offset + 2;
            return ret;
        }

        /// <summary>
        /// Get UInt32 from array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt32 ArraytoUInt32(byte[] array, ref uint offset)
        {
            byte[] data = array;
            UInt32 ret = BitConverter.ToUInt32(data, (int)offset);
            offset = offset + 4;
            return ret;
        }

        /// <summary>
        /// Get string from array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string ArrayToString(byte[] array, ref uint offset)
        {
            // Short strings carry a one byte length prefix, so at most 255 bytes.
            byte stringLenthg = ArrayToByte(array, ref offset);

            // Encoding.Default depends on the platform and must match the encoding used by
            // StringToArray on the writing side.
            string ret = Encoding.Default.GetString(array, (int)offset, stringLenthg);

            offset = offset + stringLenthg;
            return ret;
        }

        /// <summary>
        /// Get long string (string with bytelength encoded in 4 bytes) from array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string ArrayToStringLong(byte[] array, ref uint offset)
        {
            // The four byte length is read in the machine's byte order, like ArraytoUInt32.
            uint stringLenthg = ArraytoUInt32(array, ref offset);

            string ret = Encoding.UTF8.GetString(array, (int)offset, (int)stringLenthg);

            offset = offset + stringLenthg;
            return ret;
        }

        /// <summary>
        /// Get array from byte
        /// </summary>
        /// <param name="value">Value to encode</param>
        /// <returns>Array</returns>
        public static byte[] ByteToArray(byte value)
        {
            return new byte[] { value };
        }

        /// <summary>
        /// Get array from UInt16
        /// </summary>
        /// <param name="value">Value to encode</param>
        /// <returns>Array</returns>
        public static byte[] UInt16ToArray(UInt16 value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Writes the low three bytes, least significant first; the top byte is dropped, e.g.
        /// 0x01020304 becomes { 0x04, 0x03, 0x02 }.
        /// </summary>
        public static byte[] UInt24ToArray(UInt32 value)
        {
            return new List<byte>()
            {
                (byte)(value & 0x0000FF),
                (byte)((value & 0x00FF00) >> 8),
                (byte)((value & 0xFF0000) >> 16)
            }.ToArray();
        }

        /// <summary>
        /// Get array from UInt32
        /// </summary>
        /// <param name="value">Value to encode</param>
        /// <returns>Array</returns>
        public static byte[] UInt32ToArray(UInt32 value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Encode a string to array
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>Array</returns>
        public static byte[] StringToArray(string value)
        {
            if (string.IsNullOrEmpty(value))
                value = "";

            // The first limit counts characters; when an encoding gives more than one byte per
            // character, the string is shortened further below until its bytes fit the prefix.
            if (value.Length > 255)
                value = value.Substring(0, 255);

            List<byte> ret = new List<byte>();

            byte[] data = Encoding.Default.GetBytes(value);
            while (data.Length > 255)
            {
                value = value.Substring(0, value.Length - 1);
                data = Encoding.Default.GetBytes(value);
            }

            ret.Add((byte)data.Length);
            ret.AddRange(data);

            return ret.ToArray();

        }

        /// <summary>
        /// Encode a "long" string to array (Max 4,294,967,295 bytes long)
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>Array</returns>
        public static byte[] StringLongToArray(string value)
        {
            if (string.IsNullOrEmpty(value))
                value = "";

            List<byte> ret = new List<byte>();

            byte[] data = Encoding.UTF8.GetBytes(value);

            // The prefix is four bytes in machine byte order, as read back by ArrayToStringLong.
            ret.AddRange(UInt32ToArray((UInt32)data.Length));
            ret.AddRange(data);

            return ret.ToArray();
        }
    }
}
