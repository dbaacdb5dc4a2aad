/*
 * Maps one decoder's settings onto its configuration variables, all fetched through the owning
 * decoder's inner decoder model by number, bit and byte group. A nested connector class reads and
 * writes per-output settings: the steam output selection, the steam PWM value, servo assignment
 * and the extended blink generator index. The extended blink generator class reads a table of up
 * to 64 byte values per generator from a block of consecutive variables, caches it, and writes
 * back only entries that change. The fixed function mapping class derives, from its key number and
 * direction, which shift-mode bit and which output bits of one variable belong to that key.
 */
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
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
using System.Text;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic,
        IABC, IDC, IConstantBrakingDistance, IShuntingTango,
        IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2,
        IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset,
        IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class Connector : BaseDecoderConnector
        {
            /// <summary>
            /// The low three bits of the steam variable hold the number of the one AUX output used
            /// for steam, 0 meaning none, so output AUXn is steam exactly when that field equals n.
            /// For example a value of 0b10100011 has field 3, so only AUX3 reads true. Connectors
            /// other than AUX1–AUX7, or a missing variable, read false.
            /// </summary>
            public override bool IsConnectorTypeSteam
            {
                get
                {
                    if (SteamConfigurationVariable != null)
                    {
                        if ((SteamConfigurationVariable.Value & 0b00000111) > 0)
                        {
                            if (Name == eConnectorPhysical.AUX1) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 1;
                            }
                            else if (Name == eConnectorPhysical.AUX2) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 2;
                            }
                            else if (Name == eConnectorPhysical.AUX3) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 3;
                            }
                            else if (Name == eConnectorPhysical.AUX4) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 4;
                            }
                            else if (Name == eConnectorPhysical.AUX5) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 5;
                            }
                            else if (Name == eConnectorPhysical.AUX6) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 6;
                            }
                            else if (Name == eConnectorPhysical.AUX7) //ok
                            {
                                return (SteamConfigurationVariable.Value & 0b00000111) == 7;
                            }
                        }
                    }
                    return false;
                }
                set
                {
                    if (SteamConfigurationVariable != null)
                    {
                        // When this output is not steam and is asked not to be, nothing is
                        // written. This keeps a clear on one output from wiping another output's
                        // selection: with field 2 (AUX2), setting AUX3 to false returns here and
                        // leaves 2.
                        if (IsConnectorTypeSteam == false && value == false)
                        {
                            return;
                        }
                        if (Name == eConnectorPhysical.AUX1) //ok
                        {
                            // The upper five bits are kept and the low three replaced by this
                            // output's number, or by 0 when clearing; an unset Value counts as 0.
                            // Setting AUX4 true while AUX2 held the field gives field 4, so AUX2
                            // then reads false, and only one output can be steam at a time.
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 1 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX2) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 2 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX3) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 3 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX4) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 4 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX5) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 5 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX6) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 6 : 0));
                        }
                        else if (Name == eConnectorPhysical.AUX7) //ok
                        {
                            SteamConfigurationVariable.Value = (byte)((SteamConfigurationVariable.Value.GetValueOrDefault() & 0b11111000) + (value ? 7 : 0));
                        }
                    }
                }
            }

            /// <summary>
            /// Null when the connector has no steam variable, matching the getter and setter, which
            /// then do nothing.
            /// </summary>
            public override ConfigurationVariable[] IsConnectorTypeSteamCv => SteamConfigurationVariable != null ? new ConfigurationVariable[] { new ConfigurationVariable(SteamConfigurationVariable, true) } : null;

            public override bool HasSteamPwmActivating { get; } = false;

            /// <summary>
            /// Stored in the Dim1 variable; reads 0 when that variable is missing or unset, and
            /// writes are dropped when it is missing.
            /// </summary>
            public override byte SteamPwmActivating
            {
                get
                {
                    return Dim1ConfigurationVariable != null ? Dim1ConfigurationVariable.Value.GetValueOrDefault() : (byte)0;
                }
                set
                {
                    if (Dim1ConfigurationVariable != null)
                    {
                        Dim1ConfigurationVariable.Value = value;
                    }
                }
            }

            public override ConfigurationVariable[] SteamPwmActivatingCv => Dim1ConfigurationVariable != null ? new ConfigurationVariable[] { new ConfigurationVariable(Dim1ConfigurationVariable, true) } : null;

            /// <summary>
            /// The raw range 0–64 times the multiplier 1.5625 gives a top displayed value of 64 ×
            /// 1.5625 = 100.
            /// </summary>
            public override uint SteamPwmActivatingMaximum { get; } = 64;
            public override double SteamPwmActivatingMultiplier { get; } = 1.5625;


            /// <summary>
            /// Fetched lazily and kept in the backing field; for connectors other than AUX6 and
            /// AUX7 the field stays null and the lookup is retried on every read.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable ServoConfigurationVariable
            {
                get
                {
                    if (servoConfigurationVariable == null)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX6)) //ok
                        {
                            // AUX6 uses bit 6 and AUX7 bit 7 of variable 166; their weights 64 and
                            // 128, together with bit 0 of weight 1, match the description string
                            // passed along.
                            servoConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 166, eConfigurationVariableType.Bit6, "Servosteuerung über", "SUSI = 1, A6 = 64, A7 = 128", 0);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7)) //ok
                        {
                            servoConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 166, eConfigurationVariableType.Bit7, "Servosteuerung über", "SUSI = 1, A6 = 64, A7 = 128", 0);
                        }
                    }
                    return servoConfigurationVariable;
                }
            }

            /// <summary>
            /// Bit 0 of the same variable 166, looked up for any connector, including those without
            /// a servo bit.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable ServoOverSusiConfigurationVariable
            {
                get
                {
                    if (servoOverSusiConfigurationVariable == null)
                    {
                        servoOverSusiConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 166, eConfigurationVariableType.Bit0, "Servosteuerung über", "SUSI = 1, A6 = 64, A7 = 128", 0);
                    }
                    return servoOverSusiConfigurationVariable;
                }
            }

            /// <summary>
            /// The switch has only a discard arm, so the decoder never changes the result; this is
            /// true exactly when the connector is not a logic connector and is AUX6 or AUX7.
            /// </summary>
            public override bool HasConnectorTypeServo => HasConnectorTypeLogic == false && ServoConfigurationVariable != null && Decoder switch
            {
                _ => true
            };
            public override bool IsConnectorTypeServo
            {
                // An unset bit falls back to its default value before the comparison with 1.
                get => ServoConfigurationVariable != null ? (ServoConfigurationVariable.Value ?? ServoConfigurationVariable.DefaultValue) == 1 : false;
                set
                {
                    // The SUSI bit is cleared first on every write, whether the servo is being
                    // turned on or off, so changing AUX6 or AUX7 always ends servo control over
                    // SUSI; the other output's servo bit is left as it is.
                    if (ServoConfigurationVariable != null)
                    {
                        //https://team-bachmann.de/forum/viewtopic.php?t=3410
                        ServoOverSusiConfigurationVariable.Value = 0;
                        ServoConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    }
                }
            }

            /// <summary>
            /// Lists the SUSI bit before this output's bit, the same order in which the setter
            /// writes them; null when this connector has no servo bit.
            /// </summary>
            public override ConfigurationVariable[] IsConnectorTypeServoCv => ServoConfigurationVariable != null ? new ConfigurationVariable[] { new ConfigurationVariable(ServoOverSusiConfigurationVariable, true),
                new ConfigurationVariable(ServoConfigurationVariable, true) } : null;

            public override bool HasConnectorTypeMotor { get; } = false;

            /// <summary>
            /// Reads 0 when the connector has no extended blink generator variable, and writes are
            /// dropped in that case.
            /// </summary>
            public override byte ExtendedBlinkGeneratorIndex
            {
                get
                {
                    return BlinkGeneratorExtendedConfigurationVariable != null ? BlinkGeneratorExtendedConfigurationVariable.Value.GetValueOrDefault() : (byte)0;
                }
                set
                {
                    if (BlinkGeneratorExtendedConfigurationVariable != null)
                    {
                        BlinkGeneratorExtendedConfigurationVariable.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// One extended blink generator, identified by Id 0–7, whose value table is stored in a
        /// block of consecutive configuration variables of the decoder.
        /// </summary>
        public class ExtendedBlinkGenerator : IExtendedBlinkGenerator
        {
            /// <summary>
            /// A raw value of 64 times 1.5625 gives a top displayed value of 100.
            /// </summary>
            public byte ValueMaximum { get; } = 64;
            public double ValueMultiplier { get; } = 1.5625;

            /// <summary>
            /// Cache of the value table: null until the first read of Values and set back to null
            /// by ValuesFactoryReset so the next read loads it again.
            /// </summary>
            private byte[] values;

            public ExtendedBlinkGenerator(ZendalixIntelliDrive decoder, byte id)
            {
                Decoder = decoder;
                Id = id;
            }

            public ZendalixIntelliDrive Decoder { get; private set; }

            public byte Id { get; private set; }

            /// <summary>
            /// The name is stored in the decoder model under this generator's Id, not in this
            /// object.
            /// </summary>
            public string Name
            {
                // The getter and setter both delegate directly to the decoder model, so no local
                // copy of the name is kept.
                get => Decoder.Decoder.GetExtendedBlinkGeneratorName(Id);
                set => Decoder.Decoder.SetExtendedBlinkGeneratorName(Id, value);
            }

            public byte[] Values
            {
                get
                {
                    if (values == null)
                    {
                        List<byte> list = new List<byte>();
                        // Reads at most 64 consecutive variables and stops at the first missing
                        // one, so a generator whose Id has no block (above 7) gets an empty array.
                        // Unset variables contribute their default value.
                        for (int i = 0; i < 64; i++)
                        {
                            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable = GetValueConfigurationVariable(i);
                            if (configurationVariable == null)
                            {
                                break;
                            }
                            list.Add(configurationVariable.Value.HasValue ? configurationVariable.Value.GetValueOrDefault() : configurationVariable.DefaultValue);
                        }
                        values = list.ToArray();
                    }
                    return values;
                }
                set
                {
                    try
                    {
                        for (int i = 0; i < value.Length; i++)
                        {
                            // Compares against the cached table, which Values loads on first use,
                            // so only entries that differ are written to their variables.
                            if (value[i] != Values[i])
                            {
                                BrilaTor.Models.Decoders.ConfigurationVariable valueConfigurationVariable = GetValueConfigurationVariable(i);
                                if (valueConfigurationVariable != null)
                                {
                                    valueConfigurationVariable.Value = value[i];
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // The cache then refers to the caller's array itself, so later reads return it
                    // without going back to the variables.
                    values = value;
                }
            }

            /// <summary>
            /// Locates value number index of this generator. Ids 0–3 use group byte 3 and Ids 4–7
            /// group byte 4, and Id modulo 4 picks the block start. For example Id 5 and index 2
            /// give group 8/4 and number 321 + 2 = 323.
            /// </summary>
            private BrilaTor.Models.Decoders.ConfigurationVariable GetValueConfigurationVariable(int index)
            {
                byte cvHigh = 8;
                byte cvLow = 0;
                ushort num = 0;
                if (Id >= 0 && Id <= 3)
                {
                    cvLow = 3;
                }
                else if (Id >= 4 && Id <= 7)
                {
                    cvLow = 4;
                }
                switch (Id)
                {
                    case 0:
                    case 4:
                        num = 257;
                        break;
                    case 1:
                    case 5:
                        num = 321;
                        break;
                    case 2:
                    case 6:
                        num = 385;
                        break;
                    case 3:
                    case 7:
                        num = 449;
                        break;
                }
                // Ids above 7 match no range and no case, leaving both values 0, so no variable is
                // returned.
                if (cvLow == 0 && num == 0)
                {
                    return null;
                }
                // Each block spans 64 numbers: 257–320, 321–384, 385–448 and 449–512. Generators
                // 0–3 and 4–7 share these numbers and differ only in group byte 3 versus 4; the
                // high byte is 8 for all.
                return Decoder.Decoder.GetConfigurationVariable(cvHigh, cvLow, (ushort)(index + num), eConfigurationVariableType.Byte8, "Blinkgenerator " + Id, "Wert " + index);
            }

            /// <summary>
            /// Writes each variable's default value back, then drops the cache so the next read of
            /// Values reflects the reset.
            /// </summary>
            public void ValuesFactoryReset()
            {
                try
                {
                    for (int i = 0; i < Values.Length; i++)
                    {
                        BrilaTor.Models.Decoders.ConfigurationVariable valueConfigurationVariable = GetValueConfigurationVariable(i);
                        if (valueConfigurationVariable != null)
                        {
                            valueConfigurationVariable.Value = valueConfigurationVariable.DefaultValue;
                        }
                    }
                }
                catch (Exception)
                {
                }
                values = null;
            }
        }

        public partial class ZendalixIntelliDriveFunctionSimpleMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            public ZendalixIntelliDrive Decoder { get; private set; }

            /// <summary>
            /// Every mapping here has a shift-mode CV, which is shiftModeCv in the initializer.
            /// </summary>
            public bool HasShiftMode { get; } = true;

            /// <summary>
            /// Holds only this mapping's own key, which the constructor adds.
            /// </summary>
            public IFunctionMappingOns Ons { get; } = new ZendalixIntelliDriveFunctionSimpleMappingOns();

            /// <summary>
            /// These mappings are fixed per key: they cannot be removed or truncated, and both
            /// Remove and Truncate report false.
            /// </summary>
            public bool CanRemove => false;

            public bool Remove()
            {
                return false;
            }

            public bool Truncate()
            {
                return false;
            }

            /// <summary>
            /// The one bit in variable 100 or 101 that belongs to this key; it is null for keys
            /// above 12.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsShiftModeConfigurationVariable { get; private set; }

            /// <summary>
            /// The output properties are single bits of this key's outputs variable, set in
            /// InitializeConfigurationVariables; they remain null for keys above 12.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable AUX0_FRONTConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX0_REARConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX1ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX2ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX3ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX4ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX5ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX6ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable AUX7ConfigurationVariable { get; private set; }

            /// <summary>
            /// ABV1 is bit 7 of the key's outputs variable, whereas ABV2 and ABV3 are whole bytes
            /// 148 and 149 that are the same for every key.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable ABV1ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable ABV2ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable ABV3ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable StagingConfigurationVariable { get; private set; }

            /// <summary>
            /// Servo1 and Servo2 are whole bytes 167 and 168 that are the same for every key, not
            /// per-key bits.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable Servo1ConfigurationVariable { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable Servo2ConfigurationVariable { get; private set; }

            /// <summary>
            /// Direction matters only for key 0, which has separate forward and backward mappings.
            /// </summary>
            public ZendalixIntelliDriveFunctionSimpleMapping(ZendalixIntelliDrive ZendalixIntelliDrive, IFunctionKey key, eDirections? direction = null)
            {
                Decoder = ZendalixIntelliDrive;
                Key = key;
                Direction = direction;
                OutsLogical = new ZendalixIntelliDriveFunctionMappingOutsLogical(this);
                OutsPhysical = new ZendalixIntelliDriveFunctionMappingOutsPhysical(this);
                Ons.Add(Key);
                PossibleSwitchingFunctions = new IFunctionKey[] { Key };
                // Must run after Key and Direction are assigned, because the variable lookup
                // switches on both.
                InitializeConfigurationVariables();
            }

            /// <summary>
            /// Resolves the variables for this key and then builds the output mappings from them.
            /// </summary>
            private void InitializeConfigurationVariables()
            {
                //function mapping
                ushort shiftModeCv = 0; //link
                ushort outputsCv = 0; //required A-function
                eConfigurationVariableType shiftModeBit = eConfigurationVariableType.Byte8;
                // Each key has one outputs variable whose bits select outputs, plus one shift-mode
                // bit in variable 100 or 101.
                switch (Key.Number)
                {
                    case 0:
                        shiftModeCv = 100;
                        // Key 0 uses variable 33 when forward and 34 when backward; its shift-mode
                        // bit is bit 5 of variable 100 when forward and bit 4 when backward.
                        outputsCv = (ushort)((Direction == eDirections.Forward) ? 33 : 34);
                        shiftModeBit = ((Direction == eDirections.Backward) ? (eConfigurationVariableType.Bit4) : (eConfigurationVariableType.Bit5));
                        break;
                    // For keys 1–12 the outputs variable is 34 plus the key number, from 35 to 46.
                    // Keys 1–4 use bits 0–3 of variable 100, and keys 5–12 use bits 0–7 of
                    // variable 101. For example key 7 gives outputs variable 41 and bit 2 of
                    // variable 101.
                    case 1:
                        shiftModeCv = 100;
                        outputsCv = 35; //F1
                        shiftModeBit = eConfigurationVariableType.Bit0;
                        break;
                    case 2:
                        shiftModeCv = 100;
                        outputsCv = 36; //F2
                        shiftModeBit = eConfigurationVariableType.Bit1;
                        break;
                    case 3:
                        shiftModeCv = 100;
                        outputsCv = 37; //F3
                        shiftModeBit = eConfigurationVariableType.Bit2;
                        break;
                    case 4:
                        shiftModeCv = 100;
                        outputsCv = 38; //F4
                        shiftModeBit = eConfigurationVariableType.Bit3;
                        break;
                    case 5:
                        shiftModeCv = 101;
                        outputsCv = 39; //F5
                        shiftModeBit = eConfigurationVariableType.Bit0;
                        break;
                    case 6:
                        shiftModeCv = 101;
                        outputsCv = 40;
                        shiftModeBit = eConfigurationVariableType.Bit1;
                        break;
                    case 7:
                        shiftModeCv = 101;
                        outputsCv = 41;
                        shiftModeBit = eConfigurationVariableType.Bit2;
                        break;
                    case 8:
                        shiftModeCv = 101;
                        outputsCv = 42;
                        shiftModeBit = eConfigurationVariableType.Bit3;
                        break;
                    case 9:
                        shiftModeCv = 101;
                        outputsCv = 43;
                        shiftModeBit = eConfigurationVariableType.Bit4;
                        break;
                    case 10:
                        shiftModeCv = 101;
                        outputsCv = 44;
                        shiftModeBit = eConfigurationVariableType.Bit5;
                        break;
                    case 11:
                        shiftModeCv = 101;
                        outputsCv = 45;
                        shiftModeBit = eConfigurationVariableType.Bit6;
                        break;
                    case 12:
                        shiftModeCv = 101;
                        outputsCv = 46;
                        shiftModeBit = eConfigurationVariableType.Bit7;
                        break;
                    // Keys above 12 leave every variable property null and skip InitializeOuts.
                    default:
                        return;
                }
                // Each case of the switch sets 100 or 101, so this holds whenever the switch did
                // not return.
                if (shiftModeCv > 0)
                {
                    // In the outputs variable, bit 0 is front light, bit 1 rear light, bits 2–5
                    // are AUX1–AUX4, bit 6 is staging and bit 7 is ABV1.
                    IsShiftModeConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, shiftModeCv, shiftModeBit);
                    AUX0_FRONTConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit0);
                    AUX0_REARConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit1);
                    AUX1ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit2);
                    AUX2ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit3);
                    AUX3ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit4);
                    AUX4ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit5);
                    ABV1ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit7);
                    ABV2ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 148, eConfigurationVariableType.Byte8);
                    ABV3ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 149, eConfigurationVariableType.Byte8);
                    StagingConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, outputsCv, eConfigurationVariableType.Bit6);
                    Servo1ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 167, eConfigurationVariableType.Byte8);
                    Servo2ConfigurationVariable = Decoder.Decoder.GetConfigurationVariable(0, 0, 168, eConfigurationVariableType.Byte8);
                    // Runs last, after all the variable properties it relies on have been set.
                    InitializeOuts();
                }
            }
        }
    }
}
