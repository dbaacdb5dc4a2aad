using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for a changed <see cref="BrilaTor.Models.Decoders.ConfigurationVariableSusi"/> value.
    /// </summary>
    public class ConfigurationVariableSusiValueChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Die jeweilige Bank.
        /// </summary>
        public byte Bank { get; protected set; }

        /// <summary>
        /// Der jeweilige Index.
        /// </summary>
        public ushort Index { get; protected set; }

        /// <summary>
        /// The value.
        /// </summary>
        public byte? Value { get; private set; }

        /// <summary>
        /// Is Temporary?
        /// </summary>
        public bool IsTemporary { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public ConfigurationVariableSusiValueChangedEventArgs() : base() { }

        /// <summary>
        /// Ctor.
        /// </summary>
        public ConfigurationVariableSusiValueChangedEventArgs(byte bank, ushort index, byte? value, bool isTemporary) : base()
        {
            // A null Value is stored as is, so handlers must allow for it.
            Bank = bank;
            Index = index;
            Value = value;
            IsTemporary = isTemporary;
        }
    }
}
