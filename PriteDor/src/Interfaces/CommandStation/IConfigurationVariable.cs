using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// CV access in three modes, each guarded by its Has flag, which callers check before calling.
    /// </summary>
    public interface IConfigurationVariable
    {
        // Configuration variable read and write functions for MAIN mode
        public bool HasConfigurationVariableMainMode { get; }

        /// <summary>
        /// Main mode addresses a decoder by address; cv31 and cv32 select the CV page and index the
        /// CV.
        /// </summary>
        public Task<byte> ReadConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index);
        public Task<byte> WriteConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index, byte value);

        // Configuration variable read and write functions for PROG mode
        public bool HasConfigurationVariableProgMode { get; }

        /// <summary>
        /// Programming track mode has no address parameter, as the decoder on the programming track
        /// is used.
        /// </summary>
        public Task<byte> ReadConfigurationVariableProgMode(byte cv31, byte cv32, ushort index);
        public Task<byte> WriteConfigurationVariableProgMode(byte cv31, byte cv32, ushort index, byte value);

        // Configuration variable read and write functions for XPOM mode
        public bool HasConfigurationVariableXpomMode { get; }

        /// <summary>
        /// XPOM reads and writes several bytes at once, and index here is a byte rather than
        /// ushort.
        /// </summary>
        public Task<byte[]> ReadConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index);
        public Task<byte[]> WriteConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index, byte[] values);
    }
}
