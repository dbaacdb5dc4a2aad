/*
 * Builds a LocomotiveProgrammingFile snapshot of this IntelliDrive decoder's current settings. The
 * method creates a new file for the IntelliDrive model and fills it in a fixed order: the
 * information header, the behavior block (addresses, speed curves, protocols, braking, light and
 * coupling effects, servos, blink generators, motor control and the 28-step speed table), then
 * connectors, function keys and finally function mappings. Connectors are merged into
 * file.Connectors by physical name, functions are keyed by their number in file.Functions, and
 * mappings are appended to file.Mappings. A new file is created on each call and returned to the
 * caller.
 */
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;

using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Files;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM,
        IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango,
        IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker,
        IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog,
        ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement,
        INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        /// <summary>
        /// Gets the <see cref="LocomotiveProgrammingFile"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="LocomotiveProgrammingFile"/> with the data of the decoder
        /// </returns>
        protected override LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            // The sections below add to file.Connectors, file.Functions and file.Mappings without
            // creating them, so those collections must already exist once this constructor
            // returns, or the later steps throw NullReferenceException.
            var file = new LocomotiveProgrammingFile(eDecoderModel.IntelliDrive);

            // DateTime.Now.ToString() uses local time and the current culture's format, so the
            // stored date text differs between machines with different culture settings.
            file.Information.Date = DateTime.Now.ToString();
            file.Information.Project = SolderaArticleNumber;
            file.Information.Version = SolderaArticleVersion;

            file.Information.Plug = Decoder.ConnectorPlug;

            // Serial is read as hexadecimal without a "0x" prefix, for example "1A2B" becomes
            // 6699; a null serial throws ArgumentNullException, non-hex text throws
            // FormatException, and a value above uint.MaxValue throws OverflowException, which
            // aborts the whole export.
            file.Information.DecoderSerial = uint.Parse(Serial, NumberStyles.HexNumber);
            // The project name is stored under the lowercased two-letter UI language code, for
            // example "de" for a German UI; connector names below use BrilaTor's
            // Translation.Language instead, so the two keys can differ.
            file.Information.Name = new Dictionary<string, string>() { { CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), ProjectName } };

            #region Behavior

            file.Behavior.LocomotiveName = ProjectName;

            // Only one address is written: the long DCC address when HasLongDccAddress is set,
            // otherwise the short one.
            file.Behavior.Address = HasLongDccAddress ? LongDccAddress : ShortDccAddress;

            file.Behavior.EngineVoltageMinimum = EngineVoltageMinimum;

            file.Behavior.SpeedRateAcceleration = SpeedRateAcceleration;
            file.Behavior.SpeedRateDeceleration = SpeedRateDeceleration;
            file.Behavior.SpeedRateAcceleration2 = SpeedRateAcceleration2;
            file.Behavior.SpeedRateDeceleration2 = SpeedRateDeceleration2;
            file.Behavior.SpeedRateAcceleration3 = SpeedRateAcceleration3;
            file.Behavior.SpeedRateDeceleration3 = SpeedRateDeceleration3;

            file.Behavior.EngineVoltageMaximum = EngineVoltageMaximum;
            file.Behavior.EngineVoltageMedium = EngineVoltageMedium;

            file.Behavior.ConsistAddress = ConsistAddress;

            file.Behavior.SpeedTrimForward = SpeedTrimForward;
            file.Behavior.SpeedTrimReverse = SpeedTrimReverse;

            file.Behavior.IsEngineDirectionToggled = IsEngineDirectionToggled;

            file.Behavior.UseExtendedSpeedCharacteristics = UseExtendedSpeedCharacteristics;

            file.Behavior.AreFrontRearLightsInterchanged = AreFrontRearLightsInterchanged;

            file.Behavior.HasSpeedSteps28 = IsSpeedSteps28Enabled;

            file.Behavior.IsDccEnabled = IsDccEnabled;

            file.Behavior.IsRailcomEnabled = IsRailcomEnabled;
            file.Behavior.IsRailcomChannel1Enabled = IsRailcomChannel1Enabled;
            file.Behavior.IsRailcomChannel2Enabled = IsRailcomChannel2Enabled;
            file.Behavior.IsRailcomPlusEnabled = IsRailcomPlusEnabled;

            file.Behavior.IsMotorolaEnabled = IsMotorolaEnabled;
            file.Behavior.IsSelectrixEnabled = IsSelectrixEnabled;
            file.Behavior.IsMfxEnabled = IsMfxEnabled;
            file.Behavior.IsDirectCurrentEnabled = IsDirectCurrentEnabled;
            file.Behavior.IsAlternatingCurrentEnabled = IsAlternatingCurrentEnabled;
            file.Behavior.IsDirectCurrentAutomaticSwitchEnabled = IsDirectCurrentAutomaticSwitchEnabled;

            file.Behavior.MotorolaAddress2 = MotorolaAddress2;
            // Each On flag is derived from its address rather than stored separately: an address
            // of 0 gives false and any positive address, for example 5, gives true, so 0 marks a
            // secondary Motorola address as unused.
            file.Behavior.MotorolaAddress2On = MotorolaAddress2 > 0;

            file.Behavior.MotorolaAddress3 = MotorolaAddress3;
            file.Behavior.MotorolaAddress3On = MotorolaAddress3 > 0;

            file.Behavior.MotorolaAddress4 = MotorolaAddress4;
            file.Behavior.MotorolaAddress4On = MotorolaAddress4 > 0;

            // PacketTimeout takes the same PowerLostBatteryTimeout value that is written again to
            // its own field further down.
            file.Behavior.PacketTimeout = PowerLostBatteryTimeout;

            file.Behavior.IsConsistDirectionToggled = IsConsistDirectionToggled;

            // The four DirectCurrent settings fill the AlternatingCurrent fields through byte
            // casts; in an unchecked context a value above 255 keeps only its low 8 bits, for
            // example 300 becomes 44.
            file.Behavior.AlternatingCurrentVoltageMinimum = (byte)DirectCurrentMinimumVoltage;
            file.Behavior.AlternatingCurrentVoltageMaximum = (byte)DirectCurrentMaximumVoltage;
            file.Behavior.AlternatingCurrentHysteresis = (byte)DirectCurrentHysterese;
            file.Behavior.AlternatingCurrentSpeedMaximum = (byte)DirectCurrentMaximumSpeed;

            file.Behavior.IsAbcLeftTrackPositiv = IsAbcLeftTrackPositiv;
            file.Behavior.IsAbcRightTrackPositiv = IsAbcRightTrackPositiv;
            file.Behavior.IsAbcBrakeControlInDirectionEnabled = IsAbcBrakeControlInDirectionEnabled;
            file.Behavior.AbcBrakeVoltageDifference = AbcBrakeVoltageDifference;
            file.Behavior.AbcBrakeSpeed = AbcBrakeSpeed;

            file.Behavior.IsDcBrakeInDirection = IsDcBrakeInDirection;
            file.Behavior.IsDcBrakeContrariwiseDirection = IsDcBrakeContrariwiseDirection;

            file.Behavior.IsConstantBrakingDistanceActivatingSpeed0 = IsConstantBrakingDistanceActivatingSpeed0;
            file.Behavior.IsConstantBrakingDistanceActivatingAbc = IsConstantBrakingDistanceActivatingAbc;
            file.Behavior.IsConstantBrakingDistanceActivatingDc = IsConstantBrakingDistanceActivatingDc;
            file.Behavior.IsConstantBrakingDistanceActivatingDcc = IsConstantBrakingDistanceActivatingDcc;
            file.Behavior.ConstantBrakingDistanceSpeedThreshold = ConstantBrakingDistanceSpeedThreshold;
            file.Behavior.ConstantBrakingDistanceStoppingDistance = ConstantBrakingDistanceStoppingDistance;
            file.Behavior.ConstantBrakingDistanceAlternativeStoppingDistance = ConstantBrakingDistanceAlternativeStoppingDistance;
            file.Behavior.ConstantBrakingDistanceMaxSpeedDistance = ConstantBrakingDistanceMaxSpeedDistance;

            // IsHluBrake is written as a constant false here, independent of any decoder setting.
            file.Behavior.IsHluBrake = false;

            file.Behavior.UseHighPwmFrequency = UseHighPwmFrequency;

            file.Behavior.IntellimaticEnabled = IsIntellimaticEnabled;
            file.Behavior.BlinkGeneratorOnTime = BlinkGenerator1OnTime;
            file.Behavior.BlinkGeneratorOffTime = BlinkGenerator1OffTime;
            file.Behavior.FadeTime = FadeEffectTime;
            // AutoOffTime is likewise a fixed 0 and is not read from the decoder.
            file.Behavior.AutoOffTime = 0;

            file.Behavior.EnergySavingLampEffectBrightness = EnergySavingLampEffectBrightness;
            file.Behavior.EnergySavingLampEffectOnTime = EnergySavingLampEffectOnTime;

            file.Behavior.NeonLightFlashTime = NeonLightFlashTime;
            file.Behavior.NeonLightFlashCount = NeonLightFlashCount;

            file.Behavior.FireboxesFlickerRhythm = FireboxesFlickerRhythm;
            file.Behavior.FireboxesFlickerBrightness = FireboxesFlickerBrightness;
            file.Behavior.IsFireboxesFlickerMaxBrightness = IsFireboxesFlickerMaxBrightness;

            file.Behavior.CouplingRepeat = CouplingRepeat;
            file.Behavior.CouplingTimeActivating = CouplingTimeActivating;
            file.Behavior.CouplingTimeHolding = CouplingTimeHolding;
            file.Behavior.CouplingTimeBreak = CouplingTimeBreak;
            file.Behavior.CouplingPwmActivating = CouplingPwmActivating;
            file.Behavior.CouplingPwmHolding = CouplingPwmHolding;

            file.Behavior.ShuntingTangoSpeed = ShuntingTangoSpeed;
            file.Behavior.ShuntingTangoTimePush = ShuntingTangoTimePush;
            file.Behavior.ShuntingTangoTimePull = ShuntingTangoTimePull;

            file.Behavior.SmokeUnitWaitingTime = SmokeUnitWaitingTime;
            file.Behavior.SmokeUnitStartingTime = SmokeUnitStartingTime;
            file.Behavior.SmokeUnitLoadThreshold = SmokeUnitLoadThreshold;
            file.Behavior.SmokeUnitPwmDrivingMode = SmokeUnitPwmDrivingMode;
            file.Behavior.SmokeUnitPwmIdleMode = SmokeUnitPwmIdleMode;
            file.Behavior.SmokeUnitConnector = SmokeUnitConnector;

            file.Behavior.Servo1PositionA = Servo1PositionA;
            file.Behavior.Servo1PositionB = Servo1PositionB;
            file.Behavior.Servo1Speed = Servo1Speed;
            file.Behavior.Servo1MappedConnector = Servo1MappedToConnector;

            file.Behavior.Servo2PositionA = Servo2PositionA;
            file.Behavior.Servo2PositionB = Servo2PositionB;
            file.Behavior.Servo2Speed = Servo2Speed;
            file.Behavior.Servo2MappedConnector = Servo2MappedToConnector;

            // Servo 3 and 4 values are copied only when this instance implements IServo3 or
            // IServo4; otherwise those file fields keep whatever the file object was constructed
            // with.
            if (this is IServo3)
            {
                file.Behavior.Servo3PositionA = (this as IServo3).Servo3PositionA;
                file.Behavior.Servo3PositionB = (this as IServo3).Servo3PositionB;
                file.Behavior.Servo3Speed = (this as IServo3).Servo3Speed;
                file.Behavior.Servo3MappedConnector = (this as IServo3).Servo3MappedToConnector;
            }

            if (this is IServo4)
            {
                file.Behavior.Servo4PositionA = (this as IServo4).Servo4PositionA;
                file.Behavior.Servo4PositionB = (this as IServo4).Servo4PositionB;
                file.Behavior.Servo4Speed = (this as IServo4).Servo4Speed;
                file.Behavior.Servo4MappedConnector = (this as IServo4).Servo4MappedToConnector;
            }

            file.Behavior.BlinkGeneratorSpeed = BlinkGeneratorSpeed;
            // The list is replaced each time, and Index is taken from the list's count before the
            // add, so generators are numbered 0, 1, 2 and so on in the order GetBlinkGenerators
            // yields them.
            file.Behavior.BlinkGenerators = new List<LocomotiveProgrammingFile.BlinkGenerator>();
            foreach (var blinkGenerator in GetBlinkGenerators())
            {
                var tmp = new LocomotiveProgrammingFile.BlinkGenerator
                {
                    Index = file.Behavior.BlinkGenerators.Count,
                    Name = blinkGenerator.Name,
                    Values = new List<byte>()
                };

                // The byte values are copied into a new list, so the file does not share a list
                // instance with the decoder's blink generator.
                tmp.Values.AddRange(blinkGenerator.Values);

                file.Behavior.BlinkGenerators.Add(tmp);
            }

            // A fresh MotorControlTheory object is created before its members are set, so none of
            // the values below can come from an earlier export.
            file.Behavior.MotorControlTheory = new LocomotiveProgrammingFile.MotorControlTheory();
            file.Behavior.MotorControlTheory.Enabled = IsControlTheoryEnabled;
            file.Behavior.MotorControlTheory.IsDynamicPeriodeEnabled = IsControlTheoryDynamicPeriodeEnabled;
            file.Behavior.MotorControlTheory.DynamicPeriodeDuration = ControlTheoryDynamicPeriodeDuration;
            file.Behavior.MotorControlTheory.DynamicPeriodeMinimumSpeed = ControlTheoryDynamicPeriodeMinimumSpeed;
            file.Behavior.MotorControlTheory.DynamicPeriodeMaximumSpeed = ControlTheoryDynamicPeriodeMaximumSpeed;
            file.Behavior.MotorControlTheory.DynamicPeriodeMaximumDuration = ControlTheoryDynamicPeriodeMaximumDuration;
            file.Behavior.MotorControlTheory.Offset = ControlTheoryOffset;
            file.Behavior.MotorControlTheory.MeasurementGapEMF = ControlTheoryMeasurementGapEMF;
            file.Behavior.MotorControlTheory.IsSXEnabled = IsControlTheorySXEnabled;
            file.Behavior.MotorControlTheory.IsPIDEnabled = IsControlTheoryPIDEnabled;
            file.Behavior.MotorControlTheory.PIDConstantP = ControlTheoryPIDConstantP;
            file.Behavior.MotorControlTheory.PIDConstantI = ControlTheoryPIDConstantI;
            file.Behavior.MotorControlTheory.PIDConstantD = ControlTheoryPIDConstantD;

            file.Behavior.Lissy = LissyCategory;

            // The enum values are stored as their underlying numbers through uint casts, as is the
            // mfx icon below.
            file.Behavior.RailComLocomotiveType = (uint)RailComLocomotiveType;
            file.Behavior.RailComLocomotiveIcon = (uint)RailComLocomotiveIcon;

            file.Behavior.ProgramingLock = ProgramingLock;

            file.Behavior.MfxLocomotiveIcon = (uint)MfxLocomotiveIcon;

            file.Behavior.IsPowerLostSpeedRecoverEnabled = IsPowerLostSpeedRecoverEnabled;
            file.Behavior.IsPowerLostFunctionStateRecoverEnabled = IsPowerLostFunctionStateRecoverEnabled;
            file.Behavior.PowerLostBatteryTimeout = PowerLostBatteryTimeout;

            // The speed table is written as 28 nullable entries in step order, so list index 0
            // holds SpeedStep1 and index 27 holds SpeedStep28; a null step stays null in the file.
            file.Behavior.SpeedSteps = new List<byte?>();
            file.Behavior.SpeedSteps.Add(SpeedStep1);
            file.Behavior.SpeedSteps.Add(SpeedStep2);
            file.Behavior.SpeedSteps.Add(SpeedStep3);
            file.Behavior.SpeedSteps.Add(SpeedStep4);
            file.Behavior.SpeedSteps.Add(SpeedStep5);
            file.Behavior.SpeedSteps.Add(SpeedStep6);
            file.Behavior.SpeedSteps.Add(SpeedStep7);
            file.Behavior.SpeedSteps.Add(SpeedStep8);
            file.Behavior.SpeedSteps.Add(SpeedStep9);
            file.Behavior.SpeedSteps.Add(SpeedStep10);
            file.Behavior.SpeedSteps.Add(SpeedStep11);
            file.Behavior.SpeedSteps.Add(SpeedStep12);
            file.Behavior.SpeedSteps.Add(SpeedStep13);
            file.Behavior.SpeedSteps.Add(SpeedStep14);
            file.Behavior.SpeedSteps.Add(SpeedStep15);
            file.Behavior.SpeedSteps.Add(SpeedStep16);
            file.Behavior.SpeedSteps.Add(SpeedStep17);
            file.Behavior.SpeedSteps.Add(SpeedStep18);
            file.Behavior.SpeedSteps.Add(SpeedStep19);
            file.Behavior.SpeedSteps.Add(SpeedStep20);
            file.Behavior.SpeedSteps.Add(SpeedStep21);
            file.Behavior.SpeedSteps.Add(SpeedStep22);
            file.Behavior.SpeedSteps.Add(SpeedStep23);
            file.Behavior.SpeedSteps.Add(SpeedStep24);
            file.Behavior.SpeedSteps.Add(SpeedStep25);
            file.Behavior.SpeedSteps.Add(SpeedStep26);
            file.Behavior.SpeedSteps.Add(SpeedStep27);
            file.Behavior.SpeedSteps.Add(SpeedStep28);

            #endregion

            #region Connectors

            // Only connectors whose name appears in the fixed list below are exported; any other
            // connector returned by GetConnectors is skipped.
            foreach (var connector1 in GetConnectors())
            {
                // The list holds 16 names (AUX0_FRONT, AUX0_REAR, AUX1 to AUX8 and LocoA1 to
                // LocoA6) and is rebuilt with the same contents on each pass of the loop.
                eConnectorName[] connectors = { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR
                    , eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5
                    , eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8
                    , eConnectorPhysical.LocoA1, eConnectorPhysical.LocoA2, eConnectorPhysical.LocoA3, eConnectorPhysical.LocoA4, eConnectorPhysical.LocoA5
                    , eConnectorPhysical.LocoA6
                };

                if (Array.IndexOf(connectors, connector1.Name) >= 0)
                {
                    bool found = false;

                    // Looks for a file connector with the same physical name; if GetConnectors
                    // yields the same name twice, the second pass finds the entry added by the
                    // first and updates it instead of adding a duplicate.
                    foreach (var connector2 in file.Connectors)
                    {
                        if ((connector2.NamePhysical != null) && connector1.Name.Equals(connector2.NamePhysical))
                        {
                            found = true;

                            // The description is stored under the current translation language,
                            // overwriting an existing entry for that language and adding one
                            // otherwise, so names in other languages already on the connector are
                            // kept.
                            if (connector2.Name.ContainsKey(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()))
                                connector2.Name[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()] = connector1.Description;
                            else
                                connector2.Name.Add(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower(), connector1.Description);

                            // For AUX8 only the name is updated; leaving the loop here with found
                            // already true means no settings are copied and no new connector is
                            // added, matching the AUX8 rule in the branch that creates connectors.
                            if (connector1.Name == eConnectorPhysical.AUX8)
                                break;

                            connector2.Dim1 = connector1.Dim1;
                            connector2.Dim2 = connector1.Dim2;

                            connector2.ServoPositionA = connector1.ServoPositionA;
                            connector2.ServoPositionB = connector1.ServoPositionB;
                            connector2.ServoSpeed = connector1.ServoSpeed;

                            connector2.TurnOnEffect = connector1.TurnOnEffect;
                            connector2.Effect = connector1.LightEffect;

                            // AUX0_FRONT never gets the cross flag copied and keeps its existing
                            // value, while its ExtendedBlinkGeneratorIndex on the next line is
                            // still copied.
                            if (connector1.Name != eConnectorPhysical.AUX0_FRONT)
                            {
                                connector2.IsExtendedBlinkGeneratorCross = connector1.IsExtendedBlinkGeneratorCross;
                            }

                            connector2.ExtendedBlinkGeneratorIndex = connector1.ExtendedBlinkGeneratorIndex;
                            // Only the first matching file connector is updated.
                            break;
                        }
                    }

                    if (!found)
                    {
                        // No file connector had this physical name, so a new one is built and
                        // appended at the end of file.Connectors.
                        var connector = new LocomotiveProgrammingFile.Connector();

                        connector.NamePhysical = connector1.Name;
                        // Name.Add relies on the Connector constructor having created the Name
                        // dictionary, since it is not created here.
                        connector.Name.Add(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower(), connector1.Description);

                        // A new AUX8 connector gets only its physical name and description; all
                        // other settings keep the Connector defaults.
                        if (connector1.Name != eConnectorPhysical.AUX8)
                        {
                            connector.Dim1 = connector1.Dim1;
                            connector.Dim2 = connector1.Dim2;

                            connector.ServoPositionA = connector1.ServoPositionA;
                            connector.ServoPositionB = connector1.ServoPositionB;
                            connector.ServoSpeed = connector1.ServoSpeed;

                            connector.TurnOnEffect = connector1.TurnOnEffect;
                            connector.Effect = connector1.LightEffect;

                            if (connector1.Name != eConnectorPhysical.AUX0_FRONT)
                            {
                                connector.IsExtendedBlinkGeneratorCross = connector1.IsExtendedBlinkGeneratorCross;
                            }

                            connector.ExtendedBlinkGeneratorIndex = connector1.ExtendedBlinkGeneratorIndex;
                        }

                        file.Connectors.Add(connector);
                    }
                }
            }

            #endregion

            #region Functions

            // Functions are keyed by function number, and an entry is created only when missing,
            // so a repeated number updates the same entry and the later key's values win.
            foreach (var function1 in GetFunctionKeys())
            {
                if (!file.Functions.ContainsKey(function1.Number))
                    file.Functions.Add(function1.Number, new LocomotiveProgrammingFile.Function(function1.Number));

                // The Function constructor is relied upon to create Name, since only its
                // Translation is assigned here.
                file.Functions[function1.Number].Name.Translation = function1.Name;

                // IsAnalog is set only for keys that can be enabled on direct current; for other
                // keys it keeps the value the Function object was created with.
                if (function1.CanEnabledAtDirectCurrent)
                    file.Functions[function1.Number].IsAnalog = function1.EnabledAtDirectCurrent;

                // Keys that also implement IRailcomFunction contribute their RailCom type, icon,
                // momentary flag and inverted flag; the icon is narrowed to a byte by the cast.
                if (function1 is IRailcomFunction)
                {
                    file.Functions[function1.Number].Type = ((IRailcomFunction)function1).FunctionRailComType;
                    file.Functions[function1.Number].RailcomIcon = (byte)((IRailcomFunction)function1).FunctionRailComIcon;

                    file.Functions[function1.Number].IsMoment = ((IRailcomFunction)function1).IsFunctionMoment;
                    file.Functions[function1.Number].IsInverted = ((IRailcomFunction)function1).IsFunctionInverse;
                }

                // Keys that implement IMfxFunction add their mfx icon as an int; a key can
                // implement both interfaces and then sets both icons.
                if (function1 is IMfxFunction)
                {
                    file.Functions[function1.Number].MfxIcon = (int)((IMfxFunction)function1).FunctionMfxIcon;
                }
            }

            #endregion

            #region Mappings

            // Every mapping is appended as a new entry with its source Index; unlike connectors
            // and functions, nothing is merged or checked for duplicates.
            foreach (var mapping1 in GetFunctionMappings())
            {
                var mapping2 = new LocomotiveProgrammingFile.Mapping();

                mapping2.Index = mapping1.Index;
                // Ons is copied on every pass, while Offs is copied only when HasOffs is true and
                // otherwise stays as the Mapping constructor left it.
                mapping2.Ons.AddRange(mapping1.Ons.GetList());

                if (mapping1.HasOffs)
                    mapping2.Offs.AddRange(mapping1.Offs.GetList());

                // Driving is copied only when HasDriving is true.
                if (mapping1.HasDriving)
                    mapping2.Driving = mapping1.Driving;

                // Forward maps to true and Backward to false; any other eDirections value, or
                // HasDirection being false, leaves Direction as the Mapping constructor set it.
                if (mapping1.HasDirection)
                {
                    if (mapping1.Direction == eDirections.Forward)
                        mapping2.Direction = true;

                    if (mapping1.Direction == eDirections.Backward)
                        mapping2.Direction = false;
                }

                // Physical and logical outputs are copied without null checks, so both lists must
                // be set on every source mapping; only OutsSound is checked for null before it is
                // copied.
                mapping2.OutsPhysical.AddRange(mapping1.OutsPhysical.GetList());
                mapping2.OutsLogical.AddRange(mapping1.OutsLogical.GetList());

                if (mapping1.OutsSound != null)
                    mapping2.OutsSound.AddRange(mapping1.OutsSound.GetList());

                // Each mapping gets its own new TranslationDictionary, so no name object is shared
                // between mappings in the file.
                mapping2.Name = new BrilaTor.Translation.TranslationDictionary();
                mapping2.Name.Translation = mapping1.Name;

                file.Mappings.Add(mapping2);
            }

            #endregion

            // The returned file holds copies of the values read during this call; later changes to
            // the decoder do not change it.
            return file;
        }
    }
}
