/*
 * Keeps the per-function-key settings of this decoder in the decoder's configuration variables and
 * exposes them as typed properties. Each property getter fetches its variable from
 * Function.Decoder.GetConfigurationVariable on first use, at an index and bit computed from the
 * function number, and caches it in a private field. The getter then turns the variable's Value
 * into a bool, enum or name, in many getters falling back to DefaultValue when Value is unset.
 * Each setter writes the value back, and several setters also mirror it into the shared Function
 * object. ZendalixIntelliDriveFunctionKey covers the name, RailCom flags and icon, DC enabling and
 * consist control, and ZendalixIntelliDriveFunctionKeyWithMfx adds a three-byte mfx icon and a
 * second moment flag. IntellimaticProgram holds a named byte program and reports every change to
 * its decoder, and a private holder groups lists of function keys and connectors.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        /// <summary>
        /// Implements IIntellimaticProgram for <see cref="ZendalixIntelliDrive"/>.
        /// </summary>

        public class IntellimaticProgram : IIntellimaticProgram
        {
            /// <summary>
            /// Gets or sets the DrateVia decoder.
            /// </summary>
            public ZendalixIntelliDrive DrateViaDecoder { get; private set; }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            public string Name { get; set; } = string.Empty;

            /// <summary>
            /// The decoder passed here is kept for the life of the program object and is the one
            /// called whenever ProgramLines is assigned, so it must not be null if ProgramLines is
            /// ever set.
            /// </summary>
            public IntellimaticProgram(ZendalixIntelliDrive drateViaDecoder)
            {
                DrateViaDecoder = drateViaDecoder;
            }

            /// <summary>
            /// Backing store for ProgramLines. It stays null until the first assignment, and the
            /// getter returns this same array instance rather than a copy.
            /// </summary>
            private byte[] programLines;

            /// <summary>
            /// The Intellimatic program line data.
            /// </summary>
            public byte[] ProgramLines
            {
                get => programLines;
                set
                {
                    programLines = value;
                    // Every assignment calls the decoder's StoreIntellimaticPrograms, even when
                    // null or the same array is assigned again. The field is updated first, so the
                    // new array is already in place when that call runs. Changing elements of the
                    // returned array in place does not trigger the call.
                    DrateViaDecoder.StoreIntellimaticPrograms();
                }
            }
        }

        /// <summary>
        /// Plain holder of five lists: function keys to switch off, plus forward and backward
        /// connectors, with each direction split into physical and logical connector values. The
        /// lists are get-only and created with the instance, so callers fill them rather than
        /// replace them.
        /// </summary>
        private class ConvertSimpleMappingToComplexMappingDummy
        {
            /// <summary>
            /// Function keys switch off
            /// </summary>
            public List<byte> FunctionKeysOff { get; } = new();

            /// <summary>
            /// Forwards headlights
            /// </summary>
            public List<eConnectorPhysical> ForwardsConnectorsPhysical { get; } = new();

            /// <summary>
            /// Forwards headlights
            /// </summary>
            public List<eConnectorLogical> ForwardsConnectorsLogical { get; } = new();

            /// <summary>
            /// Backwards headlights
            /// </summary>
            public List<eConnectorPhysical> BackwardsConnectorsPhysical { get; } = new();

            /// <summary>
            /// Backwards headlights
            /// </summary>
            public List<eConnectorLogical> BackwardsConnectorsLogical { get; } = new();
        }

        /// <summary>
        /// Function key whose settings live in configuration variables. It uses a RailCom flag byte
        /// and an icon byte at an index derived from the function number, and for F0 to F12 also
        /// bits in the DC-enable and consist bytes. Each variable is fetched from Function.Decoder
        /// on first use and cached in its private field.
        /// </summary>
        public class ZendalixIntelliDriveFunctionKey : BaseDecoderFunctionKey, IFunctionKey, IRailcomFunction
        {
            /// <summary>
            /// argument constructor
            /// set Railcomnumber for example: F0 = 257   F1=259   F2=261
            ///
            /// </summary>
            public ZendalixIntelliDriveFunctionKey(Function function)
                : base(function)
            {
                // Each function takes two consecutive indices starting at 257: the flag byte at
                // 257 + 2n and the icon byte right after it. For F5 that is 257 + 10 = 267 for the
                // flags and 268 for the icon. This is set before the name check below because
                // reading FunctionRailComIcon creates the icon variable from this index.
                railComFunctionIndex = (ushort)(257 + (function.Number * 2));
                // The name is replaced only while it still equals the default text F plus the
                // number and a RailCom icon is set, so a name the user gave is kept. The
                // replacement is the translation for the icon's enum value, and the Name setter
                // writes it into Function.Name.Translation.
                if (Name.Equals($"F{function.Number}") && FunctionRailComIcon != eFunctionIcon.NoSet)
                {
                    Name = BrilaTor.Translation.Translation.GetTranslation($"eFunctionIconRailCom.{(FunctionRailComIcon).ToString()}");
                }
            }

            #region IFunctionKey

            /// <summary>
            /// Hides the base Name. An empty Function.Name.Translation means there is no custom
            /// name, so the base name is returned; any non-empty translation wins. The setter
            /// always writes the translation, so assigning an empty string brings back the base
            /// name on the next read.
            /// </summary>
            public new string Name
            {
                get
                {
                    if (Function.Name.Translation == string.Empty)
                    {
                        return base.Name;
                    }
                    else
                    {
                        return Function.Name.Translation;
                    }
                }
                set
                {
                    Function.Name.Translation = value;
                    OnPropertyChanged();
                }
            }
            #endregion

            #region IRailComFunction

            private readonly ushort railComFunctionIndex = 0;
            /// <summary>
            /// Always true here, since every key of this class has a RailCom flag byte and icon
            /// byte computed in the constructor.
            /// </summary>
            public bool HasRailcomFunction { get => true; }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComType5ConfigurationVariable;
            /// <summary>
            /// Bit 5 of the flag byte at railComFunctionIndex; it is the low bit of the RailCom
            /// function type. The same byte also carries the inverse flag in bit 4, the second type
            /// bit in bit 6 and the moment flag in bit 7.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComType5ConfigurationVariable
            {
                get
                {
                    if (functionRailComType5ConfigurationVariable == null)
                    {
                        functionRailComType5ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1, railComFunctionIndex, eConfigurationVariableType.Bit5, "RailCom Plus F" + Function.Number.ToString(), "Kategorie1", 0);
                    }
                    return functionRailComType5ConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComType6ConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComType6ConfigurationVariable
            {
                get
                {
                    if (functionRailComType6ConfigurationVariable == null)
                    {
                        // Second type bit, bit 6 of the same flag byte at railComFunctionIndex. It
                        // shares the index and name text with the bit 5 variable and differs only
                        // in the bit and the category text.
                        functionRailComType6ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1, railComFunctionIndex, eConfigurationVariableType.Bit6, "RailCom Plus F" + Function.Number.ToString(), "Kategorie2", 0);
                    }
                    return functionRailComType6ConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets <see cref="eFunctionType"/> related <see cref="FunctionRailComType"/> with <see cref="FunctionRailComType5ConfigurationVariable"/>, <see cref="FunctionRailComType6ConfigurationVariable"/>, <see cref="FunctionRailComIconConfigurationVariable"/>
            /// </summary>
            public eFunctionType FunctionRailComType
            {
                // Bit 5 becomes bit 0 of the type and bit 6 becomes bit 1, each taken from Value
                // or, if that is unset, from DefaultValue. Bit 5 = 1 with bit 6 = 0 gives type 1,
                // bit 5 = 0 with bit 6 = 1 gives 2, and both set gives 3. The result stays within
                // 0 to 3 as long as each bit variable holds 0 or 1.
                get => (eFunctionType)(0 | (FunctionRailComType5ConfigurationVariable.Value ?? FunctionRailComType5ConfigurationVariable.DefaultValue) | (byte)((FunctionRailComType6ConfigurationVariable.Value ?? FunctionRailComType6ConfigurationVariable.DefaultValue) << 1));
                set
                {
                    // The setter splits the type the other way: type 2 writes 0 to bit 5 and 1 to
                    // bit 6. Bits above the lowest two are dropped, so type 6 would be stored the
                    // same way as type 2.
                    FunctionRailComType5ConfigurationVariable.Value = Convert.ToByte(((int)value & 0x01) != 0 ? 1 : 0);
                    FunctionRailComType6ConfigurationVariable.Value = Convert.ToByte(((int)value & 0x02) != 0 ? 1 : 0);

                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Gets <see cref="FunctionRailComTypeCv"/> related.
            /// </summary>
            public ConfigurationVariable[] FunctionRailComTypeCv
            {
                // A new array is built on every read, with one wrapper per type bit variable in
                // the order bit 5, then bit 6.
                get => new ConfigurationVariable[]
                {
                    new(FunctionRailComType5ConfigurationVariable, true),
                    new(FunctionRailComType6ConfigurationVariable, true)
                };
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComIconConfigurationVariable;
            /// <summary>
            /// A full byte at railComFunctionIndex + 1, directly after the flag byte; for F1 that
            /// is 260.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComIconConfigurationVariable
            {
                get
                {
                    if (functionRailComIconConfigurationVariable == null)
                    {
                        // The icon uses the whole byte. Enum values above 255 lose their high bits
                        // in the setter's byte cast.
                        functionRailComIconConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1, (ushort)(railComFunctionIndex + 1), eConfigurationVariableType.Byte8, "F" + Function.Number.ToString() + " Railcom Icon", "", 0);
                    }
                    return functionRailComIconConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets <see cref="eFunctionIcon"/> related <see cref="FunctionRailComIcon"/> with all <see cref="FunctionRailComIconConfigurationVariable"/>.
            /// </summary>
            public eFunctionIcon FunctionRailComIcon
            {
                // An unset Value falls back to DefaultValue, so a fresh key reports the default
                // icon rather than zero.
                get => (eFunctionIcon)(FunctionRailComIconConfigurationVariable.Value ?? FunctionRailComIconConfigurationVariable.DefaultValue);
                set
                {
                    // The icon is written both to the configuration variable and to
                    // Function.RailcomIcon so the two agree. The constructor decides on renaming
                    // from the variable, not from Function.RailcomIcon.
                    FunctionRailComIconConfigurationVariable.Value = (byte)value;
                    Function.RailcomIcon = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Gets <see cref="FunctionRailComIconCv"/> related.
            /// </summary>
            public ConfigurationVariable[] FunctionRailComIconCv
            {
                get => new ConfigurationVariable[] { new(FunctionRailComIconConfigurationVariable, true) };
            }

            /// <summary>
            /// Sets all <see cref="FunctionRailComIconConfigurationVariable"/> to its default value.
            /// </summary>
            public virtual void FunctionRailComIconFactoryReset()
            {
                FunctionRailComIconConfigurationVariable.Value = FunctionRailComIconConfigurationVariable.DefaultValue;
                // After the reset the icon is read back through FunctionRailComIcon, which now
                // yields the default, and is copied into Function.RailcomIcon so both agree again.
                Function.RailcomIcon = FunctionRailComIcon;
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionMomentConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionMomentConfigurationVariable
            {
                get
                {
                    if (isFunctionMomentConfigurationVariable == null)
                    {
                        // Bit 7 of the same flag byte that holds the type bits. Unlike the type
                        // bits, no category text is passed.
                        isFunctionMomentConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1, railComFunctionIndex, eConfigurationVariableType.Bit7, "F" + Function.Number.ToString() + "RailCom Moment");
                    }
                    return isFunctionMomentConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets the "<see cref="IsFunctionMoment"/>" flag to designates a railcom moment function key with <see cref="IsFunctionMomentConfigurationVariable"/>.
            /// </summary>
            public virtual bool IsFunctionMoment
            {
                // Reads as true only for exactly 1. An unset Value uses DefaultValue, and any
                // other number reads as false.
                get => (IsFunctionMomentConfigurationVariable.Value ?? IsFunctionMomentConfigurationVariable.DefaultValue) == 1;
                set
                {
                    IsFunctionMomentConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    // The flag is mirrored into Function.IsMoment so the shared Function object
                    // matches the configuration variable.
                    Function.IsMoment = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Gets <see cref="IsFunctionMomentCv"/> related.
            /// </summary>
            public virtual ConfigurationVariable[] IsFunctionMomentCv
            {
                get => new ConfigurationVariable[] { new(IsFunctionMomentConfigurationVariable, true) };
            }

            /// <summary>
            /// Sets all <see cref="isFunctionMomentConfigurationVariable"/> to its default value.
            /// </summary>
            public virtual void IsFunctionMomentFactoryReset()
            {
                // Only the configuration variable is reset; Function.IsMoment keeps the value it
                // was last given.
                IsFunctionMomentConfigurationVariable.Value = IsFunctionMomentConfigurationVariable.DefaultValue;
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionInverseConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionInverseConfigurationVariable
            {
                get
                {
                    if (isFunctionInverseConfigurationVariable == null)
                    {
                        // Bit 4 of the flag byte, the lowest of the four RailCom bits this class
                        // uses in that byte.
                        isFunctionInverseConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1, railComFunctionIndex, eConfigurationVariableType.Bit4, "F" + Function.Number.ToString() + "RailCom Inverse");
                    }
                    return isFunctionInverseConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets the "<see cref="IsFunctionInverse"/>" flag to designates a railcom inverse function key with <see cref="IsFunctionInverseConfigurationVariable"/>.
            /// </summary>
            public bool IsFunctionInverse
            {
                get => (IsFunctionInverseConfigurationVariable.Value ?? IsFunctionInverseConfigurationVariable.DefaultValue) == 1;
                set
                {
                    IsFunctionInverseConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    // Mirrors the flag into Function.IsInverted, in the same way the moment flag
                    // is mirrored into Function.IsMoment.
                    Function.IsInverted = value;
                }
            }

            /// <summary>
            /// Gets <see cref="IsFunctionInverseCv"/> related.
            /// </summary>
            public ConfigurationVariable[] IsFunctionInverseCv
            {
                get => new ConfigurationVariable[] { new(IsFunctionInverseConfigurationVariable, true) };
            }

            /// <summary>
            /// Sets all <see cref="isFunctionInverseConfigurationVariable"/> to its default value.
            /// </summary>
            public virtual void IsFunctionInverseFactoryReset()
            {
                // Resets only the configuration variable; Function.IsInverted is left as it was.
                IsFunctionInverseConfigurationVariable.Value = IsFunctionInverseConfigurationVariable.DefaultValue;
            }

            #endregion

            #region IDirectCurrent

            /// <summary>
            /// Returns whether the controllable can be enabled or disabled in DC mode.
            /// </summary>
            public override bool CanEnabledAtDirectCurrent => EnabledAtDirectCurrentConfigurationVariable is not null;

            /// <summary>
            /// Cached DC-enable variable. It stays null for function numbers 13 and above, which
            /// have no DC-enable bit here.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable enabledAtDirectCurrentConfigurationVariable;

            /// <summary>
            /// Gets the <see cref="ConfigurationVariable"/> responsible for enabling or disabling the controllable in DC mode.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable EnabledAtDirectCurrentConfigurationVariable
            {
                get
                {
                    // Only F0 to F12 get a DC-enable bit. For higher numbers nothing is fetched,
                    // the field stays null, and the check runs again on each access. The starting
                    // index 0 and type Byte8 are always overwritten by one of the cases 0 to 12.
                    if (enabledAtDirectCurrentConfigurationVariable == null && Number < 13)
                    {
                        ushort index = 0;
                        eConfigurationVariableType type = eConfigurationVariableType.Byte8;

                        // F1 to F8 use bits 0 to 7 of index 13 in order. F0 uses bit 0 of index
                        // 14, and F9 to F12 use bits 4 to 7 of index 14, so bits 1 to 3 of index
                        // 14 are not used here. For example, F10 maps to index 14, bit 5.
                        switch (Number)
                        {
                            case 0:
                                {
                                    index = 14;
                                    type = eConfigurationVariableType.Bit0;
                                }
                                break;
                            case 1:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit0;
                                }
                                break;
                            case 2:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit1;
                                }
                                break;
                            case 3:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit2;
                                }
                                break;
                            case 4:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit3;
                                }
                                break;
                            case 5:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit4;
                                }
                                break;
                            case 6:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit5;
                                }
                                break;
                            case 7:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit6;
                                }
                                break;
                            case 8:
                                {
                                    index = 13;
                                    type = eConfigurationVariableType.Bit7;
                                }
                                break;
                            case 9:
                                {
                                    index = 14;
                                    type = eConfigurationVariableType.Bit4;
                                }
                                break;
                            case 10:
                                {
                                    index = 14;
                                    type = eConfigurationVariableType.Bit5;
                                }
                                break;
                            case 11:
                                {
                                    index = 14;
                                    type = eConfigurationVariableType.Bit6;
                                }
                                break;
                            case 12:
                                {
                                    index = 14;
                                    type = eConfigurationVariableType.Bit7;
                                }
                                break;
                        }
                        // Unlike the RailCom variables, this one is fetched with 0, 0 as the first
                        // two arguments and with no category text.
                        enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, index, type, $"Enable F{Number} in Enable Direct Current");
                    }
                    return enabledAtDirectCurrentConfigurationVariable;
                }
            }


            /// <summary>
            /// Gets or sets the value that indicates whether the controllable is enabled or disabled in DC mode.
            /// </summary>
            public override bool EnabledAtDirectCurrent
            {
                get
                {
                    // A key with no DC-enable bit reports false and its setter ignores writes, so
                    // keys from F13 upward can be handled like the others.
                    if (EnabledAtDirectCurrentConfigurationVariable == null)
                    {
                        return false;
                    }
                    else
                    {
                        // There is no DefaultValue fallback here: a null Value compares unequal to
                        // 1 and reads as false.
                        return EnabledAtDirectCurrentConfigurationVariable.Value == 1;
                    }
                }
                set
                {
                    if (EnabledAtDirectCurrentConfigurationVariable != null)
                    {
                        EnabledAtDirectCurrentConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }
                }
            }

            /// <summary>
            /// Gets the <see cref="ConfigurationVariable"/>s responsible for enabling or disabling the controllable in DC mode.
            /// </summary>
            public override ConfigurationVariable[] EnabledAtDirectCurrentCv
            {
                get
                {
                    if (EnabledAtDirectCurrentConfigurationVariable is not null)
                    {
                        return new ConfigurationVariable[] { new(EnabledAtDirectCurrentConfigurationVariable, true) };
                    }
                    // Keys without a DC-enable bit return null rather than an empty array, so
                    // callers that iterate the result must handle null.
                    return null;
                }
            }

            /// <summary>
            /// Sets all configuration variables to its default value related to <see cref="EnabledAtDirectCurrentCv"/>.
            /// </summary>
            public override void EnabledAtDirectCurrentFactoryReset()
            {
                // Precondition: the key must be F0 to F12, because the variable is used here
                // without the null check that the other DC members make.
                EnabledAtDirectCurrentConfigurationVariable.Value = EnabledAtDirectCurrentConfigurationVariable.DefaultValue;
            }

            #endregion

            #region IConsist

            /// <summary>
            /// Returns whether the controllable can or cannot be controlled by the consist address in consists.
            /// </summary>
            public override bool CanControlledByConsistAddress => IsControlledByConsistAddressConfigurationVariable is not null;

            /// <summary>
            /// Forwards consist-control variable for F0 to F12. The backwards variable below exists
            /// only for F0.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable isControlledByConsistAddressConfigurationVariable;

            private BrilaTor.Models.Decoders.ConfigurationVariable isControlledByConsistAddressBackwardsConfigurationVariable;

            /// <summary>
            /// Gets the <see cref="ConfigurationVariable"/> that can enables or disables the controllable to be controlled by the consist address in a consist.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsControlledByConsistAddressConfigurationVariable
            {
                get
                {
                    if (isControlledByConsistAddressConfigurationVariable is null && Number < 13)
                    {
                        ushort index = 0;
                        eConfigurationVariableType type = eConfigurationVariableType.Byte8;

                        // Same layout as the DC-enable bits but on indices 21 and 22. F1 to F8 use
                        // bits 0 to 7 of index 21, F0 uses bit 0 of index 22, and F9 to F12 use
                        // bits 2 to 5 of index 22. Bit 1 of index 22 holds the F0 backwards flag,
                        // between F0's bit 0 and F9's bit 2. F11, for example, lands on index 22,
                        // bit 4.
                        switch (Number)
                        {
                            case 0:
                                {
                                    index = 22;
                                    type = eConfigurationVariableType.Bit0;
                                }
                                break;
                            case 1:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit0;
                                }
                                break;
                            case 2:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit1;
                                }
                                break;
                            case 3:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit2;
                                }
                                break;
                            case 4:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit3;
                                }
                                break;
                            case 5:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit4;
                                }
                                break;
                            case 6:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit5;
                                }
                                break;
                            case 7:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit6;
                                }
                                break;
                            case 8:
                                {
                                    index = 21;
                                    type = eConfigurationVariableType.Bit7;
                                }
                                break;
                            case 9:
                                {
                                    index = 22;
                                    type = eConfigurationVariableType.Bit2;
                                }
                                break;
                            case 10:
                                {
                                    index = 22;
                                    type = eConfigurationVariableType.Bit3;
                                }
                                break;
                            case 11:
                                {
                                    index = 22;
                                    type = eConfigurationVariableType.Bit4;
                                }
                                break;
                            case 12:
                                {
                                    index = 22;
                                    type = eConfigurationVariableType.Bit5;
                                }
                                break;
                        }
                        isControlledByConsistAddressConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, index, type, $"Enable F{Number} in Enable Consistt");
                    }
                    return isControlledByConsistAddressConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets the value that indicates whether the controllable can or cannot be controlled by the consist address in a consist.
            /// </summary>
            public override bool IsControlledByConsistAddress
            {
                get
                {
                    if (CanControlledByConsistAddress)
                    {
                        // Falls back to DefaultValue when no value is set, and reads as true only
                        // for exactly 1.
                        return (IsControlledByConsistAddressConfigurationVariable.Value ?? IsControlledByConsistAddressConfigurationVariable.DefaultValue) == 1;
                    }
                    return false;
                }
                set
                {
                    if (CanControlledByConsistAddress)
                    {
                        // The setter writes 1 for true and 0 for false.
                        IsControlledByConsistAddressConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }
                    // The property change is raised even when the key has no consist bit and
                    // nothing was written.
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Gets only the controllable which can be controlled by the consist address in a consist in the reversing direction.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsControlledByConsistAddressBackwardsConfigurationVariable
            {
                get
                {
                    // Only F0 has a separate backwards flag, at index 22, bit 1. For every other
                    // key this stays null, and CanControlledByConsistAddressBackwards is false.
                    if ((isControlledByConsistAddressBackwardsConfigurationVariable == null) && (Number == 0))
                    {
                        isControlledByConsistAddressBackwardsConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 22, eConfigurationVariableType.Bit1, $"Enable F{Number} Backwards in Enable Consist");
                    }
                    return isControlledByConsistAddressBackwardsConfigurationVariable;
                }
            }

            /// <summary>
            /// Returns whether the controllable can or cannot be controlled by the consist address in a consist in the reversing direction.
            /// </summary>
            public override bool CanControlledByConsistAddressBackwards => IsControlledByConsistAddressBackwardsConfigurationVariable is not null;

            /// <summary>
            /// Gets or sets the value that indicates whether the controllable can or cannot be controlled by the consist address in a consist in the reversing direction.
            /// </summary>
            public override bool IsControlledByConsistAddressBackwards
            {
                get
                {
                    if (CanControlledByConsistAddressBackwards)
                    {
                        return (IsControlledByConsistAddressBackwardsConfigurationVariable.Value ?? IsControlledByConsistAddressBackwardsConfigurationVariable.DefaultValue) == 1;
                    }
                    return false;
                }
                set
                {
                    if (CanControlledByConsistAddressBackwards)
                    {
                        // The setter writes 1 for true and 0 for false, the same way as the
                        // forwards flag.
                        IsControlledByConsistAddressBackwardsConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Gets the <see cref="ConfigurationVariable"/>s that can enables or disables the controllable to be controlled by the consist address in a consist.
            /// </summary>
            public override ConfigurationVariable[] IsControlledByConsistAddressCv
            {
                // Always two entries, forwards then backwards. The backwards wrapper is built from
                // a variable that exists only for F0, and the forwards one from a variable that
                // exists only for F0 to F12.
                get => new ConfigurationVariable[] { new(IsControlledByConsistAddressConfigurationVariable, true), new(IsControlledByConsistAddressBackwardsConfigurationVariable, true) };
            }

            /// <summary>
            /// Sets all configuration variables to its default value related to <see cref="IsControlledByConsistAddressCv"/>.
            /// </summary>
            public override void IsControlledByConsistAddressFactoryReset()
            {
                // The reset goes through the setters, so both flags get 0 rather than
                // DefaultValue. Keys without these bits skip the write but still raise the
                // property change.
                IsControlledByConsistAddress = false;
                IsControlledByConsistAddressBackwards = false;
            }

            #endregion
        }


        /// <summary>
        /// Mfx variant of the function key. It keeps all the RailCom, DC and consist behaviour of
        /// the base and adds a three-byte mfx icon and a second moment flag in the mfx area.
        /// </summary>
        public class ZendalixIntelliDriveFunctionKeyWithMfx : ZendalixIntelliDriveFunctionKey, IMfxFunction
        {
            public ZendalixIntelliDriveFunctionKeyWithMfx(Function function) : base(function)
            {
                // This runs after the base constructor, so the base constructor's name and icon
                // handling never touches the mfx variables. Each function takes three consecutive
                // indices starting at 357: F0 uses 357 to 359, F1 uses 360 to 362, and F4 uses 369
                // to 371.
                mfxFunctionIndex = (ushort)(357 + (function.Number * 3));
            }

            /// <summary>
            /// Always true, since every key of this type has an mfx index.
            /// </summary>
            public bool HasMfxFunction { get => true; }

            private readonly ushort mfxFunctionIndex = 0;

            private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon1ConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon1ConfigurationVariable
            {
                get
                {
                    if (functionMfxIcon1ConfigurationVariable == null)
                    {
                        // High icon byte at mfxFunctionIndex; its bit 7 is also fetched separately
                        // as the mfx moment flag below. All three icon variables use 1, 0 as the
                        // first two arguments and share one name, told apart by the texts Byte1 to
                        // Byte3.
                        functionMfxIcon1ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 0, mfxFunctionIndex, eConfigurationVariableType.Byte8, "MFX F" + Function.Number.ToString() + " Icon", "Byte1");
                    }
                    return functionMfxIcon1ConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon2ConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon2ConfigurationVariable
            {
                get
                {
                    if (functionMfxIcon2ConfigurationVariable == null)
                    {
                        functionMfxIcon2ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 0, (ushort)(mfxFunctionIndex + 1), eConfigurationVariableType.Byte8, "MFX F" + Function.Number.ToString() + " Icon", "Byte2");
                    }
                    return functionMfxIcon2ConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon3ConfigurationVariable;
            private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon3ConfigurationVariable
            {
                get
                {
                    if (functionMfxIcon3ConfigurationVariable == null)
                    {
                        functionMfxIcon3ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 0, (ushort)(mfxFunctionIndex + 2), eConfigurationVariableType.Byte8, "MFX F" + Function.Number.ToString() + " Icon", "Byte3");
                    }
                    return functionMfxIcon3ConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets <see cref="BrilaTor.Enums.Mfx.eFunctionIcon"/> related
            /// </summary>
            public BrilaTor.Enums.Mfx.eFunctionIcon FunctionMfxIcon
            {
                // The bytes are joined most significant first: byte 1 shifted by 16, byte 2 by 8,
                // and byte 3 as is, so bytes 0x01, 0x02, 0x03 give the icon 0x010203. An unset
                // byte counts as 0, not as its default value. The leading 0x0000 adds nothing.
                get => (BrilaTor.Enums.Mfx.eFunctionIcon)(0x0000 | (FunctionMfxIcon1ConfigurationVariable.Value ?? 0) << 16 | (FunctionMfxIcon2ConfigurationVariable.Value ?? 0) << 8 | (FunctionMfxIcon3ConfigurationVariable.Value ?? 0));
                set
                {
                    // The setter splits the value the same way. Each byte cast keeps only the low
                    // 8 bits of its shifted value, so anything above bit 23 is dropped.
                    FunctionMfxIcon1ConfigurationVariable.Value = (byte)((int)value >> 16);
                    FunctionMfxIcon2ConfigurationVariable.Value = (byte)((int)value >> 8);
                    FunctionMfxIcon3ConfigurationVariable.Value = (byte)(int)value;
                }
            }

            /// <summary>
            /// Gets <see cref="FunctionMfxIconCv"/> related.
            /// </summary>
            public ConfigurationVariable[] FunctionMfxIconCv
            {
                // A new array is built on every read, ordered from high byte to low byte to match
                // the getter.
                get => new ConfigurationVariable[]
                {
                    new (FunctionMfxIcon1ConfigurationVariable,true),
                    new (FunctionMfxIcon2ConfigurationVariable,true),
                    new (FunctionMfxIcon3ConfigurationVariable,true),
                };
            }

            /// <summary>
            /// Sets all <see cref="ConfigurationVariable"/>s to its default value.
            /// </summary>
            public virtual void FunctionMfxIconFactoryReset()
            {
                // Each of the three bytes is reset to its own default. The mfx moment variable is
                // not touched here.
                FunctionMfxIcon1ConfigurationVariable.Value = FunctionMfxIcon1ConfigurationVariable.DefaultValue;
                FunctionMfxIcon2ConfigurationVariable.Value = FunctionMfxIcon2ConfigurationVariable.DefaultValue;
                FunctionMfxIcon3ConfigurationVariable.Value = FunctionMfxIcon3ConfigurationVariable.DefaultValue;
            }

            // Mfx IsMoment

            private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionMomentConfigurationVariable;
            /// <summary>
            /// A separate private field from the base class's moment variable, since base private
            /// members are not visible here. This one is bit 7 of the first mfx byte, while the
            /// base one is bit 7 of the RailCom flag byte.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionMomentConfigurationVariable
            {
                get
                {
                    if (isFunctionMomentConfigurationVariable == null)
                    {
                        isFunctionMomentConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 0, mfxFunctionIndex, eConfigurationVariableType.Bit7, "MFX F" + Function.Number.ToString(), "IsMoment");
                    }
                    return isFunctionMomentConfigurationVariable;
                }
            }

            /// <summary>
            /// Gets or sets the "<see cref="IsFunctionMoment"/>" flag to designates a mfx moment function key with <see cref="IsFunctionMomentConfigurationVariable"/>.
            /// </summary>
            public override bool IsFunctionMoment
            {
                // The getter reads only the RailCom moment bit through the base. The mfx bit is
                // written but not read back here, so the two act as one flag.
                get => base.IsFunctionMoment;
                set
                {
                    // The base setter runs first: it writes the RailCom bit, mirrors the value
                    // into Function.IsMoment and raises the property change. The mfx bit then gets
                    // the same value.
                    base.IsFunctionMoment = value;
                    IsFunctionMomentConfigurationVariable.Value = (byte)(value ? 1 : 0);
                }
            }

            /// <summary>
            /// Gets <see cref="IsFunctionMomentCv"/> related.
            /// </summary>
            public override ConfigurationVariable[] IsFunctionMomentCv
            {
                get
                {
                    // Base entries come first, then the mfx moment entry, so the array ends up
                    // with two entries.
                    List<ConfigurationVariable> configurationVariables = new List<ConfigurationVariable>();
                    configurationVariables.AddRange(base.IsFunctionMomentCv);
                    configurationVariables.Add(new(IsFunctionMomentConfigurationVariable, true));
                    return configurationVariables.ToArray();
                }
            }

            /// <summary>
            /// Sets all <see cref="ConfigurationVariable"/>s to its default value.
            /// </summary>
            public override void IsFunctionMomentFactoryReset()
            {
                // Resets the RailCom moment bit through the base first, then the mfx moment bit,
                // each to its own default.
                base.IsFunctionMomentFactoryReset();
                IsFunctionMomentConfigurationVariable.Value = IsFunctionMomentConfigurationVariable.DefaultValue;
            }
        }
    }
}
