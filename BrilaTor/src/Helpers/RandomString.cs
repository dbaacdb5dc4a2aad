using System;
using System.Text;

namespace BrilaTor.Helpers
{
    /// <summary>
    /// Generate a (big) amount of random bytes an return them as string
    /// </summary>
    public class RandomString
    {
        /// <summary>
        /// Create a string of (big) amount of bytes
        /// </summary>
        /// <param name="Length">Amount of bytes</param>
        /// <returns>String with random bytes</returns>
        public static string Generate(long Length)
        {
            // A new Random per call is seeded from the clock, so calls in quick succession can
            // produce the same sequence.
            Random random = new Random();

            StringBuilder builder = new StringBuilder();
            for (long i = 0; i < Length; i++)
            {
                // Next(0xFE) yields 0 to 253, so characters 254 and 255 never appear.
                builder.Append(Convert.ToChar((byte)(random.Next(0xFE))).ToString());
            }

            return builder.ToString();

        }

    }
}
