/*
 * Exposes the dimming, blink-generator, effect, steam, servo and direct-current settings of one
 * equipment connector by pairing a stored Connector record with an optional DecoderConnector. Many
 * getters take the decoder connector's value when one is attached and ProjectFile.IsInitDecoder is
 * false, and otherwise fall back to the stored value or a fixed default. Another group of getters
 * reads only the stored record, whether or not a decoder connector exists. Setters write the
 * stored record first and then copy the value to the decoder connector when it is present, so both
 * sides hold the same setting. Capability flags, ranges, multipliers and ConfigurationVariable
 * arrays come only from the decoder connector, and each has a fixed fallback when none is
 * attached.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrilaTor.Enums;
using BrilaTor.Extensions;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

#endregion

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile
    {
        #region Nested Types

        public partial class EquipmentsConnector : IConnector, INotifyPropertyChanged
        {
        #region Basic

            /// <summary>
            /// Dim2 uses the shared read rule: the decoder connector's value wins while one is
            /// attached and the decoder is not being initialised, and the stored Connector value is
            /// used in every other case.
            /// </summary>
            public byte Dim2
            {
                get
                {
                    // Checking IsInitDecoder sends reads to the stored record while the decoder is
                    // being initialised, so the project's saved value is what gets read then, not
                    // the decoder's current value.
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.Dim2;
                    
                    // With no stored Dim2 the result is 10, which is below the fallback
                    // Dim2Maximum of 64; through the fallback multiplier 10 × 1.5625 = 15.625.
                    return Connector.Dim2 ?? 10;
                }
                set
                {
                    // The stored record is written before the decoder connector, so the value is
                    // kept even when no decoder connector is attached, and the getter's fallback
                    // path then returns it. No PropertyChanged is raised by this setter.
                    Connector.Dim2 = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.Dim2 = value;
                }
            }

            /// <summary>
            /// Null rather than an empty array is returned when no decoder connector is attached,
            /// so any caller that enumerates the result has to test for null first.
            /// </summary>
            public ConfigurationVariable[] Dim2Cv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.Dim2Cv;
                }
            }

            /// <summary>
            /// The fallback maximum of 64 pairs with the fallback multiplier of 100/64 in
            /// Dim2Multiplier, so the largest raw value maps to exactly 100.
            /// </summary>
            public UInt32 Dim2Maximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 64;
                    
                    return DecoderConnector.Dim2Maximum;
                }
            }

            /// <summary>
            /// The fallback factor 100/64 = 1.5625 scales raw values: a raw 32 gives 32 × 1.5625 =
            /// 50, and the maximum 64 gives 64 × 1.5625 = 100.
            /// </summary>
            public Double Dim2Multiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 100.0d / 64.0d;
                    
                    return DecoderConnector.Dim2Multiplier;
                }
            }

        #endregion

        #region Extended Blinkgenerator cross

            /// <summary>
            /// Capability flag taken only from the decoder connector; it is false when none is
            /// attached, so the option reads as not supported.
            /// </summary>
            public Boolean HasExtendedBlinkGeneratorCross
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasExtendedBlinkGeneratorCross;
                }
            }

            /// <summary>
            /// Same read rule as Dim2; with no stored value and no usable decoder value the result
            /// is false.
            /// </summary>
            public Boolean IsExtendedBlinkGeneratorCross
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.IsExtendedBlinkGeneratorCross;
                    
                    return Connector.IsExtendedBlinkGeneratorCross ?? false;
                }
                set
                {
                    // The stored flag is set first and then mirrored to the decoder connector;
                    // this setter raises no PropertyChanged.
                    Connector.IsExtendedBlinkGeneratorCross = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.IsExtendedBlinkGeneratorCross = value;
                }
            }

            public ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.IsExtendedBlinkGeneratorCrossCv;
                }
            }

            /// <summary>
            /// Same read rule as Dim2; an unset stored index yields 0.
            /// </summary>
            public Byte ExtendedBlinkGeneratorIndex
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.ExtendedBlinkGeneratorIndex;

                    return Connector.ExtendedBlinkGeneratorIndex ?? 0;
                }
                set
                {
                    // Stored index first, then the decoder connector's copy when one exists.
                    Connector.ExtendedBlinkGeneratorIndex = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.ExtendedBlinkGeneratorIndex = value;
                }
            }

            /// <summary>
            /// Returns the decoder connector's ConfigurationVariable array for the index picker, or
            /// null when no decoder connector is attached.
            /// </summary>
            public ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.ExtendedBlinkGenertatorPickerCv;
                }
            }

        #endregion

        #region Turn on effect

            /// <summary>
            /// False without a decoder connector, like the other capability flags in this file.
            /// </summary>
            public Boolean HasTurnOnEffect
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;

                    return DecoderConnector.HasTurnOnEffect;
                }
            }
            
            /// <summary>
            /// Unlike Dim2, this getter always reads the stored Connector.TurnOnEffect and never
            /// the decoder connector, so a value changed only on the decoder side is not seen here.
            /// </summary>
            public eConnectorTurnOnEffect TurnOnEffect
            {
                get
                {
                    return this.Connector.TurnOnEffect;
                }

                set
                {
                    // The stored value is written first and then mirrored; no PropertyChanged is
                    // raised.
                    this.Connector.TurnOnEffect = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.TurnOnEffect = value;
                }
            }

            /// <summary>
            /// Without a decoder connector this returns a one-element array holding the enum's zero
            /// value, so a list bound to it still has one entry; PossibleTurnOnEffects2 returns an
            /// empty array in the same case.
            /// </summary>
            public eConnectorTurnOnEffect[] PossibleTurnOnEffects
            {
                get
                {
                    if (DecoderConnector is null)
                        return new eConnectorTurnOnEffect[1];
                    
                    return DecoderConnector.PossibleTurnOnEffects;
                }
            }

            /// <summary>
            /// Null when no decoder connector is attached.
            /// </summary>
            public ConfigurationVariable[] TurnOnEffectCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.TurnOnEffectCv;
                }
            }

        #endregion

        #region Light effect

            /// <summary>
            /// Capability flag for the first light effect, false without a decoder connector.
            /// </summary>
            public Boolean HasLightEffect
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasLightEffect;
                }
            }

            /// <summary>
            /// Connector.Effect is nullable; GetValueOrDefault turns an unset stored effect into
            /// the enum's zero value. As with TurnOnEffect, the decoder connector is never read
            /// here.
            /// </summary>
            public eConnectorEffect LightEffect
            {
                get
                {
                    return this.Connector.Effect.GetValueOrDefault();
                }
                set
                {
                    // Stored first, then forwarded to the decoder connector's LightEffect; no
                    // PropertyChanged is raised.
                    this.Connector.Effect = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.LightEffect = value;
                }
            }

            /// <summary>
            /// One-element array with the enum's zero value when no decoder connector exists,
            /// matching PossibleTurnOnEffects.
            /// </summary>
            public eConnectorEffect[] PossibleLightEffects
            {
                get
                {
                    if (DecoderConnector is null)
                        return new eConnectorEffect[1];
                    
                    return DecoderConnector.PossibleLightEffects;
                }
            }

            public ConfigurationVariable[] LightEffectCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.LightEffectCv;
                }
            }

            /// <summary>
            /// Every value in the parameter 1 group comes from the decoder connector alone; without
            /// one the group reports no parameter, an empty label, a 0.0 to 1.0 range, a value of
            /// 0.0 and a multiplier of 1.0.
            /// </summary>
            public Boolean HasCurrentLightEffectParameter1
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;

                    return DecoderConnector.HasCurrentLightEffectParameter1;
                }
            }

            /// <summary>
            /// String.Empty rather than null is returned without a decoder connector, so string
            /// operations on the result need no null check.
            /// </summary>
            public String CurrentLightEffectParameter1Translation
            {
                get
                {
                    if (DecoderConnector is null)
                        return String.Empty;

                    return DecoderConnector.CurrentLightEffectParameter1Translation;
                }
            }

            /// <summary>
            /// Fallback minimum of 0.0, the lower end of the 0.0 to 1.0 fallback range.
            /// </summary>
            public Double CurrentLightEffectParameter1Minimum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 0.0d;

                    return DecoderConnector.CurrentLightEffectParameter1Minimum;
                }
            }

            /// <summary>
            /// Fallback maximum of 1.0, paired with the 0.0 minimum above.
            /// </summary>
            public Double CurrentLightEffectParameter1Maximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;

                    return DecoderConnector.CurrentLightEffectParameter1Maximum;
                }
            }

            /// <summary>
            /// Parameter 1 has no stored copy on Connector: the getter reads only the decoder
            /// connector and returns 0.0 when there is none.
            /// </summary>
            public Double CurrentLightEffectParameter1
            {
                get
                {
                    if (DecoderConnector is null)
                        return 0.0d;

                    return DecoderConnector.CurrentLightEffectParameter1;
                }
                set
                {
                    // The value is only forwarded to the decoder connector; with none attached it
                    // is not kept anywhere and the getter still returns 0.0 afterwards.
                    if (DecoderConnector is not null)
                        DecoderConnector.CurrentLightEffectParameter1 = value;

                    // PropertyChanged is raised whether or not a decoder connector took the value.
                    OnPropertyChanged(nameof(CurrentLightEffectParameter1));
                }
            }

            /// <summary>
            /// A multiplier of 1.0 leaves values unscaled, so a raw 0.5 stays 0.5.
            /// </summary>
            public Double CurrentLightEffectParameter1Multiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;

                    return DecoderConnector.CurrentLightEffectParameter1Multiplier;
                }
            }

            /// <summary>
            /// Null when no decoder connector is attached.
            /// </summary>
            public ConfigurationVariable[] CurrentLightEffectParameter1Cv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.CurrentLightEffectParameter1Cv;
                }
            }

            /// <summary>
            /// The parameter 2 group follows exactly the same rules and fallbacks as parameter 1.
            /// </summary>
            public Boolean HasCurrentLightEffectParameter2
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;

                    return DecoderConnector.HasCurrentLightEffectParameter2;
                }
            }

            /// <summary>
            /// Empty string without a decoder connector.
            /// </summary>
            public String CurrentLightEffectParameter2Translation
            {
                get
                {
                    if (DecoderConnector is null)
                        return String.Empty;

                    return DecoderConnector.CurrentLightEffectParameter2Translation;
                }
            }

            public Double CurrentLightEffectParameter2Minimum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 0.0d;

                    return DecoderConnector.CurrentLightEffectParameter2Minimum;
                }
            }

            public Double CurrentLightEffectParameter2Maximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;

                    return DecoderConnector.CurrentLightEffectParameter2Maximum;
                }
            }

            /// <summary>
            /// Like parameter 1, this has no stored copy and reads only the decoder connector,
            /// returning 0.0 when there is none.
            /// </summary>
            public Double CurrentLightEffectParameter2
            {
                get
                {
                    if (DecoderConnector is null)
                        return 0.0d;

                    return DecoderConnector.CurrentLightEffectParameter2;
                }
                set
                {
                    // Forwarded to the decoder connector only; without one the value is not kept.
                    if (DecoderConnector is not null)
                        DecoderConnector.CurrentLightEffectParameter2 = value;

                    // PropertyChanged is raised in both cases.
                    OnPropertyChanged(nameof(CurrentLightEffectParameter2));
                }
            }

            /// <summary>
            /// Fallback multiplier 1.0 leaves the value as it is.
            /// </summary>
            public Double CurrentLightEffectParameter2Multiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;

                    return DecoderConnector.CurrentLightEffectParameter2Multiplier;
                }
            }

            public ConfigurationVariable[] CurrentLightEffectParameter2Cv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.CurrentLightEffectParameter2Cv;
                }
            }
        #endregion

        #region Coupling PWM Activating

            /// <summary>
            /// Capability flag for the coupling PWM setting, false without a decoder connector.
            /// </summary>
            public Boolean HasCouplingPwmActivating 
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasCouplingPwmActivating;
                }
            }

            /// <summary>
            /// Same read rule as Dim2, but the stored value lives in Connector.Dim1, the same field
            /// SteamPwmActivating uses, so setting either one changes the stored fallback that both
            /// return.
            /// </summary>
            public byte CouplingPwmActivating
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.CouplingPwmActivating;
                    
                    // Default 63 when Dim1 is unset; against the fallback maximum 64 and
                    // multiplier 1.5625 this gives 63 × 1.5625 = 98.4375.
                    return Connector.Dim1 ?? 63;
                }
                set
                {
                    // Dim1 is written first, then the decoder connector's CouplingPwmActivating;
                    // no PropertyChanged is raised.
                    Connector.Dim1 = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.CouplingPwmActivating = value;
                }
            }

            public ConfigurationVariable[] CouplingPwmActivatingCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.CouplingPwmActivatingCv;
                }
            }

            /// <summary>
            /// Fallback maximum of 64, matching the 100/64 fallback multiplier below.
            /// </summary>
            public UInt32 CouplingPwmActivatingMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 64;
                    
                    return DecoderConnector.CouplingPwmActivatingMaximum;
                }
            }

            /// <summary>
            /// 100/64 = 1.5625; a raw 64 maps to 100.
            /// </summary>
            public Double CouplingPwmActivatingMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 100.0d / 64.0d;
                    
                    return DecoderConnector.CouplingPwmActivatingMultiplier;
                }
            }
        #endregion

        #region Steam Activity Regulated

            /// <summary>
            /// Virtual, as are the other steam members marked so, allowing a derived type to
            /// replace the decoder-backed behaviour.
            /// </summary>
            public virtual Boolean HasSteamActivityRegulated
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamActivityRegulated;
                }
            }

            /// <summary>
            /// Same read rule as Dim2, with false when nothing is stored.
            /// </summary>
            public virtual Boolean IsSteamActivityRegulated
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.IsSteamActivityRegulated;
                    
                    return Connector.IsSteamActivityRegulated ?? false;
                }
                set
                {
                    // Stored first, then mirrored; no PropertyChanged here.
                    Connector.IsSteamActivityRegulated = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.IsSteamActivityRegulated = value;
                }
            }

            public virtual ConfigurationVariable[] IsSteamActivityRegulatedCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.IsSteamActivityRegulatedCv;
                }
            }
        #endregion

        #region Steam PWM Activating

            /// <summary>
            /// Capability flag for steam PWM, false without a decoder connector.
            /// </summary>
            public Boolean HasSteamPwmActivating 
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamPwmActivating;
                }
            }

            /// <summary>
            /// Same read rule as Dim2; the stored side is Connector.Dim1, shared with
            /// CouplingPwmActivating.
            /// </summary>
            public byte SteamPwmActivating
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.SteamPwmActivating;
                    
                    // Default 63 when Dim1 is unset, the same default CouplingPwmActivating uses
                    // for the same field.
                    return Connector.Dim1 ?? 63;
                }
                set
                {
                    // Writing Dim1 here also changes what CouplingPwmActivating returns on its
                    // stored fallback path.
                    Connector.Dim1 = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.SteamPwmActivating = value;
                }
            }

            public ConfigurationVariable[] SteamPwmActivatingCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.SteamPwmActivatingCv;
                }
            }

            /// <summary>
            /// Fallback maximum of 64, paired with the 1.5625 multiplier.
            /// </summary>
            public UInt32 SteamPwmActivatingMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 64;
                    
                    return DecoderConnector.SteamPwmActivatingMaximum;
                }
            }

            public Double SteamPwmActivatingMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 100.0d / 64.0d;
                    
                    return DecoderConnector.SteamPwmActivatingMultiplier;
                }
            }
        #endregion

        #region Steam PWM based on load
            /// <summary>
            /// Capability flag, false without a decoder connector.
            /// </summary>
            public Boolean HasSteamPwmBasedOnLoad
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamPwmBasedOnLoad;
                }
            }

            /// <summary>
            /// This getter reads only the stored Connector value, never the decoder connector, even
            /// while one is attached and IsInitDecoder is false.
            /// </summary>
            public Boolean IsSteamPwmBasedOnLoad
            {
                get
                {
                    return Connector.IsSteamPwmBasedOnLoad ?? false;
                }
                set
                {
                    // Stored first, then mirrored to the decoder connector when present.
                    Connector.IsSteamPwmBasedOnLoad = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.IsSteamPwmBasedOnLoad = value;

                    // Unlike the Dim2-style setters, this one raises PropertyChanged after both
                    // writes.
                    OnPropertyChanged(nameof(IsSteamPwmBasedOnLoad));
                }
            }

            public ConfigurationVariable[] IsSteamPwmBasedOnLoadCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.IsSteamPwmBasedOnLoadCv;
                }
            }

            /// <summary>
            /// Capability flag for the load threshold, false without a decoder connector.
            /// </summary>
            public virtual Boolean HasSteamLoadThreshold
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamLoadThreshold;
                }
            }

            /// <summary>
            /// Same read rule as Dim2, taking the decoder connector's value while one is attached
            /// and not initialising.
            /// </summary>
            public virtual Byte SteamLoadThreshold
            {
                get
                {
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.SteamLoadThreshold;
                    
                    // Default 63 here sits well below the fallback maximum of 255, unlike the PWM
                    // settings where 63 is one step below their maximum of 64.
                    return Connector.SteamLoadThreshold ?? 63;
                }
                set
                {
                    Connector.SteamLoadThreshold = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.SteamLoadThreshold = value;

                    // PropertyChanged is raised after the stored value and the decoder connector's
                    // copy are both updated.
                    OnPropertyChanged(nameof(SteamLoadThreshold));
                }
            }

            public virtual ConfigurationVariable[] SteamLoadThresholdCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.SteamLoadThresholdCv;
                }
            }

            /// <summary>
            /// Fallback maximum 255, the full byte range of the stored value.
            /// </summary>
            public virtual UInt32 SteamLoadThresholdMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.SteamLoadThresholdMaximum;
                }
            }

            /// <summary>
            /// Multiplier 1.0 means raw and shown values are equal, so 63 stays 63.
            /// </summary>
            public virtual Double SteamLoadThresholdMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;
                    
                    return DecoderConnector.SteamLoadThresholdMultiplier;
                }
            }

            /// <summary>
            /// Capability flag, false without a decoder connector.
            /// </summary>
            public virtual Boolean HasSteamPwmDrive
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamPwmDrive;
                }
            }

            /// <summary>
            /// Reads only the stored value, with 0 when it is unset; the decoder connector is never
            /// consulted.
            /// </summary>
            public virtual Byte SteamPwmDrive
            {
                get
                {
                    return Connector.SteamPwmDrive ?? 0;
                }
                set
                {
                    Connector.SteamPwmDrive = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.SteamPwmDrive = value;

                    // PropertyChanged is raised after both writes.
                    OnPropertyChanged(nameof(SteamPwmDrive));
                }
            }

            public virtual ConfigurationVariable[] SteamPwmDriveCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.SteamPwmDriveCv;
                }
            }

            /// <summary>
            /// Fallback maximum 255 with multiplier 1.0, so a raw 255 stays 255.
            /// </summary>
            public virtual UInt32 SteamPwmDriveMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.SteamPwmDriveMaximum;
                }
            }

            public virtual Double SteamPwmDriveMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;
                    
                    return DecoderConnector.SteamPwmDriveMultiplier;
                }
            }

            /// <summary>
            /// Capability flag, false without a decoder connector.
            /// </summary>
            public virtual Boolean HasSteamSpeedThreshold
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasSteamSpeedThreshold;
                }
            }

            /// <summary>
            /// Reads only the stored value, defaulting to 0, and ignores the decoder connector.
            /// </summary>
            public virtual Byte SteamSpeedThreshold
            {
                get
                {
                    return Connector.SteamSpeedThreshold ?? 0;
                }
                set
                {
                    Connector.SteamSpeedThreshold = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.SteamSpeedThreshold = value;

                    // PropertyChanged is raised after both writes.
                    OnPropertyChanged(nameof(SteamSpeedThreshold));
                }
            }

            public virtual ConfigurationVariable[] SteamSpeedThresholdCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.SteamSpeedThresholdCv;
                }
            }

            /// <summary>
            /// Fallback maximum 255, multiplier 1.0.
            /// </summary>
            public virtual UInt32 SteamSpeedThresholdMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.SteamSpeedThresholdMaximum;
                }
            }

            public virtual Double SteamSpeedThresholdMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.0d;
                    
                    return DecoderConnector.SteamSpeedThresholdMultiplier;
                }
            }

        #endregion

        #region Servo

            //Properties
            public Boolean HasServoPositionA
            {
                get
                {
                    // Servo capability flags, like the others, are false without a decoder
                    // connector.
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasServoPositionA;
                }
            }
            
            public byte ServoPositionA
            {
                get
                {
                    // Reads only the stored position, with 20 when unset; the decoder connector is
                    // never read.
                    return(Connector.ServoPositionA ?? 20);
                }
                set
                {
                    // Stored first, then mirrored; no PropertyChanged is raised.
                    Connector.ServoPositionA = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.ServoPositionA = value;
                }
            }

            public ConfigurationVariable[] ServoPositionACv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.ServoPositionACv;
                }
            }

            /// <summary>
            /// Fallback maximum 255, the full byte range.
            /// </summary>
            public UInt32 ServoPositionAMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.ServoPositionAMaximum;
                }
            }

            /// <summary>
            /// Fallback multiplier 1.4118: the maximum 255 gives 255 × 1.4118 ≈ 360.0 and the
            /// default 20 gives ≈ 28.24.
            /// </summary>
            public Double ServoPositionAMultiplier
            {
                get
                {
                    if (DecoderConnector is null)
                        return 1.4118d;
                    
                    return DecoderConnector.ServoPositionAMultiplier;
                }
            }

            //Properties
            public Boolean HasServoPositionB
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasServoPositionB;
                }
            }
            
            public byte ServoPositionB
            {
                get
                {
                    // Reads only the stored position, with 200 when unset; 200 × 1.4118 ≈ 282.36
                    // on the fallback scale.
                    return(Connector.ServoPositionB ?? 200);
                }
                set
                {
                    // Stored first, then the decoder connector's ServoPositionB; no
                    // PropertyChanged.
                    Connector.ServoPositionB = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.ServoPositionB = value;
                }
            }

            public ConfigurationVariable[] ServoPositionBCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.ServoPositionBCv;
                }
            }

            public UInt32 ServoPositionBMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.ServoPositionBMaximum;
                }
            }

            public Double ServoPositionBMultiplier
            {
                get
                {
                    // Same 1.4118 fallback factor as position A, so both positions share one
                    // scale.
                    if (DecoderConnector is null)
                        return 1.4118d;
                    
                    return DecoderConnector.ServoPositionBMultiplier;
                }
            }

            //Speed

            public Boolean HasServoSpeed
            {
                get
                {
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasServoSpeed;
                }
            }
            public byte ServoSpeed
            {
                get
                {
                    // Reads only the stored speed, with 30 when unset.
                    return(Connector.ServoSpeed ?? 30);
                }
                set
                {
                    // Stored first, then mirrored; no PropertyChanged.
                    Connector.ServoSpeed = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.ServoSpeed = value;
                }
            }

            public ConfigurationVariable[] ServoSpeedCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.ServoSpeedCv;
                }
            }

            /// <summary>
            /// Fallback maximum 255.
            /// </summary>
            public UInt32 ServoSpeedMaximum
            {
                get
                {
                    if (DecoderConnector is null)
                        return 255;
                    
                    return DecoderConnector.ServoSpeedMaximum;
                }
            }

            public Double ServoSpeedMultiplier
            {
                get
                {
                    // 10/100 = 0.1: the default 30 gives 3.0 and the maximum 255 gives 25.5.
                    if (DecoderConnector is null)
                        return 10.0d / 100.0d;
                    
                    return DecoderConnector.ServoSpeedMultiplier;
                }
            }
        #endregion

        #region Direct current

            //Properties
            public Boolean CanEnabledAtDirectCurrent
            {
                get
                {
                    // False without a decoder connector, so the direct-current option reads as not
                    // supported.
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.CanEnabledAtDirectCurrent;
                }
            }

            public ConfigurationVariable[] EnabledAtDirectCurrentCv
            {
                get
                {
                    // Null when no decoder connector is attached.
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.EnabledAtDirectCurrentCv;
                }
            }

            /// <summary>
            /// The setting is kept in Connector.IsAnalog, and the getter reads only that stored
            /// flag, defaulting to false.
            /// </summary>
            public Boolean EnabledAtDirectCurrent
            {
                get
                {
                    return Connector.IsAnalog ?? false;
                }
                set
                {
                    // IsAnalog is written first, then the decoder connector's
                    // EnabledAtDirectCurrent when one exists.
                    Connector.IsAnalog = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.EnabledAtDirectCurrent = value;

                    // PropertyChanged is raised after both writes.
                    OnPropertyChanged(nameof(EnabledAtDirectCurrent));
                }
            }

            /// <summary>
            /// Re-applies the stored IsAnalog flag through the EnabledAtDirectCurrent setter, which
            /// writes it back, forwards it to the decoder connector and raises PropertyChanged; the
            /// stored value itself is not changed unless the catch path runs.
            /// </summary>
            public void EnabledAtDirectCurrentFactoryReset()
            {
                try
                {
                    // Any exception from the setter, for example from the decoder connector's
                    // write, sends control to the catch block.
                    EnabledAtDirectCurrent = Connector.IsAnalog ?? false;
                }
                catch(Exception)
                {
                    // The fallback goes through the same setter, so an exception thrown here is
                    // not caught and leaves the method.
                    EnabledAtDirectCurrent = false;
                }
            }
        #endregion

        #region Extended Blinkgenerator cross 2

            public Boolean HasExtendedBlinkGenerator2Cross
            {
                get
                {
                    // The second blink-generator cross follows the same rules as the first:
                    // capability false without a decoder connector.
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasExtendedBlinkGenerator2Cross;
                }
            }

            public Boolean IsExtendedBlinkGenerator2Cross
            {
                get
                {
                    // Same read rule as Dim2; the value comes from the decoder connector unless
                    // none is attached or the decoder is being initialised.
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.IsExtendedBlinkGenerator2Cross;
                    
                    // False when nothing is stored.
                    return Connector.IsExtendedBlinkGenerator2Cross ?? false;
                }
                set
                {
                    // Stored first, then mirrored; no PropertyChanged.
                    Connector.IsExtendedBlinkGenerator2Cross = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.IsExtendedBlinkGenerator2Cross = value;
                }
            }

            public ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv
            {
                get
                {
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.IsExtendedBlinkGenerator2CrossCv;
                }
            }

            public Byte ExtendedBlinkGenerator2Index
            {
                get
                {
                    // Same read rule; the stored fallback is ExtendedBlinkGenerator2Index,
                    // defaulting to 0.
                    if (DecoderConnector is not null && !ProjectFile.IsInitDecoder)
                        return DecoderConnector.ExtendedBlinkGenerator2Index;

                    return Connector.ExtendedBlinkGenerator2Index ?? 0;
                }
                set
                {
                    // Stored index first, then the decoder connector's copy.
                    Connector.ExtendedBlinkGenerator2Index = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.ExtendedBlinkGenerator2Index = value;
                }
            }

            /// <summary>
            /// This reads the decoder's ExtendedBlinkGenertator2PickerCv, the second generator's
            /// own list.
            /// </summary>
            public ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv
            {
                get
                {
                    // Null when no decoder connector is attached.
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.ExtendedBlinkGenertator2PickerCv;
                }
            }

        #endregion

        #region Turn on effect 2

            public Boolean HasTurnOnEffect2
            {
                get
                {
                    // Capability flag for the second turn-on effect, false without a decoder
                    // connector.
                    if (DecoderConnector is null)
                        return false;

                    return DecoderConnector.HasTurnOnEffect2;
                }
            }
            
            public eConnectorTurnOnEffect TurnOnEffect2
            {
                get
                {
                    // Reads only the stored TurnOnEffect2, like TurnOnEffect, never the decoder
                    // connector.
                    return this.Connector.TurnOnEffect2;
                }

                set
                {
                    // Stored first, then mirrored; no PropertyChanged.
                    this.Connector.TurnOnEffect2 = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.TurnOnEffect2 = value;
                }
            }

            public eConnectorTurnOnEffect[] PossibleTurnOnEffects2
            {
                get
                {
                    // An empty array is returned here, whereas PossibleTurnOnEffects returns a
                    // one-element array in the same case, so a list bound to this shows no
                    // entries.
                    if (DecoderConnector is null)
                        return new eConnectorTurnOnEffect [0] {};
                    
                    return DecoderConnector.PossibleTurnOnEffects2;
                }
            }

            public ConfigurationVariable[] TurnOnEffect2Cv
            {
                get
                {
                    // Null when no decoder connector is attached.
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.TurnOnEffect2Cv;
                }
            }

        #endregion

        #region Light effect 2

            public Boolean HasLightEffect2
            {
                get
                {
                    // Capability flag for the second light effect, false without a decoder
                    // connector.
                    if (DecoderConnector is null)
                        return false;
                    
                    return DecoderConnector.HasLightEffect2;
                }
            }

            public eConnectorEffect LightEffect2
            {
                get
                {
                    // Connector.Effect2 is nullable; GetValueOrDefault yields the enum's zero
                    // value when it is unset, and the decoder connector is not read.
                    return this.Connector.Effect2.GetValueOrDefault();
                }
                set
                {
                    // Stored first, then forwarded to the decoder connector's LightEffect2.
                    this.Connector.Effect2 = value;
                    if (DecoderConnector is not null)
                        DecoderConnector.LightEffect2 = value;
                }
            }

            public eConnectorEffect[] PossibleLightEffects2
            {
                get
                {
                    // Empty array without a decoder connector, matching PossibleTurnOnEffects2
                    // rather than PossibleLightEffects.
                    if (DecoderConnector is null)
                        return new eConnectorEffect[0] {};
                    
                    return DecoderConnector.PossibleLightEffects2;
                }
            }

            public ConfigurationVariable[] LightEffect2Cv
            {
                get
                {
                    // Null when no decoder connector is attached.
                    if (DecoderConnector is null)
                        return null;

                    return DecoderConnector.LightEffect2Cv;
                }
            }

            public Boolean HasCurrentLightEffect2Parameter1
            {
                get
                {
                    // False without a decoder connector, like the parameter flags of the first
                    // light effect.
                    if (DecoderConnector is null)
                        return false;

                    return DecoderConnector.HasCurrentLightEffect2Parameter1;
                }
            }
        #endregion
        }
        #endregion
    }
}
