namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// The stored values of one CV: factory default, the value read from or written to the
    /// decoder, a pending (not yet written) value, and the value first seen in the decoder.
    /// </summary>
    public class ConfigurationVariableValue
    {
        private byte? decoder;

        public byte Default { get; set; }

        public byte? Decoder
        {
            get { return decoder; }
            set
            {
                if (Original == null)
                    Original = value;
                decoder = value;
            }
        }

        public byte? Temporary { get; set; }

        public byte? Original { get; set; }
    }
}
