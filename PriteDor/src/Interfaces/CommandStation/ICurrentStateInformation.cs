/*
 * Reports live status readings: a state text, output voltage, output current and connected
 * extensions. Each reading pairs with a Has flag, and INotifyPropertyChanged lets views follow
 * changes.
 */
using System.ComponentModel;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ICurrentStateInformation : INotifyPropertyChanged
    {
        public bool HasCurrentState { get; }
        public string? CurrentState { get; }

        public bool HasCurrentOutputVoltage { get; }
        public decimal CurrentOutputVoltage { get; }

        public bool HasCurrentOutputCurrent { get; }
        public decimal CurrentOutputCurrent { get; }

        // extensions
        public bool HasConnectedExtension { get; }
        /// <summary>
        /// The extension list is nullable, so callers must handle null as well as an empty array.
        /// </summary>
        public string[]? ConnectedExtensionsList { get; }
    }
}
