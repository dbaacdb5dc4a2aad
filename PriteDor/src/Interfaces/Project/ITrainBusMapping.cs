using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.DataStore;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Train bus mapping and firmware. Every mapped key must come from its matching possible-keys
    /// list.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    [SuppressMessage("ReSharper", "UnusedParameter.Global")]
    public interface ITrainBusMapping : INotifyPropertyChanged
    {
        // === General ===

        // --- Has train bus interface ---

        bool HasTrainBus { get; }


        // === Mapping: Alternative headlight ===

        // --- Has train bus mapping alternative function keys ---

        bool HasTrainBusMappingAlternativeFunctionKeys { get; }


        // --- Alternative function key 1 ---

        IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys();
        /// <summary>
        /// Assign only a key returned by
        /// GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys.
        /// </summary>
        IFunctionKey TrainBusMappingAlternativeFunctionKey1 { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the mapping for key 1.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey1Cv { get; }


        // --- Alternative function key 2 ---

        IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys();
        /// <summary>
        /// Assign only a key returned by
        /// GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys.
        /// </summary>
        IFunctionKey TrainBusMappingAlternativeFunctionKey2 { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the mapping for key 2.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey2Cv { get; }


        // === Mapping: Heads off ===

        // --- Has train bus mapping heads off function keys ---

        bool HasTrainBusMappingHeadsOffFunctionKeys { get; }


        // --- Heads off function key for head 1 ---

        IFunctionKey[] GetTrainBusMappingHead1OffPossibleFunctionKeys();
        /// <summary>
        /// Assign only a key from GetTrainBusMappingHead1OffPossibleFunctionKeys.
        /// </summary>
        IFunctionKey TrainBusMappingHead1OffFunctionKey { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the head 1 off key.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingHead1OffFunctionKeyCv { get; }


        // --- Heads off function key for head 2 ---

        IFunctionKey[] GetTrainBusMappingHead2OffPossibleFunctionKeys();
        /// <summary>
        /// Assign only a key from GetTrainBusMappingHead2OffPossibleFunctionKeys.
        /// </summary>
        IFunctionKey TrainBusMappingHead2OffFunctionKey { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the head 2 off key.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingHead2OffFunctionKeyCv { get; }


        // === Disable heads ===

        // --- Can train bus mapping heads disabled ---

        bool CanTrainBusMappingHeadsDisabled { get; }


        // --- Disable head 1 ---

        bool IsTrainBusMappingHead1Disabled { get; set; }
        /// <summary>
        /// This flag applies only when CanTrainBusMappingHeadsDisabled is true.
        /// </summary>
        Models.ConfigurationVariable[] IsTrainBusMappingHead1DisabledCv { get; }


        // --- Disable head 2 ---

        bool IsTrainBusMappingHead2Disabled { get; set; }
        /// <summary>
        /// This flag applies only when CanTrainBusMappingHeadsDisabled is true.
        /// </summary>
        Models.ConfigurationVariable[] IsTrainBusMappingHead2DisabledCv { get; }


        // === Mapping Susi Speed ===


        // --- Get train bus mapping Susi speed indentifiers ---

        string[] GetTrainBusMappingSusiSpeedPossibleIdentifiers();


        // --- Train bus mapping Susi speed identifier ---

        string TrainBusMappingSusiSpeedIdentifier { get; set; }
        /// <summary>
        /// The identifier must be one of the strings from
        /// GetTrainBusMappingSusiSpeedPossibleIdentifiers.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingSusiSpeedIdentifierCv { get; }


        // === Power time out ===

        uint TrainBusMappingPowerTimeOut { get; set; }
        /// <summary>
        /// Scales the raw timeout into display units.
        /// </summary>
        double TrainBusMappingPowerTimeOutMultiplier { get; }
        /// <summary>
        /// Upper bound for TrainBusMappingPowerTimeOut.
        /// </summary>
        uint TrainBusMappingPowerTimeOutMax { get; }
        /// <summary>
        /// Lists the configuration variables that hold the power timeout.
        /// </summary>
        Models.ConfigurationVariable[] TrainBusMappingPowerTimeOutCv { get; }


        // === Firmware Update ===

        // Property indicates if the current project has a train bus firmware
        // can be update.
        // If so then the GUI must show a button to call the train bus firmware
        // update routine.
        bool HasTrainBusFirmwareUpdate { get; }


        // Property indicates the current train bus firmware versions in the
        // train bus interface.
        // If there is no related version for the index issued, there is no
        // train bus interface connected / no firmware inside.
        Dictionary<eTrainBusFirmwareIdentifier, System.Version> TrainBusFirmwareVersionsCurrent { get; }


        // Contains the new available firmware version if an update is
        // possible.
        Dictionary<eTrainBusFirmwareIdentifier, SoftwareVersion> TrainBusFirmwareUpdateAvailable { get; }


        // Call the train bus firmware update process.
        // Returns the success as boolean result, the detailed information is
        // written to the debug or error log.
        Task<bool> TrainBusFirmwareUpdateInstall(IProgressState progressState, byte[] data = null);
    }
}
