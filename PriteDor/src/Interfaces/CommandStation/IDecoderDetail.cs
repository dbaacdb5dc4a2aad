/*
 * Describes a decoder as read from the hardware. Most identity fields are nullable strings, so any
 * of them may be missing. The interface also gives firmware update availability, a sound flag, a
 * nullable database entry, the connector plug type and an async firmware install. HasDecoderDetail
 * tells whether the detail data is present.
 */
using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.DataStore;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IDecoderDetail
    {
        public bool HasDecoderDetail { get; }
        public string? DecoderAddress { get; }
        public string? ManufacturerId { get; }
        public string? ManufacturerName { get; }
        public string? Model { get; }
        public string? Product { get; }
        public string? Serial { get; }
        /// <summary>
        /// The assembled date is a string, not a DateTime, so callers must parse it themselves if
        /// they need a date.
        /// </summary>
        public string? AssembledDate { get; }
        public string? Firmware { get; }
        public string? SolderaArticleNumber { get; }

        public bool IsFirmwareUpdateAvailable { get; }
        /// <summary>
        /// Text that goes with IsFirmwareUpdateAvailable, and it may be null.
        /// </summary>
        public string? FirmwareUpdateInformation { get; }

        public bool IsSound { get; }

        // Database entry
        public DecoderModel? DatabaseEntry { get; }

        // Contact Plug/Socket
        public eConnectorPlug ConnectorPlug { get; }

        /// <summary>
        /// The data parameter defaults to null when omitted. Progress is reported through the
        /// IProgressState argument, and the bool result gives the outcome.
        /// </summary>
        public Task<bool> InstallFirmwareUpdate(IProgressState progressStateInfo, byte[]? data = null);
    }
}
