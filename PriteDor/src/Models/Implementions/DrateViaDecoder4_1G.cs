/*
 * Adapts one decoder model to the project's editing interfaces. It exposes its configuration
 * variables as typed properties for four servos, consumption, energy storage, emergency braking
 * and two function-key event triggers. Each property wraps a ConfigurationVariable fetched from
 * the decoder on first use and cached in a private field, falling back to a default while Value is
 * null. Servo outputs are stored as byte indices that two private lookups translate to and from
 * connector names, and each mapping change relabels the connector list. The constructor rebuilds
 * those labels after a block of CVs is read, and ConvertSimpleMappingToComplexMapping moves
 * key-based servo assignments into complex mapping entries.
 */
using System;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using BrilaTor.Translation;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Builds on the sound-capable base by adding servos 3 and 4, consumption settings, emergency
    /// braking and two function-key event triggers. It also overrides the base's servo 1 and 2
    /// members and its energy-store members so they read and write this model's own CV addresses.
    /// </summary>
    public class DrateViaDecoder4_1G : DrateViaDecoder4_1Sound, IServo3, IServo4, IConsumption1, IEmergencyBrakeDeceleration, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2
    {
        #region Field members
        /// <summary>
        /// Holds the decoder's HasSound flag once the constructor has copied it, so the HasSound
        /// property can answer without going back to the decoder.
        /// </summary>
        private bool? hasSound;
        /// <summary>
        /// Backing fields for the ConfigurationVariable properties below. Each stays null until its
        /// property is first read; that read fetches the CV from the decoder and keeps it, so every
        /// later read and write goes to the same object.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable servo1MappedToConnectorConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo1MappedToFunctionKeyConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo2MappedToConnectorConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo2MappedToFunctionKeyConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo3PositionAConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo3PositionBConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo3SpeedConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo3MappedToConnectorConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo3MappedToFunctionKeyConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo4PositionAConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo4PositionBConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo4SpeedConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo4MappedToConnectorConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable servo4MappedToFunctionKeyConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable consumption1TimeConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable consumption1EmptySpeedConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable powerLostBatteryTimeoutConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable powerBatteryChargingOffsetConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable emergencyBrakeDecelerationConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable hasFunctionKeyEventTrigger1ConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionKeyEventTrigger1EnabledConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyEventTrigger1FunctionKeyOnConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyEventTrigger1FunctionKeyOffConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable hasFunctionKeyEventTrigger2ConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyEventTrigger2FunctionKeyOnConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyEventTrigger2FunctionKeyOffConfigurationVariable;
        #endregion

        /// <summary>
        /// Empty array, so no connector is offered as a RailCom consumption source for servo 3.
        /// This matches HasServo3ValueByRailComConsumption being false.
        /// </summary>
        public virtual eConnectorLogical[] Servo3PossibleRailComConsumption { get; } = new eConnectorLogical[] { };

        /// <summary>
        /// Empty for servo 4 as well, in line with HasServo4ValueByRailComConsumption being false.
        /// </summary>
        public virtual eConnectorLogical[] Servo4PossibleRailComConsumption { get; } = new eConnectorLogical[] { };

        /// <summary>
        /// Scales the raw PowerLostBatteryTimeout byte, whose CV is described as counting 100 ms
        /// steps. The default of 20 therefore shows as 20 × 0.1 = 2.0.
        /// </summary>
        public override double PowerLostBatteryTimeoutMultiplier { get; } = 0.1;

        /// <summary>
        /// Takes the concrete decoder model because it needs that type's HasSound flag and
        /// BlockCvsReaded event. The base constructor keeps the decoder, and later members reach it
        /// as Decoder.
        /// </summary>
        public DrateViaDecoder4_1G(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1_G decoder) : base(decoder)
        {
            // Copied at construction, so the HasSound getter normally finds a cached value and
            // never calls the decoder again.
            hasSound = decoder.HasSound;

            // After a block of CVs has been read, the connector labels for each servo are rebuilt
            // from the fresh mapping bytes. A servo is skipped while its
            // HasServoNMappedToConnector is false, which for all four servos means complex mapping
            // is off, so labels are only touched while connector assignments are in force.
            decoder.BlockCvsReaded += (sender, e) =>
            {
                if (HasServo1MappedToConnector)
                    SetServo1MappedToConnectorDescription();

                if (HasServo2MappedToConnector)
                    SetServo2MappedToConnectorDescription();

                if (HasServo3MappedToConnector)
                    SetServo3MappedToConnectorDescription();

                if (HasServo4MappedToConnector)
                    SetServo4MappedToConnectorDescription();
            };
        }

        public override bool HasSound
        {
            // When the cache is still null, the right side of ?? reads Decoder.HasSound, stores it
            // in the field and casts the assigned value to bool. Otherwise the value captured in
            // the constructor is returned.
            get => (hasSound ?? (bool)(hasSound = Decoder.HasSound));
        }

        /// <summary>
        /// Volume control by potentiometer is reported exactly when the decoder is a sound variant.
        /// </summary>
        public override bool HasVolumeControlByPotentiometer => IsSound;

        /// <summary>
        /// Servos 1 and 2 are fixed features of this class, so these flags are constants rather
        /// than values read from a CV.
        /// </summary>
        public override bool HasServo1 => true;

        public override bool HasServo2 => true;

        public override string Product
        {
            get
            {
                // Starts from the base product text. For sound variants it appends a second line
                // with the name of a decoder model looked up by two fixed identifiers.
                var product = base.Product;
                if (IsSound)
                {
                    // The model lookup is asynchronous but a property getter cannot await, so
                    // AsyncHelpers.RunSync blocks the calling thread until the lookup finishes.
                    var decoderModel = AsyncHelpers.RunSync(async () => await DecoderModel.GetDecoderModel("A2000000", "24165000"));
                    // When the lookup yields null, the base text is returned unchanged.
                    if (decoderModel != null)
                    {
                        // Gives the base text, a line break, then " + " and the looked-up name.
                        product += $"\n + {decoderModel.Name}";
                    }
                }
                return product;
            }
        }

        /// <summary>
        /// Runs the base conversion first. Only if it reports success does it turn each servo's
        /// function-key assignment into a complex mapping entry. The base result is returned
        /// unchanged either way.
        /// </summary>
        public override async Task<bool> ConvertSimpleMappingToComplexMapping()
        {
            var returnValue = await base.ConvertSimpleMappingToComplexMapping();

            if (returnValue)
            {
                // Every servo goes through the same steps. The key assigned in simple mode is read
                // before the connector is changed, and only keys numbered below 45 are carried
                // over. Servo 1 goes to SUSIF25, servo 2 to SUSIF26, servo 3 to SUSIF27 and servo
                // 4 to SUSIF28.
                var functionKey = Servo1MappedToFunctionKey;
                // A null key skips the servo; this happens when the stored byte matches no
                // function key, for example 255 after the assignment was cleared. A key numbered
                // 12 is converted, while one numbered 45 is left alone.
                if (functionKey != null && functionKey.Number < 45)
                {
                    // Setting the connector writes its index byte (67 for SUSIF25) into the
                    // mapping CV and relabels the connector list through
                    // SetServo1MappedToConnectorDescription.
                    Servo1MappedToConnector = eConnectorPhysical.SUSIF25;
                    // AddFunctionMapping returns the new entry as a general mapping type. It is
                    // cast to the complex type so the key can go into Ons and the connector into
                    // OutsPhysical; any other runtime type would make the cast throw
                    // InvalidCastException.
                    var decoderFunctionMapping = (ZendalixIntelliDrive.ZendalixIntelliDriveFunctionComplexMapping)AddFunctionMapping();
                    decoderFunctionMapping.Ons.Add(functionKey);
                    decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSIF25);
                }

                // The same steps for servo 2, which lands on SUSIF26, stored as index 83.
                functionKey = Servo2MappedToFunctionKey;
                if (functionKey != null && functionKey.Number < 45)
                {
                    Servo2MappedToConnector = eConnectorPhysical.SUSIF26;
                    var decoderFunctionMapping = (ZendalixIntelliDrive.ZendalixIntelliDriveFunctionComplexMapping)AddFunctionMapping();
                    decoderFunctionMapping.Ons.Add(functionKey);
                    decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSIF26);
                }

                // The same steps for servo 3, which lands on SUSIF27, stored as index 99.
                functionKey = Servo3MappedToFunctionKey;
                if (functionKey != null && functionKey.Number < 45)
                {
                    Servo3MappedToConnector = eConnectorPhysical.SUSIF27;
                    var decoderFunctionMapping = (ZendalixIntelliDrive.ZendalixIntelliDriveFunctionComplexMapping)AddFunctionMapping();
                    decoderFunctionMapping.Ons.Add(functionKey);
                    decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSIF27);
                }

                // The same steps for servo 4, which lands on SUSIF28, stored as index 115.
                functionKey = Servo4MappedToFunctionKey;
                if (functionKey != null && functionKey.Number < 45)
                {
                    Servo4MappedToConnector = eConnectorPhysical.SUSIF28;
                    var decoderFunctionMapping = (ZendalixIntelliDrive.ZendalixIntelliDriveFunctionComplexMapping)AddFunctionMapping();
                    decoderFunctionMapping.Ons.Add(functionKey);
                    decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSIF28);
                }
            }

            return returnValue;
        }


        #region //DrateViaDecoder4_1_G members
        /// <summary>
        /// Converts a connector name into the byte stored in the servo mapping CVs. The values
        /// follow a grid: each group of eight connectors in the listed order shares a low value
        /// from 0 to 3, and each step within a group adds 16. So AUX3 is 0 + 2 × 16 = 32, and
        /// SUSIF25, fifth in the fourth group, is 3 + 4 × 16 = 67. Any other name, None included,
        /// gives 255, which still fits the setters' byte cast.
        /// </summary>
        private int GetFunctionMappingOutputIndexForConnectorName(eConnectorName connectorName)
        {
            // Each branch compares the name with Equals against one physical or logical connector
            // member, and the first match decides the result.
            if (connectorName.Equals(eConnectorPhysical.AUX1))
                return 0;
            else if (connectorName.Equals(eConnectorPhysical.AUX2))
                return 16;
            else if (connectorName.Equals(eConnectorPhysical.AUX3))
                return 32;
            else if (connectorName.Equals(eConnectorPhysical.AUX4))
                return 48;
            else if (connectorName.Equals(eConnectorPhysical.AUX5))
                return 64;
            else if (connectorName.Equals(eConnectorPhysical.AUX6))
                return 80;
            else if (connectorName.Equals(eConnectorPhysical.AUX7))
                return 96;
            else if (connectorName.Equals(eConnectorPhysical.AUX8))
                return 112;
            else if (connectorName.Equals(eConnectorPhysical.AUX0_FRONT))
                return 1;
            else if (connectorName.Equals(eConnectorPhysical.AUX0_REAR))
                return 17;
            else if (connectorName.Equals(eConnectorPhysical.SUSICLK))
                return 33;
            else if (connectorName.Equals(eConnectorPhysical.SUSIDATA))
                return 49;
            else if (connectorName.Equals(eConnectorLogical.ABV1))
                return 65;
            else if (connectorName.Equals(eConnectorLogical.ABV2))
                return 81;
            else if (connectorName.Equals(eConnectorLogical.ABV3))
                return 97;
            else if (connectorName.Equals(eConnectorLogical.Staging))
                return 113;
            else if (connectorName.Equals(eConnectorLogical.AUX0_P2))
                return 2;
            else if (connectorName.Equals(eConnectorLogical.AUX1_P2))
                return 18;
            else if (connectorName.Equals(eConnectorLogical.AUX2_P2))
                return 34;
            else if (connectorName.Equals(eConnectorLogical.AUX3_P2))
                return 50;
            else if (connectorName.Equals(eConnectorLogical.AUX4_P2))
                return 66;
            else if (connectorName.Equals(eConnectorLogical.AUX5_P2))
                return 82;
            else if (connectorName.Equals(eConnectorLogical.AUX6_P2))
                return 98;
            else if (connectorName.Equals(eConnectorLogical.AUX7_P2))
                return 114;
            else if (connectorName.Equals(eConnectorLogical.CROSS))
                return 3;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF22))
                return 19;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF23))
                return 35;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF24))
                return 51;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF25))
                return 67;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF26))
                return 83;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF27))
                return 99;
            else if (connectorName.Equals(eConnectorPhysical.SUSIF28))
                return 115;
            else
                return 255;
        }

        /// <summary>
        /// Reverses GetFunctionMappingOutputIndexForConnectorName. Each of the 32 indices listed
        /// there returns its connector; any other value, such as 255 or an unlisted byte like 4,
        /// returns None. So None is stored as 255 and reads back as None.
        /// </summary>
        private eConnectorName GetConnectorNameForFunctionMappingOutputIndex(int index)
        {
            if (index == 0)
                return eConnectorPhysical.AUX1;
            else if (index == 16)
                return eConnectorPhysical.AUX2;
            else if (index == 32)
                return eConnectorPhysical.AUX3;
            else if (index == 48)
                return eConnectorPhysical.AUX4;
            else if (index == 64)
                return eConnectorPhysical.AUX5;
            else if (index == 80)
                return eConnectorPhysical.AUX6;
            else if (index == 96)
                return eConnectorPhysical.AUX7;
            else if (index == 112)
                return eConnectorPhysical.AUX8;
            else if (index == 1)
                return eConnectorPhysical.AUX0_FRONT;
            else if (index == 17)
                return eConnectorPhysical.AUX0_REAR;
            else if (index == 33)
                return eConnectorPhysical.SUSICLK;
            else if (index == 49)
                return eConnectorPhysical.SUSIDATA;
            else if (index == 65)
                return eConnectorLogical.ABV1;
            else if (index == 81)
                return eConnectorLogical.ABV2;
            else if (index == 97)
                return eConnectorLogical.ABV3;
            else if (index == 113)
                return eConnectorLogical.Staging;
            else if (index == 2)
                return eConnectorLogical.AUX0_P2;
            else if (index == 18)
                return eConnectorLogical.AUX1_P2;
            else if (index == 34)
                return eConnectorLogical.AUX2_P2;
            else if (index == 50)
                return eConnectorLogical.AUX3_P2;
            else if (index == 66)
                return eConnectorLogical.AUX4_P2;
            else if (index == 82)
                return eConnectorLogical.AUX5_P2;
            else if (index == 98)
                return eConnectorLogical.AUX6_P2;
            else if (index == 114)
                return eConnectorLogical.AUX7_P2;
            else if (index == 3)
                return eConnectorLogical.CROSS;
            else if (index == 19)
                return eConnectorPhysical.SUSIF22;
            else if (index == 35)
                return eConnectorPhysical.SUSIF23;
            else if (index == 51)
                return eConnectorPhysical.SUSIF24;
            else if (index == 67)
                return eConnectorPhysical.SUSIF25;
            else if (index == 83)
                return eConnectorPhysical.SUSIF26;
            else if (index == 99)
                return eConnectorPhysical.SUSIF27;
            else if (index == 115)
                return eConnectorPhysical.SUSIF28;
            else
                return eConnectorLogical.None;
        }
        #endregion


        #region //IServo1, IServo1Abv members
        /// <summary>
        /// Wraps CV 0x00A8, which holds servo 1's output index for the complex mapping. The CV is
        /// fetched from the decoder on first access and kept in the field.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1MappedToConnectorConfigurationVariable => servo1MappedToConnectorConfigurationVariable ?? (servo1MappedToConnectorConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00A8, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Zuordnung im erweiterten Fkt.-Mapping "));

        /// <summary>
        /// The connector assignment is offered only while complex mapping is enabled, and the
        /// function-key assignment only while it is not, so exactly one of the two is active for
        /// servo 1.
        /// </summary>
        public override bool HasServo1MappedToConnector => IsComplexMappingEnabled;

        public override eConnectorName Servo1MappedToConnector
        {
            // Reads the stored index, or the CV's default when Value is null, and translates it.
            // An index outside the table shows as None.
            get => GetConnectorNameForFunctionMappingOutputIndex(Servo1MappedToConnectorConfigurationVariable.Value ?? Servo1MappedToConnectorConfigurationVariable.DefaultValue);
            set
            {
                // Translates the name back to an index, with unknown names stored as 255. The
                // label refresh has to follow the write, because it reads the mapping back through
                // the getter.
                Servo1MappedToConnectorConfigurationVariable.Value = (byte)GetFunctionMappingOutputIndexForConnectorName(value);
                SetServo1MappedToConnectorDescription();
            }
        }

        private void SetServo1MappedToConnectorDescription()
        {
            bool exists = false;
            // The label text is fetched once and used both to assign the label and to spot stale
            // copies. A connector whose description equals this text for any other reason would
            // also be cleared.
            var description = Translation.GetTranslation("label.connectorServoI", false);
            foreach (var connector in GetConnectors())
            {
                // The Servo1MappedToConnector getter runs on each iteration, decoding the CV again
                // every time.
                if (connector.Name == Servo1MappedToConnector)
                {
                    connector.Description = description;
                    exists = true;
                }
                else
                {
                    if (connector.Description.Equals(description))
                        connector.Description = string.Empty;
                }
            }

            // Without this step, a servo mapped to a connector missing from the list would leave
            // no connector carrying its label.
            if (!exists)
            {
                AddConnector(Servo1MappedToConnector).Description = description;
            }
        }

        /// <summary>
        /// Exposes the single CV behind the mapping, wrapped in the project's ConfigurationVariable
        /// type. A new array is built on each read.
        /// </summary>
        public override ConfigurationVariable[] Servo1MappedToConnectorCv => new[] { new ConfigurationVariable(Servo1MappedToConnectorConfigurationVariable, true) };

        /// <summary>
        /// Lists the connectors offered for servo 1: None plus the 32 connectors that
        /// GetFunctionMappingOutputIndexForConnectorName can encode. Any choice from this list
        /// therefore survives the trip through the CV, and servos 2 to 4 reuse the same list. A new
        /// array is created on each read.
        /// </summary>
        public override eConnectorName[] Servo1PossibleMappedToConnector => new eConnectorName[] {  eConnectorLogical.None,
                                                                                                    eConnectorPhysical.AUX0_FRONT,
                                                                                                    eConnectorPhysical.AUX0_REAR,
                                                                                                    eConnectorPhysical.AUX1,
                                                                                                    eConnectorPhysical.AUX2,
                                                                                                    eConnectorPhysical.AUX3,
                                                                                                    eConnectorPhysical.AUX4,
                                                                                                    eConnectorPhysical.AUX5,
                                                                                                    eConnectorPhysical.AUX6,
                                                                                                    eConnectorPhysical.AUX7,
                                                                                                    eConnectorPhysical.AUX8,
                                                                                                    eConnectorPhysical.SUSICLK,
                                                                                                    eConnectorPhysical.SUSIDATA,
                                                                                                    eConnectorLogical.ABV1,
                                                                                                    eConnectorLogical.ABV2,
                                                                                                    eConnectorLogical.ABV3,
                                                                                                    eConnectorLogical.Staging,
                                                                                                    eConnectorLogical.AUX0_P2,
                                                                                                    eConnectorLogical.AUX1_P2,
                                                                                                    eConnectorLogical.AUX2_P2,
                                                                                                    eConnectorLogical.AUX3_P2,
                                                                                                    eConnectorLogical.AUX4_P2,
                                                                                                    eConnectorLogical.AUX5_P2,
                                                                                                    eConnectorLogical.AUX6_P2,
                                                                                                    eConnectorLogical.AUX7_P2,
                                                                                                    eConnectorLogical.CROSS,
                                                                                                    eConnectorPhysical.SUSIF22,
                                                                                                    eConnectorPhysical.SUSIF23,
                                                                                                    eConnectorPhysical.SUSIF24,
                                                                                                    eConnectorPhysical.SUSIF25,
                                                                                                    eConnectorPhysical.SUSIF26,
                                                                                                    eConnectorPhysical.SUSIF27,
                                                                                                    eConnectorPhysical.SUSIF28 };




        /// <summary>
        /// CV 0x00A6 holds the number of the function key assigned to servo 1 while complex mapping
        /// is off.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo1MappedToFunctionKeyConfigurationVariable => servo1MappedToFunctionKeyConfigurationVariable ?? (servo1MappedToFunctionKeyConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00A6, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 1 Zuordnung Funktionstaste"));

        /// <summary>
        /// The opposite of HasServo1MappedToConnector, so the UI offers either a key or a
        /// connector, never both.
        /// </summary>
        public override bool HasServo1MappedToFunctionKey => !IsComplexMappingEnabled;

        public override IFunctionKey Servo1MappedToFunctionKey
        {
            get
            {
                // Scans GetFunctionKeys in order and returns the first key whose Number equals the
                // stored byte, or the CV default when Value is null. If none matches, as after the
                // setter stored 255, the result is null.
                foreach (var functionKey in GetFunctionKeys())
                {
                    if (functionKey.Number.Equals(Servo1MappedToFunctionKeyConfigurationVariable.Value ?? Servo1MappedToFunctionKeyConfigurationVariable.DefaultValue))
                        return functionKey;
                }

                return default;
            }

            set
            {
                // Clearing the assignment stores 255 instead of a key number; the getter then
                // finds no match and reports null.
                if (value is null)
                {
                    Servo1MappedToFunctionKeyConfigurationVariable.Value = 255;
                    return;
                }

                Servo1MappedToFunctionKeyConfigurationVariable.Value = value.Number;
            }
        }

        /// <summary>
        /// Exposes the key CV alone, as a fresh one-element array on each read.
        /// </summary>
        public override ConfigurationVariable[] Servo1MappedToFunctionKeyCv => new[] { new ConfigurationVariable(Servo1MappedToFunctionKeyConfigurationVariable, true) };
        #endregion


        #region IServo2, IServo2Abv members
        /// <summary>
        /// Servo 2 follows the same scheme as servo 1: a connector is offered only under complex
        /// mapping.
        /// </summary>
        public override bool HasServo2MappedToConnector => IsComplexMappingEnabled;

        /// <summary>
        /// CV 0x00A9 holds servo 2's output index for the complex mapping, fetched lazily and
        /// cached.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2MappedToConnectorConfigurationVariable => servo2MappedToConnectorConfigurationVariable ?? (servo2MappedToConnectorConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00A9, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Zuordnung im erweiterten Fkt.-Mapping "));

        public override eConnectorName Servo2MappedToConnector
        {
            // Decodes the stored index, or the default, through the shared table; unlisted bytes
            // read as None.
            get => GetConnectorNameForFunctionMappingOutputIndex(Servo2MappedToConnectorConfigurationVariable.Value ?? Servo2MappedToConnectorConfigurationVariable.DefaultValue);
            set
            {
                // Encodes the name, with 255 for unknown names, then relabels the connector list.
                // The relabel reads this getter, so it must come after the write.
                Servo2MappedToConnectorConfigurationVariable.Value = (byte)GetFunctionMappingOutputIndexForConnectorName(value);
                SetServo2MappedToConnectorDescription();
            }
        }

        /// <summary>
        /// Same relabelling as for servo 1, using the servo II label. A connector keeps a label
        /// only while it matches the current servo 2 mapping.
        /// </summary>
        private void SetServo2MappedToConnectorDescription()
        {
            bool exists = false;
            var description = Translation.GetTranslation("label.connectorServoII", false);
            foreach (var connector in GetConnectors())
            {
                if (connector.Name == Servo2MappedToConnector)
                {
                    connector.Description = description;
                    exists = true;
                }
                else
                {
                    if (connector.Description.Equals(description))
                        connector.Description = string.Empty;
                }
            }

            if (!exists)
            {
                // Adds and labels a connector when the mapped one is not yet in the list.
                AddConnector(Servo2MappedToConnector).Description = description;
            }
        }

        public override ConfigurationVariable[] Servo2MappedToConnectorCv => new[] { new ConfigurationVariable(Servo2MappedToConnectorConfigurationVariable, true) };

        /// <summary>
        /// Reuses servo 1's list, so servo 2 has the same 33 choices.
        /// </summary>
        public override eConnectorName[] Servo2PossibleMappedToConnector => Servo1PossibleMappedToConnector;




        /// <summary>
        /// CV 0x00A7 holds servo 2's function-key number while complex mapping is off.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo2MappedToFunctionKeyConfigurationVariable => servo2MappedToFunctionKeyConfigurationVariable ?? (servo2MappedToFunctionKeyConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00A7, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 2 Zuordnung Funktionstaste"));

        public override bool HasServo2MappedToFunctionKey => !IsComplexMappingEnabled;

        public override IFunctionKey Servo2MappedToFunctionKey
        {
            get
            {
                // First key whose Number equals the stored byte or default; null when nothing
                // matches.
                foreach (var functionKey in GetFunctionKeys())
                {
                    if (functionKey.Number.Equals(Servo2MappedToFunctionKeyConfigurationVariable.Value ?? Servo2MappedToFunctionKeyConfigurationVariable.DefaultValue))
                        return functionKey;
                }

                return default;
            }
            set
            {
                // A null key is stored as 255, which the getter then fails to match and reports as
                // null.
                if (value is null)
                {
                    Servo2MappedToFunctionKeyConfigurationVariable.Value = 255;
                    return;
                }

                Servo2MappedToFunctionKeyConfigurationVariable.Value = value.Number;
            }
        }

        public override ConfigurationVariable[] Servo2MappedToFunctionKeyCv => new[] { new ConfigurationVariable(Servo2MappedToFunctionKeyConfigurationVariable, true) };
        #endregion


        #region IServo3 members
        /// <summary>
        /// Servo 3 is a fixed feature of this class.
        /// </summary>
        public bool HasServo3 => true;

        /// <summary>
        /// CV 0x00D2 holds servo 3's first position, default 5. The getter below falls back to the
        /// literal 5 rather than to the CV's DefaultValue, and both agree only while the default
        /// stays 5.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3PositionAConfigurationVariable => servo3PositionAConfigurationVariable ?? (servo3PositionAConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D2, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Stellung 1", "Funktionstaste aus", 5));
        public byte Servo3PositionA
        {
            get => Servo3PositionAConfigurationVariable.Value ?? 5;
            set => Servo3PositionAConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3PositionACv => new[] { new ConfigurationVariable(Servo3PositionAConfigurationVariable, true) };

        /// <summary>
        /// Any byte value is accepted for this position.
        /// </summary>
        public uint Servo3PositionAMaximum => 255;



        /// <summary>
        /// CV 0x00D3 holds servo 3's second position, default 30. The getter's literal fallback of
        /// 30 must match that default.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3PositionBConfigurationVariable => servo3PositionBConfigurationVariable ?? (servo3PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D3, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Stellung 2", "Funktionstaste aus", 30));

        public byte Servo3PositionB
        {
            get => Servo3PositionBConfigurationVariable.Value ?? 30;
            set => Servo3PositionBConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3PositionBCv => new[] { new ConfigurationVariable(Servo3PositionBConfigurationVariable, true) };

        public uint Servo3PositionBMaximum => 255;




        /// <summary>
        /// CV 0x00D4 holds servo 3's travel time in 100 ms steps, default 5, which the getter
        /// mirrors with a literal fallback.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3SpeedConfigurationVariable => servo3SpeedConfigurationVariable ?? (servo3SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D4, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Umlaufzeit", "In 100ms Schritten", 5));
        public byte Servo3Speed
        {
            get => Servo3SpeedConfigurationVariable.Value ?? 5;
            set => Servo3SpeedConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo3SpeedCv => new[] { new ConfigurationVariable(Servo3SpeedConfigurationVariable, true) };

        public uint Servo3SpeedMaximum => 255;

        /// <summary>
        /// Converts the raw speed byte for display: the default of 5 gives 5 × 0.1 = 0.5, and the
        /// maximum of 255 gives 25.5.
        /// </summary>
        public double Servo3SpeedMultiplier => 0.1;



        /// <summary>
        /// Swapping the two positions is not offered here. The flag is false, the getter returns
        /// false, the setter keeps nothing and only raises PropertyChanged so bound views read
        /// false again, and the CV list is null. All of these members are virtual, so a derived
        /// class can supply them.
        /// </summary>
        public virtual bool HasServo3PositionsSwapped { get; } = false;

        public virtual bool IsServo3PositionsSwapped
        {
            get => false;
            set => OnPropertyChanged(nameof(IsServo3PositionsSwapped));
        }

        public virtual ConfigurationVariable[] IsServo3PositionsSwappedCv { get; }



        /// <summary>
        /// No separate connector output for servo 3. The getter returns the default, the setter
        /// only overwrites its own parameter so nothing is kept, and both the CV list and the
        /// choice list are null.
        /// </summary>
        public virtual bool HasServo3ConnectorOutput { get; } = false;

        public virtual eConnectorName Servo3ConnectorOutput
        {
            get
            {
                return default;
            }

            set
            {
                value = default;
            }
        }

        public virtual ConfigurationVariable[] Servo3ConnectorOutputCv { get => default; }

        public virtual eConnectorName[] Servo3PossibleConnectorOutput { get => default; }



        /// <summary>
        /// Servo 3 uses the same connector and key scheme as servo 1, offering a connector only
        /// under complex mapping.
        /// </summary>
        public virtual bool HasServo3MappedToConnector => IsComplexMappingEnabled;

        /// <summary>
        /// CV 0x00DA holds servo 3's output index for the complex mapping.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3MappedToConnectorConfigurationVariable => servo3MappedToConnectorConfigurationVariable ?? (servo3MappedToConnectorConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00DA, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Zuordnung im erweiterten Fkt.-Mapping "));

        public eConnectorName Servo3MappedToConnector
        {
            // Decodes through the shared table, so an unlisted byte reads as None.
            get => GetConnectorNameForFunctionMappingOutputIndex(Servo3MappedToConnectorConfigurationVariable.Value ?? Servo3MappedToConnectorConfigurationVariable.DefaultValue);
            set
            {
                // The write must precede the relabel, which reads the mapping back through this
                // getter.
                Servo3MappedToConnectorConfigurationVariable.Value = (byte)GetFunctionMappingOutputIndexForConnectorName(value);
                SetServo3MappedToConnectorDescription();
            }
        }

        /// <summary>
        /// Same relabelling as for servo 1, using the servo III label.
        /// </summary>
        private void SetServo3MappedToConnectorDescription()
        {
            bool exists = false;
            var description = Translation.GetTranslation("label.connectorServoIII", false);
            foreach (var connector in GetConnectors())
            {
                if (connector.Name == Servo3MappedToConnector)
                {
                    connector.Description = description;
                    exists = true;
                }
                else
                {
                    if (connector.Description.Equals(description))
                        connector.Description = string.Empty;
                }
            }

            if (!exists)
            {
                AddConnector(Servo3MappedToConnector).Description = description;
            }
        }

        public ConfigurationVariable[] Servo3MappedToConnectorCv => new[] { new ConfigurationVariable(Servo3MappedToConnectorConfigurationVariable, true) };

        /// <summary>
        /// Reuses servo 1's list of 33 choices.
        /// </summary>
        public eConnectorName[] Servo3PossibleMappedToConnector => Servo1PossibleMappedToConnector;




        /// <summary>
        /// CV 0x00D8 holds servo 3's function-key number in simple mode.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo3MappedToFunctionKeyConfigurationVariable => servo3MappedToFunctionKeyConfigurationVariable ?? (servo3MappedToFunctionKeyConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D8, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 3 Zuordnung Funktionstaste"));

        public bool HasServo3MappedToFunctionKey => !IsComplexMappingEnabled;

        public IFunctionKey Servo3MappedToFunctionKey
        {
            get
            {
                // First key whose Number equals the stored byte or default; null when nothing
                // matches.
                foreach (var functionKey in GetFunctionKeys())
                {
                    if (functionKey.Number.Equals(Servo3MappedToFunctionKeyConfigurationVariable.Value ?? Servo3MappedToFunctionKeyConfigurationVariable.DefaultValue))
                        return functionKey;
                }

                return default;
            }

            set
            {
                // Clearing stores 255, so the getter reports null afterwards.
                if (value is null)
                {
                    Servo3MappedToFunctionKeyConfigurationVariable.Value = 255;
                    return;
                }

                Servo3MappedToFunctionKeyConfigurationVariable.Value = value.Number;
            }
        }

        public ConfigurationVariable[] Servo3MappedToFunctionKeyCv => new[] { new ConfigurationVariable(Servo3MappedToFunctionKeyConfigurationVariable, true) };



        /// <summary>
        /// The alternative ways of driving servo 3, by connector state, RailCom consumption or a
        /// DCC analog channel, are all reported as unavailable. Their getters return defaults,
        /// their setters only raise PropertyChanged, and their CV lists are null.
        /// </summary>
        public virtual bool HasServo3ValueByConnectorState { get; } = false;

        public virtual bool IsServo3ValueByConnectorStateEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo3ValueByConnectorStateEnabled));
        }

        public virtual ConfigurationVariable[] IsServo3ValueByConnectorStateEnabledCv { get; } = default;



        /// <summary>
        /// Unavailable, which is why Servo3PossibleRailComConsumption is empty.
        /// </summary>
        public virtual bool HasServo3ValueByRailComConsumption { get; } = false;
        
        public virtual bool IsServo3ValueByRailComConsumptionEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo3ValueByRailComConsumptionEnabled));
        }

        public virtual ConfigurationVariable[] IsServo3ValueByRailComConsumptionEnabledCv { get; } = default;

        public virtual eConnectorLogical Servo3ValueByRailComConsumption
        {
            get => default;
            set => OnPropertyChanged(nameof(Servo3ValueByRailComConsumption));
        }

        public virtual ConfigurationVariable[] Servo3ValueByRailComConsumptionCv { get; } = default;



        /// <summary>
        /// Unavailable; the channel getter reports 0 and nothing is stored.
        /// </summary>
        public virtual bool HasServo3ValueByDccAnalogChannel { get; } = false;

        public virtual bool IsServo3ValueByDccAnalogChannelEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo3ValueByDccAnalogChannelEnabled));
        }

        public virtual ConfigurationVariable[] IsServo3ValueByDccAnalogChannelEnabledCv { get; } = default;

        public virtual byte Servo3ValueByDccAnalogChannel
        {
            get => default;
            set => OnPropertyChanged(nameof(Servo3ValueByDccAnalogChannel));
        }

        public virtual ConfigurationVariable[] Servo3ValueByDccAnalogChannelCv { get; } = default;
        #endregion


        #region IServo4 members
        /// <summary>
        /// Servo 4 is a fixed feature of this class, configured like servo 3 but at its own CV
        /// addresses.
        /// </summary>
        public bool HasServo4 => true;

        /// <summary>
        /// CV 0x00D5 holds servo 4's first position, default 5, matched by the getter's literal
        /// fallback.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4PositionAConfigurationVariable => servo4PositionAConfigurationVariable ?? (servo4PositionAConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D5, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 4 Stellung 1", "Funktionstaste aus", 5));
        public byte Servo4PositionA
        {
            get => Servo4PositionAConfigurationVariable.Value ?? 5;
            set => Servo4PositionAConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo4PositionACv => new[] { new ConfigurationVariable(Servo4PositionAConfigurationVariable, true) };

        public uint Servo4PositionAMaximum => 255;



        /// <summary>
        /// CV 0x00D6 holds servo 4's second position, default 30, matched by the getter's literal
        /// fallback.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4PositionBConfigurationVariable => servo4PositionBConfigurationVariable ?? (servo4PositionBConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D6, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 4 Stellung 2", "Funktionstaste aus", 30));

        public byte Servo4PositionB
        {
            get => Servo4PositionBConfigurationVariable.Value ?? 30;
            set => Servo4PositionBConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo4PositionBCv => new[] { new ConfigurationVariable(Servo4PositionBConfigurationVariable, true) };

        public uint Servo4PositionBMaximum => 255;




        /// <summary>
        /// CV 0x00D7 holds servo 4's travel time in 100 ms steps, default 5.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4SpeedConfigurationVariable => servo4SpeedConfigurationVariable ?? (servo4SpeedConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D7, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 4 Umlaufzeit", "In 100ms Schritten", 5));
        public byte Servo4Speed
        {
            get => Servo4SpeedConfigurationVariable.Value ?? 5;
            set => Servo4SpeedConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Servo4SpeedCv => new[] { new ConfigurationVariable(Servo4SpeedConfigurationVariable, true) };

        public uint Servo4SpeedMaximum => 255;

        /// <summary>
        /// The default of 5 displays as 0.5 and the maximum of 255 as 25.5.
        /// </summary>
        public double Servo4SpeedMultiplier => 0.1;



        /// <summary>
        /// Position swapping is not offered for servo 4 either; the setter only raises
        /// PropertyChanged and the CV list is null.
        /// </summary>
        public virtual bool HasServo4PositionsSwapped { get; } = false;

        public virtual bool IsServo4PositionsSwapped
        {
            get => false;
            set => OnPropertyChanged(nameof(IsServo4PositionsSwapped));
        }

        public virtual ConfigurationVariable[] IsServo4PositionsSwappedCv { get; }



        /// <summary>
        /// No separate connector output for servo 4. The setter discards the value, and the CV and
        /// choice lists are null.
        /// </summary>
        public virtual bool HasServo4ConnectorOutput { get; } = false;

        public virtual eConnectorName Servo4ConnectorOutput
        {
            get
            {
                return default;
            }

            set
            {
                value = default;
            }
        }

        public virtual ConfigurationVariable[] Servo4ConnectorOutputCv { get => default; }

        public virtual eConnectorName[] Servo4PossibleConnectorOutput { get => default; }



        /// <summary>
        /// A connector is offered for servo 4 only under complex mapping.
        /// </summary>
        public virtual bool HasServo4MappedToConnector => IsComplexMappingEnabled;

        /// <summary>
        /// CV 0x00DB holds servo 4's output index for the complex mapping.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4MappedToConnectorConfigurationVariable => servo4MappedToConnectorConfigurationVariable ?? (servo4MappedToConnectorConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00DB, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 4 Zuordnung im erweiterten Fkt.-Mapping "));

        public eConnectorName Servo4MappedToConnector
        {
            get => GetConnectorNameForFunctionMappingOutputIndex(Servo4MappedToConnectorConfigurationVariable.Value ?? Servo4MappedToConnectorConfigurationVariable.DefaultValue);
            set
            {
                // Encodes the name, with 255 for unknown names, before relabelling, since the
                // relabel reads the getter.
                Servo4MappedToConnectorConfigurationVariable.Value = (byte)GetFunctionMappingOutputIndexForConnectorName(value);
                SetServo4MappedToConnectorDescription();
            }
        }

        /// <summary>
        /// Same relabelling as for servo 1, using the servo IV label.
        /// </summary>
        private void SetServo4MappedToConnectorDescription()
        {
            bool exists = false;
            var description = Translation.GetTranslation("label.connectorServoIV", false);
            foreach (var connector in GetConnectors())
            {
                if (connector.Name == Servo4MappedToConnector)
                {
                    connector.Description = description;
                    exists = true;
                }
                else
                {
                    if (connector.Description.Equals(description))
                        connector.Description = string.Empty;
                }
            }

            if (!exists)
            {
                AddConnector(Servo4MappedToConnector).Description = description;
            }
        }

        public ConfigurationVariable[] Servo4MappedToConnectorCv => new[] { new ConfigurationVariable(Servo4MappedToConnectorConfigurationVariable, true) };

        /// <summary>
        /// Reuses servo 1's list of 33 choices.
        /// </summary>
        public eConnectorName[] Servo4PossibleMappedToConnector => Servo1PossibleMappedToConnector;





        /// <summary>
        /// CV 0x00D9 holds servo 4's function-key number in simple mode.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Servo4MappedToFunctionKeyConfigurationVariable => servo4MappedToFunctionKeyConfigurationVariable ?? (servo4MappedToFunctionKeyConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D9, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Servosteuerung, Servo 4 Zuordnung Funktionstaste"));

        public bool HasServo4MappedToFunctionKey => !IsComplexMappingEnabled;

        public IFunctionKey Servo4MappedToFunctionKey
        {
            get
            {
                // First key whose Number equals the stored byte or default; null when nothing
                // matches.
                foreach (var functionKey in GetFunctionKeys())
                {
                    if (functionKey.Number.Equals(Servo4MappedToFunctionKeyConfigurationVariable.Value ?? Servo4MappedToFunctionKeyConfigurationVariable.DefaultValue))
                        return functionKey;
                }

                return default;
            }

            set
            {
                // Clearing stores 255, so the getter reports null afterwards.
                if (value is null)
                {
                    Servo4MappedToFunctionKeyConfigurationVariable.Value = 255;
                    return;
                }

                Servo4MappedToFunctionKeyConfigurationVariable.Value = value.Number;
            }
        }

        public ConfigurationVariable[] Servo4MappedToFunctionKeyCv => new[] { new ConfigurationVariable(Servo4MappedToFunctionKeyConfigurationVariable, true) };



        /// <summary>
        /// Connector-state, RailCom and DCC analog control of servo 4 are reported as unavailable,
        /// with default getters, notify-only setters and null CV lists.
        /// </summary>
        public virtual bool HasServo4ValueByConnectorState { get; } = false;

        public virtual bool IsServo4ValueByConnectorStateEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo4ValueByConnectorStateEnabled));
        }

        public virtual ConfigurationVariable[] IsServo4ValueByConnectorStateEnabledCv { get; } = default;



        public virtual bool HasServo4ValueByRailComConsumption { get; } = false;

        public virtual bool IsServo4ValueByRailComConsumptionEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo4ValueByRailComConsumptionEnabled));
        }

        public virtual ConfigurationVariable[] IsServo4ValueByRailComConsumptionEnabledCv { get; } = default;

        public virtual eConnectorLogical Servo4ValueByRailComConsumption
        {
            get => default;
            set => OnPropertyChanged(nameof(Servo4ValueByRailComConsumption));
        }

        public virtual ConfigurationVariable[] Servo4ValueByRailComConsumptionCv { get; } = default;


        public virtual bool HasServo4ValueByDccAnalogChannel { get; } = false;

        public virtual bool IsServo4ValueByDccAnalogChannelEnabled
        {
            get => default;
            set => OnPropertyChanged(nameof(IsServo4ValueByDccAnalogChannelEnabled));
        }

        public virtual ConfigurationVariable[] IsServo4ValueByDccAnalogChannelEnabledCv { get; } = default;

        public virtual byte Servo4ValueByDccAnalogChannel
        {
            get => default;
            set => OnPropertyChanged(nameof(Servo4ValueByDccAnalogChannel));
        }

        public virtual ConfigurationVariable[] Servo4ValueByDccAnalogChannelCv { get; } = default;
        #endregion


        #region IConsumption1 members
        /// <summary>
        /// Consumption support and both of its settings are fixed features of this model.
        /// </summary>
        public bool HasConsumption1 => true;



        public bool HasConsumption1Time => true;

        /// <summary>
        /// CV 0x00DC holds the consumption time in minutes. No default is passed here, so the
        /// getter falls back to whatever DefaultValue the decoder assigned to the CV.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Consumption1TimeConfigurationVariable => consumption1TimeConfigurationVariable ?? (consumption1TimeConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00DC, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Verbrauch - Zeit", "in Minuten"));

        public byte Consumption1Time
        {
            get => Consumption1TimeConfigurationVariable.Value ?? Consumption1TimeConfigurationVariable.DefaultValue;
            set => Consumption1TimeConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Consumption1TimeCv => new[] { new ConfigurationVariable(Consumption1TimeConfigurationVariable, true) };

        public uint Consumption1TimeMaximum => 255;



        public bool HasConsumption1EmptySpeed => true;

        /// <summary>
        /// CV 0x00DD holds the consumption speed step, with a default of 255 that equals the
        /// maximum allowed.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable Consumption1EmptySpeedConfigurationVariable => consumption1EmptySpeedConfigurationVariable ?? (consumption1EmptySpeedConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00DD, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Verbrauch - Langsam Fahrstufe", "", 255));
        public byte Consumption1EmptySpeed
        {
            get => Consumption1EmptySpeedConfigurationVariable.Value ?? Consumption1EmptySpeedConfigurationVariable.DefaultValue;
            set => Consumption1EmptySpeedConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] Consumption1EmptySpeedCv => new[] { new ConfigurationVariable(Consumption1EmptySpeedConfigurationVariable, true) };

        public uint Consumption1EmptySpeedMaximum => 255;
        #endregion

        #region IPowerManagement members
        /// <summary>
        /// Energy-store management is reported as present, which makes the two settings below
        /// apply.
        /// </summary>
        public override bool HasPowerManagement => true;
        #endregion

        #region IPowerLostBatteryTimeout members
        public override bool HasPowerLostBatteryTimeout => true;

        public override uint PowerLostBatteryTimeoutMaximum => 255;

        /// <summary>
        /// CV 0x00D1 gives the maximum supply time from the energy store in 100 ms steps, default
        /// 20. Through PowerLostBatteryTimeoutMultiplier that default shows as 2.0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable PowerLostBatteryTimeoutConfigurationVariable => powerLostBatteryTimeoutConfigurationVariable ?? (powerLostBatteryTimeoutConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D1, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Energiespeicher", "Maximale Versorgungszeit in 100ms Schritten", 20));

        public override byte PowerLostBatteryTimeout
        {
            // Falls back to the CV's DefaultValue, which is 20 as passed above.
            get => PowerLostBatteryTimeoutConfigurationVariable.Value ?? PowerLostBatteryTimeoutConfigurationVariable.DefaultValue;
            set => PowerLostBatteryTimeoutConfigurationVariable.Value = value;
        }

        public override ConfigurationVariable[] PowerLostBatteryTimeoutCv => new[] { new ConfigurationVariable(PowerLostBatteryTimeoutConfigurationVariable, true) };
        #endregion

        #region IPowerBatteryChargingOffset members
        public override bool HasPowerBatteryChargingOffset => true;

        /// <summary>
        /// CV 0x00D0 holds the start-up time before charging begins, in steps of one second,
        /// default 3.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable PowerBatteryChargingOffsetConfigurationVariable => powerBatteryChargingOffsetConfigurationVariable ?? (powerBatteryChargingOffsetConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00D0, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Energiespeicher", "StartUp Zeit bis zum Beginn der Ladung in Sekunden Schritten", 3));

        public override byte PowerBatteryChargingOffset
        {
            get => PowerBatteryChargingOffsetConfigurationVariable.Value ?? PowerBatteryChargingOffsetConfigurationVariable.DefaultValue;
            set => PowerBatteryChargingOffsetConfigurationVariable.Value = value;
        }

        public override ConfigurationVariable[] PowerBatteryChargingOffsetCv => new[] { new ConfigurationVariable(PowerBatteryChargingOffsetConfigurationVariable, true) };

        public override uint PowerBatteryChargingOffsetMaximum => 255;

        /// <summary>
        /// A multiplier of 1 shows the raw byte unchanged, so 3 displays as 3.
        /// </summary>
        public override double PowerBatteryChargingOffsetMultiplier => 1;
        #endregion



        /// <summary>
        /// Emergency braking is reported as available, and the members are virtual so a derived
        /// class can change that.
        /// </summary>
        public virtual bool HasEmergencyBrakeDeceleration => true;

        /// <summary>
        /// CV 0x00CF holds the deceleration byte. No default is passed here, so the fallback is
        /// whatever DefaultValue the decoder assigned.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable EmergencyBrakeDecelerationConfigurationVariable => emergencyBrakeDecelerationConfigurationVariable ?? (emergencyBrakeDecelerationConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x00CF, BrilaTor.Enums.eConfigurationVariableType.Byte8, "XP5_1 Brake Deceleration"));

        public virtual byte EmergencyBrakeDeceleration
        {
            get => EmergencyBrakeDecelerationConfigurationVariable.Value ?? EmergencyBrakeDecelerationConfigurationVariable.DefaultValue;
            set => EmergencyBrakeDecelerationConfigurationVariable.Value = value;
        }

        public virtual uint EmergencyBrakeDecelerationMaximum => 255;

        /// <summary>
        /// Display scaling: a raw value of 200 shows as 200 × 0.005 = 1.0, and the maximum of 255
        /// as 1.275.
        /// </summary>
        public virtual double EmergencyBrakeDecelerationMultiplier => 0.005;

        public virtual ConfigurationVariable[] EmergencyBrakeDecelerationCv => new[] { new ConfigurationVariable(EmergencyBrakeDecelerationConfigurationVariable, true) };

        /// <summary>
        /// Restores the decoder's default for this CV, overwriting any value read or edited.
        /// </summary>
        public virtual void EmergencyBrakeDecelerationFactoryReset()
        {
            EmergencyBrakeDecelerationConfigurationVariable.Value = EmergencyBrakeDecelerationConfigurationVariable.DefaultValue;
        }




        #region ICanSusiConnectorsAsLogicInputsSupport members
        /// <summary>
        /// Using SUSI connectors as logic inputs is not offered. The getter returns false, the
        /// setter only overwrites its own parameter so nothing is kept, and the CV list is null.
        /// </summary>
        public override bool CanUseSusiConnectorsAsLogicInputs => false;

        public override bool UseSusiConnectorsAsLogicInputs
        {
            get => default;
            set => value = default;
        }

        public override ConfigurationVariable[] SusiConnectorsAsLogicInputsCv => default;
        #endregion


        #region ICanSusiConnectorsAsServosSupport members
        /// <summary>
        /// Using SUSI connectors as servos is not offered either, even though servos 1 to 4 can be
        /// mapped to SUSI connectors through the complex mapping. The setter keeps nothing and the
        /// CV list is null.
        /// </summary>
        public override bool CanUseSusiConnectorsAsServos => false;

        public override bool UseSusiConnectorsAsServos
        {
            get => default;
            set => value = default;
        }

        public override ConfigurationVariable[] UseSusiConnectorsAsServosCv => default;
        #endregion


        #region IFunctionKeyEventTrigger1 members
        /// <summary>
        /// Whether trigger 1 exists is read from the CV addressed by 0x08, 0x05 and 0x101. Only the
        /// value 0x81, which is also its default, counts as present.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable HasFunctionKeyEventTrigger1ConfigurationVariable => hasFunctionKeyEventTrigger1ConfigurationVariable ?? (hasFunctionKeyEventTrigger1ConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x101, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 1", 0x81));

        public virtual bool HasFunctionKeyEventTrigger1
        {
            // Any other stored value, including 0x82, makes trigger 1 report as absent.
            get => (HasFunctionKeyEventTrigger1ConfigurationVariable.Value ?? HasFunctionKeyEventTrigger1ConfigurationVariable.DefaultValue) == 0x81;
        }


        public virtual bool CanFunctionKeyEventTrigger1Enabled => true;

        /// <summary>
        /// The enable flag is a Bit7-type CV at 0x0032. It is compared with 1 on read and written
        /// as 1 or 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionKeyEventTrigger1EnabledConfigurationVariable => isFunctionKeyEventTrigger1EnabledConfigurationVariable ?? (isFunctionKeyEventTrigger1EnabledConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x0032, BrilaTor.Enums.eConfigurationVariableType.Bit7, "Intellimatic"));

        public virtual bool IsFunctionKeyEventTrigger1Enabled
        {
            // A null Value falls back to the CV default; anything other than 1 reads as disabled.
            get => (IsFunctionKeyEventTrigger1EnabledConfigurationVariable.Value ?? IsFunctionKeyEventTrigger1EnabledConfigurationVariable.DefaultValue) == 0x01;
            set => IsFunctionKeyEventTrigger1EnabledConfigurationVariable.Value = (byte)(value ? 0x01 : 0x00);
        }

        public virtual ConfigurationVariable[] IsFunctionKeyEventTrigger1EnabledCv => new[] { new ConfigurationVariable(IsFunctionKeyEventTrigger1EnabledConfigurationVariable, true) };

        /// <summary>
        /// Any function key of the project may be chosen for trigger 1.
        /// </summary>
        public virtual IFunctionKey[] GetFunctionKeyEventTrigger1PossibleFunctionKeys() => GetFunctionKeys();

        /// <summary>
        /// The on and off key numbers live in two separate CVs, 0x0104 and 0x0108, both defaulting
        /// to 2. The setter below keeps them equal.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable => functionKeyEventTrigger1FunctionKeyOnConfigurationVariable ?? (functionKeyEventTrigger1FunctionKeyOnConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x0104, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 4", 0x02));

        public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyEventTrigger1FunctionKeyOffConfigurationVariable => functionKeyEventTrigger1FunctionKeyOffConfigurationVariable ?? (functionKeyEventTrigger1FunctionKeyOffConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x0108, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 8", 0x02));

        public virtual IFunctionKey FunctionKeyEventTrigger1FunctionKey
        {
            // Reads only the on CV, which is enough because the setter writes the same number into
            // both.
            get => GetFunctionKey(FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable.Value ?? FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable.DefaultValue);
            set
            {
                // Clearing stores 44 in both CVs. The getter then returns whatever GetFunctionKey
                // yields for 44.
                if (value == null)
                {
                    FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable.Value = 44;
                    FunctionKeyEventTrigger1FunctionKeyOffConfigurationVariable.Value = 44;
                }
                else
                {
                    FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable.Value = value.Number;
                    FunctionKeyEventTrigger1FunctionKeyOffConfigurationVariable.Value = value.Number;
                }
                // Raised explicitly so bound views refresh the key after both CVs have changed.
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
            }
        }

        /// <summary>
        /// Lists both CVs, on first and off second, so they appear together wherever this list is
        /// used. A new array is built on each read.
        /// </summary>
        public virtual ConfigurationVariable[] FunctionKeyEventTrigger1FunctionKeyCv => new[] {
            new ConfigurationVariable(FunctionKeyEventTrigger1FunctionKeyOnConfigurationVariable, true),
            new ConfigurationVariable(FunctionKeyEventTrigger1FunctionKeyOffConfigurationVariable, true) };
        #endregion mapping FunctionKeyEventTrigger1


        #region IFunctionKeyEventTrigger2 members
        /// <summary>
        /// Trigger 2's presence is read from the CV at 0x010A, where only 0x82, which is also its
        /// default, counts as present.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable HasFunctionKeyEventTrigger2ConfigurationVariable => hasFunctionKeyEventTrigger2ConfigurationVariable ?? (hasFunctionKeyEventTrigger2ConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x010A, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 10", 0x82));

        public virtual bool HasFunctionKeyEventTrigger2
        {
            get => (HasFunctionKeyEventTrigger2ConfigurationVariable.Value ?? HasFunctionKeyEventTrigger2ConfigurationVariable.DefaultValue) == 0x82;
        }


        /// <summary>
        /// Trigger 2 cannot be switched. It reports as enabled, its setter only raises
        /// PropertyChanged, and it has no enable CV, so IsFunctionKeyEventTrigger2EnabledCv is
        /// null.
        /// </summary>
        public virtual bool CanFunctionKeyEventTrigger2Enabled { get => false; }

        public virtual bool IsFunctionKeyEventTrigger2Enabled
        {
            get => true;
            set => OnPropertyChanged(nameof(IsFunctionKeyEventTrigger2Enabled));
        }

        public virtual ConfigurationVariable[] IsFunctionKeyEventTrigger2EnabledCv { get => null; }

        /// <summary>
        /// Any function key of the project may be chosen for trigger 2.
        /// </summary>
        public virtual IFunctionKey[] GetFunctionKeyEventTrigger2PossibleFunctionKeys() => GetFunctionKeys();

        /// <summary>
        /// The on and off key CVs sit at 0x010D and 0x0111, both defaulting to 3, and are kept
        /// equal by the setter as for trigger 1.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable => functionKeyEventTrigger2FunctionKeyOnConfigurationVariable ?? (functionKeyEventTrigger2FunctionKeyOnConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x010D, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 13", 0x03));

        public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyEventTrigger2FunctionKeyOffConfigurationVariable => functionKeyEventTrigger2FunctionKeyOffConfigurationVariable ?? (functionKeyEventTrigger2FunctionKeyOffConfigurationVariable = Decoder.GetConfigurationVariable(0x08, 0x05, 0x0111, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Intellimatic", "Line 17", 0x03));

        public virtual IFunctionKey FunctionKeyEventTrigger2FunctionKey
        {
            // Only the on CV is decoded; the off CV is assumed to match it.
            get => GetFunctionKey(FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable.Value ?? FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable.DefaultValue);
            set
            {
                // Same clearing rule as trigger 1: 44 is written to both CVs.
                if (value == null)
                {
                    FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable.Value = 44;
                    FunctionKeyEventTrigger2FunctionKeyOffConfigurationVariable.Value = 44;
                }
                else
                {
                    FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable.Value = value.Number;
                    FunctionKeyEventTrigger2FunctionKeyOffConfigurationVariable.Value = value.Number;
                }
                // Notifies views once, after both CVs have been written.
                OnPropertyChanged(nameof(FunctionKeyEventTrigger2FunctionKey));
            }
        }

        /// <summary>
        /// Both key CVs are listed, on before off.
        /// </summary>
        public virtual ConfigurationVariable[] FunctionKeyEventTrigger2FunctionKeyCv => new[] {
            new ConfigurationVariable(FunctionKeyEventTrigger2FunctionKeyOnConfigurationVariable, true),
            new ConfigurationVariable(FunctionKeyEventTrigger2FunctionKeyOffConfigurationVariable, true) };
        #endregion
    }
}
