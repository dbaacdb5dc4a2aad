/*
 * Connects the train-bus mapping and connector settings of a project to the decoder model. Most
 * values are stored in File.Behavior, and each getter substitutes a fixed default when the stored
 * value is null. Capability flags, CV lists, multipliers and maximums are passed through from
 * DecoderInternal when it implements IConnectors or IExtendedBlinkGenerators; otherwise a fallback
 * is returned. Several setters write the project file first and then mirror the value onto that
 * decoder. Function-key choices are stored as plain numbers and turned back into key objects by
 * searching GetFunctionKeys(). Connector and blink-generator wrappers are built on first request
 * and cached in fields.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.Models.DataStore;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments,
        IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys,
        IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors,
        IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade,
        IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds,
        IBaseControlTheory,
        IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume,
        ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint,
        IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1,
        ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region ITrainBusMapping
        /// <summary>
        /// Function-key selection stored as a number in
        /// File.Behavior.TrainBusMappingAlternativeFunction1, where 0 or null means no key is
        /// selected. The getter turns the number back into the matching key from GetFunctionKeys(),
        /// and the setter turns a key into its number.
        /// </summary>
        public IFunctionKey TrainBusMappingAlternativeFunctionKey1
        {
            get
            {
                // A null or zero number skips the search entirely, so an unset mapping returns
                // null without building the function-key list.
                if (File.Behavior.TrainBusMappingAlternativeFunction1 != null && File.Behavior.TrainBusMappingAlternativeFunction1.Value > 0)
                {
                    // This is a linear search by Number that returns the first key that matches.
                    // If no key carries the stored number, for example a stored 12 when the
                    // project has keys only up to 10, the getter returns null even though the file
                    // still holds 12.
                    foreach (IFunctionKey functionKey in GetFunctionKeys())
                    {
                        if (functionKey.Number == File.Behavior.TrainBusMappingAlternativeFunction1.Value)
                        {
                            return functionKey;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Null clears the selection by storing 0, the same value the getter treats as
                // unset.
                if (value == null)
                {
                    File.Behavior.TrainBusMappingAlternativeFunction1 = 0x00;
                }
                else if (value.Number > 0x00 && value.Number < 0x20)
                {
                    // Only numbers 1 through 31 (0x01 to 0x1F) are stored. For example, a key
                    // numbered 31 is kept, but 0 or 32 falls through to the else branch.
                    File.Behavior.TrainBusMappingAlternativeFunction1 = value.Number;
                }
                else
                {
                    // Out-of-range key numbers are silently turned into 0, so the property then
                    // reads back as null rather than the key that was assigned.
                    File.Behavior.TrainBusMappingAlternativeFunction1 = 0x00;
                }
                _ = DecoderInternal as BaseDecoder;
            }
        }
        /// <summary>
        /// Returns null, so callers cannot get a CV list for this selection and must allow for a
        /// null array.
        /// </summary>
        public ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey1Cv
        {
            get
            {
                return null;
            }
        }
        public IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys()
        {
            return null;
        }
        /// <summary>
        /// Same lookup and range rule as TrainBusMappingAlternativeFunctionKey1, applied to the
        /// separate stored value TrainBusMappingAlternativeFunction2; the two selections are
        /// independent.
        /// </summary>
        public IFunctionKey TrainBusMappingAlternativeFunctionKey2
        {
            get
            {
                if (File.Behavior.TrainBusMappingAlternativeFunction2 != null && File.Behavior.TrainBusMappingAlternativeFunction2.Value > 0)
                {
                    foreach (IFunctionKey functionKey in GetFunctionKeys())
                    {
                        if (functionKey.Number == File.Behavior.TrainBusMappingAlternativeFunction2.Value)
                        {
                            return functionKey;
                        }
                    }
                }
                return null;
            }
            set
            {
                // As with key 1, null and numbers outside 1 to 31 both store 0.
                if (value == null)
                {
                    File.Behavior.TrainBusMappingAlternativeFunction2 = 0x00;
                }
                else if (value.Number > 0x00 && value.Number < 0x20)
                {
                    File.Behavior.TrainBusMappingAlternativeFunction2 = value.Number;
                }
                else
                {
                    File.Behavior.TrainBusMappingAlternativeFunction2 = 0x00;
                }
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey2Cv
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Both conditions must hold: HasTrainBus must be true, and the stored flag must be
        /// explicitly true. A null flag counts as false.
        /// </summary>
        public bool HasTrainBusMappingHeadsOffFunctionKeys
        {
            get
            {
                if (HasTrainBus)
                {
                    // HasValue is checked before Value, so a missing flag yields false instead of
                    // throwing.
                    return File.Behavior.TrainBusHasHeadOffFunctionKeys.HasValue && File.Behavior.TrainBusHasHeadOffFunctionKeys.Value;
                }
                return false;
            }
        }
        public IFunctionKey[] GetTrainBusMappingHead1OffPossibleFunctionKeys()
        {
            return null;
        }
        /// <summary>
        /// Head-off key for head 1, resolved by matching the stored
        /// TrainBusMappingHeadOff1FunctionKey number against GetFunctionKeys(). A null or zero
        /// number yields null.
        /// </summary>
        public IFunctionKey TrainBusMappingHead1OffFunctionKey
        {
            get
            {
                if (File.Behavior.TrainBusMappingHeadOff1FunctionKey != null && File.Behavior.TrainBusMappingHeadOff1FunctionKey.Value > 0)
                {
                    foreach (IFunctionKey functionKey in GetFunctionKeys())
                    {
                        if (functionKey.Number == File.Behavior.TrainBusMappingHeadOff1FunctionKey.Value)
                        {
                            return functionKey;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Null and any key number outside 1 to 31 are stored as 0, which reads back as no
                // key.
                if (value == null)
                {
                    File.Behavior.TrainBusMappingHeadOff1FunctionKey = 0x00;
                }
                else if (value.Number > 0x00 && value.Number < 0x20)
                {
                    File.Behavior.TrainBusMappingHeadOff1FunctionKey = value.Number;
                }
                else
                {
                    File.Behavior.TrainBusMappingHeadOff1FunctionKey = 0x00;
                }
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] TrainBusMappingHead1OffFunctionKeyCv
        {
            get
            {
                return null;
            }
        }
        public IFunctionKey[] GetTrainBusMappingHead2OffPossibleFunctionKeys()
        {
            return null;
        }
        /// <summary>
        /// Head-off key for head 2, using the same lookup and the same 1-to-31 storage rule as head
        /// 1, but with its own stored value.
        /// </summary>
        public IFunctionKey TrainBusMappingHead2OffFunctionKey
        {
            get
            {
                if (File.Behavior.TrainBusMappingHeadOff2FunctionKey != null && File.Behavior.TrainBusMappingHeadOff2FunctionKey.Value > 0)
                {
                    foreach (IFunctionKey functionKey in GetFunctionKeys())
                    {
                        if (functionKey.Number == File.Behavior.TrainBusMappingHeadOff2FunctionKey.Value)
                        {
                            return functionKey;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Null and out-of-range key numbers clear the head 2 selection to 0.
                if (value == null)
                {
                    File.Behavior.TrainBusMappingHeadOff2FunctionKey = 0x00;
                }
                else if (value.Number > 0x00 && value.Number < 0x20)
                {
                    File.Behavior.TrainBusMappingHeadOff2FunctionKey = value.Number;
                }
                else
                {
                    File.Behavior.TrainBusMappingHeadOff2FunctionKey = 0x00;
                }
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] TrainBusMappingHead2OffFunctionKeyCv
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Fixed to true; this project type does not consult the decoder to decide whether heads
        /// can be disabled.
        /// </summary>
        public bool CanTrainBusMappingHeadsDisabled
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// An unset (null) value is reported as disabled, so a fresh project shows both heads off
        /// until a value is written.
        /// </summary>
        public bool IsTrainBusMappingHead1Disabled
        {
            get
            {
                // Comparing a bool? with == true is false for null, which is why null is tested on
                // its own first.
                return File.Behavior.TrainBusIsHead1Off == null || File.Behavior.TrainBusIsHead1Off == true;
            }
            set
            {
                // The setter stores a non-null bool, so after the first write the getter reflects
                // exactly what was assigned rather than the null default.
                File.Behavior.TrainBusIsHead1Off = value;
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] IsTrainBusMappingHead1DisabledCv
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Same null-means-disabled rule as head 1, but based on TrainBusIsHead2Off.
        /// </summary>
        public bool IsTrainBusMappingHead2Disabled
        {
            get
            {
                // Null or true both read as disabled; only an explicit false reads as enabled.
                return File.Behavior.TrainBusIsHead2Off == null || File.Behavior.TrainBusIsHead2Off == true;
            }
            set
            {
                File.Behavior.TrainBusIsHead2Off = value;
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] IsTrainBusMappingHead2DisabledCv
        {
            get
            {
                return null;
            }
        }
        public string[] GetTrainBusMappingSusiSpeedPossibleIdentifiers()
        {
            return null;
        }
        /// <summary>
        /// The stored text is reduced to one of two identifiers. A null falls back to
        /// "throttleSpeedToBeValue", and the match ignores case.
        /// </summary>
        public string TrainBusMappingSusiSpeedIdentifier
        {
            get
            {
                string speedIdentifier = File.Behavior.TrainBusSpeedDetectionIdentifier == null ?
                    "throttleSpeedToBeValue" : File.Behavior.TrainBusSpeedDetectionIdentifier;
                // For example, a stored "Desired" or "THROTTLESPEEDTOBEVALUE" returns
                // "throttleSpeedToBeValue". Any other text, such as "actual" or an empty string,
                // returns "throttleSpeedIsValue".
                if (speedIdentifier.ToLower().Equals("throttlespeedtobevalue") ||
                    speedIdentifier.ToLower().Equals("desired"))
                {
                    return "throttleSpeedToBeValue";
                }
                return "throttleSpeedIsValue";
            }
            set
            {
                // The raw string is stored unchanged, including null or unrecognised text;
                // normalisation happens only when the value is read.
                File.Behavior.TrainBusSpeedDetectionIdentifier = value;
                _ = DecoderInternal as BaseDecoder;
            }
        }
        public ConfigurationVariable[] TrainBusMappingSusiSpeedIdentifierCv
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// A null timeout reads as 0. The setter narrows uint to byte, so in an unchecked context
        /// values above 255 wrap around; for example, 300 is stored and read back as 44.
        /// </summary>
        public uint TrainBusMappingPowerTimeOut
        {
            get
            {
                return File.Behavior.TrainBusPowerLostTimeout == null ? (uint)0x00 : File.Behavior.TrainBusPowerLostTimeout.Value;
            }
            set
            {
                File.Behavior.TrainBusPowerLostTimeout = (byte)value;
                _ = DecoderInternal as BaseDecoder;
            }
        }
        /// <summary>
        /// Fixed scale factor of 1 applied to the power timeout value.
        /// </summary>
        public double TrainBusMappingPowerTimeOutMultiplier
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Fixed maximum of 1 for the power timeout.
        /// </summary>
        public uint TrainBusMappingPowerTimeOutMax
        {
            get
            {
                return 1;
            }
        }
        public ConfigurationVariable[] TrainBusMappingPowerTimeOutCv
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Fixed to false; no train-bus firmware update support is offered through this class.
        /// </summary>
        public bool HasTrainBusFirmwareUpdate
        {
            get
            {
                return false;
            }
        }
        public Dictionary<eTrainBusFirmwareIdentifier, Version> TrainBusFirmwareVersionsCurrent
        {
            get
            {
                return null;
            }
        }
        public bool IsTrainBusFirmwareUpdateAvailable
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Does nothing, so IsTrainBusFirmwareUpdateAvailable and TrainBusFirmwareUpdateAvailable
        /// stay at their fixed values after it is called.
        /// </summary>
        public void CheckTrainBusFirmwareUpdateAvailable()
        {
        }
        public Dictionary<eTrainBusFirmwareIdentifier, SoftwareVersion> TrainBusFirmwareUpdateAvailable
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Has no await, so it completes synchronously with false and ignores both progressState
        /// and data.
        /// </summary>
        public async Task<bool> TrainBusFirmwareUpdateInstall(IProgressState progressState, byte[] data = null)
        {
            return false;
        }
        #endregion ITrainBusMapping
        #region IConnectors
        /// <summary>
        /// Capability pass-through: returns the decoder's answer when DecoderInternal implements
        /// IConnectors, and false when it does not or is null.
        /// </summary>
        public bool HasConnectors
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.HasConnectors;
            }
        }
        /// <summary>
        /// Builds the connector wrappers once and caches them in the connectors field. Each wrapper
        /// receives this project and one entry of File.Connectors, and list order is kept.
        /// </summary>
        public IConnector[] GetConnectors()
        {
            // Once the cache is filled, later changes to File.Connectors are not picked up,
            // because the cached array is returned as is.
            if (connectors == null)
            {
                // When File.Connectors is null, the cache stays null and the method returns null;
                // the next call tries to build it again.
                if (File.Connectors != null)
                {
                    List<EquipmentsConnector> connectorList = new List<EquipmentsConnector>();
                    for (int index = 0; index < File.Connectors.Count; index++)
                    {
                        connectorList.Add(new EquipmentsConnector(this, File.Connectors[index]));
                    }
                    connectors = connectorList.ToArray();
                }
            }
            return connectors;
        }
        /// <summary>
        /// The decoder identifies its first input connector, but the object returned is the
        /// project's own wrapper with the same eConnectorName, found in GetConnectors(). That keeps
        /// callers working on project-side settings.
        /// </summary>
        public virtual IConnector GetInputConnector1()
        {
            // The && chain stops early when there is no decoder, it lacks IConnectors, or it
            // reports no input connector. In each case null is returned.
            if (DecoderInternal != null && DecoderInternal is IConnectors decoder && decoder.GetInputConnector1() != null)
            {
                eConnectorName connectorName = decoder.GetInputConnector1().Name;
                foreach (IConnector connector in GetConnectors())
                {
                    // Equals on the enum name compares values, so the first project connector with
                    // a matching name is returned.
                    if (connector.Name.Equals(connectorName))
                    {
                        return connector;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same name-based match as GetInputConnector1, using the decoder's second input connector.
        /// </summary>
        public virtual IConnector GetInputConnector2()
        {
            if (DecoderInternal != null && DecoderInternal is IConnectors decoder && decoder.GetInputConnector2() != null)
            {
                eConnectorName connectorName = decoder.GetInputConnector2().Name;
                foreach (IConnector connector in GetConnectors())
                {
                    if (connector.Name.Equals(connectorName))
                    {
                        return connector;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Virtual pass-through of the decoder flag, with false as the result when no IConnectors
        /// decoder is present.
        /// </summary>
        public virtual bool HasConnectorsLogicalSeparateConfiguration
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.HasConnectorsLogicalSeparateConfiguration;
            }
        }
        /// <summary>
        /// This and HasBlinkGeneratorSpeed check IExtendedBlinkGenerators, not IConnectors, so a
        /// decoder may support one interface without the other.
        /// </summary>
        public bool HasExtendedBlinkGenerators
        {
            get
            {
                if (!(DecoderInternal is IExtendedBlinkGenerators decoder))
                {
                    return false;
                }
                return decoder.HasExtendedBlinkGenerators;
            }
        }
        public bool HasBlinkGeneratorSpeed
        {
            get
            {
                if (!(DecoderInternal is IExtendedBlinkGenerators decoder))
                {
                    return false;
                }
                return decoder.HasBlinkGeneratorSpeed;
            }
        }
        /// <summary>
        /// An unset speed reads as 15. Unlike the PWM and light setters below, this setter writes
        /// only to File.Behavior and does not mirror the value to the decoder.
        /// </summary>
        public byte BlinkGeneratorSpeed
        {
            get
            {
                return File.Behavior.BlinkGeneratorSpeed == null ? (byte)15 : File.Behavior.BlinkGeneratorSpeed.Value;
            }
            set
            {
                File.Behavior.BlinkGeneratorSpeed = value;
            }
        }
        /// <summary>
        /// Resets the speed to the product's default CV value, or to 15 when that value is null.
        /// </summary>
        public void BlinkGeneratorSpeedFactoryReset()
        {
            try
            {
                BlinkGeneratorSpeed = File.SolderaProduct.CVs.BlinkGeneratorSpeed == null ?
                    (byte)15 : File.SolderaProduct.CVs.BlinkGeneratorSpeed.Value;
            }
            catch (Exception)
            {
                // Any exception from the lookup above, for example a NullReferenceException when
                // SolderaProduct or its CVs is null, also falls back to 15, so the reset never
                // throws from that chain.
                BlinkGeneratorSpeed = 15;
            }
        }
        public ConfigurationVariable[] BlinkGeneratorSpeedCv
        {
            get
            {
                if (!(DecoderInternal is IExtendedBlinkGenerators decoder))
                {
                    return null;
                }
                return decoder.BlinkGeneratorSpeedCv;
            }
        }
        /// <summary>
        /// Scale factor for the raw speed, with 0.064 used when no IExtendedBlinkGenerators decoder
        /// exists. For example, the default raw value 15 scales to 15 × 0.064 = 0.96.
        /// </summary>
        public double BlinkGeneratorSpeedMultiplier
        {
            get
            {
                if (!(DecoderInternal is IExtendedBlinkGenerators decoder))
                {
                    return 0.064;
                }
                return decoder.BlinkGeneratorSpeedMultiplier;
            }
        }
        /// <summary>
        /// Upper bound for the raw speed; without a capable decoder it is byte.MaxValue (255),
        /// which matches the byte type of BlinkGeneratorSpeed.
        /// </summary>
        public uint BlinkGeneratorSpeedMaximum
        {
            get
            {
                if (!(DecoderInternal is IExtendedBlinkGenerators decoder))
                {
                    return byte.MaxValue;
                }
                return decoder.BlinkGeneratorSpeedMaximum;
            }
        }
        /// <summary>
        /// Builds and caches the blink-generator wrappers, one EquipmentsBlinkGenerator per stored
        /// item and in the stored order. If File.Behavior.BlinkGenerators is null, the method
        /// returns null and builds nothing.
        /// </summary>
        public IExtendedBlinkGenerator[] GetBlinkGenerators()
        {
            if (blinkGenerators == null)
            {
                if (File.Behavior.BlinkGenerators != null)
                {
                    List<EquipmentsBlinkGenerator> blinkGeneratorList = new List<EquipmentsBlinkGenerator>();
                    // An empty stored list is replaced in the project file itself with
                    // BlinkGenerator.Soldera4_1Default before wrapping. Reading the generators can
                    // therefore change the saved data.
                    if (File.Behavior.BlinkGenerators.Count == 0)
                    {
                        File.Behavior.BlinkGenerators = BlinkGenerator.Soldera4_1Default;
                    }
                    foreach (var item in File.Behavior.BlinkGenerators)
                    {
                        blinkGeneratorList.Add(new EquipmentsBlinkGenerator(item));
                    }
                    blinkGenerators = blinkGeneratorList.ToArray();
                }
            }
            return blinkGenerators;
        }
        /// <summary>
        /// Capability pass-through to an IConnectors decoder, false otherwise.
        /// </summary>
        public bool CanUseHighPwmFrequency
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.CanUseHighPwmFrequency;
            }
        }
        /// <summary>
        /// Returns an empty string rather than null when no IConnectors decoder is present, so
        /// display code can bind to it directly.
        /// </summary>
        public string UseHighPwmFrequencyText
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return string.Empty;
                }
                return decoder.UseHighPwmFrequencyText;
            }
        }
        /// <summary>
        /// The getter reads only the project file, with null reading as false. The setter writes
        /// the file first and then pushes the same value to the decoder if one implementing
        /// IConnectors is attached.
        /// </summary>
        public bool UseHighPwmFrequency
        {
            get
            {
                return File.Behavior.UseHighPwmFrequency != null && File.Behavior.UseHighPwmFrequency.Value;
            }
            set
            {
                File.Behavior.UseHighPwmFrequency = value;
                // Without an IConnectors decoder the value is still saved in the project file; it
                // just isn't mirrored.
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseHighPwmFrequency = value;
                }
            }
        }
        public ConfigurationVariable[] UseHighPwmFrequencyCv
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return null;
                }
                return decoder.UseHighPwmFrequencyCv;
            }
        }
        public bool CanInterchangeFrontRearLights
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.CanInterchangeFrontRearLights;
            }
        }
        /// <summary>
        /// Same store-then-mirror pattern as UseHighPwmFrequency: the file is the source for reads,
        /// null reads as false, and the decoder is updated only when present.
        /// </summary>
        public bool AreFrontRearLightsInterchanged
        {
            get
            {
                return File.Behavior.AreFrontRearLightsInterchanged != null && File.Behavior.AreFrontRearLightsInterchanged.Value;
            }
            set
            {
                File.Behavior.AreFrontRearLightsInterchanged = value;
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.AreFrontRearLightsInterchanged = value;
                }
            }
        }
        public ConfigurationVariable[] AreFrontRearLightsInterchangedCv
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return null;
                }
                return decoder.AreFrontRearLightsInterchangedCv;
            }
        }
        public bool HasAux8
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.HasAux8;
            }
        }
        /// <summary>
        /// Unlike most settings here, nothing is kept in File.Behavior. The getter returns false
        /// and the setter discards the value when DecoderInternal does not implement IConnectors.
        /// </summary>
        public bool UseAux8ConnectorForLogicOutput
        {
            get
            {
                return DecoderInternal is IConnectors decoder && decoder.UseAux8ConnectorForLogicOutput;
            }
            set
            {
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseAux8ConnectorForLogicOutput = value;
                }
            }
        }
        /// <summary>
        /// Decoder-only like the Aux8 output setting: no project-file storage, false on read and
        /// ignored on write without an IConnectors decoder.
        /// </summary>
        public bool UseAux8ConnectorForLogicInput
        {
            get
            {
                return DecoderInternal is IConnectors decoder && decoder.UseAux8ConnectorForLogicInput;
            }
            set
            {
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseAux8ConnectorForLogicInput = value;
                }
            }
        }
        public bool CanUseSusiConnectorsAsLogicOutputs
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.CanUseSusiConnectorsAsLogicOutputs;
            }
        }
        /// <summary>
        /// Reads true only when the shared UseSusiAsType holds LogicOutputs; if another SUSI mode
        /// is stored, this reads false.
        /// </summary>
        public bool UseSusiConnectorsAsLogicOutputs
        {
            get
            {
                return File.Behavior.UseSusiAsType == eConnectorSusiUseType.LogicOutputs;
            }
            set
            {
                // UseSusiAsType is one shared value behind the three SUSI properties (logic
                // output, logic input, servo), so only one mode can be active at a time. Setting
                // any of them to true replaces whichever mode was stored before. Setting any of
                // them to false always stores Susi, even when a different mode was active.
                // For example, if the type is LogicOutput and UseSusiConnectorsAsServos is set to
                // false, the type becomes Susi.
                File.Behavior.UseSusiAsType = value ? eConnectorSusiUseType.LogicOutputs : eConnectorSusiUseType.Susi;
                // The decoder receives the raw bool, while the project file receives the mode
                // derived from it in the line above.
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseSusiConnectorsAsLogicOutputs = value;
                }
            }
        }
        public ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return null;
                }
                return decoder.UseSusiConnectorsAsLogicOutputsCv;
            }
        }
        public bool CanUseSusiConnectorsAsLogicInputs
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.CanUseSusiConnectorsAsLogicInputs;
            }
        }
        /// <summary>
        /// True only when the shared SUSI mode is LogicInputs. Writing follows the same
        /// replace-or-reset-to-Susi rule described for the logic-output setter.
        /// </summary>
        public bool UseSusiConnectorsAsLogicInputs
        {
            get
            {
                return File.Behavior.UseSusiAsType == eConnectorSusiUseType.LogicInputs;
            }
            set
            {
                File.Behavior.UseSusiAsType = value ? eConnectorSusiUseType.LogicInputs : eConnectorSusiUseType.Susi;
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseSusiConnectorsAsLogicInputs = value;
                }
            }
        }
        public ConfigurationVariable[] SusiConnectorsAsLogicInputsCv
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return null;
                }
                return decoder.SusiConnectorsAsLogicInputsCv;
            }
        }
        public bool CanUseSusiConnectorsAsServos
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.CanUseSusiConnectorsAsServos;
            }
        }
        /// <summary>
        /// True only when the shared SUSI mode is Servos. Assigning true replaces any logic-input
        /// or logic-output mode already stored.
        /// </summary>
        public bool UseSusiConnectorsAsServos
        {
            get
            {
                return File.Behavior.UseSusiAsType == eConnectorSusiUseType.Servos;
            }
            set
            {
                File.Behavior.UseSusiAsType = value ? eConnectorSusiUseType.Servos : eConnectorSusiUseType.Susi;
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.UseSusiConnectorsAsServos = value;
                }
            }
        }
        public ConfigurationVariable[] UseSusiConnectorsAsServosCv
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return null;
                }
                return decoder.UseSusiConnectorsAsServosCv;
            }
        }
        public bool HasSmokeUnitCalibrationWheelTrigger
        {
            get
            {
                if (!(DecoderInternal is IConnectors decoder))
                {
                    return false;
                }
                return decoder.HasSmokeUnitCalibrationWheelTrigger;
            }
        }
        /// <summary>
        /// A null value reads as 160. The setter stores the byte in the file and mirrors it to an
        /// IConnectors decoder when one is attached.
        /// </summary>
        public byte SmokeUnitCalibrationWheelTrigger
        {
            get
            {
                return File.Behavior.SmokeUnitCalibrationWheelTrigger == null ?
                    (byte)160 : File.Behavior.SmokeUnitCalibrationWheelTrigger.Value;
            }
            set
            {
                File.Behavior.SmokeUnitCalibrationWheelTrigger = value;
                if (DecoderInternal is IConnectors decoder)
                {
                    decoder.SmokeUnitCalibrationWheelTrigger = value;
                }
            }
        }
        #endregion IConnectors
    }
}
