using BrilaTor.Enums;
using BrilaTor.Enums.Mfx;
using BrilaTor.Enums.RailCom;
using BrilaTor.Helpers;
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
using System.Runtime.CompilerServices;
using System.Text;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IRailcom, IMfx, ISelectrix, IMM
        , IFunctionKeys, IFunctionKeyManipulation, IIntellimatic
        , IABC, IDC, IConstantBrakingDistance, IShuntingTango
        , IConnectors
        , IAdvancedConnectorSettings, IBlinkGenerator1
        , IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators
        , ICoupling, ISmokeUnit, IServo1, IServo2
        , IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IDirectCurrent
        , IEngineDirectCurrent
        , ILissy, IFunctionMappings
        , IErrorLog
        , IDecoderDetail, IPowerManagement, INotifyPropertyChanged
        , ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        #region Registration

        /// <summary>
        /// Gets or sets if railcom channel 2 is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public bool IsRailcomChannel2Enabled
        {
            // A CV not yet read falls back to its default, so the flag reflects the factory state
            // until the decoder is read.
            get { return (IsRailcomChannel2EnabledConfigurationVariable.Value ?? IsRailcomChannel2EnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsRailcomChannel2EnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Railcom Channel2 Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] IsRailcomChannel2EnabledCv => new ConfigurationVariable[] {
            new ConfigurationVariable(IsRailcomChannel2EnabledConfigurationVariable, true)
        };

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public void IsRailcomChannel2EnabledFactoryReset()
        {
            IsRailcomChannel2EnabledConfigurationVariable.Value = IsRailcomChannel2EnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Gets the configuration variable related to the "Is Railcom Plus Enabled".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomPlusEnabledConfigurationVariable
        {
            get
            {
                if (isRailcomPlusEnabledConfigurationVariable is null)
                {
                    // CV 28 bit 7; the first three arguments locate the CV the same way as the
                    // other lazily created CVs, created once and then reused.
                    isRailcomPlusEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit7, "Railcom Plus", "", 0);
                }
                return isRailcomPlusEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets if railcom-plus (via channel1) is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public bool IsRailcomPlusEnabled
        {
            get { return (IsRailcomPlusEnabledConfigurationVariable.Value ?? IsRailcomPlusEnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsRailcomPlusEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Railcom Plus Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] IsRailcomPlusEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsRailcomPlusEnabledConfigurationVariable, true)
        };

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public void IsRailcomPlusEnabledFactoryReset()
        {
            IsRailcomPlusEnabledConfigurationVariable.Value = IsRailcomPlusEnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Provides the railcom locomotive name configured.
        /// </summary>
        public virtual string RailComLocomotiveName
        {
            get
            {
                List<byte> bytes = new List<byte>();
                // The name is null-terminated: reading stops at the first zero or unread byte, so
                // later CVs are ignored even if they hold data.
                for (ushort i = 0; i < RailComLocomotiveNameConfigurationVariable.Length; i++)
                {
                    if ((RailComLocomotiveNameConfigurationVariable[i].Value ?? 0) == 0)
                    {
                        break;
                    }
                    bytes.Add(RailComLocomotiveNameConfigurationVariable[i].Value ?? 0);
                }
                return RailCom.DecodeRailcomName(bytes.ToArray());
            }
            set
            {
                byte[] encoded = RailCom.EncodeRailcomName(value);
                // Every name CV is written, padding past the encoded length with zero, so a
                // shorter name also clears the tail of an older longer one and stays terminated as
                // the getter expects.
                for (ushort i = 0; i < RailComLocomotiveNameConfigurationVariable.Length; i++)
                {
                    byte temp = default;
                    // An encoded name longer than the CV array is cut to the number of CVs without
                    // error.
                    if (encoded.Length > i)
                    {
                        temp = encoded[i];
                    }
                    RailComLocomotiveNameConfigurationVariable[i].Value = temp;
                    // In direct-write mode each byte is written synchronously to the decoder,
                    // blocking the caller once per name CV.
                    if (Datastore.IsWriteCvDirectEnabled)
                    {
                        AsyncHelpers.RunSync(async () => await RailComLocomotiveNameConfigurationVariable[i].Write());
                    }
                }
                // ProjectName falls back to this name when no explicit project name is set, so its
                // change is raised here too.
                OnPropertyChanged(nameof(ProjectName));        // to force the replication
            }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Railcom Locomotive Name".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] RailComLocomotiveNameCv
        {
            get
            {
                List<ConfigurationVariable> list = new List<ConfigurationVariable>();
                for (ushort i = 0; i < RailComLocomotiveNameConfigurationVariable.Length; i++)
                {
                    list.Add(new ConfigurationVariable(RailComLocomotiveNameConfigurationVariable[i], false));
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public virtual void RailComLocomotiveNameFactoryReset()
        {
            for (ushort i = 0; i < RailComLocomotiveNameConfigurationVariable.Length; i++)
            {
                RailComLocomotiveNameConfigurationVariable[i].Value = RailComLocomotiveNameConfigurationVariable[i].DefaultValue;
            }
        }

        /// <summary>
        /// Provides the railcom locomotive type configured.
        /// </summary>
        public virtual eEsuLocoType RailComLocomotiveType
        {
            get
            {
                // Only the exact values 32, 64, 128 and 192 map to a type; any other byte, or an
                // unread CV, reads as Unknown.
                return (RailComLocomotiveIcon257ConfigurationVariable.Value ?? 0) switch
                {
                    32 => eEsuLocoType.LOCO_TYPE_DIESEL,
                    64 => eEsuLocoType.LOCO_TYPE_STEAM,
                    128 => eEsuLocoType.LOCO_TYPE_ELECTRIC,
                    192 => eEsuLocoType.LOCO_TYPE_MISC,
                    _ => eEsuLocoType.NONE,
                };
            }
            set
            {
                switch (value)
                {
                    case eEsuLocoType.LOCO_TYPE_DIESEL:
                        RailComLocomotiveIcon257ConfigurationVariable.Value = 32;
                        break;
                    case eEsuLocoType.LOCO_TYPE_STEAM:
                        RailComLocomotiveIcon257ConfigurationVariable.Value = 64;
                        break;
                    case eEsuLocoType.LOCO_TYPE_ELECTRIC:
                        RailComLocomotiveIcon257ConfigurationVariable.Value = 128;
                        break;
                    case eEsuLocoType.LOCO_TYPE_MISC:
                        RailComLocomotiveIcon257ConfigurationVariable.Value = 192;
                        break;
                    // Unknown and any unmapped type store 0, which the getter reads back as
                    // Unknown.
                    default:
                        RailComLocomotiveIcon257ConfigurationVariable.Value = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Railcom Locomotive Type".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] RailComLocomotiveTypeCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(RailComLocomotiveIcon257ConfigurationVariable, true)
        };

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public virtual void RailComLocomotiveTypeFactoryReset()
        {
            RailComLocomotiveIcon257ConfigurationVariable.Value = RailComLocomotiveIcon257ConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Gets the configuration variable related to "Icon257".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon257ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon257ConfigurationVariable is null)
                {
                    // CV 257 holds the loco type only; the icon itself lives in CVs 258 to 260.
                    railComLocomotiveIcon257ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 257, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte1", 0);
                }
                return railComLocomotiveIcon257ConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets the configuration variable related to "Icon258".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon258ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon258ConfigurationVariable is null)
                {
                    railComLocomotiveIcon258ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 258, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte2", 0);
                }
                return railComLocomotiveIcon258ConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets the configuration variable related to "Icon259".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon259ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon259ConfigurationVariable is null)
                {
                    railComLocomotiveIcon259ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 259, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte3", 0);
                }
                return railComLocomotiveIcon259ConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets the configuration variable related to "Icon260".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon260ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon260ConfigurationVariable is null)
                {
                    railComLocomotiveIcon260ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 260, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte4", 0);
                }
                return railComLocomotiveIcon260ConfigurationVariable;
            }
        }

        /// <summary>
        /// Provides the railcom locomotive icon configured.
        /// </summary>
        public virtual eEsuLocoIcon RailComLocomotiveIcon
        {
            get
            {
                // Three bytes form a 24-bit icon code, most significant in CV 258. For example
                // 258=0x01, 259=0x02, 260=0x03 gives 0x010203. Unread CVs count as 0.
                return (eEsuLocoIcon)(
                    (RailComLocomotiveIcon258ConfigurationVariable.Value ?? 0) << 16
                    | (RailComLocomotiveIcon259ConfigurationVariable.Value ?? 0) << 8
                    | (RailComLocomotiveIcon260ConfigurationVariable.Value ?? 0)
                    );
            }
            set
            {
                // Only the low 24 bits are kept; any bits above 23 in the enum value are dropped
                // by the byte casts.
                RailComLocomotiveIcon258ConfigurationVariable.Value = (byte)((uint)value >> 16);
                RailComLocomotiveIcon259ConfigurationVariable.Value = (byte)((uint)value >> 8);
                RailComLocomotiveIcon260ConfigurationVariable.Value = (byte)(value);
            }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Railcom Locomotive Icon".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] RailComLocomotiveIconCv => new ConfigurationVariable[] {
            new ConfigurationVariable(RailComLocomotiveIcon258ConfigurationVariable, true),
            new ConfigurationVariable(RailComLocomotiveIcon259ConfigurationVariable, true),
            new ConfigurationVariable(RailComLocomotiveIcon260ConfigurationVariable, true)
        };

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public virtual void RailComLocomotiveIconFactoryReset()
        {
            RailComLocomotiveIcon258ConfigurationVariable.Value = RailComLocomotiveIcon258ConfigurationVariable.DefaultValue;
            RailComLocomotiveIcon259ConfigurationVariable.Value = RailComLocomotiveIcon259ConfigurationVariable.DefaultValue;
            RailComLocomotiveIcon260ConfigurationVariable.Value = RailComLocomotiveIcon260ConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Gets the configurated name of the decoder.
        /// </summary>
        /// <returns>The project name.</returns>
        public override string ProjectName
        {
            get
            {
                // An explicitly set project name wins; null or empty falls back to the name stored
                // in the decoder.
                if (!string.IsNullOrEmpty(projectName)) return projectName;
                return RailComLocomotiveName;
            }
            set
            {
                SetProperty(ref projectName, value);
            }
        }

        /// <summary>
        /// Provides whether railcom real speed factor is supported.
        /// </summary>
        public virtual bool HasRailcomRealSpeedFactor => false;

        /// <summary>
        /// Provides the configurated railcom-real speed factor.
        /// </summary>
        public virtual byte RailcomRealSpeedFactor
        {
            // The feature is reported as unsupported, so the value is always 0 and setting it only
            // raises change notification.
            get { return 0; }
            set { OnPropertyChanged(nameof(RailcomRealSpeedFactor)); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Railcom real speed factor".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public virtual ConfigurationVariable[] RailcomRealSpeedFactorCv => null;

        /// <summary>
        /// Perform a factory reset of related configuration variables.
        /// </summary>
        public virtual void RailcomRealSpeedFactorFactoryReset()
        {

        }

        #endregion Registration

        #region Mfx

        /// <summary>
        /// Provides whether the decoder supports Mfx.
        /// </summary>
        public override bool HasMfx => Decoder.Model.HasFeatureProtocolMfx;

        private BrilaTor.Models.Decoders.ConfigurationVariable IsMfxEnabledConfigurationVariable
        {
            get
            {
                if (isMfxEnabledConfigurationVariable is null)
                {
                    // CV 12 holds one enable bit per protocol: Mfx is bit 5, Selectrix bit 4 and
                    // Motorola bit 3. Each gets its own object on the same CV, so writing one must
                    // not disturb the other bits.
                    isMfxEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit5, "Active Protocols", "Mfx", 0);
                }
                return isMfxEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets if Mfx is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public override bool IsMfxEnabled
        {
            get { return (IsMfxEnabledConfigurationVariable.Value ?? IsMfxEnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsMfxEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Mfx Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] IsMfxEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsMfxEnabledConfigurationVariable, true)
        };

        /// <summary>
        /// Provides the Mfx locomotive name configured.
        /// </summary>
        public override string MfxLocomotiveName
        {
            // Mfx shares the RailCom name CVs, so changing either name changes both and triggers
            // the same direct write and ProjectName notification.
            get { return RailComLocomotiveName; }
            set { RailComLocomotiveName = value; }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon347ConfigurationVariable
        {
            get
            {
                if (mfxLocomotiveIcon347ConfigurationVariable is null)
                {
                    mfxLocomotiveIcon347ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 347, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte1", 0);
                }
                return mfxLocomotiveIcon347ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon348ConfigurationVariable
        {
            get
            {
                if (mfxLocomotiveIcon348ConfigurationVariable is null)
                {
                    mfxLocomotiveIcon348ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 348, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte2", 0);
                }
                return mfxLocomotiveIcon348ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon349ConfigurationVariable
        {
            get
            {
                if (mfxLocomotiveIcon349ConfigurationVariable is null)
                {
                    mfxLocomotiveIcon349ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 349, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte3", 0);
                }
                return mfxLocomotiveIcon349ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon350ConfigurationVariable
        {
            get
            {
                if (mfxLocomotiveIcon350ConfigurationVariable is null)
                {
                    mfxLocomotiveIcon350ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 350, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte4", 0);
                }
                return mfxLocomotiveIcon350ConfigurationVariable;
            }
        }

        /// <summary>
        /// Provides the Mfx locomotive icon configured.
        /// </summary>
        public override eLocoIcon MfxLocomotiveIcon
        {
            get
            {
                // Unlike the RailCom icon, the Mfx icon uses all four bytes, CV 347 most
                // significant. For example 347..350 = 0x00,0x01,0x02,0x03 gives 0x00010203.
                return (eLocoIcon)(
                    (MfxLocomotiveIcon347ConfigurationVariable.Value ?? 0) << 24
                    | (MfxLocomotiveIcon348ConfigurationVariable.Value ?? 0) << 16
                    | (MfxLocomotiveIcon349ConfigurationVariable.Value ?? 0) << 8
                    | (MfxLocomotiveIcon350ConfigurationVariable.Value ?? 0)
                    );
            }
            set
            {
                // Each byte cast keeps only the eight bits shifted into place, so the four CVs
                // together hold the full 32-bit value.
                MfxLocomotiveIcon347ConfigurationVariable.Value = (byte)((uint)value >> 24);
                MfxLocomotiveIcon348ConfigurationVariable.Value = (byte)((uint)value >> 16);
                MfxLocomotiveIcon349ConfigurationVariable.Value = (byte)((uint)value >> 8);
                MfxLocomotiveIcon350ConfigurationVariable.Value = (byte)value;
            }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Mfx Locomotive Icon".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] MfxLocomotiveIconCv => new ConfigurationVariable[] {
            new ConfigurationVariable(MfxLocomotiveIcon347ConfigurationVariable, true),
            new ConfigurationVariable(MfxLocomotiveIcon348ConfigurationVariable, true),
            new ConfigurationVariable(MfxLocomotiveIcon349ConfigurationVariable, true),
            new ConfigurationVariable(MfxLocomotiveIcon350ConfigurationVariable, true)
        };

        #endregion Mfx

        #region Sx

        /// <summary>
        /// Provides whether the decoder supports Selectrix.
        /// </summary>
        public override bool HasSelectrix => Decoder.Model.HasFeatureProtocolSx;

        private BrilaTor.Models.Decoders.ConfigurationVariable IsSelectrixEnabledConfigurationVariable
        {
            get
            {
                if (isSelectrixEnabledConfigurationVariable is null)
                {
                    isSelectrixEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit4, "Active Protocols", "Selectrix", 0);
                }
                return isSelectrixEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets if Selectrix is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public override bool IsSelectrixEnabled
        {
            get { return (IsSelectrixEnabledConfigurationVariable.Value ?? IsSelectrixEnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsSelectrixEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Selectrix Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] IsSelectrixEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsSelectrixEnabledConfigurationVariable, true)
        };

        #endregion Sx

        #region M

        /// <summary>
        /// Gets the configuration variable related to the "Is Motorola Enabled".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaEnabled12_3ConfigurationVariable
        {
            get
            {
                if (isMotorolaEnabled12_3ConfigurationVariable is null)
                {
                    isMotorolaEnabled12_3ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit3, "Active Protocols", "Motorola", 0);
                }
                return isMotorolaEnabled12_3ConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets if Motorola is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public override bool IsMotorolaEnabled
        {
            get { return (IsMotorolaEnabled12_3ConfigurationVariable.Value ?? IsMotorolaEnabled12_3ConfigurationVariable.DefaultValue) == 1; }
            set { IsMotorolaEnabled12_3ConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Motorola Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] IsMotorolaEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsMotorolaEnabled12_3ConfigurationVariable, true)
        };

        /// <summary>
        /// Provides whether the decoder supports more than one motorola address.
        /// </summary>
        public override bool HasMultipleMotorolaAddresses => true;

        /// <summary>
        /// Provides whether the decoder supports the additional motorola address 2.
        /// </summary>
        public override bool HasMotorolaAddress2 => true;

        /// <summary>
        /// Gets the configuration variable related to the "Motorola Address 2".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable MotorolaAddress2ConfigurationVariable
        {
            get
            {
                if (motorolaAddress2ConfigurationVariable is null)
                {
                    // Default value 12, where addresses 3 and 4 default to 0.
                    motorolaAddress2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 47, eConfigurationVariableType.Byte8, "Motorola 1. trinäre Adresse", "Motorola", 12);
                }
                return motorolaAddress2ConfigurationVariable;
            }
        }

        /// <summary>
        /// Provides the additional configurated motorola address 2.
        /// </summary>
        public override byte MotorolaAddress2
        {
            // Unlike the boolean flags, the raw byte is passed through with no range check in
            // either direction.
            get { return MotorolaAddress2ConfigurationVariable.Value ?? MotorolaAddress2ConfigurationVariable.DefaultValue; }
            set { MotorolaAddress2ConfigurationVariable.Value = value; }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Motorola Address 2".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] MotorolaAddress2Cv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(MotorolaAddress2ConfigurationVariable, true)
        };

        /// <summary>
        /// Provides whether the decoder supports the additional motorola address 3.
        /// </summary>
        public override bool HasMotorolaAddress3 => true;

        /// <summary>
        /// Gets the configuration variable related to the "Motorola Address 3".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable MotorolaAddress3ConfigurationVariable
        {
            get
            {
                if (motorolaAddress3ConfigurationVariable is null)
                {
                    motorolaAddress3ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 48, eConfigurationVariableType.Byte8, "Motorola 2. trinäre Adresse", "Motorola", 0);
                }
                return motorolaAddress3ConfigurationVariable;
            }
        }

        /// <summary>
        /// Provides the additional configurated motorola address 3.
        /// </summary>
        public override byte MotorolaAddress3
        {
            get { return MotorolaAddress3ConfigurationVariable.Value ?? MotorolaAddress3ConfigurationVariable.DefaultValue; }
            set { MotorolaAddress3ConfigurationVariable.Value = value; }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Motorola Address 3".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] MotorolaAddress3Cv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(MotorolaAddress3ConfigurationVariable, true)
        };

        /// <summary>
        /// Provides whether the decoder supports the additional motorola address 4.
        /// </summary>
        public override bool HasMotorolaAddress4 => true;

        /// <summary>
        /// Gets the configuration variable related to the "Motorola Address 4".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable MotorolaAddress4ConfigurationVariable
        {
            get
            {
                if (motorolaAddress4ConfigurationVariable is null)
                {
                    motorolaAddress4ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.Byte8, "Motorola 3. trinäre Adresse", "Motorola", 0);
                }
                return motorolaAddress4ConfigurationVariable;
            }
        }

        /// <summary>
        /// Provides the additional configurated motorola address 4.
        /// </summary>
        public override byte MotorolaAddress4
        {
            get { return MotorolaAddress4ConfigurationVariable.Value ?? MotorolaAddress4ConfigurationVariable.DefaultValue; }
            set { MotorolaAddress4ConfigurationVariable.Value = value; }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Motorola Address 4".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public override ConfigurationVariable[] MotorolaAddress4Cv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(MotorolaAddress4ConfigurationVariable, true)
        };

        #endregion M

        #region Intellimatic

        /// <summary>
        /// Provides whether the decoder supports intellimatic.
        /// </summary>
        public bool HasIntellimatic => true;

        /// <summary>
        /// Gets the configuration variable related to the "Is Intellimatic Enabled".
        /// </summary>
        /// <returns>A ConfigurationVariable value.</returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsIntellimaticEnabledConfigurationVariable
        {
            get
            {
                if (isIntellimaticEnabledConfigurationVariable is null)
                {
                    // CV 50 bit 7 switches program execution on and off; the stored programs
                    // themselves are separate from this flag.
                    isIntellimaticEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit7, "Use Intellimatic", "", 0);
                }
                return isIntellimaticEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets if Intellimatic is enabled.
        /// </summary>
        /// <returns><see langword="true" /> if enabled, otherwise <see langword="false" />.</returns>
        public bool IsIntellimaticEnabled
        {
            get { return (IsIntellimaticEnabledConfigurationVariable.Value ?? IsIntellimaticEnabledConfigurationVariable.DefaultValue) == 1; }
            set { IsIntellimaticEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the configuration variables related to the "Is Intellimatic Enabled".
        /// </summary>
        /// <returns>An array of ConfigurationVariable.</returns>
        public ConfigurationVariable[] IsIntellimaticEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsIntellimaticEnabledConfigurationVariable, true)
        };

        /// <summary>
        /// Parses the flat IntellimaticProgramLines byte stream into programs, only on first use;
        /// later calls keep the cached list even if the underlying CV bytes change. Each 0xFF byte
        /// ends a program, so bytes 01 02 FF 03 FF become two programs, "Programm 1" with {01,02}
        /// and "Programm 2" with {03}.
        /// </summary>
        private void InitIntellimaticPrograms()
        {
            if (intellimaticPrograms is null)
            {
                intellimaticPrograms = new List<IntellimaticProgram>();
                List<byte> lines = new List<byte>();
                foreach (var line in IntellimaticProgramLines)
                {
                    if (line == 0xFF)
                    {
                        // Consecutive 0xFF bytes, or a leading 0xFF, yield no empty program; such
                        // gaps are dropped and the following programs are numbered without them.
                        if (lines.Count > 0)
                        {
                            intellimaticPrograms.Add(new IntellimaticProgram(this)
                            {
                                Name = string.Format("Programm {0}", intellimaticPrograms.Count + 1),
                                ProgramLines = lines.ToArray()
                            });
                        }
                        // Bytes after the last 0xFF never reach a program, so a trailing
                        // unterminated sequence is discarded.
                        lines.Clear();
                    }
                    else
                    {
                        lines.Add(line);
                    }
                }
            }
        }

        /// <summary>
        /// Inverse of InitIntellimaticPrograms: every program, including an empty one, is followed
        /// by 0xFF. An empty program therefore writes a lone 0xFF that will not come back as a
        /// program on the next parse.
        /// </summary>
        private void StoreIntellimaticPrograms()
        {
            List<byte> lines = new List<byte>();
            foreach (var item in intellimaticPrograms)
            {
                lines.AddRange(item.ProgramLines);
                lines.Add(0xFF);
            }
            IntellimaticProgramLines = lines.ToArray();
        }

        /// <summary>
        /// Gets all intellimatic programs.
        /// </summary>
        /// <returns>Returns the intellimatic programs.</returns>
        public IIntellimaticProgram[] GetIntellimaticPrograms()
        {
            // The cache must exist before RemoveIntellimaticProgram touches
            // intellimaticPrograms, as it does not initialise it.
            InitIntellimaticPrograms();
            // A copy of the list is returned, so callers cannot add or remove programs through the
            // array; they must use the add and remove methods.
            IIntellimaticProgram[] intellimaticPrograms = this.intellimaticPrograms.ToArray();
            return intellimaticPrograms;
        }

        /// <summary>
        /// Adds a new intellimatic program.
        /// </summary>
        /// <returns>Returns the new intellimatic program.</returns>
        public IIntellimaticProgram AddIntellimaticProgram()
        {
            // The name uses the current count plus one, so after a removal a new program can take
            // the same name as an existing one, e.g. removing "Programm 1" of two and adding gives
            // a second "Programm 2".
            InitIntellimaticPrograms();
            IntellimaticProgram intellimaticProgram = new IntellimaticProgram(this)
            {
                Name = string.Format("Programm {0}", intellimaticPrograms.Count + 1)
            };
            intellimaticPrograms.Add(intellimaticProgram);
            return intellimaticProgram;
        }

        /// <summary>
        /// Removes an intellimatic program.
        /// </summary>
        /// <param name="intellimaticProgram"></param>
        public void RemoveIntellimaticProgram(IIntellimaticProgram intellimaticProgram)
        {
            // Programs are matched by reference, not by Name, so only the given program is
            // removed even when other programs share its name.
            for (int i = 0; i < intellimaticPrograms.Count; i++)
            {
                if (ReferenceEquals(intellimaticPrograms[i], intellimaticProgram))
                {
                    // Only one entry can be the given program, so the loop stops after removing
                    // it.
                    intellimaticPrograms.RemoveAt(i);
                    break;
                }
            }
        }

        #endregion Intellimatic
    }
}
