/*
 * Exposes decoder settings as typed properties backed by configuration variables, each fetched
 * from Decoder.GetConfigurationVariable on first use and cached in its backing field. The
 * variables covered are the SUSI function flags F22–F28 in bits 0–6 of CV 159, several single bits
 * of CV 50, the servo byte in CV 166 and the blink generator times in CVs 111 and 112. Connectors
 * are built once from Decoder.Connectors plus any loco processor connectors and cached in
 * connectors. The SUSI mode setters first write their variable and then relabel the SUSI clock and
 * data pins through SetConnectorDescription, which can create a missing connector through
 * AddConnector.
 */
using System;
using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
        Interfaces.Project.Protocol.IDirectCurrent,
        Interfaces.Project.Protocol.IRailcom,
        Interfaces.Project.Protocol.IMfx,
        Interfaces.Project.Protocol.ISelectrix,
        Interfaces.Project.Protocol.IMM,
        Interfaces.Project.IFunctionKeys,
        Interfaces.Project.IFunctionKeyManipulation,
        Interfaces.Project.IIntellimatic,
        Interfaces.Project.BrakeControl.IABC,
        Interfaces.Project.BrakeControl.IDC,
        Interfaces.Project.BrakeControl.IConstantBrakingDistance,
        Interfaces.Project.BrakeControl.IShuntingTango,
        Interfaces.Project.IConnectors,
        Interfaces.Project.Effects.IAdvancedConnectorSettings,
        Interfaces.Project.Effects.IBlinkGenerator1,
        Interfaces.Project.Effects.IFade,
        Interfaces.Project.Effects.IEnergySavingLamp,
        Interfaces.Project.Effects.INeonLight,
        Interfaces.Project.Effects.IFireboxesFlicker,
        Interfaces.Project.IExtendedBlinkGenerators,
        Interfaces.Project.Effects.ICoupling,
        Interfaces.Project.Effects.ISmokeUnit,
        Interfaces.Project.Effects.IServo1,
        Interfaces.Project.Effects.IServo2,
        Interfaces.Project.MotorControlTheory.IBaseControlTheory,
        Interfaces.Project.MotorControlTheory.IDynamicPeriode,
        Interfaces.Project.MotorControlTheory.IAnalog,
        Interfaces.Project.MotorControlTheory.ISX,
        Interfaces.Project.MotorControlTheory.IPID,
        Interfaces.Project.IEngineDirectCurrent,
        Interfaces.Project.ILissy,
        Interfaces.Project.IFunctionMappings,
        Interfaces.Project.IErrorLog,
        Interfaces.CommandStation.IDecoderDetail,
        Interfaces.Project.IPowerManagement,
        System.ComponentModel.INotifyPropertyChanged,
        Interfaces.Project.ISimulation,
        Interfaces.Project.IReset,
        Interfaces.Project.IEngineSpeedRate2,
        Interfaces.Project.IEngineSpeedRate3
    {
        // Reported as available for every instance of this decoder, with no model check.
        public bool HasFunctionKeyManipulation => true;

        // The ??= fetches bit 0 of CV 159 only on first access and then returns the cached object,
        // so every property below reads and writes the same variable instance.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction22ConfigurationVariable =>
            isManipulateSusiFunction22ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit0, "Kennzeichnung der Funktionen F22 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction22
        {
            // An unset Value falls back to DefaultValue, and only exactly 1 counts as enabled; for
            // example, Value null with DefaultValue 1 gives true, and Value 0 gives false whatever
            // the default is.
            get => (IsManipulateSusiFunction22ConfigurationVariable.Value ?? IsManipulateSusiFunction22ConfigurationVariable.DefaultValue) == 1;
            // Writes 1 or 0 into the single bit; the cast is needed because Value is a nullable
            // byte.
            set => IsManipulateSusiFunction22ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction22 => true;
        public string IsManipulateSusiFunction22Caption => "F22";
        // Each read builds a new one-element array around the same cached variable, so callers
        // should not keep it expecting identity across reads.
        public ConfigurationVariable[] IsManipulateSusiFunction22Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction22ConfigurationVariable, true)
        };

        // Same pattern as F22, using bit 1 of CV 159.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction23ConfigurationVariable =>
            isManipulateSusiFunction23ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit1, "Kennzeichnung der Funktionen F23 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction23
        {
            get => (IsManipulateSusiFunction23ConfigurationVariable.Value ?? IsManipulateSusiFunction23ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction23ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction23 => true;
        public string IsManipulateSusiFunction23Caption => "F23";
        public ConfigurationVariable[] IsManipulateSusiFunction23Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction23ConfigurationVariable, true)
        };

        // Bit 2 of CV 159.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction24ConfigurationVariable =>
            isManipulateSusiFunction24ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit2, "Kennzeichnung der Funktionen F24 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction24
        {
            get => (IsManipulateSusiFunction24ConfigurationVariable.Value ?? IsManipulateSusiFunction24ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction24ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction24 => true;
        public string IsManipulateSusiFunction24Caption => "F24";
        public ConfigurationVariable[] IsManipulateSusiFunction24Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction24ConfigurationVariable, true)
        };

        // Bit 3 of CV 159.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction25ConfigurationVariable =>
            isManipulateSusiFunction25ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit3, "Kennzeichnung der Funktionen F25 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction25
        {
            get => (IsManipulateSusiFunction25ConfigurationVariable.Value ?? IsManipulateSusiFunction25ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction25ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction25 => true;
        public string IsManipulateSusiFunction25Caption => "F25";
        public ConfigurationVariable[] IsManipulateSusiFunction25Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction25ConfigurationVariable, true)
        };

        // Bit 4 of CV 159.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction26ConfigurationVariable =>
            isManipulateSusiFunction26ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit4, "Kennzeichnung der Funktionen F26 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction26
        {
            get => (IsManipulateSusiFunction26ConfigurationVariable.Value ?? IsManipulateSusiFunction26ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction26ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction26 => true;
        public string IsManipulateSusiFunction26Caption => "F26";
        public ConfigurationVariable[] IsManipulateSusiFunction26Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction26ConfigurationVariable, true)
        };

        // Bit 5 of CV 159.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction27ConfigurationVariable =>
            isManipulateSusiFunction27ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit5, "Kennzeichnung der Funktionen F27 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction27
        {
            get => (IsManipulateSusiFunction27ConfigurationVariable.Value ?? IsManipulateSusiFunction27ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction27ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction27 => true;
        public string IsManipulateSusiFunction27Caption => "F27";
        public ConfigurationVariable[] IsManipulateSusiFunction27Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction27ConfigurationVariable, true)
        };

        // Bit 6 of CV 159, the last of the seven function flags sharing this byte.
        private BrilaTor.Models.Decoders.ConfigurationVariable IsManipulateSusiFunction28ConfigurationVariable =>
            isManipulateSusiFunction28ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 159,
                eConfigurationVariableType.Bit6, "Kennzeichnung der Funktionen F28 zur Übergabe an SUSI", "0: aus, 1: ein");

        public bool IsManipulateSusiFunction28
        {
            get => (IsManipulateSusiFunction28ConfigurationVariable.Value ?? IsManipulateSusiFunction28ConfigurationVariable.DefaultValue) == 1;
            set => IsManipulateSusiFunction28ConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public bool HasManipulateSusiFunction28 => true;
        public string IsManipulateSusiFunction28Caption => "F28";
        public ConfigurationVariable[] IsManipulateSusiFunction28Cv => new[]
        {
            new ConfigurationVariable(IsManipulateSusiFunction28ConfigurationVariable, true)
        };

        // Offered only when the decoder model reports the SUSI-as-auxiliary feature; the property
        // below does not check this itself.
        public override bool CanUseSusiConnectorsAsLogicOutputs => Decoder.Model.HasFeatureSusiAsAuxiliary;

        // Bit 4 of CV 50, a byte shared with the PWM frequency, light swap, SUSI input and A8
        // settings below.
        public BrilaTor.Models.Decoders.ConfigurationVariable UseSusiConnectorsAsLogicOutputsConfigurationVariable =>
            useSusiConnectorsAsLogicOutputsConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit4,
                "SUSI = SUSI " + "SUSI = A3 / A4 Ausgabe Function Mapping - Tabelle");

        public override bool UseSusiConnectorsAsLogicOutputs
        {
            // Unlike the F22–F28 flags, there is no DefaultValue fallback here, so an unset
            // variable reads as false.
            get => UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value == 1;
            set
            {
                // The variable is written first, and the connector labels are updated only
                // afterwards.
                UseSusiConnectorsAsLogicOutputsConfigurationVariable.Value = (byte?)(value ? 1 : 0);

                // When enabled, SUSICLK takes the AUX3 label and SUSIDATA the AUX4 label; when
                // disabled, both labels are cleared. Clearing to an empty string also empties any
                // other connector whose label is already empty, which changes nothing.
                SetConnectorDescription(eConnectorPhysical.SUSICLK, value ? Translation.GetTranslation("eConnectorPhysical.AUX3", false) : string.Empty);
                SetConnectorDescription(eConnectorPhysical.SUSIDATA, value ? Translation.GetTranslation("eConnectorPhysical.AUX4", false) : string.Empty);
            }
        }

        public override ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv => new[]
        {
            new ConfigurationVariable(UseSusiConnectorsAsLogicOutputsConfigurationVariable, true)
        };

        // Builds the list only while connectors is null: decoder connectors come first, then loco
        // processor connectors. Later calls return the same array, so changes to
        // Decoder.Connectors are not picked up unless AddConnector replaces the array.
        public override IConnector[] GetConnectors()
        {
            if (connectors == null)
            {
                var connectorList = new List<IConnector>();
                foreach (var decoderConnector in Decoder.Connectors)
                {
                    connectorList.Add(new Connector(this, decoderConnector));
                }

                if (LocoProcessor.HasLocoProcessor)
                {
                    connectorList.AddRange(LocoProcessor.GetConnectors());
                }

                connectors = connectorList.ToArray();
            }

            return connectors;
        }

        // Returns the first existing connector with the same name instead of creating a duplicate.
        // Calling GetConnectors here also guarantees that connectors is non-null before it is
        // copied below.
        public IConnector AddConnector(eConnectorName connectorName)
        {
            // test if connector already exists
            foreach (var existingConnector in GetConnectors())
            {
                if (existingConnector.Name == connectorName)
                {
                    return existingConnector;
                }
            }

            // If the decoder model has no connector with this name, one is created with default
            // type and state and added to Decoder.Connectors, so both the decoder and this wrapper
            // hold it.
            var decoderConnector = Decoder.GetConnectorByName(connectorName);
            if (decoderConnector == null)
            {
                decoderConnector = new BrilaTor.Models.Decoders.Connector(connectorName, default(eConnectorType), default(eConnectorState));
                Decoder.Connectors.Add(decoderConnector);
            }

            var newConnector = new Connector(this, decoderConnector);

            // The cached array has a fixed length, so it is copied into a list, extended and
            // replaced. Callers still holding the old array do not see the new connector.
            var tempList = new List<IConnector>();
            tempList.AddRange(connectors);
            tempList.Add(newConnector);
            connectors = tempList.ToArray();

            return newConnector;
        }

        #region HasHighPwmFrequency
        // Always offered on this decoder.
        public override bool CanUseHighPwmFrequency => true;
        // Bit 3 of CV 50; by its description, 0 selects 156 Hz and 1 selects 24 kHz.
        public BrilaTor.Models.Decoders.ConfigurationVariable UseHighPwmFrequencyConfigurationVariable =>
            useHighPwmFrequencyConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit3,
                "Frequenz Licht A1 bis A7", "0: 156Hz, 1: 24KHz");             

        public override bool UseHighPwmFrequency
        {
            // No default fallback, so an unset variable reads as the 156 Hz setting.
            get => UseHighPwmFrequencyConfigurationVariable.Value == 1;
            set => UseHighPwmFrequencyConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        // Display text derived from the bit; it follows the getter, including its false reading
        // when the variable is unset.
        public override string UseHighPwmFrequencyText => UseHighPwmFrequency ? "24 KHz" : "156 Hz";
        public override ConfigurationVariable[] UseHighPwmFrequencyCv => new[]
        {
            new ConfigurationVariable(UseHighPwmFrequencyConfigurationVariable, true)
        };
        #endregion

        #region AreFrontRearLightsInterchanged
        public override bool CanInterchangeFrontRearLights => true;
        // Bit 2 of CV 50.
        public BrilaTor.Models.Decoders.ConfigurationVariable AreFrontRearLightsInterchangedConfigurationVariable =>
            areFrontRearLightsInterchangedConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit2, "Lichtausgänge tauschen");

        public override bool AreFrontRearLightsInterchanged
        {
            // Falls back to DefaultValue when unset, like the SUSI function flags.
            get => (AreFrontRearLightsInterchangedConfigurationVariable.Value ?? AreFrontRearLightsInterchangedConfigurationVariable.DefaultValue) == 1;
            set => AreFrontRearLightsInterchangedConfigurationVariable.Value = (byte?)(value ? 1 : 0);
        }

        public override ConfigurationVariable[] AreFrontRearLightsInterchangedCv => new[]
        {
            new ConfigurationVariable(AreFrontRearLightsInterchangedConfigurationVariable, true)
        };
        #endregion

        // Offered only when the decoder model reports the SUSI-as-input feature.
        public override bool CanUseSusiConnectorsAsLogicInputs => Decoder.Model.HasFeatureSusiAsInput;
        // Bit 5 of CV 50.
        public BrilaTor.Models.Decoders.ConfigurationVariable SusiConnectorsAsLogicInputsConfigurationVariable =>
            susiConnectorsAsLogicInputsConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit5,
                "SUSI = SUSI SUSI DATA = Eing.1, CLK = Eing.e");
        public override bool UseSusiConnectorsAsLogicInputs
        {
            get => SusiConnectorsAsLogicInputsConfigurationVariable.Value == 1;
            set
            {
                // The variable is written before the pins are relabeled, as in the output mode.
                SusiConnectorsAsLogicInputsConfigurationVariable.Value = (byte?)(value ? 1 : 0);

                SetConnectorDescription(eConnectorPhysical.SUSIDATA, value ? Translation.GetTranslation("label.connectorInputI", false) : string.Empty);
                SetConnectorDescription(eConnectorPhysical.SUSICLK, value ? Translation.GetTranslation("label.connectorInputII", false) : string.Empty);
            }
        }

        public override ConfigurationVariable[] SusiConnectorsAsLogicInputsCv => new[]
        {
            new ConfigurationVariable(SusiConnectorsAsLogicInputsConfigurationVariable, true)
        };

        #region UseSusiConnectorsAsServos
        // A whole byte, CV 166, rather than a single bit; its description lists the values SUSI =
        // 1, A6 = 64 and A7 = 128.
        public BrilaTor.Models.Decoders.ConfigurationVariable UseSusiConnectorsAsServosConfigurationVariable =>
            useSusiConnectorsAsServosConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 166, eConfigurationVariableType.Byte8,
                "Servosteuerung über","SUSI = 1, A6 = 64, A7 = 128");
        // Offered only when the decoder model reports the SUSI-as-servo feature.
        public override bool CanUseSusiConnectorsAsServos => Decoder.Model.HasFeatureSusiAsServo;

        public override bool UseSusiConnectorsAsServos
        {
            // True only if the stored value is exactly 1, 129 or 193. Null is mapped to 255, which
            // is not in the list, so an unset variable reads as false. For example, 129 is found
            // at index 1 and gives true; 64 gives -1 and false.
            get => Array.IndexOf(new[] { (byte)1, (byte)129, (byte)193 }, UseSusiConnectorsAsServosConfigurationVariable.Value ?? 255) > -1;
            set
            {
                // Overwrites the whole byte with 1 or 0. Enabling when the value is 129 therefore
                // stores 1, and disabling clears every bit, including the A6 and A7 values.
                UseSusiConnectorsAsServosConfigurationVariable.Value = (byte?)(value ? 1 : 0);

                SetConnectorDescription(eConnectorPhysical.SUSICLK, value ? Translation.GetTranslation("label.connectorServoI", false) : string.Empty);
                SetConnectorDescription(eConnectorPhysical.SUSIDATA, value ? Translation.GetTranslation("label.connectorServoII", false) : string.Empty);
            }
        }

        public override ConfigurationVariable[] UseSusiConnectorsAsServosCv => new[]
        {
            new ConfigurationVariable(UseSusiConnectorsAsServosConfigurationVariable, true)
        };
        #endregion

        // Gives the label to the connector with this name and clears the same label from every
        // other connector, so a given non-empty label ends up on at most one connector. For
        // example, labeling SUSICLK as AUX3 removes AUX3 from whichever connector held it before.
        // If no connector has the name, AddConnector creates it and then receives the label.
        protected void SetConnectorDescription(eConnectorName connector, string description)
        {
            var foundConnector = false;
            foreach (var existingConnector in GetConnectors())
            {
                if (existingConnector.Name == connector)
                {
                    existingConnector.Description = description;
                    foundConnector = true;
                }
                else if (existingConnector.Description.Equals(description))
                {
                    existingConnector.Description = string.Empty;
                }
            }

            if (!foundConnector)
            {
                AddConnector(connector).Description = description;
            }
        }

        // Always reported as present on this decoder.
        public override bool HasAux8 => true;

        // Output and input are two readings of one bit: output mode is simply the negation of
        // input mode, so setting either one changes both.
        public override bool UseAux8ConnectorForLogicOutput
        {
            get => !UseAux8ConnectorForLogicInput;
            set => UseAux8ConnectorForLogicInput = !value;
        }

        public override bool UseAux8ConnectorForLogicInput
        {
            // Not cached: bit 6 of CV 50 is looked up again on every get and set. No default
            // fallback is applied, so an unset bit reads as output mode.
            get => Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit6, "A8 Ausgang mit Logikpegel").Value == 1;
            set => Decoder.GetConfigurationVariable(0, 0, 50, eConfigurationVariableType.Bit6, "A8 Ausgang mit Logikpegel").Value = (byte?)(value ? 1 : 0);
        }

        // Always reported as available.
        public bool HasBlinkGenerator1 => true;

        public ConfigurationVariable[] BlinkGenerator1OnTimeCv => new[]
        {
            new ConfigurationVariable(BlinkGenerator1OnTimeConfigurationVariable, true)
        };

        // CV 111 with default 5, counted in 100 ms steps according to its description; through the
        // 0.1 multiplier below, the default 5 corresponds to 0.5.
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OnTimeConfigurationVariable =>
            blinkGenerator1OnTimeConfigurationVariable ??=
                Decoder.GetConfigurationVariable(0, 0, 111, eConfigurationVariableType.Byte8, "Blinkgenerator Einschaltzeit", "In 100ms Schritten", 5);

        public byte BlinkGenerator1OnTime
        {
            // Falls back to DefaultValue while no value has been read or set.
            get => BlinkGenerator1OnTimeConfigurationVariable.Value ?? BlinkGenerator1OnTimeConfigurationVariable.DefaultValue;
            set => BlinkGenerator1OnTimeConfigurationVariable.Value = value;            
        }

        // Matches the full range of the byte value.
        public uint BlinkGenerator1OnTimeMaximum => 255;

        public double BlinkGenerator1OnTimeMultiplier => 0.1;

        // Writes the default back as an explicit Value, so later reads no longer depend on the
        // fallback in the getter.
        public virtual void BlinkGenerator1OnTimeFactoryReset()
        {
            BlinkGenerator1OnTimeConfigurationVariable.Value = BlinkGenerator1OnTimeConfigurationVariable.DefaultValue;
        }

        // Virtual, so a subtype can report that the separate off time is not available.
        public virtual bool HasBlinkGenerator1OffTime => true;

        public ConfigurationVariable[] BlinkGenerator1OffTimeCv => new[]
        {
            new ConfigurationVariable(BlinkGenerator1OffTimeConfigurationVariable, true)
        };

        // CV 112, the off-time counterpart of CV 111, with the same default of 5 steps of 100 ms.
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OffTimeConfigurationVariable =>
            blinkGenerator1OffTimeConfigurationVariable ??=
                Decoder.GetConfigurationVariable(0, 0, 112, eConfigurationVariableType.Byte8, "Blinkgenerator Ausschaltzeit", "In 100ms Schritten", 5);
    }
}
