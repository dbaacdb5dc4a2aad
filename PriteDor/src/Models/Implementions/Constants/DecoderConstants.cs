namespace PriteDor.Models.Implementions.Constants
{
    /// <summary>
    /// Configuration variable numbers that every decoder model shares.
    /// </summary>
    public static class DecoderConstants
    {
        /// <summary>
        /// NMRA CV 7: the decoder's version number.
        /// </summary>
        public const ushort FIRMWARE_VERSION_CV = 7;

        /// <summary>
        /// How often reading a decoder is tried before it counts as failed.
        /// </summary>
        public const byte ReadDecoderRetries = 3;
    }
}
