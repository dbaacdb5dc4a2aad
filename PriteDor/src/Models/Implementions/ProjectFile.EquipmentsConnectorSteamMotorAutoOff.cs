/*
 * Adds to the nested EquipmentsConnector the properties for a second light effect's parameters,
 * for steam-output PWM values and thresholds, for motor PWM timing and for two auto-off timers.
 * Each property forwards to DecoderConnector when one is attached. Without a decoder, the
 * read-only capability (Has…), range (Minimum, Maximum, Multiplier) and Cv properties return
 * false, fixed numbers or null. The value properties come in three shapes. The two light-effect
 * parameters exist only in DecoderConnector. Most steam, motor and auto-off values are also stored
 * in the Connector record and read from it when no decoder is attached or
 * ProjectFile.IsInitDecoder is true. The three steam "2" threshold and drive values are always
 * read from Connector.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Serialization;
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using SQLite;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject
    {
        #region Sub classess

        /// <summary>
        /// Implements the Connector.
        /// </summary>
        public partial class EquipmentsConnector : IConnector, INotifyPropertyChanged
        {
            #region CurrentLightEffect LightEffectConsumption

            /// <summary>
            /// Label text for the second light effect's first parameter. It returns string.Empty
            /// rather than null when no decoder is attached, so a bound label needs no null check.
            /// </summary>
            public string CurrentLightEffect2Parameter1Translation
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return string.Empty;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1Translation;
                }
            }

            /// <summary>
            /// Lower bound for the first parameter. With no decoder the range falls back to 0 to 1,
            /// which pairs with the Maximum fallback below.
            /// </summary>
            public double CurrentLightEffect2Parameter1Minimum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 0;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1Minimum;
                }
            }

            /// <summary>
            /// Upper bound for the first parameter. It returns 1 without a decoder, so an editor
            /// bound to Minimum and Maximum still gets a non-empty 0..1 range.
            /// </summary>
            public double CurrentLightEffect2Parameter1Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1Maximum;
                }
            }

            /// <summary>
            /// The parameter value has no copy in Connector, so with no decoder the getter returns
            /// 0 whatever was last assigned. For example, setting 5 with no decoder and then
            /// reading gives 0.
            /// </summary>
            public double CurrentLightEffect2Parameter1
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 0;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1;
                }
                // The decoder is updated only when present, but PropertyChanged is raised either
                // way, so bound views re-read the getter after every assignment.
                set
                {
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.CurrentLightEffect2Parameter1 = value;
                    }

                    OnPropertyChanged(nameof(CurrentLightEffect2Parameter1));
                }
            }

            /// <summary>
            /// Scale factor for the first parameter. It falls back to 1 without a decoder, which
            /// leaves a value unscaled wherever it is multiplied.
            /// </summary>
            public double CurrentLightEffect2Parameter1Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1Multiplier;
                }
            }

            /// <summary>
            /// Configuration variables behind the first parameter. This is null, not an empty
            /// array, when no decoder is attached, so callers that iterate it must check for null
            /// first.
            /// </summary>
            public ConfigurationVariable[] CurrentLightEffect2Parameter1Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter1Cv;
                }
            }

            /// <summary>
            /// Tells the UI whether the decoder offers a second parameter for this light effect. It
            /// is false without a decoder, which hides the Parameter2 members.
            /// </summary>
            public bool HasCurrentLightEffect2Parameter2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasCurrentLightEffect2Parameter2;
                }
            }

            /// <summary>
            /// Label for the second parameter, with the same string.Empty fallback as the first
            /// parameter's label.
            /// </summary>
            public string CurrentLightEffect2Parameter2Translation
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return string.Empty;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2Translation;
                }
            }

            /// <summary>
            /// Lower bound for the second parameter. It falls back to 0, matching
            /// Parameter1Minimum.
            /// </summary>
            public double CurrentLightEffect2Parameter2Minimum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 0;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2Minimum;
                }
            }

            /// <summary>
            /// Upper bound for the second parameter. It falls back to 1, matching
            /// Parameter1Maximum.
            /// </summary>
            public double CurrentLightEffect2Parameter2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2Maximum;
                }
            }

            /// <summary>
            /// Works like CurrentLightEffect2Parameter1: the value lives only in DecoderConnector
            /// and reads as 0 without one.
            /// </summary>
            public double CurrentLightEffect2Parameter2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 0;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2;
                }
                // A write with no decoder is dropped, yet the change notification still fires, so
                // bound views read back 0.
                set
                {
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.CurrentLightEffect2Parameter2 = value;
                    }

                    OnPropertyChanged(nameof(CurrentLightEffect2Parameter2));
                }
            }

            /// <summary>
            /// Scale factor for the second parameter. It is 1 without a decoder.
            /// </summary>
            public double CurrentLightEffect2Parameter2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2Multiplier;
                }
            }

            /// <summary>
            /// Configuration variables for the second parameter. They are null without a decoder,
            /// as for the first parameter.
            /// </summary>
            public ConfigurationVariable[] CurrentLightEffect2Parameter2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.CurrentLightEffect2Parameter2Cv;
                }
            }

            #endregion CurrentLightEffect LightEffectConsumption

            #region SteamFireboxPwm SteamEffectClass

            /// <summary>
            /// Whether the attached decoder supports a steam PWM load setting. It is false without
            /// a decoder.
            /// </summary>
            public bool HasSteamPwmLoad
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamPwmLoad;
                }
            }

            /// <summary>
            /// Steam PWM load. It is read from the decoder only in normal operation. With no
            /// decoder, or while ProjectFile.IsInitDecoder is true, the stored Connector.SteamLoad
            /// is returned instead, or 63 if nothing is stored.
            /// </summary>
            public byte SteamPwmLoad
            {
                get
                {
                    // The IsInitDecoder check sends reads to the project copy even when a decoder
                    // is attached. For example, with a decoder attached, IsInitDecoder true and
                    // SteamLoad 20, the getter returns 20 rather than the decoder's value.
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.SteamLoad == null
                            ? (byte)63
                            : (byte)Connector.SteamLoad;
                    }

                    return DecoderConnector.SteamPwmLoad;
                }
                // Connector is written before the decoder, so the value survives in the project
                // even with no decoder attached. A later read during initialisation then sees the
                // value just written.
                set
                {
                    // Connector.SteamLoad is also the backing store for SteamPwmLoad2, so writing
                    // either property changes the fallback value that both of them read.
                    Connector.SteamLoad = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamPwmLoad = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables backing the steam load. They are null without a decoder.
            /// </summary>
            public ConfigurationVariable[] SteamPwmLoadCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamPwmLoadCv;
                }
            }

            /// <summary>
            /// Upper bound for the steam load. It falls back to 1 when no decoder is attached.
            /// </summary>
            public uint SteamPwmLoadMaximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamPwmLoadMaximum;
                }
            }

            /// <summary>
            /// Scale factor for the steam load. It falls back to 1.
            /// </summary>
            public double SteamPwmLoadMultiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamPwmLoadMultiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports the second steam activation value. It is false without
            /// a decoder.
            /// </summary>
            public bool HasSteamPwmActivating2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamPwmActivating2;
                }
            }

            /// <summary>
            /// Second steam activation value. Its project copy is stored in Connector.Dim2, not in
            /// a field named after the property. The fallback rules match SteamPwmLoad: 63 when
            /// Dim2 is null, and Dim2 whenever no decoder is attached or IsInitDecoder is true.
            /// </summary>
            public byte SteamPwmActivating2
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.Dim2 == null
                            ? (byte)63
                            : (byte)Connector.Dim2;
                    }

                    return DecoderConnector.SteamPwmActivating2;
                }
                // Dim2 is written first, then the decoder when one is attached. No change
                // notification is raised here.
                set
                {
                    Connector.Dim2 = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamPwmActivating2 = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables for the second activation value. They are null without a
            /// decoder.
            /// </summary>
            public ConfigurationVariable[] SteamPwmActivating2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamPwmActivating2Cv;
                }
            }

            /// <summary>
            /// Without a decoder the maximum here is 64, not the 1 used by most other Maximum
            /// fallbacks in this file.
            /// </summary>
            public uint SteamPwmActivating2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 64;
                    }

                    return DecoderConnector.SteamPwmActivating2Maximum;
                }
            }

            /// <summary>
            /// Falls back to 1.5625, used together with the 64 maximum above when no decoder is
            /// attached.
            /// </summary>
            public double SteamPwmActivating2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1.5625;
                    }

                    return DecoderConnector.SteamPwmActivating2Multiplier;
                }
            }

            /// <summary>
            /// Declared virtual, like the rest of this threshold and drive group, so a derived
            /// connector can replace the capability check. The base version is false without a
            /// decoder.
            /// </summary>
            public virtual bool HasSteamLoadThreshold2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamLoadThreshold2;
                }
            }

            /// <summary>
            /// The getter ignores DecoderConnector and IsInitDecoder completely. It returns the
            /// Connector copy, or 0 when none is stored. The value read back is therefore whatever
            /// was last set here or loaded into Connector, even when the decoder holds something
            /// else.
            /// </summary>
            public virtual byte SteamLoadThreshold2
            {
                get
                {
                    return Connector.SteamLoadThreshold2 == null
                        ? (byte)0
                        : (byte)Connector.SteamLoadThreshold2;
                }
                // The setter keeps Connector and decoder in step, then raises PropertyChanged.
                // Because the getter reads Connector, a bound view sees the new value right away.
                set
                {
                    Connector.SteamLoadThreshold2 = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamLoadThreshold2 = value;
                    }

                    OnPropertyChanged(nameof(SteamLoadThreshold2));
                }
            }

            /// <summary>
            /// Configuration variables for the second load threshold. They are null without a
            /// decoder.
            /// </summary>
            public virtual ConfigurationVariable[] SteamLoadThreshold2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamLoadThreshold2Cv;
                }
            }

            /// <summary>
            /// The maximum falls back to 255, the largest value the byte-typed property can hold.
            /// </summary>
            public virtual uint SteamLoadThreshold2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 255;
                    }

                    return DecoderConnector.SteamLoadThreshold2Maximum;
                }
            }

            /// <summary>
            /// Scale factor for the second load threshold. It falls back to 1.
            /// </summary>
            public virtual double SteamLoadThreshold2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamLoadThreshold2Multiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports the second steam drive PWM. It is false without a
            /// decoder.
            /// </summary>
            public virtual bool HasSteamPwmDrive2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamPwmDrive2;
                }
            }

            /// <summary>
            /// Same shape as SteamLoadThreshold2. The getter always reads the Connector copy, with
            /// 0 as the default, and never asks the decoder.
            /// </summary>
            public virtual byte SteamPwmDrive2
            {
                get
                {
                    return Connector.SteamPwmDrive2 == null
                        ? (byte)0
                        : Connector.SteamPwmDrive2;
                }
                // Stores to Connector, forwards to the decoder when present, and then notifies.
                // The getter reads Connector, so the notified value is the one just stored.
                set
                {
                    Connector.SteamPwmDrive2 = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamPwmDrive2 = value;
                    }

                    OnPropertyChanged(nameof(SteamPwmDrive2));
                }
            }

            public virtual ConfigurationVariable[] SteamPwmDrive2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamPwmDrive2Cv;
                }
            }

            /// <summary>
            /// The maximum falls back to 255, the full byte range.
            /// </summary>
            public virtual uint SteamPwmDrive2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 255;
                    }

                    return DecoderConnector.SteamPwmDrive2Maximum;
                }
            }

            /// <summary>
            /// Scale factor for the second drive PWM. It falls back to 1.
            /// </summary>
            public virtual double SteamPwmDrive2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamPwmDrive2Multiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports the second speed threshold. It is false without a
            /// decoder.
            /// </summary>
            public virtual bool HasSteamSpeedThreshold2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamSpeedThreshold2;
                }
            }

            /// <summary>
            /// Same shape as SteamLoadThreshold2. The value comes only from
            /// Connector.SteamSpeedThreshold2, and defaults to 0.
            /// </summary>
            public virtual byte SteamSpeedThreshold2
            {
                get
                {
                    return Connector.SteamSpeedThreshold2 == null
                        ? (byte)0
                        : Connector.SteamSpeedThreshold2;
                }
                // Same store-forward-notify order as the other two "2" setters in this group.
                set
                {
                    Connector.SteamSpeedThreshold2 = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamSpeedThreshold2 = value;
                    }

                    OnPropertyChanged(nameof(SteamSpeedThreshold2));
                }
            }

            public virtual ConfigurationVariable[] SteamSpeedThreshold2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamSpeedThreshold2Cv;
                }
            }

            /// <summary>
            /// The maximum falls back to 255, the full byte range.
            /// </summary>
            public virtual uint SteamSpeedThreshold2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 255;
                    }

                    return DecoderConnector.SteamSpeedThreshold2Maximum;
                }
            }

            public virtual double SteamSpeedThreshold2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamSpeedThreshold2Multiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports the second steam PWM load. It is false without a
            /// decoder.
            /// </summary>
            public bool HasSteamPwmLoad2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasSteamPwmLoad2;
                }
            }

            /// <summary>
            /// Shares Connector.SteamLoad with SteamPwmLoad. For example, with no decoder, setting
            /// SteamPwmLoad to 40 makes this property read 40 as well. Only when a decoder is
            /// attached and IsInitDecoder is false do the two read separate decoder values.
            /// </summary>
            public byte SteamPwmLoad2
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.SteamLoad == null
                            ? (byte)63
                            : (byte)Connector.SteamLoad;
                    }

                    return DecoderConnector.SteamPwmLoad2;
                }
                // Writes the shared SteamLoad field and then the decoder's separate SteamPwmLoad2.
                // Unlike SteamPwmLoad's setter, it raises PropertyChanged for its own name.
                set
                {
                    Connector.SteamLoad = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.SteamPwmLoad2 = value;
                    }
                    OnPropertyChanged(nameof(SteamPwmLoad2));
                }
            }

            public ConfigurationVariable[] SteamPwmLoad2Cv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.SteamPwmLoad2Cv;
                }
            }

            /// <summary>
            /// Upper bound for the second load. It falls back to 1 without a decoder.
            /// </summary>
            public uint SteamPwmLoad2Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamPwmLoad2Maximum;
                }
            }

            /// <summary>
            /// Scale factor for the second load. It falls back to 1.
            /// </summary>
            public double SteamPwmLoad2Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.SteamPwmLoad2Multiplier;
                }
            }

            #endregion SteamFireboxPwm SteamEffectClass

            #region MotorPwm Effect - Lissy

            /// <summary>
            /// Whether the decoder offers the motor PWM setting. It is false without a decoder, and
            /// virtual so derived connectors can change the check.
            /// </summary>
            public virtual bool HasMotorPwm
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasMotorPwm;
                }
            }

            /// <summary>
            /// Motor PWM value. The decoder is read only when one is attached and IsInitDecoder is
            /// false. Otherwise the Connector copy is used, with 63 when nothing is stored.
            /// </summary>
            public virtual byte MotorPwm
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.MotorPwm == null
                            ? (byte)63
                            : Connector.MotorPwm;
                    }

                    return DecoderConnector.MotorPwm;
                }
                // Writes the project copy first, then the decoder when present, then raises
                // PropertyChanged. The motor start-up and stopping time setters below follow the
                // same order.
                set
                {
                    Connector.MotorPwm = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.MotorPwm = value;
                    }
                    OnPropertyChanged(nameof(MotorPwm));
                }
            }

            /// <summary>
            /// Configuration variables for motor PWM. They are null without a decoder.
            /// </summary>
            public virtual ConfigurationVariable[] MotorPwmCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.MotorPwmCv;
                }
            }

            /// <summary>
            /// Upper bound for motor PWM. It falls back to 1 without a decoder.
            /// </summary>
            public virtual uint MotorPwmMaximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorPwmMaximum;
                }
            }

            /// <summary>
            /// Scale factor for motor PWM. It falls back to 1.
            /// </summary>
            public virtual double MotorPwmMultiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorPwmMultiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports a motor start-up time. It is false without a decoder.
            /// </summary>
            public virtual bool HasMotorStartUpTime
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasMotorStartUpTime;
                }
            }

            /// <summary>
            /// Start-up time, using the same fallback rules as MotorPwm: the decoder in normal
            /// operation, otherwise Connector.MotorStartUpTime, or 63 when that is unset.
            /// </summary>
            public virtual byte MotorStartUpTime
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.MotorStartUpTime == null
                            ? (byte)63
                            : Connector.MotorStartUpTime;
                    }

                    return DecoderConnector.MotorStartUpTime;
                }
                // Connector is updated first, so during decoder initialisation the getter
                // immediately returns the value assigned here.
                set
                {
                    Connector.MotorStartUpTime = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.MotorStartUpTime = value;
                    }
                    OnPropertyChanged(nameof(MotorStartUpTime));
                }
            }

            public virtual ConfigurationVariable[] MotorStartUpTimeCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.MotorStartUpTimeCv;
                }
            }

            /// <summary>
            /// Upper bound for the start-up time. It falls back to 1.
            /// </summary>
            public virtual uint MotorStartUpTimeMaximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorStartUpTimeMaximum;
                }
            }

            /// <summary>
            /// Scale factor for the start-up time. It falls back to 1 without a decoder.
            /// </summary>
            public virtual double MotorStartUpTimeMultiplier
            {
                get
                {

                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorStartUpTimeMultiplier;
                }
            }

            /// <summary>
            /// Whether the decoder supports a motor stopping time. It is false without a decoder.
            /// </summary>
            public virtual bool HasMotorStoppingTime
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasMotorStoppingTime;
                }
            }

            /// <summary>
            /// Stopping time, with the same fallback rules as MotorStartUpTime, read from
            /// Connector.MotorStoppingTime. The default is 63.
            /// </summary>
            public virtual byte MotorStoppingTime
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.MotorStoppingTime == null
                            ? (byte)63
                            : Connector.MotorStoppingTime;
                    }

                    return DecoderConnector.MotorStoppingTime;
                }
                // Same Connector-then-decoder-then-notify order as the other motor setters.
                set
                {
                    Connector.MotorStoppingTime = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.MotorStoppingTime = value;
                    }
                    OnPropertyChanged(nameof(MotorStoppingTime));
                }
            }

            public virtual ConfigurationVariable[] MotorStoppingTimeCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.MotorStoppingTimeCv;
                }
            }

            /// <summary>
            /// Upper bound for the stopping time. It falls back to 1.
            /// </summary>
            public virtual uint MotorStoppingTimeMaximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorStoppingTimeMaximum;
                }
            }

            /// <summary>
            /// Scale factor for the stopping time. It falls back to 1.
            /// </summary>
            public virtual double MotorStoppingTimeMultiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.MotorStoppingTimeMultiplier;
                }
            }

            #endregion MotorPwm Effect - Lissy

            #region AutoOff Effect

            /// <summary>
            /// Whether the decoder offers auto-off at all. HasAutoOffTime below is a separate flag
            /// for the timed variant, and both are false without a decoder.
            /// </summary>
            public bool HasAutoOff
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOff;
                }
            }

            /// <summary>
            /// Whether the decoder offers the timed form of auto-off. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTime
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTime;
                }
            }

            /// <summary>
            /// Whether timed auto-off is switched on. It comes from Connector when there is no
            /// decoder or IsInitDecoder is true, and reads false when the stored flag is unset.
            /// </summary>
            public bool IsAutoOffTimeEnabled
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.IsAutoOffTimeEnabled == null
                            ? false
                            : Connector.IsAutoOffTimeEnabled;
                    }

                    return DecoderConnector.IsAutoOffTimeEnabled;
                }
                // Stores to Connector and then the decoder. This setter, like every auto-off
                // setter in this file, raises no PropertyChanged.
                set
                {
                    Connector.IsAutoOffTimeEnabled = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.IsAutoOffTimeEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables behind the enable flag. They are null without a decoder.
            /// </summary>
            public ConfigurationVariable[] IsAutoOffTimeEnabledCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.IsAutoOffTimeEnabledCv;
                }
            }

            /// <summary>
            /// Whether the decoder lets auto-off depend on direction. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTimeDirectional
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTimeDirectional;
                }
            }

            /// <summary>
            /// Unlike the other fallbacks, null is passed through rather than replaced by a
            /// default. An unset stored direction reads as null, while a set one is cast to
            /// eDirections.
            /// </summary>
            public eDirections? AutoOffTimeDirectional
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTimeDirectional == null
                            ? null
                            : (eDirections)Connector.AutoOffTimeDirectional;
                    }

                    return DecoderConnector.AutoOffTimeDirectional;
                }
                // A null assignment is stored as null in Connector and also forwarded to the
                // decoder when one is attached.
                set
                {
                    Connector.AutoOffTimeDirectional = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTimeDirectional = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables for the direction setting. They are null without a decoder.
            /// </summary>
            public ConfigurationVariable[] AutoOffTimeDirectionalCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.AutoOffTimeDirectionalCv;
                }
            }

            /// <summary>
            /// Whether the decoder supports stopping auto-off based on speed. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTimeSpeedDependentStop
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTimeSpeedDependentStop;
                }
            }

            /// <summary>
            /// Speed-dependent stop flag. In fallback mode an unset Connector value reads false,
            /// and a set one is unwrapped with a bool cast.
            /// </summary>
            public bool AutoOffTimeSpeedDependentStopEnabled
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTimeSpeedDependentStopEnabled == null
                            ? false
                            : (bool)Connector.AutoOffTimeSpeedDependentStopEnabled;
                    }

                    return DecoderConnector.AutoOffTimeSpeedDependentStopEnabled;
                }
                // Connector first, then the decoder if one is attached. No notification is raised.
                set
                {
                    Connector.AutoOffTimeSpeedDependentStopEnabled = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTimeSpeedDependentStopEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Whether the decoder supports the slow-speed condition. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTimeSpeedDependentSlow
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTimeSpeedDependentSlow;
                }
            }

            /// <summary>
            /// Slow-speed flag, with the same fallback rules as the stop flag: false when unset.
            /// </summary>
            public bool AutoOffTimeSpeedDependentSlowEnabled
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTimeSpeedDependentSlowEnabled == null
                            ? false
                            : (bool)Connector.AutoOffTimeSpeedDependentSlowEnabled;
                    }

                    return DecoderConnector.AutoOffTimeSpeedDependentSlowEnabled;
                }
                set
                {
                    Connector.AutoOffTimeSpeedDependentSlowEnabled = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTimeSpeedDependentSlowEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Whether the decoder supports the fast-speed condition. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTimeSpeedDependentFast
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTimeSpeedDependentFast;
                }
            }

            /// <summary>
            /// Fast-speed flag. It reads false when unset in fallback mode, like the stop and slow
            /// flags.
            /// </summary>
            public bool AutoOffTimeSpeedDependentFastEnabled
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTimeSpeedDependentFastEnabled == null
                            ? false
                            : (bool)Connector.AutoOffTimeSpeedDependentFastEnabled;
                    }

                    return DecoderConnector.AutoOffTimeSpeedDependentFastEnabled;
                }
                set
                {
                    Connector.AutoOffTimeSpeedDependentFastEnabled = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTimeSpeedDependentFastEnabled = value;
                    }
                }
            }

            /// <summary>
            /// One array serves the stop, slow and fast flags. None of the three has its own Cv
            /// property, so editing any of them concerns the same variables. It is null without a
            /// decoder.
            /// </summary>
            public ConfigurationVariable[] AutoOffTimeSpeedDependentCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.AutoOffTimeSpeedDependentCv;
                }
            }

            /// <summary>
            /// Whether the decoder supports turning back on after auto-off. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOffTimeReOn
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOffTimeReOn;
                }
            }

            /// <summary>
            /// Re-on flag. In fallback mode an unset stored value reads false.
            /// </summary>
            public bool AutoOffTimeReOn
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTimeReOn == null
                            ? false
                            : (bool)Connector.AutoOffTimeReOn;
                    }

                    return DecoderConnector.AutoOffTimeReOn;
                }
                // Connector first, then the decoder if one is attached.
                set
                {
                    Connector.AutoOffTimeReOn = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTimeReOn = value;
                    }
                }
            }

            public ConfigurationVariable[] AutoOffTimeReOnCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.AutoOffTimeReOnCv;
                }
            }

            /// <summary>
            /// Auto-off time. When no decoder is attached or IsInitDecoder is true, it returns the
            /// stored time, or 6 when none is stored.
            /// </summary>
            public uint AutoOffTime
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOffTime == null
                            ? 6
                            : (uint)Connector.AutoOffTime;
                    }

                    return DecoderConnector.AutoOffTime;
                }
                // Connector holds the time as int. In C#'s default unchecked context, the int and
                // uint casts in the setter and getter keep the bit pattern, so values above
                // int.MaxValue round-trip unchanged.
                set
                {
                    Connector.AutoOffTime = (int)value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOffTime = value;
                    }
                }
            }

            /// <summary>
            /// Upper bound for the auto-off time. It falls back to 1 without a decoder.
            /// </summary>
            public uint AutoOffTimeMaximum
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.AutoOffTimeMaximum;
                }
            }

            /// <summary>
            /// Scale factor for the auto-off time. It falls back to 1.
            /// </summary>
            public double AutoOffTimeMultiplier
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return 1;
                    }

                    return DecoderConnector.AutoOffTimeMultiplier;
                }
            }

            /// <summary>
            /// Configuration variables for the auto-off time. They are null without a decoder.
            /// </summary>
            public ConfigurationVariable[] AutoOffTimeCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.AutoOffTimeCv;
                }
            }

            /// <summary>
            /// The second auto-off timer mirrors the first one. Each property reads and writes its
            /// own AutoOff2 fields in Connector and in the decoder, so the two timers never share
            /// stored values.
            /// </summary>
            public bool HasAutoOff2
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOff2;
                }
            }

            /// <summary>
            /// Whether the decoder offers the timed form of the second auto-off. It is false
            /// without a decoder.
            /// </summary>
            public bool HasAutoOff2Time
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOff2Time;
                }
            }

            /// <summary>
            /// Enable flag for the second timer, with the same fallback rules as
            /// IsAutoOffTimeEnabled. It reads false when unset.
            /// </summary>
            public bool IsAutoOff2TimeEnabled
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.IsAutoOff2TimeEnabled == null
                            ? false
                            : Connector.IsAutoOff2TimeEnabled;
                    }

                    return DecoderConnector.IsAutoOff2TimeEnabled;
                }
                // Writes Connector, then the decoder if present, without a change notification.
                set
                {
                    Connector.IsAutoOff2TimeEnabled = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.IsAutoOff2TimeEnabled = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables for the second timer's enable flag. They are null without a
            /// decoder.
            /// </summary>
            public ConfigurationVariable[] IsAutoOff2TimeEnabledCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.IsAutoOff2TimeEnabledCv;
                }
            }

            /// <summary>
            /// Whether the decoder lets the second timer depend on direction. It is false without a
            /// decoder.
            /// </summary>
            public bool HasAutoOff2TimeDirectional
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOff2TimeDirectional;
                }
            }

            /// <summary>
            /// Direction for the second timer. As with AutoOffTimeDirectional, an unset stored
            /// value is returned as null rather than a default direction.
            /// </summary>
            public eDirections? AutoOff2TimeDirectional
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder == true)
                    {
                        return Connector.AutoOff2TimeDirectional == null
                            ? null
                            : (eDirections)Connector.AutoOff2TimeDirectional;
                    }

                    return DecoderConnector.AutoOff2TimeDirectional;
                }
                // Null is stored and forwarded as is, the same as for the first timer's direction.
                set
                {
                    Connector.AutoOff2TimeDirectional = value;
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2TimeDirectional = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables for the second timer's direction. They are null without a
            /// decoder.
            /// </summary>
            public ConfigurationVariable[] AutoOff2TimeDirectionalCv
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return null;
                    }

                    return DecoderConnector.AutoOff2TimeDirectionalCv;
                }
            }

            /// <summary>
            /// Whether the decoder supports speed-dependent stop for the second timer. It is false
            /// without a decoder.
            /// </summary>
            public bool HasAutoOff2TimeSpeedDependentStop
            {
                get
                {
                    if (DecoderConnector == null)
                    {
                        return false;
                    }

                    return DecoderConnector.HasAutoOff2TimeSpeedDependentStop;
                }
            }

            #endregion AutoOff Effect
        }

        #endregion Sub classess
    }
}
