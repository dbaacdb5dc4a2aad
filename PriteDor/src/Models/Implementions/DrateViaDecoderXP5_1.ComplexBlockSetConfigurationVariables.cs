/*
 * Packs the state of a complex function-mapping block into decoder configuration-variable bytes.
 * Each private Set* method reads the mapping's state, such as Driving, Direction, BlockType, Ons,
 * Offs, OutsPhysical, OutsLogical and OutsSound, and ORs single bits into a byte per variable it
 * is given. A method returns false when the state cannot be encoded: an unknown block type, more
 * function keys than variables, or a sound id above 32. Each method writes only its own arguments,
 * and the function-key method also publishes the wrapped variables through OnsCv, so the shown
 * code needs no call order between them.
 */
using Newtonsoft.Json;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using PriteDor.Interfaces.Project;
using BrilaTor.Enums;
using Xamarin.Forms;
using BrilaTor.Models.Decoders;
using ff = Xamarin.Forms.FileImageSource;
using System.ComponentModel;

#pragma warning disable CS0612

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// True unless LocoA7 is among the physical outputs; HasOffs below uses the same test,
            /// so the two flags always agree.
            /// </summary>
            public bool IsOnsMultiSelect => !OutsPhysical.Contains(eConnectorPhysical.LocoA7);
            /// <summary>
            /// Get-only, so it can only be assigned during construction.
            /// </summary>
            public IFunctionKey[] PossibleSwitchingFunctions { get; }
            /// <summary>
            /// Builds one byte from three independent fields: Driving takes bits 0–1, Direction
            /// takes bits 2–3 and BlockType takes bits 4–7. For example, Driving true, Direction
            /// Forward and BlockType AuxLong give 1 | 4 | 32 = 37.
            /// </summary>
            private bool SetInformationConfigurationVariable(BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable)
            {
                // Starts at zero, so a field with no value contributes no bits rather than a
                // default bit.
                byte value = 0;

                // Driving is nullable; null sets neither bit 0 nor bit 1, which keeps the "no
                // condition" case distinct from false.
                if (Driving != null)
                {
                    if (Driving == true)
                        value |= 1;
                    else if (Driving == false)
                        value |= 2;
                }
                // A null Direction, or any value other than Forward or Backward, leaves bits 2 and
                // 3 clear.
                if (Direction != null)
                {
                    if (Direction == eDirections.Forward)
                        value |= 4;
                    else if (Direction == eDirections.Backward)
                        value |= 8;
                }
                // Unlike the two nullable fields, the block type is mandatory; an unlisted value
                // fails the whole encoding.
                switch (BlockType)
                {
                    case eFunctionMappingComplexBlockType.AuxShort:
                        value |= 16;
                        break;
                    case eFunctionMappingComplexBlockType.AuxLong:
                        value |= 32;
                        break;
                    case eFunctionMappingComplexBlockType.SoundShort:
                        value |= 64;
                        break;
                    case eFunctionMappingComplexBlockType.SoundLong:
                        // SoundLong reuses bit 4 from AuxShort together with bit 6 from
                        // SoundShort, giving 80. The type can therefore only be decoded from the
                        // combination of bits, not from single bits.
                        value |= 64 | 16;
                        break;
                    case eFunctionMappingComplexBlockType.AuxSound:
                        value |= 128;
                        break;
                    // Returns before the assignment below, so the variable keeps its previous
                    // value when the type is not recognised.
                    default:
                        return false;
                }
                // The variable is written only after every bit has been gathered, so a false
                // return never leaves a partial byte.
                configurationVariable.Value = value;
                return true;
            }
            /// <summary>
            /// Assigns one key id per slot, in parameter order, and publishes the filled slots as
            /// OnsCv. Unused slots get 127. For example, Ons numbered 3 and 5 plus one Off numbered
            /// 2 give ids [3, 5, 130]; with four variables passed, they receive 3, 5, 130 and 127.
            /// </summary>
            private bool SetFunctionKeysConfigurationVariables(
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable1 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable2 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable3 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable4 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable5 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable6 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable7 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable8 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable9 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable10 = null,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable11 = null)
            {
                // All On keys come first and all Off keys follow, so the slot a key lands in
                // depends on this order.
                List<byte> onIds = new List<byte>();
                for (int i = 0; i < Ons.Count; i++)
                    onIds.Add(Ons[i].Number);
                // Off keys are told apart from On keys by setting bit 7 on their number.
                for (int i = 0; i < Offs.Count; i++)
                    onIds.Add((byte)(Offs[i].Number | 128));
                // Collects only the slots that were actually passed, so OnsCv can be shorter than
                // eleven.
                List<ConfigurationVariable> configurationVariables = new List<ConfigurationVariable>();
                // Slot n is bound to id index n − 1 whatever earlier slots were. A null slot is
                // skipped and fails only if an id exists for its index. A failure returns after
                // the earlier slots have been written but before OnsCv is replaced.
                if (configurationVariable1 != null)
                {
                    configurationVariable1.Value = onIds.Count > 0 ? onIds[0] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable1, true));
                }
                else if (onIds.Count > 0)
                    return false;
                if (configurationVariable2 != null)
                {
                    configurationVariable2.Value = onIds.Count > 1 ? onIds[1] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable2, true));
                }
                else if (onIds.Count > 1)
                    return false;
                if (configurationVariable3 != null)
                {
                    configurationVariable3.Value = onIds.Count > 2 ? onIds[2] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable3, true));
                }
                else if (onIds.Count > 2)
                    return false;
                if (configurationVariable4 != null)
                {
                    configurationVariable4.Value = onIds.Count > 3 ? onIds[3] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable4, true));
                }
                else if (onIds.Count > 3)
                    return false;
                if (configurationVariable5 != null)
                {
                    configurationVariable5.Value = onIds.Count > 4 ? onIds[4] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable5, true));
                }
                else if (onIds.Count > 4)
                    return false;
                if (configurationVariable6 != null)
                {
                    configurationVariable6.Value = onIds.Count > 5 ? onIds[5] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable6, true));
                }
                else if (onIds.Count > 5)
                    return false;
                if (configurationVariable7 != null)
                {
                    configurationVariable7.Value = onIds.Count > 6 ? onIds[6] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable7, true));
                }
                else if (onIds.Count > 6)
                    return false;
                if (configurationVariable8 != null)
                {
                    configurationVariable8.Value = onIds.Count > 7 ? onIds[7] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable8, true));
                }
                else if (onIds.Count > 7)
                    return false;
                if (configurationVariable9 != null)
                {
                    configurationVariable9.Value = onIds.Count > 8 ? onIds[8] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable9, true));
                }
                else if (onIds.Count > 8)
                    return false;
                if (configurationVariable10 != null)
                {
                    configurationVariable10.Value = onIds.Count > 9 ? onIds[9] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable10, true));
                }
                else if (onIds.Count > 9)
                    return false;
                // Ids beyond index 10 are never checked, so any keys past the eleventh are
                // silently dropped when all eleven slots are passed.
                if (configurationVariable11 != null)
                {
                    configurationVariable11.Value = onIds.Count > 10 ? onIds[10] : (byte)127;
                    configurationVariables.Add(new ConfigurationVariable(configurationVariable11, true));
                }
                else if (onIds.Count > 10)
                    return false;

                // Reached only if every id had a slot, so OnsCv changes only on success.
                OnsCv = configurationVariables.ToArray();
                return true;
            }
            /// <summary>
            /// Wrapped copies of the slot variables from the last successful call of the
            /// function-key method; the setter is private, so only that method replaces it.
            /// </summary>
            public ConfigurationVariable[] OnsCv
            {
                get => onsCv;
                private set => SetProperty(ref onsCv, value);
            }
            /// <summary>
            /// Same condition as IsOnsMultiSelect.
            /// </summary>
            public bool HasOffs => !OutsPhysical.Contains(eConnectorPhysical.LocoA7);
            /// <summary>
            /// Spreads the output set across four bytes, in the order of the arguments, one bit per
            /// output. For example, AUX0_FRONT and AUX2 give 1 | 8 = 9 in the first byte. This
            /// method never fails and always returns true.
            /// </summary>
            private bool SetAuxConfigurationVariables(BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable0, BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable1,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable2, BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable3)
            {
                // The one local variable is reused for each of the four bytes and reset to zero
                // between them.
                byte value = 0;

                if (OutsPhysical.Contains(eConnectorPhysical.AUX0_FRONT))
                    value |= 1;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX0_REAR))
                    value |= 2;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX1))
                    value |= 4;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX2))
                    value |= 8;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX3))
                    value |= 16;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX4))
                    value |= 32;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX5))
                    value |= 64;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX6))
                    value |= 128;
                // The first byte holds AUX0_FRONT through AUX6, at bit values 1 to 128.
                configurationVariable0.Value = value;

                value = 0;
                // The second byte starts with AUX7 to AUX9 in bits 0–2. The _P2 outputs in bits
                // 3–7 count when found in either the physical or the logical list.
                if (OutsPhysical.Contains(eConnectorPhysical.AUX7))
                    value |= 1;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX8))
                    value |= 2;
                if (OutsPhysical.Contains(eConnectorPhysical.AUX9))
                    value |= 4;
                if (OutsPhysical.Contains(eConnectorLogical.AUX0_FRONT_P2) || OutsLogical.Contains(eConnectorLogical.AUX0_FRONT_P2))
                    value |= 8;
                if (OutsPhysical.Contains(eConnectorLogical.AUX0_REAR_P2) || OutsLogical.Contains(eConnectorLogical.AUX0_REAR_P2))
                    value |= 16;
                if (OutsPhysical.Contains(eConnectorLogical.AUX1_P2) || OutsLogical.Contains(eConnectorLogical.AUX1_P2))
                    value |= 32;
                if (OutsPhysical.Contains(eConnectorLogical.AUX2_P2) || OutsLogical.Contains(eConnectorLogical.AUX2_P2))
                    value |= 64;
                if (OutsPhysical.Contains(eConnectorLogical.AUX3_P2) || OutsLogical.Contains(eConnectorLogical.AUX3_P2))
                    value |= 128;
                configurationVariable1.Value = value;

                // The third byte holds the remaining _P2 outputs in bits 0–5; ABV1 and ABV2 follow
                // in bits 6 and 7.
                value = 0;
                if (OutsPhysical.Contains(eConnectorLogical.AUX4_P2) || OutsLogical.Contains(eConnectorLogical.AUX4_P2))
                    value |= 1;
                if (OutsPhysical.Contains(eConnectorLogical.AUX5_P2) || OutsLogical.Contains(eConnectorLogical.AUX5_P2))
                    value |= 2;
                if (OutsPhysical.Contains(eConnectorLogical.AUX6_P2) || OutsLogical.Contains(eConnectorLogical.AUX6_P2))
                    value |= 4;
                if (OutsPhysical.Contains(eConnectorLogical.AUX7_P2) || OutsLogical.Contains(eConnectorLogical.AUX7_P2))
                    value |= 8;
                if (OutsPhysical.Contains(eConnectorLogical.AUX8_P2) || OutsLogical.Contains(eConnectorLogical.AUX8_P2))
                    value |= 16;
                if (OutsPhysical.Contains(eConnectorLogical.AUX9_P2) || OutsLogical.Contains(eConnectorLogical.AUX9_P2))
                    value |= 32;
                // ABV1 to ABV3, Staging, Mute and VolumeControl are looked up in the logical list
                // only.
                if (OutsLogical.Contains(eConnectorLogical.ABV1))
                    value |= 64;
                if (OutsLogical.Contains(eConnectorLogical.ABV2))
                    value |= 128;
                configurationVariable2.Value = value;

                // Only bits 0–5 of the fourth byte are assigned here; bits 6 and 7 always stay
                // zero.
                value = 0;
                if (OutsLogical.Contains(eConnectorLogical.ABV3))
                    value |= 1;
                if (OutsLogical.Contains(eConnectorLogical.Staging))
                    value |= 2;
                if (OutsLogical.Contains(eConnectorLogical.Mute))
                    value |= 4;
                if (OutsLogical.Contains(eConnectorLogical.VolumeControl))
                    value |= 8;
                if (OutsPhysical.Contains(eConnectorLogical.SkipSlowAcc) || OutsLogical.Contains(eConnectorLogical.SkipSlowAcc))
                    value |= 16;
                if (OutsPhysical.Contains(eConnectorLogical.AVMAX) || OutsLogical.Contains(eConnectorLogical.AVMAX))
                    value |= 32;
                // All four variables are written on every call, so outputs not in the sets are
                // cleared rather than left as they were.
                configurationVariable3.Value = value;

                return true;
            }
            /// <summary>
            /// Maps ExtendedIO1–3 and ExtendedAUX1–5 to bits 0–7 of a single byte and always
            /// returns true. For example, ExtendedIO2 and ExtendedAUX1 give 2 | 8 = 10.
            /// </summary>
            private bool SetExtendedAuxConfigurationVariables(ConfigurationVariable configurationVariable0, ConfigurationVariable configurationVariable1,
                ConfigurationVariable configurationVariable2, ConfigurationVariable configurationVariable3)
            {
                // Starts from zero so that removed outputs are cleared on rewrite.
                byte value = 0;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedIO1))
                    value |= 1;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedIO2))
                    value |= 2;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedIO3))
                    value |= 4;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedAUX1))
                    value |= 8;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedAUX2))
                    value |= 16;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedAUX3))
                    value |= 32;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedAUX4))
                    value |= 64;
                if (OutsPhysical.Contains(eConnectorPhysical.ExtendedAUX5))
                    value |= 128;
                // This is the only argument written.
                configurationVariable0.Value = value;
                return true;
            }
            /// <summary>
            /// Treats the four bytes as one 32-bit field: sound id n sets bit (n − 1) mod 8 of byte
            /// (n − 1) / 8. For example, id 10 sets bit 1 of the second byte, giving 2.
            /// </summary>
            private bool SetSoundConfigurationVariables(BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable0, BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable1,
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable2, BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable3)
            {
                // The bytes are collected in locals so no variable is touched until every id has
                // been checked.
                byte value0 = 0;
                byte value1 = 0;
                byte value2 = 0;
                byte value3 = 0;
                // Duplicate ids are harmless because their bits are ORed.
                for (int i = 0; i < OutsSound.Count; i++)
                {
                    // Ids are tested in ascending ranges of eight. An id of 33 or more returns
                    // false before any of the four variables is assigned.
                    if (OutsSound[i].Id < 9)
                        value0 |= (byte)(1 << OutsSound[i].Id - 1);
                    else if (OutsSound[i].Id < 17)
                        value1 |= (byte)(1 << OutsSound[i].Id - 9);
                    else if (OutsSound[i].Id < 25)
                        value2 |= (byte)(1 << OutsSound[i].Id - 17);
                    else if (OutsSound[i].Id < 33)
                        value3 |= (byte)(1 << OutsSound[i].Id - 25);
                    else
                        return false;
                }
                // Reached only when all ids fit, so all four bytes are written together.
                configurationVariable0.Value = value0;
                configurationVariable1.Value = value1;
                configurationVariable2.Value = value2;
                configurationVariable3.Value = value3;
                return true;
            }
            /// <summary>
            /// The setter is private, and this part gives no assignment to it.
            /// </summary>
            public ConfigurationVariable[] OffsCv
            {
                get => offsCv;
                private set => SetProperty(ref offsCv, value);
            }
            /// <summary>
            /// Get-only, so it is fixed once the instance is built.
            /// </summary>
            public bool HasShiftMode { get; }
        }
    }
}
#pragma warning restore CS0612
