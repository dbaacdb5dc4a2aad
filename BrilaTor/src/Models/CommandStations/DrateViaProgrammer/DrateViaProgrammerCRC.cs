/*
 * Builds a 256-entry lookup table for the reflected polynomial 0xEDB88320 in the constructor and
 * uses it to checksum a byte array. It works in long values and masks so that shifts of 32-bit
 * values stay logical rather than signed.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Berechnung CRC nach IEEE 802.3 (mit & 0x7FFFFFFF fuer C#, da ungerade long)
    /// </summary>
    public class DrateViaProgrammerCRC
    {
        private const long CrcPolynom = 0xEDB88320;

        private long[] crc32Table;

        public DrateViaProgrammerCRC()
        {
            Initialize();
        }

        public void Initialize()
        {
            crc32Table = new long[257];

            for (int i = 0; i <= 255; i++)
            {
                int j;
                long n = i;
                for (j = 8; j >= 1; j += -1)
                {
                    if ((n & 1) > 0)
                    {
                        // Masking off bit 0, halving and keeping 31 bits is a logical right shift
                        // by one. Entry 0 therefore stays 0 through all eight steps.
                        n = (((n & 0xFFFFFFFE) / 2) & 0x7FFFFFFF);
                        n ^= CrcPolynom;
                    }
                    else
                    {
                        n = (((n & 0xFFFFFFFE) / 2) & 0x7FFFFFFF);
                    }
                }

                crc32Table[i] = n;
            }
        }

        public int CRC32(byte[] data)
        {
            int iCrc = 0;

            foreach (byte bData in data)
            {
                int iLookup = (iCrc & 0xff) ^ bData;
                // The uint mask widens the int to long, so this is a logical shift right by eight
                // that clears the top byte even when iCrc is negative.
                iCrc = (int)(((iCrc & 0xffffff00) / 256) & 0xffffff);
                iCrc = (int)(iCrc ^ crc32Table[iLookup]);
            }

            // The register starts at 0 and is inverted only here, so an empty array returns ~0,
            // which is -1.
            return ~iCrc;
        }
    }
}
