/*
 * Exposes a decoder's per-function settings and function-mapping storage as properties over
 * byte-sized configuration variables. A function key packs three icon bytes into one 24-bit value.
 * It maps functions F0 to F12 onto single bits of two consist-control bytes, looking each variable
 * up once and caching it. A mapping slot is a run of eight consecutive byte variables whose page,
 * bank and offset come from its index, and it counts as used when any of those bytes is non-zero.
 * A complex mapping block is built from a slot by reading a type code in the high nibble of the
 * slot's first byte; long types also claim the next slot, and CloneTo moves a block's slot
 * reference to the copy.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.Mfx;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.Protocol;
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;

using ISusi = PriteDor.Interfaces.Project.Protocol.ISusi;
using static PriteDor.Models.Implementions.SolderaLocoProcessor;
using static PriteDor.Models.Implementions.SolderaTrainBus;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx,
        ISelectrix, IMM, IRadio,ISusi, IExtendedBlinkGenerators , 
        ISoundDucking, ISoundNoiseGate, Interfaces.Project.IFirmware, IReset,IABC, IDC, IHLU, IConstantBrakingDistance, 
        IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff,
        IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing,
        IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        #region function key part
        public partial class SmartDecoderXP5_1FunctionKey : BaseDecoderFunctionKey, IFunctionKey, IRailcomFunction, IMfxFunction
        {
            /// <summary>
            /// Combines the three icon bytes big-endian into one 24-bit value, with byte 1 highest;
            /// an unset byte counts as 0. Example: bytes 0x01, 0x23 and 0x45 read back as 0x012345.
            /// </summary>
            public eFunctionIcon FunctionMfxIcon
            {
                get
                {
                    return (eFunctionIcon)((FunctionMfxIcon1ConfigurationVariable.Value ?? 0) << 16 | (FunctionMfxIcon2ConfigurationVariable.Value ?? 0) << 8 | (FunctionMfxIcon3ConfigurationVariable.Value ?? 0));
                }
                set
                {
                    // Splits the value back into three bytes by shifting and truncating, so only
                    // the low 24 bits are stored; any higher bits are dropped and will not read
                    // back.
                    FunctionMfxIcon1ConfigurationVariable.Value = (byte)((int)value >> 16);
                    FunctionMfxIcon2ConfigurationVariable.Value = (byte)((int)value >> 8);
                    FunctionMfxIcon3ConfigurationVariable.Value = (byte)((int)value);
                }
            }
            /// <summary>
            /// Builds a new three-element array on every access, wrapping the icon variables in
            /// order from high byte to low byte.
            /// </summary>
            public ConfigurationVariable[] FunctionMfxIconCv
            {
                get
                {
                    return new ConfigurationVariable[] {
                        new ConfigurationVariable(FunctionMfxIcon1ConfigurationVariable, true),
                        new ConfigurationVariable(FunctionMfxIcon2ConfigurationVariable, true),
                        new ConfigurationVariable(FunctionMfxIcon3ConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// Restores each icon byte to its own default rather than to zero, so the combined icon
            /// returns to whatever the three defaults pack into.
            /// </summary>
            public virtual void FunctionMfxIconFactoryReset()
            {
                FunctionMfxIcon1ConfigurationVariable.Value = FunctionMfxIcon1ConfigurationVariable.DefaultValue;
                FunctionMfxIcon2ConfigurationVariable.Value = FunctionMfxIcon2ConfigurationVariable.DefaultValue;
                FunctionMfxIcon3ConfigurationVariable.Value = FunctionMfxIcon3ConfigurationVariable.DefaultValue;
            }

            #region is controlled by consist address
            /// <summary>
            /// Support depends only on whether a variable could be resolved; functions numbered 13
            /// or higher never get one, so they report false.
            /// </summary>
            public override bool CanControlledByConsistAddress
            {
                get
                {
                    return IsControlledByConsistAddressConfigurationVariable != null;
                }
            }

            /// <summary>
            /// Resolves lazily and caches the bit variable that enables this function under the
            /// consist address. While the cached value is null, each access repeats the lookup.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsControlledByConsistAddressConfigurationVariable
            {
                get
                {
                    if (isControlledByConsistAddressConfigurationVariable == null)
                    {
                        // Only F0 to F12 have an enable bit; for any higher number, no lookup is
                        // made and null is returned.
                        if (Number < 13)
                        {
                            ushort offset = 0;
                            var variableType = (eConfigurationVariableType)0xFE;

                            switch (Number)
                            {
                                #region "F0"
                                // F0 shares byte 22 with F9 to F12 and uses bit 0; bit 1 of the
                                // same byte holds the F0 backwards flag defined below.
                                case 0:
                                    offset = 22;
                                    variableType = eConfigurationVariableType.Bit0;
                                    break;
                                #endregion
                                #region "F1 - F8"
                                // F1 to F8 fill byte 21 in order, so function n uses bit n-1; for
                                // example, F5 is byte 21, bit 4.
                                case 1:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit0;
                                    break;
                                case 2:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit1;
                                    break;
                                case 3:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit2;
                                    break;
                                case 4:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit3;
                                    break;
                                case 5:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit4;
                                    break;
                                case 6:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit5;
                                    break;
                                case 7:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit6;
                                    break;
                                case 8:
                                    offset = 21;
                                    variableType = eConfigurationVariableType.Bit7;
                                    break;
                                #endregion
                                #region "F9 - F12"
                                // F9 to F12 use bits 2 to 5 of byte 22, after the F0 bits; for
                                // example, F11 is byte 22, bit 4.
                                case 9:
                                    offset = 22;
                                    variableType = eConfigurationVariableType.Bit2;
                                    break;
                                case 10:
                                    offset = 22;
                                    variableType = eConfigurationVariableType.Bit3;
                                    break;
                                case 11:
                                    offset = 22;
                                    variableType = eConfigurationVariableType.Bit4;
                                    break;
                                case 12:
                                    offset = 22;
                                    variableType = eConfigurationVariableType.Bit5;
                                    break;
                                    #endregion
                            }

                            // The variable is always requested at page 0, bank 0, with the chosen
                            // byte offset and bit, and is labelled with the function number.
                            isControlledByConsistAddressConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, offset, variableType, "Enable F" + Number + " in Enable Consistt");
                        }
                    }

                    return isControlledByConsistAddressConfigurationVariable;
                }
            }

            /// <summary>
            /// Reads the bit, or its default when it has no value yet, and treats only 1 as
            /// enabled; unsupported functions always read as false.
            /// </summary>
            public override bool IsControlledByConsistAddress
            {
                get
                {
                    if (CanControlledByConsistAddress)
                    {
                        return (IsControlledByConsistAddressConfigurationVariable.Value ?? IsControlledByConsistAddressConfigurationVariable.DefaultValue) == 1;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Writes 1 or 0 only when the function has a bit. The change notification is
                // raised in every case, so bound views refresh even when nothing was stored.
                set
                {
                    if (CanControlledByConsistAddress)
                    {
                        IsControlledByConsistAddressConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }

                    OnPropertyChanged(nameof(IsControlledByConsistAddress));
                }
            }
            #endregion

            #region is controlled by consist address backwards
            /// <summary>
            /// Only F0 has a backwards consist flag, stored in byte 22, bit 1; for every other
            /// function this stays null and is looked up again on each access.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsControlledByConsistAddressBackwardsConfigurationVariable
            {
                get
                {
                    if (isControlledByConsistAddressBackwardsConfigurationVariable == null)
                    {
                        if (Number == 0)
                        {
                            isControlledByConsistAddressBackwardsConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 22, eConfigurationVariableType.Bit1, "Enable F" + Number + " Backwards in Enable Consist");
                        }
                    }

                    return isControlledByConsistAddressBackwardsConfigurationVariable;
                }
            }

            /// <summary>
            /// True only for F0, because only F0 resolves a backwards variable.
            /// </summary>
            public override bool CanControlledByConsistAddressBackwards
            {
                get
                {
                    return IsControlledByConsistAddressBackwardsConfigurationVariable != null;
                }
            }

            /// <summary>
            /// Same read rule as the forward flag: the value, or else the default, must equal 1,
            /// and functions without the bit read false.
            /// </summary>
            public override bool IsControlledByConsistAddressBackwards
            {
                get
                {
                    if (CanControlledByConsistAddressBackwards)
                    {
                        return (IsControlledByConsistAddressBackwardsConfigurationVariable.Value ?? IsControlledByConsistAddressBackwardsConfigurationVariable.DefaultValue) == 1;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Stores the bit only for F0, but raises the change notification for every
                // function.
                set
                {
                    if (CanControlledByConsistAddressBackwards)
                    {
                        IsControlledByConsistAddressBackwardsConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }

                    OnPropertyChanged(nameof(IsControlledByConsistAddressBackwards));
                }
            }
            #endregion

            /// <summary>
            /// Returns a new two-element array pairing the forward and backwards variables; for
            /// functions other than F0, the backwards source passed in is null.
            /// </summary>
            public override ConfigurationVariable[] IsControlledByConsistAddressCv
            {
                get
                {
                    return new ConfigurationVariable[] {
                        new ConfigurationVariable(IsControlledByConsistAddressConfigurationVariable, true),
                        new ConfigurationVariable(IsControlledByConsistAddressBackwardsConfigurationVariable, true)
                    };
                }
            }

            /// <summary>
            /// Resets through the property setters, so both flags are written as 0 rather than set
            /// to their defaults, and both change notifications fire even for functions without the
            /// bits.
            /// </summary>
            public override void IsControlledByConsistAddressFactoryReset()
            {
                IsControlledByConsistAddress = false;
                IsControlledByConsistAddressBackwards = false;
            }
        }
        #endregion

        #region Function mapping part
        /// <summary>
        /// Holds connector lists in four separate groups: forward physical, forward logical,
        /// backward physical and backward logical. Each list is created empty and is get-only, so
        /// callers fill the existing instances rather than replace them.
        /// </summary>
        class ConvertSimpleMappingToComplexMappingDummy
        {
            public List<eConnectorPhysical> ForwardsConnectorsPhysical { get; } = new List<eConnectorPhysical>();
            public List<eConnectorLogical> ForwardsConnectorsLogical { get; } = new List<eConnectorLogical>();
            public List<eConnectorPhysical> BackwardsConnectorsPhysical { get; } = new List<eConnectorPhysical>();
            public List<eConnectorLogical> BackwardsConnectorsLogical { get; } = new List<eConnectorLogical>();
        }

        /// <summary>
        /// Stands for one eight-byte record in the decoder's function-mapping table, addressed by
        /// its index. The bytes are fetched lazily and kept, and the slot records which complex
        /// block currently uses it.
        /// </summary>
        public class SmartDecoderXP5_1FunctionMappingSlot
        {
            /// <summary>
            /// Back reference to the block that owns this slot; CloneTo uses it to move the block
            /// onto a copy.
            /// </summary>
            SmartDecoderXP5_1FunctionMappingComplexBlock connectedFunctionMapping;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable0;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable1;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable2;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable3;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable4;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable5;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable6;
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable7;
            public DrateViaDecoderXP5_1 Decoder { get; }
            /// <summary>
            /// The index alone fixes the slot's bank and offset; see Bank and
            /// ConfigurationVariableOffset.
            /// </summary>
            public byte Index { get; }

            public SmartDecoderXP5_1FunctionMappingSlot(DrateViaDecoderXP5_1 decoder, byte index)
            {
                Decoder = decoder;
                Index = index;
            }


            /// <summary>
            /// Setting this only stores the reference, except when it is null: then all eight bytes
            /// are zeroed first, which makes IsUsed false and frees the slot for reuse.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingComplexBlock ConnectedFunctionMapping
            {
                get
                {
                    return connectedFunctionMapping;
                }
                set
                {
                    if (value == null)
                    {
                        ConfigurationVariable0.Value = 0x00;
                        ConfigurationVariable1.Value = 0x00;
                        ConfigurationVariable2.Value = 0x00;
                        ConfigurationVariable3.Value = 0x00;
                        ConfigurationVariable4.Value = 0x00;
                        ConfigurationVariable5.Value = 0x00;
                        ConfigurationVariable6.Value = 0x00;
                        ConfigurationVariable7.Value = 0x00;
                    }
                    connectedFunctionMapping = value;
                }
            }

            /// <summary>
            /// Copies this slot's eight bytes into another slot and moves the owning block's
            /// reference to that slot. It returns false when this slot is empty or the target is
            /// already used.
            /// </summary>
            public bool CloneTo(SmartDecoderXP5_1FunctionMappingSlot functionMappingSlot)
            {
                // An empty source has nothing to copy and would leave the target still reading as
                // unused.
                if (!IsUsed)
                {
                    return false;
                }

                // Refuses an occupied target so that another block's mapping is never overwritten.
                if (functionMappingSlot.IsUsed)
                {
                    return false;
                }

                // Copies the raw stored values byte by byte. The source bytes are not cleared, so
                // the source still reads as used afterwards.
                functionMappingSlot.ConfigurationVariable0.Value = ConfigurationVariable0.Value;
                functionMappingSlot.ConfigurationVariable1.Value = ConfigurationVariable1.Value;
                functionMappingSlot.ConfigurationVariable2.Value = ConfigurationVariable2.Value;
                functionMappingSlot.ConfigurationVariable3.Value = ConfigurationVariable3.Value;
                functionMappingSlot.ConfigurationVariable4.Value = ConfigurationVariable4.Value;
                functionMappingSlot.ConfigurationVariable5.Value = ConfigurationVariable5.Value;
                functionMappingSlot.ConfigurationVariable6.Value = ConfigurationVariable6.Value;
                functionMappingSlot.ConfigurationVariable7.Value = ConfigurationVariable7.Value;

                // Needs a connected block, which is dereferenced here. The block's first or second
                // slot reference is moved to the target, whichever pointed to this slot. If
                // neither did, the block is unchanged but the bytes are still copied and true is
                // still returned.
                if (ConnectedFunctionMapping.FunctionMappingSlot1 == this)
                {
                    ConnectedFunctionMapping.FunctionMappingSlot1 = functionMappingSlot;
                }
                else if (ConnectedFunctionMapping.FunctionMappingSlot2 == this)
                {
                    ConnectedFunctionMapping.FunctionMappingSlot2 = functionMappingSlot;
                }

                return true;
            }

            /// <summary>
            /// A slot is in use when any of its eight bytes is non-zero, with a missing value
            /// counted as zero; only an all-zero slot is free.
            /// </summary>
            public bool IsUsed
            {
                get
                {
                    if ((ConfigurationVariable0.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable1.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable2.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable3.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable4.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable5.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable6.Value ?? 0) == 0x00 &&
                        (ConfigurationVariable7.Value ?? 0) == 0x00)
                    {
                        return false;
                    }

                    return true;
                }
            }

            /// <summary>
            /// Every mapping slot sits on the same fixed page.
            /// </summary>
            public byte Page
            {
                get
                {
                    return 0x11;
                }
            }

            /// <summary>
            /// Slots 0 to 31 live in bank 0 and slots from 32 up in bank 1.
            /// </summary>
            public byte Bank
            {
                get
                {
                    return (byte)(Index < 32 ? 0x00 : 0x01);
                }
            }

            /// <summary>
            /// Removes the bank's base so that both banks use the same offset range. Example: slot
            /// 0 gives 0x101 + 0 = 0x101; slot 31 gives 0x101 + 0xF8 = 0x1F9, covering bytes up to
            /// 0x200; slot 32 gives 0x101 - 0x100 + 0x100 = 0x101 again, in bank 1.
            /// </summary>
            public UInt16 ConfigurationVariableOffset
            {
                get
                {
                    return (UInt16)(0x101 - Bank * 0x100 + Index * 0x08);
                }
            }

            /// <summary>
            /// Byte 0 of the slot, located at the base offset. Its high nibble carries the block
            /// type read by InitFromFunctionMappingSlot.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable0
            {
                get
                {
                    if (configurationVariable0 == null)
                    {
                        // Fetched through the decoder's internal accessor with a label such as
                        // "Slot5.0", then cached, so later reads and writes go to the same object.
                        configurationVariable0 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, ConfigurationVariableOffset, eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".0");
                    }
                    return configurationVariable0;
                }
            }

            /// <summary>
            /// Bytes 1 to 7 follow the same pattern, at the base offset plus 1 through 7, each
            /// cached in its own field.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable1
            {
                get
                {
                    if (configurationVariable1 == null)
                    {
                        configurationVariable1 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x01), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".1");
                    }
                    return configurationVariable1;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable2
            {
                get
                {
                    if (configurationVariable2 == null)
                    {
                        configurationVariable2 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x02), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".2");
                    }
                    return configurationVariable2;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable3
            {
                get
                {
                    if (configurationVariable3 == null)
                    {
                        configurationVariable3 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x03), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".3");
                    }
                    return configurationVariable3;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable4
            {
                get
                {
                    if (configurationVariable4 == null)
                    {
                        configurationVariable4 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x04), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".4");
                    }
                    return configurationVariable4;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable5
            {
                get
                {
                    if (configurationVariable5 == null)
                    {
                        configurationVariable5 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x05), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".5");
                    }
                    return configurationVariable5;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable6
            {
                get
                {
                    if (configurationVariable6 == null)
                    {
                        configurationVariable6 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x06), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".6");
                    }
                    return configurationVariable6;
                }
            }

            public BrilaTor.Models.Decoders.ConfigurationVariable ConfigurationVariable7
            {
                get
                {
                    if (configurationVariable7 == null)
                    {
                        configurationVariable7 = Decoder.DecoderInternal.GetConfigurationVariable(Page, Bank, (UInt16)(ConfigurationVariableOffset + 0x07), eConfigurationVariableType.Byte8, "Function Mapping", "Slot" + Index + ".7");
                    }
                    return configurationVariable7;
                }
            }
        }

        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock: IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Per-block state follows. A block refers to one or two slots; the short types get no
            /// second slot from InitFromFunctionMappingSlot.
            /// </summary>
            private Timer validateTimer;
            SmartDecoderXP5_1FunctionMappingSlot functionMappingSlot1;
            SmartDecoderXP5_1FunctionMappingSlot functionMappingSlot2;
            bool isRemoving;
            ConfigurationVariable[] onsCv;
            ConfigurationVariable[] offsCv;

            bool? driving;
            eDirections? direction;

            ConfigurationVariable[] directionCv;
            ConfigurationVariable[] outsCv;

            /// <summary>
            /// Public byte field that starts at zero for every new block.
            /// </summary>
            public byte outSoundFlag = 0x00;

            /// <summary>
            /// Creates a block from a stored slot by examining the high nibble of its first byte.
            /// It returns null when that nibble matches none of the known types, which includes
            /// 0x00 for an empty slot.
            /// </summary>
            public static SmartDecoderXP5_1FunctionMappingComplexBlock InitFromFunctionMappingSlot(DrateViaDecoderXP5_1 drateViaDecoderXP5_1, SmartDecoderXP5_1FunctionMappingSlot smartDecoderXP5_1FunctionMappingSlot)
            {
                // Falls back to the variable's default when the byte has not been read or set yet.
                byte cvOptions = smartDecoderXP5_1FunctionMappingSlot.ConfigurationVariable0.Value ?? smartDecoderXP5_1FunctionMappingSlot.ConfigurationVariable0.DefaultValue;
                SmartDecoderXP5_1FunctionMappingComplexBlock smartDecoderXP5_1FunctionMappingComplexBlock = null;

                // A nibble of 0x10 means a short auxiliary block, and 0x40, tested below, means a
                // short sound block. Both use only this slot and pass null as the second slot.
                if ((cvOptions & 0xF0) == 0x10)
                {
                    smartDecoderXP5_1FunctionMappingComplexBlock = new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, eFunctionMappingComplexBlockType.AuxShort, smartDecoderXP5_1FunctionMappingSlot, null);
                }
                else
                {
                    if ((cvOptions & 0xF0) == 0x20)
                    {
                        // A nibble of 0x20 (long auxiliary), 0x50 (long sound) or 0x80 (auxiliary
                        // and sound) pairs this slot with the next index. For example, a first
                        // byte of 0x2A in slot 5 gives a long auxiliary block over slots 5 and 6.
                        // Because of the byte cast, slot 255 would pair with slot 0.
                        smartDecoderXP5_1FunctionMappingComplexBlock = new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, eFunctionMappingComplexBlockType.AuxLong, smartDecoderXP5_1FunctionMappingSlot, drateViaDecoderXP5_1.GetFunctionMappingSlot((byte)(smartDecoderXP5_1FunctionMappingSlot.Index + 1)));
                    }
                    else
                    {
                        if ((cvOptions & 0xF0) == 0x40)
                        {
                            smartDecoderXP5_1FunctionMappingComplexBlock = new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, eFunctionMappingComplexBlockType.SoundShort, smartDecoderXP5_1FunctionMappingSlot, null);
                        }
                        else
                        {
                            if ((cvOptions & 0xF0) == 0x50)
                            {
                                smartDecoderXP5_1FunctionMappingComplexBlock = new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, eFunctionMappingComplexBlockType.SoundLong, smartDecoderXP5_1FunctionMappingSlot, drateViaDecoderXP5_1.GetFunctionMappingSlot((byte)(smartDecoderXP5_1FunctionMappingSlot.Index + 1)));
                            }
                            else
                            {
                                if ((cvOptions & 0xF0) == 0x80)
                                {
                                    smartDecoderXP5_1FunctionMappingComplexBlock = new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, eFunctionMappingComplexBlockType.AuxSound, smartDecoderXP5_1FunctionMappingSlot, drateViaDecoderXP5_1.GetFunctionMappingSlot((byte)(smartDecoderXP5_1FunctionMappingSlot.Index + 1)));
                                }
                            }
                        }
                    }
                }

                // Null here means the first byte's high nibble was none of 0x10, 0x20, 0x40, 0x50
                // or 0x80.
                return smartDecoderXP5_1FunctionMappingComplexBlock;
            }

            /// <summary>
            /// Builds a block from a loco-processor mapping by passing it straight to the matching
            /// constructor, without reading any slots here.
            /// </summary>
            public static SmartDecoderXP5_1FunctionMappingComplexBlock InitFromLocoMapping(DrateViaDecoderXP5_1 drateViaDecoderXP5_1, SolderaLocoProcessorFunctionMapping solderaLocoProcessorFunctionMapping)
            {
                return new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, solderaLocoProcessorFunctionMapping);
            }

            /// <summary>
            /// Builds a block from a train-bus mapping in the same way, handing the source mapping
            /// straight to the matching constructor.
            /// </summary>
            public static SmartDecoderXP5_1FunctionMappingComplexBlock InitFromTrainBusMapping(DrateViaDecoderXP5_1 drateViaDecoderXP5_1, SolderaTrainBusFunctionMapping solderaTrainBusFunctionMapping)
            {
                return new SmartDecoderXP5_1FunctionMappingComplexBlock(drateViaDecoderXP5_1, solderaTrainBusFunctionMapping);
            }

            /// <summary>
            /// The decoder this block belongs to; it is fixed when the block is constructed.
            /// </summary>
            public DrateViaDecoderXP5_1 Decoder { get; }
        }
        #endregion
    }
}
