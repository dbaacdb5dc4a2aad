/*
 * Binds each output connector of the decoder to the configuration variables that drive its light
 * effects, electric coupling and steam output, and turns them into the typed properties the
 * connector base class overrides. Every lazy getter maps the connector name to a bit position or a
 * variable number and fetches the object once from the enclosing decoder's store. It then keeps it
 * in a field, so all later reads and writes go through that same instance. LightEffect combines
 * four of these variables into one choice. It reads them in a fixed priority order and writes all
 * of them together, so that at most one stays active. The coupling and steam getters return null
 * for outputs the decoder cannot use that way, and every dependent property checks for null before
 * touching a value.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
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
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
        IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation,
        IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors,
        IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker,
        IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2,
        IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID,
        IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class Connector : BaseDecoder.BaseDecoderConnector
        {
            /// <summary>
            /// Picks this output's bit inside variable 109. For example, AUX3 resolves to Bit3 of
            /// 109. AUX0_FRONT and AUX0_REAR both map to Bit0, so both connector views read and
            /// write the same bit.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1ConfigurationVariable
            {
                get
                {
                    // Only a non-null result is stored. For a name that matches no branch, such as
                    // AUX8, the field stays null, and the chain runs again on every read.
                    if (blinkGenerator1ConfigurationVariable == null)
                    {
                        // 254 is a marker that no branch assigns. It survives only for names
                        // outside AUX0 to AUX7, and the check further down then skips the lookup,
                        // so the property returns null.
                        eConfigurationVariableType configurationVariableTypeID = (eConfigurationVariableType)254;

                        if (Name.Equals(eConnectorPhysical.AUX0_FRONT) || Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit0;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit1;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit2;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit3;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit4;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit5;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit6;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit7;
                        }

                        if (configurationVariableTypeID != (eConfigurationVariableType)254)
                        {
                            // The direct cast throws InvalidCastException if Decoder is not a
                            // ZendalixIntelliDrive. The variable comes from that decoder's own
                            // Decoder member, so connectors asking for the same number and bit get
                            // their objects from one shared store.
                            blinkGenerator1ConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 109, configurationVariableTypeID, $"Zuordnung {Name.ToString()} Blink Generator 1", "0 = aus, 1 = aktiv", 0);
                        }
                    }

                    return blinkGenerator1ConfigurationVariable;
                }
            }

            /// <summary>
            /// Uses the same bit layout as generator 1, but in variable 110. Each output therefore
            /// owns one bit in 109 and one bit in 110, and the LightEffect setter keeps at most one
            /// of the two set.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator2ConfigurationVariable
            {
                get
                {
                    if (blinkGenerator2ConfigurationVariable == null)
                    {
                        eConfigurationVariableType configurationVariableTypeID = (eConfigurationVariableType)254;

                        if (Name.Equals(eConnectorPhysical.AUX0_FRONT) || Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit0;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit1;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit2;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit3;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit4;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit5;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit6;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit7;
                        }

                        if (configurationVariableTypeID != (eConfigurationVariableType)254)
                        {
                            blinkGenerator2ConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 110, configurationVariableTypeID, $"Zuordnung {Name.ToString()} Blink Generator 2", "0 = aus, 1 = aktiv", 0);
                        }
                    }

                    return blinkGenerator2ConfigurationVariable;
                }
            }

            /// <summary>
            /// AUX0_FRONT is left out on purpose by the list itself, while AUX0_REAR is included.
            /// Array.IndexOf compares with Equals, so the result is true only when Name is one of
            /// these eight entries.
            /// </summary>
            public override bool HasExtendedBlinkGeneratorCross
            {
                get
                {
                    eConnectorName[] hasExtendedBlinkGeneratorCrossPossibleNames = new eConnectorName[] { eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7 };
                    return Array.IndexOf(hasExtendedBlinkGeneratorCrossPossibleNames, Name) >= 0;
                }
            }

            /// <summary>
            /// Selects this output's bit in variable 179. The type starts at Bit0 instead of a
            /// marker, so every name resolves, including AUX0_FRONT, AUX8 and any name not listed,
            /// which all land on Bit0. The field is therefore always filled after the first read.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable IsExtendedBlinkGeneratorCrossConfigurationVariable
            {
                get
                {
                    if (isExtendedBlinkGeneratorCrossConfigurationVariable == null)
                    {
                        eConfigurationVariableType configurationVariableTypeID = eConfigurationVariableType.Bit0;

                        if (Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit0;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit1;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit2;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit3;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit4;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit5;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit6;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit7;
                        }

                        // The display text is the same for every output; only the bit position
                        // passed in distinguishes them.
                        isExtendedBlinkGeneratorCrossConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 179, configurationVariableTypeID, $"Blink Generator Extended Phasenlage", "0 = 0°, 1 = 180°", 0);
                    }

                    return isExtendedBlinkGeneratorCrossConfigurationVariable;
                }
            }

            /// <summary>
            /// Reads as true only when the bit holds exactly 1. Any other stored value reads as
            /// false.
            /// </summary>
            public override bool IsExtendedBlinkGeneratorCross
            {
                get
                {
                    return IsExtendedBlinkGeneratorCrossConfigurationVariable.Value == 1;
                }

                set
                {
                    // Writes 1 or 0 through the cached object, so only this output's bit position
                    // of 179 is targeted.
                    IsExtendedBlinkGeneratorCrossConfigurationVariable.Value = (byte)(value == true ? 1 : 0);
                }
            }

            /// <summary>
            /// Builds a new one-element array on each read, wrapping the cached variable with the
            /// flag set to true.
            /// </summary>
            public override ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv
            {
                get
                {
                    return new ConfigurationVariable[] { new ConfigurationVariable(IsExtendedBlinkGeneratorCrossConfigurationVariable, true) };
                }
            }

            /// <summary>
            /// Each output gets a whole variable of its own, numbered from 170 upward in AUX order.
            /// For example, AUX5 resolves to 175. AUX0_FRONT and AUX0_REAR share 170.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGeneratorExtendedConfigurationVariable
            {
                get
                {
                    if (blinkGeneratorExtendedConfigurationVariable == null)
                    {
                        // ushort.MaxValue marks "no number found". The range check below then
                        // leaves the field null for names outside AUX0 to AUX7.
                        ushort cvNummer = ushort.MaxValue;

                        if (Name.Equals(eConnectorPhysical.AUX0_FRONT) || Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            cvNummer = 170;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            cvNummer = 171;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            cvNummer = 172;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            cvNummer = 173;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            cvNummer = 174;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            cvNummer = 175;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            cvNummer = 176;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            cvNummer = 177;
                        }

                        if (cvNummer < ushort.MaxValue)
                        {
                            // Requested as Byte8, a full byte rather than a single bit. This is
                            // why LightEffect tests it with "> 0" instead of "== 1".
                            blinkGeneratorExtendedConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, cvNummer, eConfigurationVariableType.Byte8, $"Zuordnung {Name.ToString()} Blink Generator Extended", "0 = aus, 1 = aktiv", 0);
                        }
                    }

                    return blinkGeneratorExtendedConfigurationVariable;
                }
            }

            /// <summary>
            /// Uses the same name-to-bit mapping as the blink generators, applied to variable 181.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable FireboxFlickerConfigurationVariable
            {
                get
                {
                    if (fireboxFlickerConfigurationVariable == null)
                    {
                        eConfigurationVariableType configurationVariableTypeID = (eConfigurationVariableType)254;

                        if (Name.Equals(eConnectorPhysical.AUX0_FRONT) || Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit0;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit1;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit2;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit3;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit4;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit5;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit6;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit7;
                        }

                        if (configurationVariableTypeID != (eConfigurationVariableType)254)
                        {
                            // Like the other lookups, this runs only when a bit was chosen, so
                            // AUX8 and unlisted names keep a null field.
                            fireboxFlickerConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 181, configurationVariableTypeID, $"Zuordnung {Name.ToString()} Firebox Flicker", "0 = aus, 1 = aktiv", 0);

                        }
                    }

                    return fireboxFlickerConfigurationVariable;
                }
            }

            /// <summary>
            /// Compares base.DecoderConnector.NamePhysical rather than Name. AUX8 is limited to
            /// None, which matches the fact that none of the effect variables resolve for AUX8.
            /// </summary>
            public override eConnectorEffect[] PossibleLightEffects
            {
                get
                {
                    if (base.DecoderConnector.NamePhysical == eConnectorPhysical.AUX8)
                    {
                        return new eConnectorEffect[] { eConnectorEffect.None };
                    }
                    else
                    {
                        return new eConnectorEffect[] { eConnectorEffect.None, eConnectorEffect.BlinkGenerator1, eConnectorEffect.BlinkGenerator2, eConnectorEffect.BlinkGeneratorExtended, eConnectorEffect.FireboxFlicker };
                    }
                }
            }

            /// <summary>
            /// Checks the effects in a fixed priority order. If several are set at once, for
            /// example both the 109 bit and the 181 bit, the earlier one wins, here
            /// BlinkGenerator1. Null variables are skipped, so an output with none resolved reads
            /// None.
            /// </summary>
            public override eConnectorEffect LightEffect
            {
                get
                {
                    if (BlinkGenerator1ConfigurationVariable != null)
                    {
                        if (BlinkGenerator1ConfigurationVariable.Value == 1)
                        {
                            return eConnectorEffect.BlinkGenerator1;
                        }
                    }

                    if (BlinkGenerator2ConfigurationVariable != null)
                    {
                        if (BlinkGenerator2ConfigurationVariable.Value == 1)
                        {
                            return eConnectorEffect.BlinkGenerator2;
                        }
                    }

                    if (BlinkGeneratorExtendedConfigurationVariable != null)
                    {
                        // Any nonzero byte counts as active, because this variable holds a whole
                        // byte and not a flag bit.
                        if (BlinkGeneratorExtendedConfigurationVariable.Value > 0)
                        {
                            return eConnectorEffect.BlinkGeneratorExtended;
                        }
                    }

                    if (FireboxFlickerConfigurationVariable != null)
                    {
                        if (FireboxFlickerConfigurationVariable.Value == 1)
                        {
                            return eConnectorEffect.FireboxFlicker;
                        }
                    }

                    return eConnectorEffect.None;
                }
                // Writes every resolved variable: 1 to the chosen effect and 0 to all others.
                // After the set, at most one effect is active, and setting None clears all of
                // them. When the extended effect is chosen, its byte is set to 1, replacing
                // whatever value it held before.
                set
                {
                    if (BlinkGenerator1ConfigurationVariable != null)
                    {
                        BlinkGenerator1ConfigurationVariable.Value = (byte)(value == eConnectorEffect.BlinkGenerator1 ? 1 : 0);
                    }

                    if (BlinkGenerator2ConfigurationVariable != null)
                    {
                        BlinkGenerator2ConfigurationVariable.Value = (byte)(value == eConnectorEffect.BlinkGenerator2 ? 1 : 0);
                    }

                    if (BlinkGeneratorExtendedConfigurationVariable != null)
                    {
                        BlinkGeneratorExtendedConfigurationVariable.Value = (byte)(value == eConnectorEffect.BlinkGeneratorExtended ? 1 : 0);
                    }

                    if (FireboxFlickerConfigurationVariable != null)
                    {
                        FireboxFlickerConfigurationVariable.Value = (byte)(value == eConnectorEffect.FireboxFlicker ? 1 : 0);
                    }
                }
            }

            /// <summary>
            /// Wraps the extended-generator byte alone. For names without such a variable, the
            /// wrapped object is null.
            /// </summary>
            public override ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv
            {
                get
                {
                    return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGeneratorExtendedConfigurationVariable, true) };
                }
            }

            /// <summary>
            /// Lists the two generator bits and the firebox bit. The extended-generator byte is not
            /// included here; it is exposed separately by the picker property above.
            /// </summary>
            public override ConfigurationVariable[] LightEffectCv
            {
                get
                {
                    return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGenerator1ConfigurationVariable, true), new ConfigurationVariable(BlinkGenerator2ConfigurationVariable, true), new ConfigurationVariable(FireboxFlickerConfigurationVariable, true) };
                }
            }

            /// <summary>
            /// Selects this output's bit in variable 129. Bit numbers follow the AUX number, so
            /// Bit0 is never requested.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable CouplingConfigurationVariable
            {
                get
                {
                    if (couplingConfigurationVariable == null)
                    {
                        eConfigurationVariableType configurationVariableTypeID = (eConfigurationVariableType)254;

                        // Returning here exits before the field is assigned, so AUX0 outputs
                        // always yield null and repeat this check on each read.
                        if (Name.Equals(eConnectorPhysical.AUX0_FRONT) || Name.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            return null;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit1;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit2;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit3;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit4;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX5))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit5;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX6))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit6;
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX7))
                        {
                            configurationVariableTypeID = eConfigurationVariableType.Bit7;
                        }

                        if (configurationVariableTypeID != (eConfigurationVariableType)254)
                        {
                            couplingConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 129, configurationVariableTypeID, $"Zuordnung {Name.ToString()} elektrische Kupplungen", "0 = aus, 1 = aktiv", 0);
                        }
                    }

                    return couplingConfigurationVariable;
                }
            }

            /// <summary>
            /// False for logic-type connectors and for any output without a coupling variable,
            /// which covers AUX0 and names outside AUX1 to AUX7.
            /// </summary>
            public override bool HasConnectorTypeCoupling
            {
                get
                {
                    return !HasConnectorTypeLogic && CouplingConfigurationVariable != null;
                }
            }

            /// <summary>
            /// Without a coupling variable, the getter reports false and the setter does nothing,
            /// so writes to such an output are silently dropped.
            /// </summary>
            public override bool IsConnectorTypeCoupling
            {
                get
                {
                    if (CouplingConfigurationVariable != null)
                    {
                        return CouplingConfigurationVariable.Value == 1;
                    }

                    return false;
                }

                set
                {
                    if (CouplingConfigurationVariable != null)
                    {
                        CouplingConfigurationVariable.Value = (byte)(value == true ? 1 : 0);
                    }
                }
            }

            /// <summary>
            /// Returns null rather than an empty array when no coupling variable exists, so callers
            /// must check for null.
            /// </summary>
            public override ConfigurationVariable[] IsConnectorTypeCouplingCv
            {
                get
                {
                    if (CouplingConfigurationVariable != null)
                    {
                        return new ConfigurationVariable[] { new ConfigurationVariable(CouplingConfigurationVariable, true) };
                    }

                    return null;
                }
            }

            /// <summary>
            /// Reported as available for every output, even when Dim1ConfigurationVariable is null.
            /// In that case the value reads as 0 and writes are ignored.
            /// </summary>
            public override bool HasCouplingPwmActivating
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// The coupling's activating level is stored in the Dim1 variable, so changing it here
            /// also changes whatever else reads Dim1. GetValueOrDefault turns an unset value into
            /// 0.
            /// </summary>
            public override byte CouplingPwmActivating
            {
                get
                {
                    if (Dim1ConfigurationVariable != null)
                    {
                        return Dim1ConfigurationVariable.Value.GetValueOrDefault();
                    }
                    else
                    {
                        return 0;
                    }
                }

                set
                {
                    if (Dim1ConfigurationVariable != null)
                    {
                        Dim1ConfigurationVariable.Value = value;
                    }
                }
            }

            /// <summary>
            /// Same null convention as IsConnectorTypeCouplingCv: null when there is no Dim1
            /// variable.
            /// </summary>
            public override ConfigurationVariable[] CouplingPwmActivatingCv
            {
                get
                {
                    if (Dim1ConfigurationVariable != null)
                    {
                        return new ConfigurationVariable[] { new ConfigurationVariable(Dim1ConfigurationVariable, true) };
                    }

                    return null;
                }
            }

            /// <summary>
            /// The upper bound of the raw value. Together with the multiplier, 64 × 1.5625 gives
            /// 100 at the top of the range.
            /// </summary>
            public override uint CouplingPwmActivatingMaximum
            {
                get
                {
                    return 64;
                }
            }

            /// <summary>
            /// Scales the raw byte for display. For example, a stored 32 shows as 50, and a stored
            /// 16 shows as 25.
            /// </summary>
            public override double CouplingPwmActivatingMultiplier
            {
                get
                {
                    return 1.5625;
                }
            }

            /// <summary>
            /// Only AUX1 to AUX7 get a variable. AUX0_FRONT, AUX0_REAR, AUX8 and any other name
            /// leave the field null and re-run the check on each read.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable SteamConfigurationVariable
            {
                get
                {
                    if (steamConfigurationVariable == null)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1) || Name.Equals(eConnectorPhysical.AUX2) || Name.Equals(eConnectorPhysical.AUX3) || Name.Equals(eConnectorPhysical.AUX4) || Name.Equals(eConnectorPhysical.AUX5) || Name.Equals(eConnectorPhysical.AUX6) || Name.Equals(eConnectorPhysical.AUX7))
                        {
                            // All these outputs share number 130 as one whole byte (the low three bits pick the output), so they all
                            // get the same value, and a change made through one output shows up in
                            // all of them.
                            steamConfigurationVariable = ((ZendalixIntelliDrive)Decoder).Decoder.GetConfigurationVariable(0, 0, 130, eConfigurationVariableType.Byte8, "Zuordnung Ausgang Dynamische Rauchgeneratoransteuerung", "", 0);
                        }
                    }

                    return steamConfigurationVariable;
                }
            }

            /// <summary>
            /// Mirrors HasConnectorTypeCoupling: a steam option exists only for non-logic
            /// connectors whose steam variable resolved.
            /// </summary>
            public override bool HasConnectorTypeSteam
            {
                get
                {
                    return !HasConnectorTypeLogic && SteamConfigurationVariable != null;
                }
            }
        }
    }
}
