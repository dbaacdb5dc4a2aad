/*
 * Exposes decoder configuration variables as typed properties for the Motorola address count, the
 * radio protocol switch and the SUSI bus settings. Each setting fetches its configuration variable
 * object from the decoder on first access, keeps it in a field, and later reads it as the held
 * value or, when none is held, the default given at creation. Setters write back into that same
 * object. The Motorola flags share one CV 61 byte through thresholds, so their setters and resets
 * raise notifications for all three, while SUSI setters notify only themselves. The Cv members
 * wrap the cached object into a new one-element array on each call, except the address 3 and 4
 * ones, which return null.
 */
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Text;
using BrilaTor.Models;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project.Protocol;
using BrilaTor.Models.Abstracts;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.MotorControlTheory;
using Newtonsoft.Json;
using static Xamarin.Essentials.Permissions;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        #region Motorola Address 2 Enabled

        /// <summary>
        /// CV 61 is fetched from Decoder as a whole byte with default 0 on first access and then
        /// kept in its field. The address 2, 3 and 4 properties all read and write this one object.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaAddress2EnabledConfigurationVariable
        {
            get
            {
                if (isMotorolaAddress2EnabledConfigurationVariable == null)
                {
                    isMotorolaAddress2EnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 61, eConfigurationVariableType.Byte8, "Motorola", "Active Adresses", 0);
                }

                return isMotorolaAddress2EnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 61 <br></br>
        /// <br>" 0" = Addresses to 79, with Address 1 to 127 and without Address 2</br>
        /// <br>" 1" =  Address 2 = Address 1 + 1.</br>
        /// <br>" 2" =  Address 3 = Address 1 + 2.</br>
        /// <br>" 3" =  Address 4 = Address 1 + 3.</br>
        /// </summary>
        public override bool IsMotorolaAddress2Enabled
        {
            get
            {
                // Reads the byte as an address count: any held value above 0 switches address 2
                // on. With nothing held, the default 0 applies, so the flag reads false.
                return (IsMotorolaAddress2EnabledConfigurationVariable.Value ?? IsMotorolaAddress2EnabledConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                // Only the assignment below depends on this check. The three notifications after
                // it run on every set, even when nothing changes. Example: with 2 held, setting
                // true writes nothing and 2 stays; setting false writes 0, which also turns
                // addresses 3 and 4 off.
                if (value != IsMotorolaAddress2Enabled)

                    IsMotorolaAddress2EnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);

                // All three flags are derived from the same CV 61 value, so any write can change
                // the other two, and each is announced again.
                OnPropertyChanged(nameof(IsMotorolaAddress2Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress3Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress4Enabled));
            }
        }

        public override ConfigurationVariable[] IsMotorolaAddress2EnabledCv
        {
            get
            {
                // Builds a new one-element array around the cached CV 61 object on every call. In
                // this class, this is the only Cv member that hands out CV 61, because the address
                // 3 and 4 counterparts return null.
                return new ConfigurationVariable[] { new ConfigurationVariable(IsMotorolaAddress2EnabledConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Set CV 61 to "0"
        /// </summary>
        public override void IsMotorolaAddress2EnabledFactoryReset()
        {
            // Restores the default passed at creation (0), which turns addresses 2, 3 and 4 off
            // together. All three flags are therefore announced.
            IsMotorolaAddress2EnabledConfigurationVariable.Value = IsMotorolaAddress2EnabledConfigurationVariable.DefaultValue;

            OnPropertyChanged(nameof(IsMotorolaAddress2Enabled));
            OnPropertyChanged(nameof(IsMotorolaAddress3Enabled));
            OnPropertyChanged(nameof(IsMotorolaAddress4Enabled));
        }

        #endregion

        #region Motorola Address 3 Enabled

        public override bool CanMotorolaAddress3Enabled
        {
            get
            {
                // Constant, so the address 3 option is always reported as available.
                return true;
            }
        }

        /// <summary>
        /// CV 61 <br></br>
        /// <br>" 0" = Addresses to 79, with Address 1 to 127 and without Address 2</br>
        /// <br>" 1" =  Address 2 = Address 1 + 1.</br>
        /// <br>" 2" =  Address 3 = Address 1 + 2.</br>
        /// <br>" 3" =  Address 4 = Address 1 + 3.</br>
        /// </summary>
        public override bool IsMotorolaAddress3Enabled
        {
            get
            {
                // Address 3 needs a held value of at least 2. Example: a held 1 reads as address 2
                // on and address 3 off; a held 3 reads as on.
                return (IsMotorolaAddress2EnabledConfigurationVariable.Value ?? IsMotorolaAddress2EnabledConfigurationVariable.DefaultValue) > 1;
            }
            set
            {
                // As with address 2, only the write is guarded. True writes 2 and false writes 1.
                // Example: with 3 held, setting false writes 1, which keeps address 2 and drops
                // address 4. With 0 held, setting true writes 2, which also switches address 2 on.
                if (value != IsMotorolaAddress3Enabled)

                    IsMotorolaAddress2EnabledConfigurationVariable.Value = (byte)(value ? 2 : 1);

                // Writing 1 or 2 can flip address 2 or address 4 as a side effect, so all three
                // are announced.
                OnPropertyChanged(nameof(IsMotorolaAddress2Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress3Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress4Enabled));
            }
        }

        public override ConfigurationVariable[] IsMotorolaAddress3EnabledCv
        {
            get
            {
                // Gives null instead of an array. Callers must expect null here; CV 61 is reached
                // through IsMotorolaAddress2EnabledCv.
                return null;
            }
        }

        /// <summary>
        /// Set CV 61 to "0"
        /// </summary>
        public override void IsMotorolaAddress3EnabledFactoryReset()
        {
            // Addresses 2 to 4 share CV 61, so this reset calls the address 2 reset. That call
            // writes the default and notifies all three flags.
            IsMotorolaAddress2EnabledFactoryReset();
        }

        #endregion

        #region Motorola Address 4 Enabled

        public override bool CanMotorolaAddress4Enabled
        {
            get
            {
                // Constant, so the address 4 option is always reported as available.
                return true;
            }
        }

        /// <summary>
        /// CV 61 <br></br>
        /// <br>" 0" = Addresses to 79, with Address 1 to 127 and without Address 2</br>
        /// <br>" 1" =  Address 2 = Address 1 + 1.</br>
        /// <br>" 2" =  Address 3 = Address 1 + 2.</br>
        /// <br>" 3" =  Address 4 = Address 1 + 3.</br>
        /// </summary>
        public override bool IsMotorolaAddress4Enabled
        {
            get
            {
                // Address 4 needs a held value of 3 or more. No setter here writes above 3, so 3
                // is the highest count produced through these properties.
                return (IsMotorolaAddress2EnabledConfigurationVariable.Value ?? IsMotorolaAddress2EnabledConfigurationVariable.DefaultValue) > 2;
            }
            set
            {
                // Only the write is guarded. True writes 3, which switches addresses 2, 3 and 4
                // on; false writes 2, which keeps addresses 2 and 3. Example: with 0 held, setting
                // true jumps straight to 3.
                if (value != IsMotorolaAddress4Enabled)

                    IsMotorolaAddress2EnabledConfigurationVariable.Value = (byte)(value ? 3 : 2);

                OnPropertyChanged(nameof(IsMotorolaAddress2Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress3Enabled));
                OnPropertyChanged(nameof(IsMotorolaAddress4Enabled));
            }
        }

        public override ConfigurationVariable[] IsMotorolaAddress4EnabledCv
        {
            get
            {
                // Null, like the address 3 variant; CV 61 is only wrapped by
                // IsMotorolaAddress2EnabledCv.
                return null;
            }
        }

        /// <summary>
        /// Set CV 61 to "0"
        /// </summary>
        public override void IsMotorolaAddress4EnabledFactoryReset()
        {
            // Same delegation as the address 3 reset: the shared CV 61 returns to its default, and
            // all three flags are announced.
            IsMotorolaAddress2EnabledFactoryReset();
        }


        #endregion

        #region Radio

        public bool HasRadio { get; }

        /// <summary>
        /// Bit 1 of CV 12 is fetched from Decoder with default 1 on first access and then cached.
        /// Radio therefore reads as enabled until some other value is held.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRadioEnabledConfigurationVariable
        {
            get
            {
                if (isRadioEnabledConfigurationVariable == null)
                {
                    isRadioEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit1, "Active Protocols", "Radio", 1);
                }

                return isRadioEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 12
        /// Radio sendertyp
        /// </summary>
        public bool IsRadioEnabled
        {
            get
            {
                // Tests for exactly 1, where most other flags here use > 0. With nothing held, the
                // default 1 makes this true.
                return (IsRadioEnabledConfigurationVariable.Value ?? IsRadioEnabledConfigurationVariable.DefaultValue) == 1;
            }
            set
            {
                // Writes on every set, with no equality check, and raises no property change
                // notification.
                IsRadioEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public ConfigurationVariable[] IsRadioEnabledCv
        {
            get
            {
                // Builds a new array around the cached CV 12 bit object on each call.
                return new[] { new ConfigurationVariable(IsRadioEnabledConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Set CV 12 to "1"
        /// </summary>
        public void IsRadioEnabledFactoryReset()
        {
            // Goes through the setter, which writes 1. That equals the default given at creation,
            // so a reset leaves radio enabled.
            IsRadioEnabled = true;
        }
        #endregion

        #region SUSI

        /// <summary>
        /// SUSI-Protokoll vorhanchein.<br />
        /// Wenn vorhanden kann SUSI-Sektion ueber die virtuellen Fahrzeuginformationen auf dem LCD-Display angezeigt werden.
        /// </summary>
        public virtual bool HasSusiProtocol => Decoder.Model.HasFeatureSusi;

        /// <summary>
        /// CV 112 <br />
        /// Pause zwischen SUSI-Paketen
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolDelayPacketsConfigurationVariable
        {
            get
            {
                if (susiProtocolDelayPacketsConfigurationVariable == null)
                {
                    // CV 112 is fetched from DecoderInternal, not from Decoder as the Motorola and
                    // radio variables are. It is a whole byte with default 0, created on first
                    // access and then reused.
                    susiProtocolDelayPacketsConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 112, eConfigurationVariableType.Byte8, "SUSI Pause zwischen Paketen", "", 0x00);
                }

                return susiProtocolDelayPacketsConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 112 <br />
        /// Pause zwischen SUSI-Paketen
        /// </summary>
        public virtual ushort SusiProtocolDelayPackets
        {
            get
            {
                // Returns the held value, or the default 0 when nothing has been held yet.
                return SusiProtocolDelayPacketsConfigurationVariable.Value ?? SusiProtocolDelayPacketsConfigurationVariable.DefaultValue;
            }
            set
            {
                // The cast keeps only the low 8 bits in the default unchecked context, because the
                // CV holds one byte. Example: 200 is stored as 200, but 300 is stored as 44 (300 −
                // 256).
                SusiProtocolDelayPacketsConfigurationVariable.Value = (byte)value;

                // Only this property is announced, since no other setting here is derived from CV
                // 112.
                OnPropertyChanged(nameof(SusiProtocolDelayPackets));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] SusiProtocolDelayPacketsCv
        {
            get
            {
                // Each call creates a new array and wrapper around the one cached CV 112 object.
                return new[] { new ConfigurationVariable(SusiProtocolDelayPacketsConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 113 <br />
        /// Pause zwischen SUSI-Sendeblöcken
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolDelayTransmissionConfigurationVariable
        {
            get
            {
                if (susiProtocolDelayTransmissionConfigurationVariable == null)
                {
                    // CV 113 follows the same pattern as CV 112: a byte-wide variable from
                    // DecoderInternal with default 0, cached after the first access.
                    susiProtocolDelayTransmissionConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Byte8, "SUSI Pause zwischen Sendeblöcken", "", 0x00);
                }

                return susiProtocolDelayTransmissionConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 113 <br />
        /// Pause zwischen SUSI-Sendeblöcken
        /// </summary>
        public virtual ushort SusiProtocolDelayTransmission
        {
            get
            {
                // Reports 0 until a value is held, because 0 is the default passed at creation.
                return SusiProtocolDelayTransmissionConfigurationVariable.Value ?? SusiProtocolDelayTransmissionConfigurationVariable.DefaultValue;
            }
            set
            {
                // Same single-byte truncation as the CV 112 setter. Example: 256 is stored as 0,
                // and 257 as 1.
                SusiProtocolDelayTransmissionConfigurationVariable.Value = (byte)value;

                OnPropertyChanged(nameof(SusiProtocolDelayTransmission));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] SusiProtocolDelayTransmissionCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiProtocolDelayTransmissionConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 114 <br />
        /// Pause auf Antwortdaten
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolTimeoutResponseConfigurationVariable
        {
            get
            {
                if (susiProtocolTimeoutResponseConfigurationVariable == null)
                {
                    // CV 114 starts from default 0x40 (64), while the other SUSI timing variables
                    // in this class default to 0.
                    susiProtocolTimeoutResponseConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Byte8, "SUSI Timeout für Antworten", "", 0x40);
                }

                return susiProtocolTimeoutResponseConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 114 <br />
        /// Pause auf Antwortdaten
        /// </summary>
        public virtual ushort SusiProtocolTimeoutResponse
        {
            get
            {
                // With nothing held, this reports 64 rather than 0.
                return SusiProtocolTimeoutResponseConfigurationVariable.Value ?? SusiProtocolTimeoutResponseConfigurationVariable.DefaultValue;
            }
            set
            {
                // Truncated to one byte like the other SUSI timing setters. Example: 511 becomes
                // 255.
                SusiProtocolTimeoutResponseConfigurationVariable.Value = (byte)value;

                OnPropertyChanged(nameof(SusiProtocolTimeoutResponse));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] SusiProtocolTimeoutResponseCv
        {
            get
            {
                // Each call creates a new array and wrapper around the cached CV 114 object.
                return new[] { new ConfigurationVariable(SusiProtocolTimeoutResponseConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 120 <br />
        /// SUSI-Taktrate
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolClockSpeedConfigurationVariable
        {
            get
            {
                if (susiProtocolClockSpeedConfigurationVariable == null)
                {
                    // CV 120 is a byte-wide variable from DecoderInternal with default 0, cached
                    // after the first access.
                    susiProtocolClockSpeedConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 120, eConfigurationVariableType.Byte8, "SUSI Taktrate", "", 0x00);
                }

                return susiProtocolClockSpeedConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 120 <br />
        /// SUSI-Taktrate
        /// </summary>
        public virtual ushort SusiProtocolClockSpeed
        {
            get
            {
                return SusiProtocolClockSpeedConfigurationVariable.Value ?? SusiProtocolClockSpeedConfigurationVariable.DefaultValue;
            }
            set
            {
                // Values above 255 keep only their low byte. Example: 320 is stored as 64.
                SusiProtocolClockSpeedConfigurationVariable.Value = (byte)value;

                OnPropertyChanged(nameof(SusiProtocolClockSpeed));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] SusiProtocolClockSpeedCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiProtocolClockSpeedConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 0
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolSendSpeedTargetConfigurationVariable
        {
            get
            {
                if (susiProtocolSendSpeedTargetConfigurationVariable == null)
                {
                    // Bit 0 of CV 115. Each bit of this byte gets its own cached variable object
                    // with the same CV number, here with default 0x01.
                    susiProtocolSendSpeedTargetConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 115, eConfigurationVariableType.Bit0, "SUSI Sendeoptionen 1", "V_Soll", 0x01);
                }

                return susiProtocolSendSpeedTargetConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 0
        /// </summary>
        public virtual bool IsSusiProtocolSendSpeedTarget
        {
            get
            {
                // Any nonzero value counts as set, so the default 0x01 makes this read true before
                // anything is held.
                return (SusiProtocolSendSpeedTargetConfigurationVariable.Value ?? SusiProtocolSendSpeedTargetConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                // Writes 1 or 0 into this bit's object and announces only this property, even
                // though other properties map onto other bits of CV 115.
                SusiProtocolSendSpeedTargetConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendSpeedTarget));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendSpeedTargetCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiProtocolSendSpeedTargetConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 1
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolSendSpeedActualConfigurationVariable
        {
            get
            {
                if (susiProtocolSendSpeedActualConfigurationVariable == null)
                {
                    // Bit 1 of CV 115, a separate object from the bit 0 one, with default 0x01.
                    susiProtocolSendSpeedActualConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 115, eConfigurationVariableType.Bit1, "SUSI Sendeoptionen 1", "V_Ist", 0x01);
                }

                return susiProtocolSendSpeedActualConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 1
        /// </summary>
        public virtual bool IsSusiProtocolSendSpeedActual
        {
            get
            {
                // Reads true by default, for the same reason as bit 0: the default 0x01 is greater
                // than 0.
                return (SusiProtocolSendSpeedActualConfigurationVariable.Value ?? SusiProtocolSendSpeedActualConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                SusiProtocolSendSpeedActualConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendSpeedActual));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendSpeedActualCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiProtocolSendSpeedActualConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Sendeoptionen1 Regler-Geschwindigkeiten bei 1.7.8 unbekannt
        /// </summary>
        public virtual bool HasSusiSettingsSendSpeedLegacyMode
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 7, 8, 0);
            }
        }


        /// <summary>
        /// Sendeoptionen 1 <br />CV 115<br />
        /// Bit 3
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiSettingsSendSpeedLegacyModeConfigurationVariable
        {
            get
            {
                if (susiSettingsSendSpeedLegacyModeConfigurationVariable == null)
                {
                    // 0x73 is 115 in hex, so this is bit 3 of the same CV 115 byte as the other
                    // Sendeoptionen 1 bits. Its default 0x00 makes it read false until a value is
                    // held.
                    susiSettingsSendSpeedLegacyModeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0x00, 0x00, 0x73, eConfigurationVariableType.Bit3, "SUSI Sendeoptionen 1", "Regler-Geschwindigkeiten", 0x00);
                }

                return susiSettingsSendSpeedLegacyModeConfigurationVariable;
            }
        }

        /// <summary>
        /// Sendeoptionen 1 <br />CV 115<br />
        /// Bit 3
        /// </summary>
        public virtual bool IsSusiSettingsSendSpeedLegacyMode
        {
            get
            {
                // Does not consult HasSusiSettingsSendSpeedLegacyMode; the bit reads and writes
                // the same way on any firmware version.
                return (SusiSettingsSendSpeedLegacyModeConfigurationVariable.Value ?? SusiSettingsSendSpeedLegacyModeConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                SusiSettingsSendSpeedLegacyModeConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiSettingsSendSpeedLegacyMode));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiSettingsSendSpeedLegacyModeCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiSettingsSendSpeedLegacyModeConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 2
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiProtocolSendLoadConfigurationVariable
        {
            get
            {
                if (susiProtocolSendLoadConfigurationVariable == null)
                {
                    // Bit 2 of CV 115 with default 0x01, so it reads true until something else is
                    // held.
                    susiProtocolSendLoadConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 115, eConfigurationVariableType.Bit2, "SUSI Sendeoptionen 1", "Relative Last", 0x01);
                }

                return susiProtocolSendLoadConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 2
        /// </summary>
        public virtual bool IsSusiProtocolSendLoad
        {
            get
            {
                // Nonzero means set, the same > 0 test used by the other CV 115 bits.
                return (SusiProtocolSendLoadConfigurationVariable.Value ?? SusiProtocolSendLoadConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                SusiProtocolSendLoadConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendLoad));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendLoadCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiProtocolSendLoadConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 7
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup1ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup1ConfigurationVariable == null)
                {
                    // Bit 7 of CV 115, with default 0x87. The getter only tests for > 0, so this
                    // default reads as true.
                    isSusiProtocolSendFunctionGroup1ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 115, eConfigurationVariableType.Bit7, "SUSI Sendeoptionen 1", "Funktionsgruppe1", 0x87);
                }

                return isSusiProtocolSendFunctionGroup1ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 115<br />
        /// Sendeoptionen 1<br />
        /// Bit 7
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup1
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup1ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup1ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                // Stores 1 or 0 whatever the default was, so after the first set the held value is
                // never 0x87 again.
                IsSusiProtocolSendFunctionGroup1ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup1));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup1Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup1ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 0
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup2ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup2ConfigurationVariable == null)
                {
                    // Bit 0 of CV 116 (Sendeoptionen 2), with default 0x07. Being nonzero, that
                    // default makes the flag read true until a value is held.
                    isSusiProtocolSendFunctionGroup2ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit0, "SUSI Sendeoptionen 2", "Funktionsgruppe 2", 0x07);
                }

                return isSusiProtocolSendFunctionGroup2ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 0
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup2
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup2ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup2ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                // Writes 1 or 0 and announces only this group.
                IsSusiProtocolSendFunctionGroup2ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup2));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup2Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup2ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 1
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup3ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup3ConfigurationVariable == null)
                {
                    // Bit 1 of CV 116, also defaulting to 0x07, so it reads true until a value is
                    // held.
                    isSusiProtocolSendFunctionGroup3ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit1, "SUSI Sendeoptionen 2", "Funktionsgruppe 3", 0x07);
                }

                return isSusiProtocolSendFunctionGroup3ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 1
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup3
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup3ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup3ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup3ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup3));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup3Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup3ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 2
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup4ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup4ConfigurationVariable == null)
                {
                    // Bit 2 of CV 116, with the same nonzero default 0x07, so it starts out
                    // reading true.
                    isSusiProtocolSendFunctionGroup4ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit2, "SUSI Sendeoptionen 2", "Funktionsgruppe 4", 0x07);
                }

                return isSusiProtocolSendFunctionGroup4ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 2
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup4
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup4ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup4ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup4ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup4));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup4Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup4ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 3
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup5ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup5ConfigurationVariable == null)
                {
                    // Bit 3 of CV 116 with default 0x07, again read as true until a value is held.
                    isSusiProtocolSendFunctionGroup5ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit3, "SUSI Sendeoptionen 2", "Funktionsgruppe 5", 0x07);
                }

                return isSusiProtocolSendFunctionGroup5ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 3
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup5
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup5ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup5ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup5ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup5));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup5Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup5ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 4
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup6ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup6ConfigurationVariable == null)
                {
                    // Bit 4 of CV 116, with default 0x01 instead of the 0x07 used for bits 0 to 3.
                    // Both are nonzero, so it also starts out true.
                    isSusiProtocolSendFunctionGroup6ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit4, "SUSI Sendeoptionen 2", "Funktionsgruppe 6", 0x01);
                }

                return isSusiProtocolSendFunctionGroup6ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 4
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup6
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup6ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup6ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup6ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup6));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup6Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup6ConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 5
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup7ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup7ConfigurationVariable == null)
                {
                    // Bit 5 of CV 116 with default 0x01, read as true through the > 0 test until a
                    // value is held.
                    isSusiProtocolSendFunctionGroup7ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit5, "SUSI Sendeoptionen 2", "Funktionsgruppe 7", 0x01);
                }

                return isSusiProtocolSendFunctionGroup7ConfigurationVariable;
            }
        }

        /// <summary>
        /// CV 116<br />
        /// Sendeoptionen 2<br />
        /// Bit 5
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup7
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup7ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup7ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                // Writes 1 or 0 into the bit 5 object and notifies only this property. No other
                // flag is derived from it.
                IsSusiProtocolSendFunctionGroup7ConfigurationVariable.Value = (byte)(value ? 1 : 0);

                OnPropertyChanged(nameof(IsSusiProtocolSendFunctionGroup7));
            }
        }

        /// <summary>
        /// CV-Variable for request and factory reset
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup7Cv
        {
            get
            {
                // Like every other wrapped CV here, each call allocates a fresh array and wrapper
                // around the one cached bit object.
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup7ConfigurationVariable, true) };
            }
        }

        #endregion
    }
}
