using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for connector type changes.
    /// </summary>
    public class ConnectorTypeChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the connector.
        /// </summary>
        public Connector Connector { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public eConnectorType OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public eConnectorType NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
		public ConnectorTypeChangedEventArgs(Connector connector, eConnectorType oldValue, eConnectorType newValue) : base()
        {
            // Both the previous and the new type are passed so handlers can compare them.
            Connector = connector;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
