using System;
using System.Collections;

namespace BrilaTor.Extensions
{
    internal static class BitExtension
    {
        /// <summary>
        /// Converts a hex char to a 4-bit array
        /// </summary>
        public static BitArray ConvertHexToBitArray(this Char hexData)
        {
            BitArray ba = new BitArray(4); //4 bits per char
            // A character that is not a hex digit throws FormatException.
            byte b = Byte.Parse(new string(hexData, 1), System.Globalization.NumberStyles.HexNumber);

            for (int i = 0; i < 4; i++)
            {
                // Bit 0 holds the most significant bit. Example: 'A' (1010) gives true, false,
                // true, false.
                ba.Set(i, (b & (1 << (4 - i - 1))) != 0);
            }

            return ba;
        }

        /// <summary>
        /// Converts back a 4bit array to its hex char
        /// </summary>
        public static char ConvertBitArrayToHex(this BitArray ba)
        {
            // Inverse of the above, so index 0 carries weight 8. The result is an uppercase hex
            // digit.
            var i = (ba[0] ? 8 : 0) | (ba[1] ? 4 : 0) | (ba[2] ? 2 : 0) | (ba[3] ? 1 : 0);
            return i.ToString("X1")[0];
        }
    }
}
