/*
 * Maps each servo setting onto two stores: the project's saved behavior record (File.Behavior)
 * and, when the current decoder object implements the matching servo interface, that decoder.
 * Getters read the saved value and substitute a fixed default when it is absent. Setters write the
 * saved value first and then forward the same value to the decoder. Capability flags, maximums,
 * option lists and configuration-variable lists come only from the decoder, with a fallback when
 * it lacks the interface. The ValueBy properties of one servo share a single mode string, so
 * enabling one mode makes the others read false.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using BrilaTor.Enums;
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Essentials;
using IABC = PriteDor.Interfaces.Project.BrakeControl.IABC;
using IConstantBrakingDistance = PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance;
using IDC = PriteDor.Interfaces.Project.BrakeControl.IDC;
using IHLU = PriteDor.Interfaces.Project.BrakeControl.IHLU;
using IShuntingTango = PriteDor.Interfaces.Project.BrakeControl.IShuntingTango;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder,
        IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent,
        IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,
        IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade,
        IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit,
        IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader,
        ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking,
        ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement,
        ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region Properties

        /// <summary>
        /// The servo 1 input source is kept as one string in Servo1ValueBy. This property reads
        /// true only while that string is "dcc_analog_channel", so storing another servo 1 mode
        /// string makes it read false.
        /// </summary>
        public virtual bool IsServo1ValueByDccAnalogChannelEnabled
        {
            get => File.Behavior.Servo1ValueBy.Equals("dcc_analog_channel");
            set
            {
                // Only true changes anything. Passing false writes nothing to the file or the
                // decoder and just raises the change notification, so the stored mode stays as it
                // was.
                if (value)
                {
                    File.Behavior.Servo1ValueBy = "dcc_analog_channel";
                    if ((DecoderInternal as IServo1) != null)
                        (DecoderInternal as IServo1)!.IsServo1ValueByDccAnalogChannelEnabled = true;
                }

                OnPropertyChanged(nameof(IsServo1ValueByDccAnalogChannelEnabled));
            }
        }
        /// <summary>
        /// Null when the decoder does not implement IServo1, because the conditional access yields
        /// null rather than an empty array.
        /// </summary>
        public virtual ConfigurationVariable[] IsServo1ValueByDccAnalogChannelEnabledCv => (DecoderInternal as IServo1)?.IsServo1ValueByDccAnalogChannelEnabledCv;
        public virtual byte Servo1ValueByDccAnalogChannel
        {
            // A missing stored channel reads as 0.
            get => File.Behavior.Servo1ValueByDccAnalogChannel ?? default;
            set
            {
                // The file is written before the decoder, so the saved project holds the value
                // even when the decoder has no IServo1 support.
                File.Behavior.Servo1ValueByDccAnalogChannel = value;
                if ((DecoderInternal as IServo1) != null)
                    (DecoderInternal as IServo1)!.Servo1ValueByDccAnalogChannel = value;

                OnPropertyChanged(nameof(Servo1ValueByDccAnalogChannel));
            }
        }
        public virtual ConfigurationVariable[] Servo1ValueByDccAnalogChannelCv => (DecoderInternal as IServo1)?.Servo1ValueByDccAnalogChannelCv;
        /// <summary>
        /// False whenever the decoder does not implement IServo2. Every Has flag below uses the
        /// same false fallback.
        /// </summary>
        public bool HasServo2 => (DecoderInternal as IServo2)?.HasServo2 ?? false;
        public byte Servo2PositionA
        {
            // With nothing stored, position A reads as 20. Position B falls back to 200 and speed
            // to 30, so a project without these entries shows those values.
            get => File.Behavior.Servo2PositionA ?? 20;
            // This setter, like the other position, speed, swap, key and connector setters in this
            // file, raises no change notification of its own, unlike the ValueBy setters.
            set
            {
                File.Behavior.Servo2PositionA = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2PositionA = value;
            }
        }
        public ConfigurationVariable[] Servo2PositionACv => (DecoderInternal as IServo2)?.Servo2PositionACv;
        /// <summary>
        /// The decoder supplies the upper bound. Without IServo2 support the bound is 255, the
        /// largest value a byte can hold.
        /// </summary>
        public uint Servo2PositionAMaximum => (DecoderInternal as IServo2)?.Servo2PositionAMaximum ?? 255;
        public byte Servo2PositionB
        {
            get => File.Behavior.Servo2PositionB ?? 200;
            set
            {
                File.Behavior.Servo2PositionB = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2PositionB = value;
            }
        }
        public ConfigurationVariable[] Servo2PositionBCv => (DecoderInternal as IServo2)?.Servo2PositionBCv;
        public uint Servo2PositionBMaximum => (DecoderInternal as IServo2)?.Servo2PositionBMaximum ?? 255;
        public byte Servo2Speed
        {
            get => File.Behavior.Servo2Speed ?? 30;
            set
            {
                File.Behavior.Servo2Speed = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2Speed = value;
            }
        }
        public ConfigurationVariable[] Servo2SpeedCv => (DecoderInternal as IServo2)?.Servo2SpeedCv;
        /// <summary>
        /// Without IServo2 support the multiplier falls back to 0.1, and the speed maximum on the
        /// next line falls back to 255.
        /// </summary>
        public double Servo2SpeedMultiplier => (DecoderInternal as IServo2)?.Servo2SpeedMultiplier ?? 0.1;
        public uint Servo2SpeedMaximum => (DecoderInternal as IServo2)?.Servo2SpeedMaximum ?? 255;
        public bool HasServo2PositionsSwapped => (DecoderInternal as IServo2)?.HasServo2PositionsSwapped ?? false;
        public bool IsServo2PositionsSwapped
        {
            // A missing stored flag reads as false.
            get => File.Behavior.Servo2PositionsSwapped ?? default;
            set
            {
                File.Behavior.Servo2PositionsSwapped = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.IsServo2PositionsSwapped = value;
            }
        }
        public ConfigurationVariable[] IsServo2PositionsSwappedCv => (DecoderInternal as IServo2)?.IsServo2PositionsSwappedCv;
        public bool HasServo2MappedToFunctionKey => (DecoderInternal as IServo2)?.HasServo2MappedToFunctionKey ?? false;
        /// <summary>
        /// The file keeps only the key number. The getter turns that number back into one of the
        /// objects returned by GetFunctionKeys.
        /// </summary>
        public IFunctionKey Servo2MappedToFunctionKey
        {
            get
            {
                // A linear scan compares each key's Number with the stored number, or with 9 when
                // none is stored. The first match wins, and no match gives null. For example, with
                // nothing stored, a list that contains key 9 yields that key.
                foreach (var functionKey in GetFunctionKeys())
                    if (functionKey.Number.Equals(File.Behavior.Servo2FunctionKey ?? 9))
                        return functionKey;

                return null;
            }
            set
            {
                // A null key clears the stored number, after which the getter looks for key 9
                // again. The decoder still receives the null itself.
                if (value == null)
                    File.Behavior.Servo2FunctionKey = null;
                else
                    File.Behavior.Servo2FunctionKey = value.Number;

                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2MappedToFunctionKey = value;
            }
        }
        public ConfigurationVariable[] Servo2MappedToFunctionKeyCv => (DecoderInternal as IServo2)?.Servo2MappedToFunctionKeyCv;
        public bool HasServo2MappedToConnector => (DecoderInternal as IServo2)?.HasServo2MappedToConnector ?? false;
        public eConnectorName Servo2MappedToConnector
        {
            // With nothing stored, the connector reads as eConnectorPhysical.None.
            get => File.Behavior.Servo2MappedConnector ?? eConnectorPhysical.None;
            set
            {
                File.Behavior.Servo2MappedConnector = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2MappedToConnector = value;
            }
        }
        public ConfigurationVariable[] Servo2MappedToConnectorCv => (DecoderInternal as IServo2)?.Servo2MappedToConnectorCv;
        /// <summary>
        /// Gives an empty array rather than null when the decoder lacks IServo2, unlike the Cv
        /// arrays, so it can be enumerated without a null check.
        /// </summary>
        public eConnectorName[] Servo2PossibleMappedToConnector => (DecoderInternal as IServo2)?.Servo2PossibleMappedToConnector ?? Array.Empty<eConnectorName>();
        public virtual bool HasServo2ValueByConnectorState => (DecoderInternal as IServo2)?.HasServo2ValueByConnectorState ?? false;
        /// <summary>
        /// Shares Servo2ValueBy with the RailCom-consumption and DCC-analog-channel properties.
        /// Whichever mode string was stored last wins, and each getter compares it against its own
        /// string.
        /// </summary>
        public virtual bool IsServo2ValueByConnectorStateEnabled
        {
            get => File.Behavior.Servo2ValueBy.Equals("connector");
            set
            {
                // Setting false is ignored apart from the notification, so the shared mode string
                // keeps its previous value.
                if (value)
                {
                    File.Behavior.Servo2ValueBy = "connector";
                    if ((DecoderInternal as IServo2) != null)
                        (DecoderInternal as IServo2)!.IsServo2ValueByConnectorStateEnabled = true;
                }

                // Only this property's name is announced. The sibling mode properties, whose
                // getters may now return a different result, are not notified here.
                OnPropertyChanged(nameof(IsServo2ValueByConnectorStateEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsServo2ValueByConnectorStateEnabledCv => (DecoderInternal as IServo2)?.IsServo2ValueByConnectorStateEnabledCv;
        public virtual bool HasServo2ValueByRailComConsumption => (DecoderInternal as IServo2)?.HasServo2ValueByRailComConsumption ?? false;
        public virtual bool IsServo2ValueByRailComConsumptionEnabled
        {
            // True only while the shared mode string is "consumption". Setting it true makes the
            // connector and DCC-analog-channel getters read false.
            get => File.Behavior.Servo2ValueBy.Equals("consumption");
            set
            {
                if (value)
                {
                    File.Behavior.Servo2ValueBy = "consumption";
                    if ((DecoderInternal as IServo2) != null)
                        (DecoderInternal as IServo2)!.IsServo2ValueByRailComConsumptionEnabled = true;
                }

                OnPropertyChanged(nameof(IsServo2ValueByRailComConsumptionEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsServo2ValueByRailComConsumptionEnabledCv => (DecoderInternal as IServo2)?.IsServo2ValueByRailComConsumptionEnabledCv;
        public virtual eConnectorLogical Servo2ValueByRailComConsumption
        {
            // An explicit cast of the stored value, with no fallback for a missing one, unlike the
            // other getters in this file.
            get => (eConnectorLogical) File.Behavior.Servo2ValueByConsumption;
            set
            {
                // Stored, forwarded to the decoder and then announced, in the same order as the
                // other ValueBy members.
                File.Behavior.Servo2ValueByConsumption = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2ValueByRailComConsumption = value;

                OnPropertyChanged(nameof(Servo2ValueByRailComConsumption));
            }
        }
        /// <summary>
        /// Null, not an empty array, when the decoder lacks IServo2.
        /// </summary>
        public virtual eConnectorLogical[] Servo2PossibleRailComConsumption => (DecoderInternal as IServo2)?.Servo2PossibleRailComConsumption;
        public virtual ConfigurationVariable[] Servo2ValueByRailComConsumptionCv => (DecoderInternal as IServo2)?.Servo2ValueByRailComConsumptionCv;
        public virtual bool HasServo2ValueByDccAnalogChannel => (DecoderInternal as IServo2)?.HasServo2ValueByDccAnalogChannel ?? false;
        public virtual bool IsServo2ValueByDccAnalogChannelEnabled
        {
            // True only while the shared mode string is "dcc_analog_channel". Storing that string
            // makes the connector and consumption getters return false.
            get => File.Behavior.Servo2ValueBy.Equals("dcc_analog_channel");
            set
            {
                if (value)
                {
                    File.Behavior.Servo2ValueBy = "dcc_analog_channel";
                    if ((DecoderInternal as IServo2) != null)
                        (DecoderInternal as IServo2)!.IsServo2ValueByDccAnalogChannelEnabled = true;
                }

                OnPropertyChanged(nameof(IsServo2ValueByDccAnalogChannelEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsServo2ValueByDccAnalogChannelEnabledCv => (DecoderInternal as IServo2)?.IsServo2ValueByDccAnalogChannelEnabledCv;
        public virtual byte Servo2ValueByDccAnalogChannel
        {
            // A missing stored channel reads as 0, as for servo 1.
            get => File.Behavior.Servo2ValueByDccAnalogChannel ?? default;
            set
            {
                File.Behavior.Servo2ValueByDccAnalogChannel = value;
                if ((DecoderInternal as IServo2) != null)
                    (DecoderInternal as IServo2)!.Servo2ValueByDccAnalogChannel = value;

                OnPropertyChanged(nameof(Servo2ValueByDccAnalogChannel));
            }
        }
        public virtual ConfigurationVariable[] Servo2ValueByDccAnalogChannelCv => (DecoderInternal as IServo2)?.Servo2ValueByDccAnalogChannelCv;
        /// <summary>
        /// Servo 3 repeats the servo 2 pattern with the same fallbacks: 20 and 200 for the
        /// positions, 30 for speed, 255 for the maximums and 0.1 for the multiplier.
        /// </summary>
        public bool HasServo3 => (DecoderInternal as IServo3)?.HasServo3 ?? false;
        public byte Servo3PositionA
        {
            get => File.Behavior.Servo3PositionA ?? 20;
            set
            {
                // The file is written first, and the decoder gets the value only if it implements
                // IServo3.
                File.Behavior.Servo3PositionA = value;
                if ((DecoderInternal as IServo3) != null)
                    (DecoderInternal as IServo3)!.Servo3PositionA = value;
            }
        }
        public ConfigurationVariable[] Servo3PositionACv => (DecoderInternal as IServo3)?.Servo3PositionACv;
        public uint Servo3PositionAMaximum => (DecoderInternal as IServo3)?.Servo3PositionAMaximum ?? 255;
        public byte Servo3PositionB
        {
            get => File.Behavior.Servo3PositionB ?? 200;
            set
            {
                File.Behavior.Servo3PositionB = value;
                if ((DecoderInternal as IServo3) != null)
                    (DecoderInternal as IServo3)!.Servo3PositionB = value;
            }
        }
        public ConfigurationVariable[] Servo3PositionBCv => (DecoderInternal as IServo3)?.Servo3PositionBCv;
        public uint Servo3PositionBMaximum => (DecoderInternal as IServo3)?.Servo3PositionBMaximum ?? 255;
        public byte Servo3Speed
        {
            get => File.Behavior.Servo3Speed ?? 30;
            set
            {
                File.Behavior.Servo3Speed = value;
                if ((DecoderInternal as IServo3) != null)
                    (DecoderInternal as IServo3)!.Servo3Speed = value;
            }
        }
        public ConfigurationVariable[] Servo3SpeedCv => (DecoderInternal as IServo3)?.Servo3SpeedCv;
        public double Servo3SpeedMultiplier => (DecoderInternal as IServo3)?.Servo3SpeedMultiplier ?? 0.1;
        public uint Servo3SpeedMaximum => (DecoderInternal as IServo3)?.Servo3SpeedMaximum ?? 255;
        public bool HasServo3PositionsSwapped => (DecoderInternal as IServo3)?.HasServo3PositionsSwapped ?? false;
        public bool IsServo3PositionsSwapped
        {
            // A missing stored flag reads as false.
            get => File.Behavior.Servo3PositionsSwapped ?? default;
            set
            {
                File.Behavior.Servo3PositionsSwapped = value;
                if ((DecoderInternal as IServo3) != null)
                    (DecoderInternal as IServo3)!.IsServo3PositionsSwapped = value;
            }
        }
        public ConfigurationVariable[] IsServo3PositionsSwappedCv => (DecoderInternal as IServo3)?.IsServo3PositionsSwappedCv;
        /// <summary>
        /// Like the servo 2 flag, this is false unless the decoder implements IServo3, in which
        /// case the decoder's own value is returned.
        /// </summary>
        public bool HasServo3MappedToFunctionKey => (DecoderInternal as IServo3)?.HasServo3MappedToFunctionKey ?? false;
        #endregion Properties
    }
}
