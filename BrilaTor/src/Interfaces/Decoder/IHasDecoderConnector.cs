/*
 * Describes an object with connectors: an observable list, a settable plug type, and lookup by
 * connector name.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using System.Collections.ObjectModel;

namespace BrilaTor.Interfaces.Decoder
{
    public interface IHasDecoderConnector
    {
        ObservableCollection<Connector> Connectors { get; }

        eConnectorPlug ConnectorPlug { get; set; }

        Connector GetConnectorByName(eConnectorName name);
    }
}
