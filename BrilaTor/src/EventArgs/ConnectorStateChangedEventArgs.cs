using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for connector state changes.
    /// </summary>
    public class ConnectorStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the connector.
        /// </summary>
        public Connector Connector { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public eConnectorState OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public eConnectorState NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public ConnectorStateChangedEventArgs(Connector connector, eConnectorState oldValue, eConnectorState newValue) : base()
        {
            // Both the previous and the new state are passed so handlers can compare them.
            Connector = connector;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
