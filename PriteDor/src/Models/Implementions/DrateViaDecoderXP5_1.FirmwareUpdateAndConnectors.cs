/*
 * Reads and writes decoder settings stored in configuration variables (CVs) and builds the
 * decoder's connector list. Each CV object is created on first access, cached in a field, and then
 * read or written through byte and bool properties that fall back to the CV's default when no
 * value is loaded. Firmware checks run in a set order: IsFirmwareUpdateAvailable fetches the
 * published firmware through LoadFirmware, compares it with the installed version held in three
 * CVs, and caches the answer; InstallFirmwareUpdate clears both caches and rereads those CVs. The
 * connector array is also cached, and the SUSI mode setters clear it so the next GetConnectors
 * call rebuilds it under the new mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx,
										 ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU,
										 IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade,
										 IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
										 IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement,
										 ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog,
										 IFunctionKeyEventTrigger1, IEquipments
	{
        /// <summary>
        /// Fetches the published firmware only while the cache is empty, and returns true even when
        /// nothing is found; in that case FirmwareUpdateAvailable keeps its previous value.
        /// </summary>
        private async Task<bool> LoadFirmware()
        {
	        if (availableFirmware == null)
		        availableFirmware = await SoftwareVersion.GetSoftwareVersion(Decoder.Model.FirmwareId);

			if(availableFirmware != null)
				FirmwareUpdateAvailable = new[] {availableFirmware == null ? string.Empty : availableFirmware.Version};

			return true;
        }

        public override string[] FirmwareUpdateAvailable
		{
			get => firmwareUpdateAvailable;
			protected set => this.SetProperty(ref firmwareUpdateAvailable, value);
		}

        /// <summary>
        /// Automatic CV reading is switched off while the decoder is flashed and switched back on
        /// before the result is checked.
        /// </summary>
        public override async Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null)
        {
	        Decoder.AutomaticReadConfigurationVariable = false;
	        var response = await Decoder.UpdateFirmware(progressState, data);
	        Decoder.AutomaticReadConfigurationVariable = true;
	        // On failure the caches stay as they are, progressState is told of the error, and
	        // false is returned.
	        if (response)
	        {
		        // Clearing both caches makes the next IsFirmwareUpdateAvailable call look up the
		        // firmware again and compare it with the new installed version.
		        availableFirmware = null;
		        isFirmwareUpdateAvailable = null;

		        await Task.Delay(750);

		        // Waits 750 ms, then rereads the firmware CVs so the installed version built from
		        // CVs 1 to 3 describes the new firmware. The Firmware change notification makes
		        // listeners read it again.
		        await FirmwareConfigurationVariable.Read();
		        await FirmwareVersion1ConfigurationVariable.Read();
		        await FirmwareVersion2ConfigurationVariable.Read();
		        await FirmwareVersion3ConfigurationVariable.Read();

				OnPropertyChanged(nameof(Firmware));
			}
	        else
				progressState.OnError(this, new EventArgs());

			return response;
        }

        /// <summary>
        /// Computed once and cached in a nullable bool until InstallFirmwareUpdate clears it. It is
        /// set to false first, so a failed lookup also stays cached as "no update".
        /// </summary>
        public override bool IsFirmwareUpdateAvailable
		{
			get
			{
				if (isFirmwareUpdateAvailable == null)
				{
					isFirmwareUpdateAvailable = false;

					// RunSync blocks the caller until LoadFirmware finishes, so the first read of
					// this getter can wait on the lookup.
					if (availableFirmware == null)
						AsyncHelpers.RunSync(async () => {
							                     return await LoadFirmware();
						                     });

					if (availableFirmware != null)
					{
						var testAvailableVersion = new Version(availableFirmware.Version);
						var testInstalledVersion = new Version(string.Format("{0}.{1}.{2}.0",
						                                                     FirmwareVersion1ConfigurationVariable.Value ?? FirmwareVersion1ConfigurationVariable.DefaultValue,
						                                                     FirmwareVersion2ConfigurationVariable.Value ?? FirmwareVersion2ConfigurationVariable.DefaultValue,
						                                                     FirmwareVersion3ConfigurationVariable.Value ?? FirmwareVersion3ConfigurationVariable.DefaultValue));

						isFirmwareUpdateAvailable = (testAvailableVersion > testInstalledVersion);
					}
				}
				
				return isFirmwareUpdateAvailable.GetValueOrDefault();
			}
		}

        /// <summary>
        /// Reading this runs the availability check, including any blocking lookup. Release notes
        /// come back only when a newer version exists.
        /// </summary>
        public override string FirmwareUpdateInformation
		{
			get
			{
				if (IsFirmwareUpdateAvailable && availableFirmware != null)
					return availableFirmware.ReleaseNotes.Translation;
				
				return string.Empty;
			}
		}

        /// <summary>
        /// CV 150, default 50. Like the three blocks below, the byte property falls back to
        /// DefaultValue while nothing is loaded, and the setter writes the CV and raises change
        /// notification. The Cv array wraps the CV for the settings view, and FactoryReset writes
        /// the default through the setter so listeners are told.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateAcceleration2ConfigurationVariable
		{
			get
			{
				if (speedRateAcceleration2ConfigurationVariable == null)
					speedRateAcceleration2ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 150, eConfigurationVariableType.Byte8, "ABV 1", "Anfahrverzögerung", 50);

				return speedRateAcceleration2ConfigurationVariable;
			}
		}
        public virtual byte SpeedRateAcceleration2
		{
			get => SpeedRateAcceleration2ConfigurationVariable.Value ?? SpeedRateAcceleration2ConfigurationVariable.DefaultValue;
			set
			{
				SpeedRateAcceleration2ConfigurationVariable.Value = value;
				OnPropertyChanged(nameof(SpeedRateAcceleration2));
			}
		}
		public virtual ConfigurationVariable[] SpeedRateAcceleration2Cv => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateAcceleration2ConfigurationVariable, true) };
		public virtual void SpeedRateAcceleration2FactoryReset()
		{
			SpeedRateAcceleration2 = SpeedRateAcceleration2ConfigurationVariable.DefaultValue;
		}

        /// <summary>
        /// CV 151, default 50, in the same group label as CV 150.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateDeceleration2ConfigurationVariable
		{
			get
			{
				if (speedRateDeceleration2ConfigurationVariable == null)
					speedRateDeceleration2ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 151, eConfigurationVariableType.Byte8, "ABV 1", "Bremsverzögerung", 50);

				return speedRateDeceleration2ConfigurationVariable;
			}
		}
        public virtual byte SpeedRateDeceleration2
		{
			get => SpeedRateDeceleration2ConfigurationVariable.Value ?? SpeedRateDeceleration2ConfigurationVariable.DefaultValue;
			set
			{
				SpeedRateDeceleration2ConfigurationVariable.Value = value;
				OnPropertyChanged(nameof(SpeedRateDeceleration2));
			}
		}
		public virtual ConfigurationVariable[] SpeedRateDeceleration2Cv => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateDeceleration2ConfigurationVariable, true) };
		public virtual void SpeedRateDeceleration2FactoryReset()
		{
			SpeedRateDeceleration2 = SpeedRateDeceleration2ConfigurationVariable.DefaultValue;
		}

        /// <summary>
        /// CV 152, default 80.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateAcceleration3ConfigurationVariable
		{
			get
			{
				if (speedRateAcceleration3ConfigurationVariable == null)
					speedRateAcceleration3ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 152, eConfigurationVariableType.Byte8, "ABV 2", "Anfahrverzögerung", 80);

				return speedRateAcceleration3ConfigurationVariable;
			}
		}
        public virtual byte SpeedRateAcceleration3
		{
			get => SpeedRateAcceleration3ConfigurationVariable.Value ?? SpeedRateAcceleration3ConfigurationVariable.DefaultValue;
			set
			{
				SpeedRateAcceleration3ConfigurationVariable.Value = value;
				OnPropertyChanged(nameof(SpeedRateAcceleration3));
			}
		}
		public virtual ConfigurationVariable[] SpeedRateAcceleration3Cv => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateAcceleration3ConfigurationVariable, true) };
		public virtual void SpeedRateAcceleration3FactoryReset()
		{
			SpeedRateAcceleration3 = SpeedRateAcceleration3ConfigurationVariable.DefaultValue;
		}

        /// <summary>
        /// CV 153, default 80, in the same group label as CV 152.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateDeceleration3ConfigurationVariable
		{
			get
			{
				if (speedRateDeceleration3ConfigurationVariable == null)
					speedRateDeceleration3ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 153, eConfigurationVariableType.Byte8, "ABV 2", "Bremsverzögerung", 80);

				return speedRateDeceleration3ConfigurationVariable;
			}
		}
        public virtual byte SpeedRateDeceleration3
		{
			get => SpeedRateDeceleration3ConfigurationVariable.Value ?? SpeedRateDeceleration3ConfigurationVariable.DefaultValue;
			set
			{
				SpeedRateDeceleration3ConfigurationVariable.Value = value;
				OnPropertyChanged(nameof(SpeedRateDeceleration3));
			}
		}
		public virtual ConfigurationVariable[] SpeedRateDeceleration3Cv => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateDeceleration3ConfigurationVariable, true) };
		public virtual void SpeedRateDeceleration3FactoryReset()
		{
			SpeedRateDeceleration3 = SpeedRateDeceleration3ConfigurationVariable.DefaultValue;
		}

		/// <summary>
		/// Builds the array once and caches it in the field; the local list hides the field until
		/// the last assignment. Connectors named None or IN1 are skipped, and IN1 comes from
		/// GetInputConnector1 instead. Loco processor connectors, when there are any, go at the
		/// end.
		/// </summary>
		public override IConnector[] GetConnectors()
		{
			if (connectors == null)
			{
				var connectors = new List<IConnector>();
				for (var i = 0; i < Decoder.Connectors.Count; i++)
				{
					if (!Decoder.Connectors[i].NamePhysical.Equals(eConnectorPhysical.None) && Decoder.Connectors[i].NamePhysical != eConnectorPhysical.IN1)
					{
						// Socket "65822" hides AUX8 and AUX9 unless the SUSI pins are in logic
						// output mode. Servo mode does not bring them back here.
						if (Decoder.Model.Socket.Equals("65822"))
						{
							if (Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX8 && UseSusiConnectorsAsLogicOutputs == false)
								continue;

							if (Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX9 && UseSusiConnectorsAsLogicOutputs == false)
								continue;
						}
                        else if (Decoder.Model.Socket.Equals("65822") || Decoder.Model.Socket.Equals("662") || Decoder.Model.Socket.Equals("6621"))
                        {
	                        if (Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX3 && UseSusiConnectorsAsLogicOutputs == false && UseSusiConnectorsAsServos == false)
		                        continue;

	                        if (Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX4 && UseSusiConnectorsAsLogicOutputs == false && UseSusiConnectorsAsServos == false)
		                        continue;
						}
						else if(this is DrateViaDecoderXP5_1G)
						{
							if (Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX8 && UseSusiConnectorsAsLogicOutputs == false && UseSusiConnectorsAsServos == false || 
							    Decoder.Connectors[i].NamePhysical == eConnectorPhysical.AUX9 && UseSusiConnectorsAsLogicOutputs == false && UseSusiConnectorsAsServos == false)
								continue;
						}

						connectors.Add(new DrateViaDecoderXP5_1Connector(this, Decoder.Connectors[i]));
					}
				}

				if (LocoProcessor.HasLocoProcessor)
					connectors.AddRange(LocoProcessor.GetConnectors());

				this.connectors = connectors.ToArray();
			}

			return this.connectors;
		}

        /// <summary>
        /// Looks for IN1 only on socket "65822"; other sockets get whatever the field holds. If IN1
        /// is not found, the field stays null and the search runs again on the next call.
        /// </summary>
        public override IConnector GetInputConnector1()
		{
			if (inputConnector1 == null && Decoder.Model.Socket.Equals("65822"))
			{
				for (var i = 0; i < Decoder.Connectors.Count; i++)
				{
					if (Decoder.Connectors[i].NamePhysical.Equals(eConnectorPhysical.IN1))
					{
						inputConnector1 = new DrateViaDecoderXP5_1Connector(this, Decoder.Connectors[i]);
                        break;
                    }
				}
			}
			
			return inputConnector1;
		}

		public override bool CanInterchangeFrontRearLights { get; }

		/// <summary>
		/// Always reads false. The setter ignores the value and raises change notification, so
		/// listeners read false again.
		/// </summary>
		public override bool AreFrontRearLightsInterchanged
		{
			get => false;
			set => OnPropertyChanged(nameof(AreFrontRearLightsInterchanged));
		}
		public override ConfigurationVariable[] AreFrontRearLightsInterchangedCv { get; }

        /// <summary>
        /// Bit 0 of CV 47. Together with bit 1, it sets the mode of the SUSI pins.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable UseSusiConnectorsAsLogicOutputsConfigurationVariable =>
	        useSusiConnectorsAsLogicOutputsConfigurationVariable ??= DecoderInternal.GetConfigurationVariable(0, 0, 47, eConfigurationVariableType.Bit0, "SUSI Alternative", "0: L1/L2 / 1: SUSI");

        /// <summary>
        /// True only when both bits of CV 47 are 0. The modes are: bit0=0 and bit1=0 for logic
        /// outputs, bit0=0 and bit1=1 for servos, and bit0=1 for neither.
        /// </summary>
        public override bool UseSusiConnectorsAsLogicOutputs
		{
			get => (UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value ?? UseSusiConnectorsAsLogicOutputsConfigurationVariable.DefaultValue) == 0 && (UseSusiConnectorsAsServosConfigurationVariable.Value ?? UseSusiConnectorsAsServosConfigurationVariable.DefaultValue) == 0;
			set
			{
				// Writes only on a real change, then drops the connector cache so GetConnectors
				// rebuilds with the new AUX filtering. Both mode properties are notified every
				// time because they share the same bits.
				if (value != UseSusiConnectorsAsLogicOutputs)
				{
					if (value)
					{
						UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value = 0;
                        UseSusiConnectorsAsServosConfigurationVariable.Value = 0;
					}
					else
					{
						// Turning logic mode off selects neither mode (bit0=1, bit1=0), not servo
						// mode.
						UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value = 1;
                        UseSusiConnectorsAsServosConfigurationVariable.Value = 0;
					}

					connectors = null;
					OnPropertyChanged("Connectors");
				}

				OnPropertyChanged(nameof(UseSusiConnectorsAsLogicOutputs));
				OnPropertyChanged(nameof(UseSusiConnectorsAsServos));
			}
		}
		/// <summary>
		/// Lists both bits, since the two together make up the mode.
		/// </summary>
		public override ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv => new[] { new ConfigurationVariable(UseSusiConnectorsAsLogicOutputsConfigurationVariable, true), new ConfigurationVariable(UseSusiConnectorsAsServosConfigurationVariable, true) };


        /// <summary>
        /// Bit 1 of CV 47. It only counts while bit 0 is 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable UseSusiConnectorsAsServosConfigurationVariable =>
	        useSusiConnectorsAsServosConfigurationVariable ??= DecoderInternal.GetConfigurationVariable(0, 0, 47, eConfigurationVariableType.Bit1, "SUSI Alternative", "L1/L2 0: Logik / 1: Servo");

        /// <summary>
        /// True only when bit0=0 and bit1=1.
        /// </summary>
        public override bool UseSusiConnectorsAsServos
		{
			get => (UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value ?? UseSusiConnectorsAsLogicOutputsConfigurationVariable.DefaultValue) == 0 && (UseSusiConnectorsAsServosConfigurationVariable.Value ?? UseSusiConnectorsAsServosConfigurationVariable.DefaultValue) == 1;
			set
			{
				if (value != UseSusiConnectorsAsServos)
				{
					if (value)
					{
						UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value = 0;
                        UseSusiConnectorsAsServosConfigurationVariable.Value = 1;
					}
					else
					{
						// Turning servo mode off also selects neither mode. Example: from (0,1),
						// setting this to false writes (1,0), and both mode getters then read
						// false.
						UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value = 1;
                        UseSusiConnectorsAsServosConfigurationVariable.Value = 0;
					}

					connectors = null;
					OnPropertyChanged("Connectors");
				}

				OnPropertyChanged(nameof(UseSusiConnectorsAsLogicOutputs));
				OnPropertyChanged(nameof(UseSusiConnectorsAsServos));
			}
		}
		public override ConfigurationVariable[] UseSusiConnectorsAsServosCv { get; }

        /// <summary>
        /// CV 203, default 5. The getter falls back to the literal 5 instead of DefaultValue.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1PositionAConfigurationVariable =>
	        servo1PositionAConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 203, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Stellung 1", "Funktionstaste aus", 5);

        public byte Servo1PositionA
		{
			get => Servo1PositionAConfigurationVariable.Value ?? 5;
			set => Servo1PositionAConfigurationVariable.Value = value;
		}
		public ConfigurationVariable[] Servo1PositionACv => new ConfigurationVariable[] { new ConfigurationVariable(Servo1PositionAConfigurationVariable, true) };

		/// <summary>
		/// The full range of one byte.
		/// </summary>
		public uint Servo1PositionAMaximum => 255;

        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1ValueByRailComConsumptionConfigurationVariable =>
	        servo1ValueByRailComConsumptionConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 201, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 DV für absolute Position");

        /// <summary>
        /// CV 205. Its low two bits choose where servo 1 takes its value from, and the other bits
        /// are kept when a source is chosen.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1SettingsConfigurationVariable =>
	        servo1SettingsConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 205, eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Konfiguration");

        public virtual bool HasServo1ValueByConnectorState { get; } = true;
        /// <summary>
        /// Selected when bits 0 and 1 are both 0. Setting true clears only those two bits (example:
        /// 0x07 &amp; 252 = 0x04). Setting false writes nothing and only raises the notifications.
        /// All three source flags are notified because they read the same bits.
        /// </summary>
        public virtual bool IsServo1ValueByConnectorStateEnabled
		{
			get => ((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 3) == 0;
			set
			{
				if (value)
					Servo1SettingsConfigurationVariable.Value = (byte)((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 252);

				OnPropertyChanged(nameof(IsServo1ValueByConnectorStateEnabled));
				OnPropertyChanged(nameof(IsServo1ValueByRailComConsumptionEnabled));
				OnPropertyChanged(nameof(IsServo1ValueByDccAnalogChannelEnabled));
			}
		}
		public virtual ConfigurationVariable[] IsServo1ValueByConnectorStateEnabledCv { get; }

		public virtual bool HasServo1ValueByRailComConsumption { get; } = true;
        /// <summary>
        /// Reads true whenever bit 0 is set, so a low-bit value of 3 also counts as RailCom.
        /// Setting true clears bits 0 and 1 and then sets bit 0 (example: 0x06 becomes 0x05).
        /// Setting false writes nothing.
        /// </summary>
        public virtual bool IsServo1ValueByRailComConsumptionEnabled
		{
			get => ((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 1) > 0;
			set
			{
				if (value)
					Servo1SettingsConfigurationVariable.Value = (byte)(((Servo1SettingsConfigurationVariable.Value ?? Servo1SettingsConfigurationVariable.DefaultValue) & 252) | 1);

				OnPropertyChanged(nameof(IsServo1ValueByConnectorStateEnabled));
				OnPropertyChanged(nameof(IsServo1ValueByRailComConsumptionEnabled));
				OnPropertyChanged(nameof(IsServo1ValueByDccAnalogChannelEnabled));
				OnPropertyChanged(nameof(Servo1ValueByRailComConsumption));
			}
		}
		public virtual ConfigurationVariable[] IsServo1ValueByRailComConsumptionEnabledCv { get; }
    }
}
