using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for a changed <see cref="BrilaTor.Models.Decoders.ConfigurationVariable"/> value.
    /// </summary>
    public class ConfigurationVariableValueChangedEventArgs : System.EventArgs
	{
        /// <summary>
        /// Die jeweilige Page.
        /// </summary>
        public byte Page { get; protected set; }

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
		public ConfigurationVariableValueChangedEventArgs() : base() { }

		/// <summary>
		/// Ctor.
		/// </summary>
		public ConfigurationVariableValueChangedEventArgs(byte page, byte bank, ushort index, byte? value, bool isTemporary) : base()
        {
			// Page, bank and index together locate the variable. A null Value is stored as is.
			Page = page;
			Bank = bank;
            Index = index;
            Value = value;
			IsTemporary = isTemporary;
        }
    }
}
