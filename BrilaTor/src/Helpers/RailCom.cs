using System;
using System.Collections.Generic;
using System.Text;

namespace BrilaTor.Helpers
{
    public class RailCom
    {
        /// <summary>
        /// Encodes a text used in CV261 to 267 for RailCom reports
        /// </summary>
        /// <param name="value">Text</param>
        /// <returns></returns>
        public static byte[] EncodeRailcomName(string value)
        {
            // Throws on null because Trim is called on the input directly.
            value = value.Trim();

            List<byte> ret = new List<byte>();
            
            foreach(char ch in value)
            {

                // Characters above 128 are kept only if they encode to two UTF-8 bytes starting
                // with 195, which covers U+00C0 to U+00FF; others are dropped without notice.
                if (ch > 128)
                {
                    byte[] utfData = Encoding.UTF8.GetBytes(new char[] { ch });
                    if (utfData[0] == 195 && utfData.Length == 2)
                    {
                        ret.AddRange(utfData);
                    }
                }
                else
                {
                    // Character 128 itself is passed to the ASCII encoder, which maps it to '?'.
                    ret.AddRange(Encoding.ASCII.GetBytes(new char[] { ch }));
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Convert a date from 4 bytes encoded with 1.1.2000 = 0
        /// </summary>
        /// <param name="cv269">CV 269</param>
        /// <param name="cv270">CV 270</param>
        /// <param name="cv271">CV 271</param>
        /// <param name="cv272">CV 272</param>
        /// <returns></returns>
        public static DateTime ProductionDateConverter(byte cv269, byte cv270, byte cv271, byte cv272)
        {
            return ProductionDateConverter(new byte[] { cv269, cv270, cv271 ,cv272 });
        }

        /// <summary>
        /// Decodes a text used in CV261 to 267 for RailCom reports
        /// </summary>
        /// <param name="input">Date</param>
        /// <returns></returns>
        public static string DecodeRailcomName(byte[] input)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < input.Length; i++)
            {
                // A zero byte ends the name, so CV padding after the text is ignored.
                if (input[i] == 0)
                    break;

                if (input[i] < 127)
                {
                    sb.Append(Encoding.ASCII.GetString(new byte[] { input[i] }));
                }
                else
                {

                    // A lead byte of 127 or more takes the next byte with it; a lone lead byte at
                    // the end of input is skipped.
                    if (input.Length > i + 1)
                    {
                        sb.Append(Encoding.UTF8.GetString(new byte[] { input[i], input[i + 1] }));
                        i++;
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Convert a date from byte array encoded with 1.1.2000 = 0
        /// </summary>
        /// <param name="cv269_270_271_272">Byte array with size 4</param>
        /// <returns></returns>
        public static DateTime ProductionDateConverter(byte[] cv269_270_271_272)
        {
            if (cv269_270_271_272.Length == 4)
            {
                UInt32 seconds = 0;

                // Little endian: byte 0 (CV 269) is least significant, e.g. { 0x3C, 0, 0, 0 } = 60
                // seconds gives 2000-01-01 00:01:00.
                seconds = (((UInt32)cv269_270_271_272[3]) << 24);
                seconds = seconds + (((UInt32)cv269_270_271_272[2]) << 16);
                seconds = seconds + (((UInt32)cv269_270_271_272[1]) << 8);
                seconds = seconds + cv269_270_271_272[0];

                return new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(seconds);

            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Convert a date to array with 4 bytes encoded with 1.1.2000 = 0
        /// </summary>
        /// <param name="productionDate">Date</param>
        /// <returns></returns>
        public static byte[] ProductionDateConverter(DateTime productionDate)
        {
            // The date must be strictly after midnight 2000-01-01; that instant itself throws even
            // though it would encode as zero.
            if (productionDate > new DateTime(2000, 1, 1, 0, 0, 0))
            {
                // The cast to int overflows for dates about 68 years after 2000; the bytes then no
                // longer decode to the same date.
                int seconds = (int)productionDate.Subtract(new DateTime(2000, 1, 1, 0, 0, 0)).TotalSeconds;

                return new byte[] { (byte)(seconds), (byte)(seconds >> 8), (byte)(seconds >> 16), (byte)(seconds >> 24) };

            }
            else
            {
                throw new ArgumentException();
            }
        }
    }
}
