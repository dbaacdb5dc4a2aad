/*
 * Models decoder function mappings that each use one configuration variable per key, plus a
 * default decoder output connector, both nested in BaseDecoder. Each NmraFunctionMapping is built
 * for one function key, and for F0 once per direction. Its constructor asks the owning decoder for
 * one configuration variable, fixes which physical outputs the key may drive and seeds the Ons
 * list with that key. Offs, driving state, shift mode and sound outputs are reported as absent
 * through constant values, and CompareTo packs direction and switching keys into one integer so
 * mappings sort by key. BaseDecoderConnector wraps a Connector, translates its physical name per
 * decoder socket, and otherwise presents a light-only output whose tuning values are fixed
 * defaults that derived connectors can override.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : INotifyPropertyChanged, IProject, IDecoder, IProjectInformation, IDecoderDetail, IDirectCurrent, IDcc, ISelectrix, IMfx, IMM, IEngineBase, IFunctionKeys, IFunctionMappings, IConnectors, IPrint, IFirmware, IConfigurationVariables
    {

        #region FunctionMapping
        public partial class NmraFunctionMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Index starts as the key number plus one, and the switch picks the variable and the
            /// allowed physical outputs. Only key numbers 0 through 8 assign a variable there, and
            /// the lines after the switch read that variable. For example, F3 gets Index 4 and the
            /// variable requested with 37, while F0 gets Index 0 when forward and 1 otherwise, so
            /// F0 forward, F0 backward and F1 to F8 number 0 through 9 without gaps.
            /// </summary>
            public NmraFunctionMapping(BaseDecoder decoder, IFunctionKey functionKey, eDirections? direction)
            {
                Decoder = decoder;
                FunctionKey = functionKey;
                Index = functionKey.Number + 1;
                switch (functionKey.Number)
                {
                    case 0:
                        // Only an explicit Forward picks the forward variable and resets Index to
                        // 0; Backward and null both take the else branch, which keeps Index 1 and
                        // requests the variable with 34.
                        if (direction == eDirections.Forward)
                        {
                            NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 33, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F0 Vorwärtsfahrt", "", 0b_0000_0001);
                            Index = 0;
                        }
                        else NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 34, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F0 Rückwärtsfahrt", "", 0b_0000_0010);
                        // The direction is stored only for key 0, so for every other key Direction
                        // reads the field's default of null, which matches HasDirection being
                        // false.
                        this.direction = direction;
                        // Keys 0 to 3 offer the same eight outputs, starting with the two AUX0
                        // entries.
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6 };
                        break;
                    case 1:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 35, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F1", "", 0b_0000_0100);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6 };
                        break;
                    case 2:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 36, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F2", "", 0b_0000_1000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6 };
                        break;
                    case 3:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 37, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F3", "", 0b_0001_0000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6 };
                        break;
                    case 4:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 38, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F4", "", 0b_0000_1000);
                        // From F4 on, the offered outputs drop the two AUX0 entries and add AUX7
                        // and AUX8.
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                        break;
                    case 5:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 39, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F5", "", 0b_0001_0000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                        break;
                    case 6:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 40, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F6", "", 0b_0010_0000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                        break;
                    case 7:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 41, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F7", "", 0b_0100_0000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                        break;
                    case 8:
                        NmraFunctionMappingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 42, eConfigurationVariableType.Byte8, "Einfaches Function Mapping F8", "", 0b_1000_0000);
                        PossibleOutsPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                        break;
                }
                // When the decoder supplies a variable with an empty description, its name is
                // copied in, so the Name property starts with readable text.
                if (String.IsNullOrEmpty(NmraFunctionMappingConfigurationVariable.Description))
                	NmraFunctionMappingConfigurationVariable.Description = NmraFunctionMappingConfigurationVariable.Name;
                // Ons starts with exactly the mapping's own key, which is also the only entry in
                // PossibleSwitchingFunctions; CompareTo reads these keys to order mappings.
                Ons = new NmraFunctionMappingOns();
                Ons.Add(FunctionKey);
                // Both output collections start empty; nothing in this constructor fills them from
                // the configuration variable.
                OutsPhysical = new NmraFunctionMappingOutsPhysical();
                OutsLogical = new NmraFunctionMappingOutsLogical();
            }


            #region IFunctionMapping
            /// <summary>
            /// Removal is allowed by default, and derived mappings can override this.
            /// </summary>
            public virtual bool CanRemove => true;
            /// <summary>
            /// Hands removal to the owning decoder and returns true whatever that call does, so the
            /// result does not tell whether the mapping was found there.
            /// </summary>
            public bool Remove()
            {
                Decoder.RemoveFunctionMapping(this);
                return true;
            }
            /// <summary>
            /// Always returns false without changing anything.
            /// </summary>
            public bool Truncate()
            {
                return false;
            }
            /// <summary>
            /// Set only by the constructor: 0 for F0 forward, otherwise the key number plus one.
            /// </summary>
            public int Index { get; private set; }
            /// <summary>
            /// Name is backed by the configuration variable's Description, so renaming writes into
            /// that variable rather than into this mapping, and no PropertyChanged is raised here.
            /// </summary>
            public string Name
            {
                get { return NmraFunctionMappingConfigurationVariable.Description; }
                set { NmraFunctionMappingConfigurationVariable.Description = value; }
            }
            /// <summary>
            /// Builds a new array on each read, holding only the mapping's own key.
            /// </summary>
            public IFunctionKey[] PossibleSwitchingFunctions => new IFunctionKey[] { FunctionKey };
            public IFunctionMappingOns Ons { get; private set; }
            /// <summary>
            /// Wraps the one variable picked in the constructor in a new one-element array on each
            /// read.
            /// </summary>
            public ConfigurationVariable[] OnsCv => new[] { new ConfigurationVariable(NmraFunctionMappingConfigurationVariable, true) };
            /// <summary>
            /// Offs and driving are not supported: the Has flags are false and the matching
            /// collections and variable arrays are null, so callers need to check the flag before
            /// using them.
            /// </summary>
            public bool HasOffs => false;
            public IFunctionMappingOffs Offs => null;
            public ConfigurationVariable[] OffsCv => null;
            public bool HasDriving => false;
            /// <summary>
            /// Reads always return null, whatever is written.
            /// </summary>
            public bool? Driving { get { return null; } set { value = null; } }
            public ConfigurationVariable[] DrivingCv => null;
            /// <summary>
            /// Only F0 is split by direction, so only key 0 reports a direction.
            /// </summary>
            public bool HasDirection => FunctionKey.Number == 0;
            /// <summary>
            /// Returns the direction captured by the constructor; writes do not change it.
            /// </summary>
            public eDirections? Direction { get { return direction; } set { value = null; } }
            public ConfigurationVariable[] DirectionCv => null;
            public ConfigurationVariable[] OutsCv => null;
            /// <summary>
            /// Filled from the constructor's switch with the outputs allowed for this key.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical { get; private set; }
            public IFunctionMappingOutsPhysical OutsPhysical { get; }
            public eConnectorName[] PossibleOutsLogical { get; private set; }
            public IFunctionMappingOutsLogical OutsLogical { get; }
            /// <summary>
            /// Returns a new empty array on each read, so no sound slots are offered.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslot[] PossibleOutsSound => new Interfaces.Project.Sound.ISoundslot[0];
            public IFunctionMappingOutsSound OutsSound { get; }
            /// <summary>
            /// Ons takes a single key, consistent with PossibleSwitchingFunctions holding only one.
            /// </summary>
            public bool IsOnsMultiSelect => false;
            public bool HasShiftMode { get; }
            /// <summary>
            /// Reads always return false, whatever is written.
            /// </summary>
            public bool IsShiftMode { get { return false; } set { value = false; } }
            public ConfigurationVariable[] IsShiftModeCv => null;
            public bool HasFunctionMappingInfo => false;
            public string FunctionMappingInfo => String.Empty;
            /// <summary>
            /// Observable list of the keys that switch this mapping, so bound views see additions
            /// and removals.
            /// </summary>
            public class NmraFunctionMappingOns : System.Collections.ObjectModel.ObservableCollection<IFunctionKey>, IFunctionMappingOns
            {
                /// <summary>
                /// Ignores the collection's contents and returns a new one-element array holding 1.
                /// </summary>
                public byte[] GetList() => new[] { (byte)1 };
            }
            public class NmraFunctionMappingOutsPhysical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
            {
                /// <summary>
                /// Copies the outputs in collection order into a new array, so changes to the
                /// result do not touch the collection; an empty collection gives an empty array.
                /// </summary>
                public eConnectorName[] GetList()
                {
                    System.Collections.Generic.List<eConnectorName> list = new System.Collections.Generic.List<eConnectorName>();
                    foreach (eConnectorName element in this)
                        list.Add(element);
                    return list.ToArray();
                }
            }
            public class NmraFunctionMappingOutsLogical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
            {
                /// <summary>
                /// Same copy as the physical list: collection order, a fresh array, and an empty
                /// array when nothing was added.
                /// </summary>
                public eConnectorName[] GetList()
                {
                    System.Collections.Generic.List<eConnectorName> list = new System.Collections.Generic.List<eConnectorName>();
                    foreach (eConnectorName element in this)
                        list.Add(element);
                    return list.ToArray();
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name. The handler is copied to a
            /// local first, so an unsubscribe between the null check and the call cannot leave a
            /// null delegate to invoke.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion

            /// <summary>
            /// Packs each mapping into an integer, with bit 0 for driving, bit 1 for backward, and
            /// bit Number + 2 for each switching key, then compares the integers. For example, F0
            /// forward packs to 4, F0 backward packs to 2 | 4 = 6, and F1 packs to 8, so they sort
            /// in that order.
            /// </summary>
            public int CompareTo(IFunctionMapping other)
            {
                var thisValue = 0;
                var otherValue = 0;

                // HasDriving is false for this class, so bit 0 is set here only for a different
                // kind of mapping passed as other.
                if (HasDriving && Driving == true)
                {
                    thisValue |= 0b_0000_0001;
                }
                if (other.HasDriving && other.Driving == true)
                {
                    otherValue |= 0b_0000_0001;
                }
                // Only a Backward direction sets bit 1, so Forward and null pack the same and F0
                // forward sorts ahead of F0 backward.
                if (HasDirection && Direction == eDirections.Backward)
                {
                    thisValue |= 0b_0000_0010;
                }
                if (other.HasDirection && other.Direction == eDirections.Backward)
                {
                    otherValue |= 0b_0000_0010;
                }
                // Keys sit above the two flag bits, so any mapping switched by a higher key
                // outranks one switched by lower keys whatever its flags; key numbers 0 through 28
                // give distinct positive bits.
                for (var i = 0; i < Ons.Count; i++)
                {
                    thisValue |= 1 << (Ons[i].Number + 2);
                }
                for (var i = 0; i < other.Ons.Count; i++)
                {
                    otherValue |= 1 << (other.Ons[i].Number + 2);
                }

                // The result is negative, zero or positive as this packed value is below, equal to
                // or above the other's.
                return thisValue.CompareTo(otherValue);
            }

            /// <summary>
            /// Reads always return 0, and a write only raises PropertyChanged with the name
            /// OutSoundFlag.
            /// </summary>
            public virtual byte OutSoundFlag { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] OutSoundFlagCv { get { return null; } }
        }
        #endregion

        #region Connector

        public partial class BaseDecoderConnector : IConnector, INotifyPropertyChanged
        {
            /// <summary>
            /// The owning decoder, set once by the constructor; NameString checks it for null
            /// before reaching into its model.
            /// </summary>
            public virtual BaseDecoder Decoder { get; private set; }
            /// <summary>
            /// The wrapped connector from the decoder model; Name and Description read through to
            /// it on every access.
            /// </summary>
            public Connector DecoderConnector { get; private set; }
            public BaseDecoderConnector(BaseDecoder decoder, Connector decoderConnector)
            {
                Decoder = decoder;
                DecoderConnector = decoderConnector;
            }

            #region IConnector

            /// <summary>
            /// Read from the wrapped connector each time, so it follows changes to that connector.
            /// </summary>
            public eConnectorName Name => DecoderConnector.NamePhysical;

            /// <summary>
            /// Returns "-" when there is no name. Otherwise it first tries a socket-specific
            /// translation key, then the plain one. For output AUX1 it tries "eConnectorName.AUX1_"
            /// followed by the model's socket, and falls back to "eConnectorName.AUX1".
            /// </summary>
            public virtual string NameString { 
            get
                {
                    if (Name == null)
                        return "-";
                    // Every link from the decoder to its model is checked for null, so a connector
                    // without a decoder or model goes straight to the plain key.
                    if (Decoder != null && Decoder.Decoder != null && Decoder.Decoder.Model != null && 
                        BrilaTor.Translation.Translation.HasTranslation($"{nameof(eConnectorName)}.{Name.ToString()}_{Decoder.Decoder.Model.Socket}"))
                        return BrilaTor.Translation.Translation.GetTranslation($"{nameof(eConnectorName)}.{Name.ToString()}_{Decoder.Decoder.Model.Socket}", false);
                    // The plain key is used whenever no socket-specific translation exists.
                    return BrilaTor.Translation.Translation.GetTranslation($"{nameof(eConnectorName)}.{Name.ToString()}", false);
                }
            }
            /// <summary>
            /// Reads and writes the translation text of the wrapped connector's name, so edits
            /// change that connector directly and raise PropertyChanged for Description.
            /// </summary>
            public virtual string Description { 
                get 
                { 
                    return DecoderConnector.Name.Translation; 
                }
                set 
                {
                    DecoderConnector.Name.Translation = value;
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// The default connector reports only the light type, and the Has flags for the other
            /// types are false.
            /// </summary>
            public virtual bool HasConnectorTypeCoupling => false;
            public virtual bool HasConnectorTypeLight => true;
            public virtual bool HasConnectorTypeMotor => false;
            public virtual bool HasConnectorTypeOff => false;
            public virtual bool HasConnectorTypeServo => false;
            public virtual bool HasConnectorTypeSteam => false;
            public virtual bool HasConnectorTypeSusi => false;
            public virtual bool IsConnectorTypeCoupling { get { return false; } set { value = false; } }
            /// <summary>
            /// Reads always return true, so the connector always presents as a light output,
            /// whatever is written.
            /// </summary>
            public virtual bool IsConnectorTypeLight { get { return true; } set { value = false; } }
            public virtual bool IsConnectorTypeMotor { get { return false; } set { value = false; } }
            public virtual bool IsConnectorTypeOff { get { return false; } set { value = false; } }
            public virtual bool IsConnectorTypeServo { get { return false; } set { value = false; } }
            public virtual bool IsConnectorTypeSteam { get { return false; } set { value = false; } }
            public virtual bool IsConnectorTypeSusi { get { return false; } set { value = false; } }
            /// <summary>
            /// No configuration variables back the connector types, so each of these arrays is
            /// null.
            /// </summary>
            public virtual ConfigurationVariable[] IsConnectorTypeCouplingCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeLightCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeMotorCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeOffCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeServoCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeSteamCv => null;
            public virtual ConfigurationVariable[] IsConnectorTypeSusiCv => null;
            /// <summary>
            /// Both dim levels are unsupported: values read 0, maximums and multipliers are 1, and
            /// the variable arrays are null.
            /// </summary>
            public virtual bool HasDim1 => false;
            public virtual byte Dim1 { get { return 0; } set { value = 0; } }
            public virtual uint Dim1Maximum => 1;
            public virtual double Dim1Multiplier => 1;
            public virtual ConfigurationVariable[] Dim1Cv => null;
            public virtual bool HasDim2 => false;
            public virtual byte Dim2 { get { return 0; } set { value = 0; } }
            public virtual uint Dim2Maximum => 1;
            public virtual double Dim2Multiplier => 1;
            public virtual ConfigurationVariable[] Dim2Cv => null;
            public virtual bool HasExtendedBlinkGeneratorCross => false;
            public virtual bool IsExtendedBlinkGeneratorCross { get { return false; } set { value = false; } }
            /// <summary>
            /// Returns a new empty array rather than null, unlike the other variable arrays here,
            /// so callers meet both forms.
            /// </summary>
            public virtual ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv => new ConfigurationVariable[0];

            /// <summary>
            /// The only plain auto-property in this class, so it keeps whatever value is written.
            /// </summary>
            public virtual byte ExtendedBlinkGeneratorIndex { get; set; }
            public virtual ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv => null;
            public virtual bool HasTurnOnEffect => false;
            /// <summary>
            /// One-element array holding the enum's default value, built fresh on each read.
            /// </summary>
            public virtual eConnectorTurnOnEffect[] PossibleTurnOnEffects => new eConnectorTurnOnEffect[1];
            public virtual eConnectorTurnOnEffect TurnOnEffect { get { return eConnectorTurnOnEffect.None; } set { value = eConnectorTurnOnEffect.None; } }
            public virtual ConfigurationVariable[] TurnOnEffectCv => null;
            public virtual bool HasLightEffect => false;
            /// <summary>
            /// Same pattern as the turn-on effects: one default element per read, while LightEffect
            /// always reads None.
            /// </summary>
            public virtual eConnectorEffect[] PossibleLightEffects => new eConnectorEffect[1];
            public virtual eConnectorEffect LightEffect { get { return eConnectorEffect.None; } set { value = eConnectorEffect.None; } }
            public virtual ConfigurationVariable[] LightEffectCv => null;
            public virtual bool HasCurrentLightEffectParameter1 => false;
            public virtual string CurrentLightEffectParameter1Translation => string.Empty;
            public virtual double CurrentLightEffectParameter1Minimum => 0;
            public virtual double CurrentLightEffectParameter1Maximum => 1;
            /// <summary>
            /// Reads always return 0, and a write only raises PropertyChanged for this property.
            /// </summary>
            public virtual double CurrentLightEffectParameter1 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter1Multiplier => 1;
            public virtual ConfigurationVariable[] CurrentLightEffectParameter1Cv => null;
            public virtual bool HasCurrentLightEffectParameter2 => false;
            public virtual string CurrentLightEffectParameter2Translation => string.Empty;
            public virtual double CurrentLightEffectParameter2Minimum => 0;
            public virtual double CurrentLightEffectParameter2Maximum => 1;
            /// <summary>
            /// Same pattern as parameter 1: the value reads 0, the range is 0 to 1, and the
            /// multiplier is 1.
            /// </summary>
            public virtual double CurrentLightEffectParameter2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter2Multiplier => 1;
            public virtual ConfigurationVariable[] CurrentLightEffectParameter2Cv => null;

            /// <summary>
            /// Steam and motor tuning defaults all use a maximum of 1 and a multiplier of 1, and
            /// derived connectors can override these virtual values.
            /// </summary>
            public virtual double SteamPwmActivatingMultiplier => 1;

            public virtual uint SteamLoadThresholdMaximum => 1;

            public virtual double SteamLoadThresholdMultiplier => 1;

            public virtual uint SteamPwmDriveMaximum => 1;

            public virtual double SteamPwmDriveMultiplier => 1;

            public virtual uint SteamSpeedThresholdMaximum => 1;

            public virtual double SteamSpeedThresholdMultiplier => 1;

            public virtual uint MotorPwmMaximum => 1;

            public virtual double MotorPwmMultiplier => 1;

            public virtual uint MotorStartUpTimeMaximum => 1;

            public virtual double MotorStartUpTimeMultiplier => 1;

            public virtual uint MotorStoppingTimeMaximum => 1;

            public virtual double MotorStoppingTimeMultiplier => 1;

            public virtual uint SteamLoadThreshold2Maximum => 1;

            public virtual double SteamLoadThreshold2Multiplier => 1;

            public virtual uint SteamPwmDrive2Maximum => 1;

            public virtual double SteamPwmDrive2Multiplier => 1;

            public virtual uint SteamSpeedThreshold2Maximum => 1;

            public virtual double SteamSpeedThreshold2Multiplier => 1;
            /// <summary>
            /// Coupling PWM activation is not offered, in line with HasConnectorTypeCoupling being
            /// false.
            /// </summary>
            public virtual bool HasCouplingPwmActivating => false;


            #endregion
        }
        #endregion
    }
}
