namespace BrilaTor.Translation {
    internal partial class TranslationResource {

        internal static string label_addressMotorola {
            get {
                return ResourceManager.GetString("label.addressMotorola", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaActive {
            get {
                return ResourceManager.GetString("label.addressMotorolaActive", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress2 {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress2", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress2Enabled {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress2Enabled", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress3 {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress3", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress3Enabled {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress3Enabled", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress4 {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress4", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaAddress4Enabled {
            get {
                return ResourceManager.GetString("label.addressMotorolaAddress4Enabled", resourceCulture);
            }
        }
        
        internal static string label_addressMotorolaMultiple {
            get {
                return ResourceManager.GetString("label.addressMotorolaMultiple", resourceCulture);
            }
        }
        
        internal static string label_addressMultipleTraction {
            get {
                return ResourceManager.GetString("label.addressMultipleTraction", resourceCulture);
            }
        }
        
        internal static string label_addressMultipleTractionAddress {
            get {
                return ResourceManager.GetString("label.addressMultipleTractionAddress", resourceCulture);
            }
        }
        
        internal static string label_addressMultipleTractionDirection {
            get {
                return ResourceManager.GetString("label.addressMultipleTractionDirection", resourceCulture);
            }
        }
        
        internal static string label_addressProgramingLock {
            get {
                return ResourceManager.GetString("label.addressProgramingLock", resourceCulture);
            }
        }
        
        internal static string label_addressProgramingLockCode {
            get {
                return ResourceManager.GetString("label.addressProgramingLockCode", resourceCulture);
            }
        }
        
        internal static string label_addressRadio {
            get {
                return ResourceManager.GetString("label.addressRadio", resourceCulture);
            }
        }
        
        internal static string label_addressSelectrix {
            get {
                return ResourceManager.GetString("label.addressSelectrix", resourceCulture);
            }
        }
        
        internal static string label_addressSelectrixActive {
            get {
                return ResourceManager.GetString("label.addressSelectrixActive", resourceCulture);
            }
        }
        
        internal static string label_analogAc {
            get {
                return ResourceManager.GetString("label.analogAc", resourceCulture);
            }
        }
        
        internal static string label_analogAcEnabled {
            get {
                return ResourceManager.GetString("label.analogAcEnabled", resourceCulture);
            }
        }
        
        internal static string label_analogCurrentVoltage {
            get {
                return ResourceManager.GetString("label.analogCurrentVoltage", resourceCulture);
            }
        }
        
        internal static string label_analogDc {
            get {
                return ResourceManager.GetString("label.analogDc", resourceCulture);
            }
        }
        
        internal static string label_analogDcEnabled {
            get {
                return ResourceManager.GetString("label.analogDcEnabled", resourceCulture);
            }
        }
        
        internal static string label_analogDirectVoltageSpeedAdjust {
            get {
                return ResourceManager.GetString("label.analogDirectVoltageSpeedAdjust", resourceCulture);
            }
        }
        
        internal static string label_analogEngineControlUnit {
            get {
                return ResourceManager.GetString("label.analogEngineControlUnit", resourceCulture);
            }
        }
        
        internal static string label_analogEngineHysterese {
            get {
                return ResourceManager.GetString("label.analogEngineHysterese", resourceCulture);
            }
        }
        
        internal static string label_analogMaximumVoltageValue {
            get {
                return ResourceManager.GetString("label.analogMaximumVoltageValue", resourceCulture);
            }
        }
        
        internal static string label_analogMaxSpeedCheck {
            get {
                return ResourceManager.GetString("label.analogMaxSpeedCheck", resourceCulture);
            }
        }
        
        internal static string label_analogMaxSpeedValue {
            get {
                return ResourceManager.GetString("label.analogMaxSpeedValue", resourceCulture);
            }
        }
        
        internal static string label_analogMaxSpeedVoltage {
            get {
                return ResourceManager.GetString("label.analogMaxSpeedVoltage", resourceCulture);
            }
        }
        
        internal static string label_analogMinimumVoltageSoundValue {
            get {
                return ResourceManager.GetString("label.analogMinimumVoltageSoundValue", resourceCulture);
            }
        }
        
        internal static string label_analogMinimumVoltageValue {
            get {
                return ResourceManager.GetString("label.analogMinimumVoltageValue", resourceCulture);
            }
        }
        
        internal static string label_analogNoSpeedCheck {
            get {
                return ResourceManager.GetString("label.analogNoSpeedCheck", resourceCulture);
            }
        }
        
        internal static string label_analogUseDynamicRepeatRate {
            get {
                return ResourceManager.GetString("label.analogUseDynamicRepeatRate", resourceCulture);
            }
        }
        
        internal static string label_analogUsePID {
            get {
                return ResourceManager.GetString("label.analogUsePID", resourceCulture);
            }
        }
        
        internal static string label_analogUseSX {
            get {
                return ResourceManager.GetString("label.analogUseSX", resourceCulture);
            }
        }
        
        internal static string label_applicationLanguage {
            get {
                return ResourceManager.GetString("label.applicationLanguage", resourceCulture);
            }
        }
        
        internal static string label_applicationLanguageKey {
            get {
                return ResourceManager.GetString("label.applicationLanguageKey", resourceCulture);
            }
        }
        
        internal static string label_appName {
            get {
                return ResourceManager.GetString("label.appName", resourceCulture);
            }
        }
        
        internal static string label_automaticAccessoryInverted {
            get {
                return ResourceManager.GetString("label.automaticAccessoryInverted", resourceCulture);
            }
        }
        
        internal static string label_automaticCarInverted {
            get {
                return ResourceManager.GetString("label.automaticCarInverted", resourceCulture);
            }
        }
        
        internal static string label_automaticCurrentState {
            get {
                return ResourceManager.GetString("label.automaticCurrentState", resourceCulture);
            }
        }
        
        internal static string label_automaticInformation1 {
            get {
                return ResourceManager.GetString("label.automaticInformation1", resourceCulture);
            }
        }
        
        internal static string label_automaticInformation2 {
            get {
                return ResourceManager.GetString("label.automaticInformation2", resourceCulture);
            }
        }
        
        internal static string label_automaticInformation3 {
            get {
                return ResourceManager.GetString("label.automaticInformation3", resourceCulture);
            }
        }
        
        internal static string label_automaticLocalAccessory {
            get {
                return ResourceManager.GetString("label.automaticLocalAccessory", resourceCulture);
            }
        }
        
        internal static string label_automaticLocalCar {
            get {
                return ResourceManager.GetString("label.automaticLocalCar", resourceCulture);
            }
        }
        
        internal static string label_automaticLocalSensor {
            get {
                return ResourceManager.GetString("label.automaticLocalSensor", resourceCulture);
            }
        }
        
        internal static string label_automaticLocomotivesCount {
            get {
                return ResourceManager.GetString("label.automaticLocomotivesCount", resourceCulture);
            }
        }
        
        internal static string label_automaticModeAccessories {
            get {
                return ResourceManager.GetString("label.automaticModeAccessories", resourceCulture);
            }
        }
        
        internal static string label_automaticModeNotAvailable {
            get {
                return ResourceManager.GetString("label.automaticModeNotAvailable", resourceCulture);
            }
        }
        
        internal static string label_automaticModeSensors {
            get {
                return ResourceManager.GetString("label.automaticModeSensors", resourceCulture);
            }
        }
        
        internal static string label_automaticNoScenario {
            get {
                return ResourceManager.GetString("label.automaticNoScenario", resourceCulture);
            }
        }
        
        internal static string label_automaticScenarioImage {
            get {
                return ResourceManager.GetString("label.automaticScenarioImage", resourceCulture);
            }
        }
        
        internal static string label_automaticScenarioName {
            get {
                return ResourceManager.GetString("label.automaticScenarioName", resourceCulture);
            }
        }
        
        internal static string label_automaticSensor1 {
            get {
                return ResourceManager.GetString("label.automaticSensor1", resourceCulture);
            }
        }
        
        internal static string label_automaticSensor2 {
            get {
                return ResourceManager.GetString("label.automaticSensor2", resourceCulture);
            }
        }
        
        internal static string label_automaticSensor3 {
            get {
                return ResourceManager.GetString("label.automaticSensor3", resourceCulture);
            }
        }
        
        internal static string label_automaticSensor4 {
            get {
                return ResourceManager.GetString("label.automaticSensor4", resourceCulture);
            }
        }
        
        internal static string label_automaticSensorCurrentState {
            get {
                return ResourceManager.GetString("label.automaticSensorCurrentState", resourceCulture);
            }
        }
        
        internal static string label_automaticSensorInverted {
            get {
                return ResourceManager.GetString("label.automaticSensorInverted", resourceCulture);
            }
        }
        
        internal static string label_automaticSensorName {
            get {
                return ResourceManager.GetString("label.automaticSensorName", resourceCulture);
            }
        }
        
        internal static string label_automaticSensorNone {
            get {
                return ResourceManager.GetString("label.automaticSensorNone", resourceCulture);
            }
        }
        
        internal static string label_automaticStationsCount {
            get {
                return ResourceManager.GetString("label.automaticStationsCount", resourceCulture);
            }
        }
        
        internal static string label_automaticSwitchOperatingMode {
            get {
                return ResourceManager.GetString("label.automaticSwitchOperatingMode", resourceCulture);
            }
        }
        
        internal static string label_availableCommandStations {
            get {
                return ResourceManager.GetString("label.availableCommandStations", resourceCulture);
            }
        }
        
        internal static string label_brakeAbc {
            get {
                return ResourceManager.GetString("label.brakeAbc", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcActive {
            get {
                return ResourceManager.GetString("label.brakeAbcActive", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcDisabledAgainstDirectionOfTravel {
            get {
                return ResourceManager.GetString("label.brakeAbcDisabledAgainstDirectionOfTravel", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcDisabledInDirectionOfTravel {
            get {
                return ResourceManager.GetString("label.brakeAbcDisabledInDirectionOfTravel", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcDriveSlowAtStopTrack {
            get {
                return ResourceManager.GetString("label.brakeAbcDriveSlowAtStopTrack", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcInDirection {
            get {
                return ResourceManager.GetString("label.brakeAbcInDirection", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcLeftActive {
            get {
                return ResourceManager.GetString("label.brakeAbcLeftActive", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcRightActive {
            get {
                return ResourceManager.GetString("label.brakeAbcRightActive", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcShuttleTrainControl {
            get {
                return ResourceManager.GetString("label.brakeAbcShuttleTrainControl", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcSlowSpeedLeftActive {
            get {
                return ResourceManager.GetString("label.brakeAbcSlowSpeedLeftActive", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcSlowSpeedRightActive {
            get {
                return ResourceManager.GetString("label.brakeAbcSlowSpeedRightActive", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcSpeedAtSlowlyRoute {
            get {
                return ResourceManager.GetString("label.brakeAbcSpeedAtSlowlyRoute", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcUseAbv {
            get {
                return ResourceManager.GetString("label.brakeAbcUseAbv", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcVoltageDifference {
            get {
                return ResourceManager.GetString("label.brakeAbcVoltageDifference", resourceCulture);
            }
        }
        
        internal static string label_brakeAbcWaitTimeOnDirectionChange {
            get {
                return ResourceManager.GetString("label.brakeAbcWaitTimeOnDirectionChange", resourceCulture);
            }
        }
        
        internal static string label_brakeCbd {
            get {
                return ResourceManager.GetString("label.brakeCbd", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdActivatingAbc {
            get {
                return ResourceManager.GetString("label.brakeCbdActivatingAbc", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdActivatingDc {
            get {
                return ResourceManager.GetString("label.brakeCbdActivatingDc", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdActivatingDcc {
            get {
                return ResourceManager.GetString("label.brakeCbdActivatingDcc", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdActivatingSpeed0 {
            get {
                return ResourceManager.GetString("label.brakeCbdActivatingSpeed0", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdActive {
            get {
                return ResourceManager.GetString("label.brakeCbdActive", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdCalibrationHighSpeed {
            get {
                return ResourceManager.GetString("label.brakeCbdCalibrationHighSpeed", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdCalibrationSlowSpeed {
            get {
                return ResourceManager.GetString("label.brakeCbdCalibrationSlowSpeed", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdMaxSpeedDistance {
            get {
                return ResourceManager.GetString("label.brakeCbdMaxSpeedDistance", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdSlowSpeedDistance {
            get {
                return ResourceManager.GetString("label.brakeCbdSlowSpeedDistance", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdSpeed {
            get {
                return ResourceManager.GetString("label.brakeCbdSpeed", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdSpeedThreshold {
            get {
                return ResourceManager.GetString("label.brakeCbdSpeedThreshold", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdStoppingDistance {
            get {
                return ResourceManager.GetString("label.brakeCbdStoppingDistance", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdStoppingDistanceAlternative {
            get {
                return ResourceManager.GetString("label.brakeCbdStoppingDistanceAlternative", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdTest {
            get {
                return ResourceManager.GetString("label.brakeCbdTest", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdTestFunctionKey {
            get {
                return ResourceManager.GetString("label.brakeCbdTestFunctionKey", resourceCulture);
            }
        }
        
        internal static string label_brakeCbdTestTrigger {
            get {
                return ResourceManager.GetString("label.brakeCbdTestTrigger", resourceCulture);
            }
        }
        
        internal static string label_brakeDc {
            get {
                return ResourceManager.GetString("label.brakeDc", resourceCulture);
            }
        }
        
        internal static string label_brakeDcActive {
            get {
                return ResourceManager.GetString("label.brakeDcActive", resourceCulture);
            }
        }
        
        internal static string label_brakeDcContrariwiseDirectionOfTravel {
            get {
                return ResourceManager.GetString("label.brakeDcContrariwiseDirectionOfTravel", resourceCulture);
            }
        }
        
        internal static string label_brakeDcInDirectionOfTravel {
            get {
                return ResourceManager.GetString("label.brakeDcInDirectionOfTravel", resourceCulture);
            }
        }
        
        internal static string label_brakeHlu {
            get {
                return ResourceManager.GetString("label.brakeHlu", resourceCulture);
            }
        }
        
        internal static string label_brakeHluActive {
            get {
                return ResourceManager.GetString("label.brakeHluActive", resourceCulture);
            }
        }
        
        internal static string label_brightness {
            get {
                return ResourceManager.GetString("label.brightness", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarConnectedCar {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarConnectedCar", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarCurrentSpeed1_1 {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarCurrentSpeed1_1", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarCurrentSpeed1_87 {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarCurrentSpeed1_87", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarCurrentSpeedLevel {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarCurrentSpeedLevel", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarNoCar {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarNoCar", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarProtocol {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarProtocol", resourceCulture);
            }
        }
        
        internal static string label_calibrateWithMeasureCarVMax {
            get {
                return ResourceManager.GetString("label.calibrateWithMeasureCarVMax", resourceCulture);
            }
        }
        
        internal static string label_carAddress {
            get {
                return ResourceManager.GetString("label.carAddress", resourceCulture);
            }
        }
        
        internal static string label_carName {
            get {
                return ResourceManager.GetString("label.carName", resourceCulture);
            }
        }
        
        internal static string label_carSymbol {
            get {
                return ResourceManager.GetString("label.carSymbol", resourceCulture);
            }
        }
        
        internal static string label_checkDecoder {
            get {
                return ResourceManager.GetString("label.checkDecoder", resourceCulture);
            }
        }
        
        internal static string label_commandStationDcc {
            get {
                return ResourceManager.GetString("label.commandStationDcc", resourceCulture);
            }
        }
        
        internal static string label_commandStationDccEnabled {
            get {
                return ResourceManager.GetString("label.commandStationDccEnabled", resourceCulture);
            }
        }
        
        internal static string label_commandStationDccRailcomEnabled {
            get {
                return ResourceManager.GetString("label.commandStationDccRailcomEnabled", resourceCulture);
            }
        }
        
        internal static string label_commandStationDccRailcomPlusEnabled {
            get {
                return ResourceManager.GetString("label.commandStationDccRailcomPlusEnabled", resourceCulture);
            }
        }
        
        internal static string label_commandStationLocoTakeOver {
            get {
                return ResourceManager.GetString("label.commandStationLocoTakeOver", resourceCulture);
            }
        }
        
        internal static string label_commandStationMfx {
            get {
                return ResourceManager.GetString("label.commandStationMfx", resourceCulture);
            }
        }
        
        internal static string label_commandStationRailComCalibration {
            get {
                return ResourceManager.GetString("label.commandStationRailComCalibration", resourceCulture);
            }
        }
        
        internal static string label_commandStationRailComCalibrationStateFalse {
            get {
                return ResourceManager.GetString("label.commandStationRailComCalibrationStateFalse", resourceCulture);
            }
        }
        
        internal static string label_commandStationRailComCalibrationStateNone {
            get {
                return ResourceManager.GetString("label.commandStationRailComCalibrationStateNone", resourceCulture);
            }
        }
        
        internal static string label_commandStationRailComCalibrationStateTrue {
            get {
                return ResourceManager.GetString("label.commandStationRailComCalibrationStateTrue", resourceCulture);
            }
        }
        
        internal static string label_commandStations {
            get {
                return ResourceManager.GetString("label.commandStations", resourceCulture);
            }
        }
        
        internal static string label_commandStationsCompatibility {
            get {
                return ResourceManager.GetString("label.commandStationsCompatibility", resourceCulture);
            }
        }
        
        internal static string label_commandStationsCompatibilityAcceptDccProgramingCommandWithoutRepeat {
            get {
                return ResourceManager.GetString("label.commandStationsCompatibilityAcceptDccProgramingCommandWithoutRepeat", resourceCulture);
            }
        }
        
        internal static string label_commandStationsCompatibilityNceAcceptDcc28StopAtDcc128Mode {
            get {
                return ResourceManager.GetString("label.commandStationsCompatibilityNceAcceptDcc28StopAtDcc128Mode", resourceCulture);
            }
        }
        
        internal static string label_commandStationsCompatibilityNceDccLegacyCommandRegistrymodeAndPagedMode {
            get {
                return ResourceManager.GetString("label.commandStationsCompatibilityNceDccLegacyCommandRegistrymodeAndPagedMode", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPower {
            get {
                return ResourceManager.GetString("label.commandStationTrackPower", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerCurrentMax {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerCurrentMax", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerDCVoltageMax {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerDCVoltageMax", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerDCVoltageMin {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerDCVoltageMin", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerDigitalVoltageAuto {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerDigitalVoltageAuto", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerDigitalVoltageMax {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerDigitalVoltageMax", resourceCulture);
            }
        }
        
        internal static string label_commandStationTrackPowerDigitalVoltageMin {
            get {
                return ResourceManager.GetString("label.commandStationTrackPowerDigitalVoltageMin", resourceCulture);
            }
        }
        
        internal static string label_connectCommandStations {
            get {
                return ResourceManager.GetString("label.connectCommandStations", resourceCulture);
            }
        }
        
        internal static string label_connectorAutoOff {
            get {
                return ResourceManager.GetString("label.connectorAutoOff", resourceCulture);
            }
        }
        
        internal static string label_connectorAutoOffSpeed {
            get {
                return ResourceManager.GetString("label.connectorAutoOffSpeed", resourceCulture);
            }
        }
        
        internal static string label_connectorAutoOffTime {
            get {
                return ResourceManager.GetString("label.connectorAutoOffTime", resourceCulture);
            }
        }
        
        internal static string label_connectorBlink1 {
            get {
                return ResourceManager.GetString("label.connectorBlink1", resourceCulture);
            }
        }
        
        internal static string label_connectorBlink2 {
            get {
                return ResourceManager.GetString("label.connectorBlink2", resourceCulture);
            }
        }
        
        internal static string label_connectorBlink3 {
            get {
                return ResourceManager.GetString("label.connectorBlink3", resourceCulture);
            }
        }
        
        internal static string label_connectorBlink4 {
            get {
                return ResourceManager.GetString("label.connectorBlink4", resourceCulture);
            }
        }
        
        internal static string label_connectorBlinkGeneratorCourse {
            get {
                return ResourceManager.GetString("label.connectorBlinkGeneratorCourse", resourceCulture);
            }
        }
        
        internal static string label_connectorBlinkGenerators {
            get {
                return ResourceManager.GetString("label.connectorBlinkGenerators", resourceCulture);
            }
        }
        
        internal static string label_connectorBlinkGeneratorsSpeed {
            get {
                return ResourceManager.GetString("label.connectorBlinkGeneratorsSpeed", resourceCulture);
            }
        }
        
        internal static string label_connectorBlinkOffTime {
            get {
                return ResourceManager.GetString("label.connectorBlinkOffTime", resourceCulture);
            }
        }
        
        internal static string label_connectorBlinkOnTime {
            get {
                return ResourceManager.GetString("label.connectorBlinkOnTime", resourceCulture);
            }
        }
        
        internal static string label_connectorConfiguration {
            get {
                return ResourceManager.GetString("label.connectorConfiguration", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingHoldCurrent {
            get {
                return ResourceManager.GetString("label.connectorCouplingHoldCurrent", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingHoldPwm {
            get {
                return ResourceManager.GetString("label.connectorCouplingHoldPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingRepeat {
            get {
                return ResourceManager.GetString("label.connectorCouplingRepeat", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingsInterchanged {
            get {
                return ResourceManager.GetString("label.connectorCouplingsInterchanged", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingStartPwm {
            get {
                return ResourceManager.GetString("label.connectorCouplingStartPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingTimeActivating {
            get {
                return ResourceManager.GetString("label.connectorCouplingTimeActivating", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingTimeBreak {
            get {
                return ResourceManager.GetString("label.connectorCouplingTimeBreak", resourceCulture);
            }
        }
        
        internal static string label_connectorCouplingTimeHolding {
            get {
                return ResourceManager.GetString("label.connectorCouplingTimeHolding", resourceCulture);
            }
        }
        
        internal static string label_connectorDirectCurrentEnabled {
            get {
                return ResourceManager.GetString("label.connectorDirectCurrentEnabled", resourceCulture);
            }
        }
        
        internal static string label_connectorEnergySavingLamp {
            get {
                return ResourceManager.GetString("label.connectorEnergySavingLamp", resourceCulture);
            }
        }
        
        internal static string label_connectorEnergySavingLampBrightness {
            get {
                return ResourceManager.GetString("label.connectorEnergySavingLampBrightness", resourceCulture);
            }
        }
        
        internal static string label_connectorEnergySavingLampOnTime {
            get {
                return ResourceManager.GetString("label.connectorEnergySavingLampOnTime", resourceCulture);
            }
        }
        
        internal static string label_connectorFade {
            get {
                return ResourceManager.GetString("label.connectorFade", resourceCulture);
            }
        }
        
        internal static string label_connectorFadeInTime {
            get {
                return ResourceManager.GetString("label.connectorFadeInTime", resourceCulture);
            }
        }
        
        internal static string label_connectorFadeOutTime {
            get {
                return ResourceManager.GetString("label.connectorFadeOutTime", resourceCulture);
            }
        }
        
        internal static string label_connectorFadeTime {
            get {
                return ResourceManager.GetString("label.connectorFadeTime", resourceCulture);
            }
        }
        
        internal static string label_connectorFireboxesFlicker {
            get {
                return ResourceManager.GetString("label.connectorFireboxesFlicker", resourceCulture);
            }
        }
        
        internal static string label_connectorFireboxesFlickerBrightness {
            get {
                return ResourceManager.GetString("label.connectorFireboxesFlickerBrightness", resourceCulture);
            }
        }
        
        internal static string label_connectorFireboxesFlickerMaxBrightness {
            get {
                return ResourceManager.GetString("label.connectorFireboxesFlickerMaxBrightness", resourceCulture);
            }
        }
        
        internal static string label_connectorFireboxesFlickerRhythm {
            get {
                return ResourceManager.GetString("label.connectorFireboxesFlickerRhythm", resourceCulture);
            }
        }
        
        internal static string label_connectorFrontRearLightsInterchanged {
            get {
                return ResourceManager.GetString("label.connectorFrontRearLightsInterchanged", resourceCulture);
            }
        }
        
        internal static string label_connectorInputFunctionKey {
            get {
                return ResourceManager.GetString("label.connectorInputFunctionKey", resourceCulture);
            }
        }
        
        internal static string label_connectorInputI {
            get {
                return ResourceManager.GetString("label.connectorInputI", resourceCulture);
            }
        }
        
        internal static string label_connectorInputII {
            get {
                return ResourceManager.GetString("label.connectorInputII", resourceCulture);
            }
        }
        
        internal static string label_connectorInputIII {
            get {
                return ResourceManager.GetString("label.connectorInputIII", resourceCulture);
            }
        }
        
        internal static string label_connectorInputPullUpPullDown {
            get {
                return ResourceManager.GetString("label.connectorInputPullUpPullDown", resourceCulture);
            }
        }
        
        internal static string label_connectorInputTitle {
            get {
                return ResourceManager.GetString("label.connectorInputTitle", resourceCulture);
            }
        }
        
        internal static string label_connectorInputTrigger {
            get {
                return ResourceManager.GetString("label.connectorInputTrigger", resourceCulture);
            }
        }
        
        internal static string label_connectorInputTriggerTimeout {
            get {
                return ResourceManager.GetString("label.connectorInputTriggerTimeout", resourceCulture);
            }
        }
        
        internal static string label_connectorInputUsing {
            get {
                return ResourceManager.GetString("label.connectorInputUsing", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOff {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOff", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDirectional {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDirectional", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDirectionalBackward {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDirectionalBackward", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDirectionalForward {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDirectionalForward", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDriving {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDriving", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDrivingFast {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDrivingFast", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDrivingSlow {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDrivingSlow", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffDrivingStop {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffDrivingStop", resourceCulture);
            }
        }
        
        internal static string label_connectorLightAutoOffReOn {
            get {
                return ResourceManager.GetString("label.connectorLightAutoOffReOn", resourceCulture);
            }
        }
        
        internal static string label_connectorLightDim {
            get {
                return ResourceManager.GetString("label.connectorLightDim", resourceCulture);
            }
        }
        
        internal static string label_connectorLightEffect {
            get {
                return ResourceManager.GetString("label.connectorLightEffect", resourceCulture);
            }
        }
        
        internal static string label_connectorLightExtendedBlink {
            get {
                return ResourceManager.GetString("label.connectorLightExtendedBlink", resourceCulture);
            }
        }
        
        internal static string label_connectorLightExtendedBlinkCross {
            get {
                return ResourceManager.GetString("label.connectorLightExtendedBlinkCross", resourceCulture);
            }
        }
        
        internal static string label_connectorLightTurnOnEffect {
            get {
                return ResourceManager.GetString("label.connectorLightTurnOnEffect", resourceCulture);
            }
        }
        
        internal static string label_connectorMotorPwm {
            get {
                return ResourceManager.GetString("label.connectorMotorPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorMotorStartUpTime {
            get {
                return ResourceManager.GetString("label.connectorMotorStartUpTime", resourceCulture);
            }
        }
    }
}
