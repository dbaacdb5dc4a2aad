namespace BrilaTor.Translation {
    internal partial class TranslationResource {
        
        internal static string label_speedParameter {
            get {
                return ResourceManager.GetString("label.speedParameter", resourceCulture);
            }
        }
        
        internal static string label_speedRateAdditional {
            get {
                return ResourceManager.GetString("label.speedRateAdditional", resourceCulture);
            }
        }
        
        internal static string label_speedSetting {
            get {
                return ResourceManager.GetString("label.speedSetting", resourceCulture);
            }
        }
        
        internal static string label_speedSettingEngineDirectionToggled {
            get {
                return ResourceManager.GetString("label.speedSettingEngineDirectionToggled", resourceCulture);
            }
        }
        
        internal static string label_speedSettingRailcomRealSpeedFactor {
            get {
                return ResourceManager.GetString("label.speedSettingRailcomRealSpeedFactor", resourceCulture);
            }
        }
        
        internal static string label_speedSettingStages {
            get {
                return ResourceManager.GetString("label.speedSettingStages", resourceCulture);
            }
        }
        
        internal static string label_speedSettingStagesAdvanced {
            get {
                return ResourceManager.GetString("label.speedSettingStagesAdvanced", resourceCulture);
            }
        }
        
        internal static string label_speedSettingStagesAdvancedProfile {
            get {
                return ResourceManager.GetString("label.speedSettingStagesAdvancedProfile", resourceCulture);
            }
        }
        
        internal static string label_speedSettingStagesSimple {
            get {
                return ResourceManager.GetString("label.speedSettingStagesSimple", resourceCulture);
            }
        }
        
        internal static string label_speedSettingUsedInternalSpeedCharacteristics {
            get {
                return ResourceManager.GetString("label.speedSettingUsedInternalSpeedCharacteristics", resourceCulture);
            }
        }
        
        internal static string label_speedSettingVoltage {
            get {
                return ResourceManager.GetString("label.speedSettingVoltage", resourceCulture);
            }
        }
        
        internal static string label_speedSettingVoltageMaximum {
            get {
                return ResourceManager.GetString("label.speedSettingVoltageMaximum", resourceCulture);
            }
        }
        
        internal static string label_speedSettingVoltageMedium {
            get {
                return ResourceManager.GetString("label.speedSettingVoltageMedium", resourceCulture);
            }
        }
        
        internal static string label_speedSettingVoltageMinimum {
            get {
                return ResourceManager.GetString("label.speedSettingVoltageMinimum", resourceCulture);
            }
        }
        
        internal static string label_speedSettingWaitTimeOnDirectionChange {
            get {
                return ResourceManager.GetString("label.speedSettingWaitTimeOnDirectionChange", resourceCulture);
            }
        }
        
        internal static string label_speedStep1 {
            get {
                return ResourceManager.GetString("label.speedStep1", resourceCulture);
            }
        }
        
        internal static string label_speedStep10 {
            get {
                return ResourceManager.GetString("label.speedStep10", resourceCulture);
            }
        }
        
        internal static string label_speedStep11 {
            get {
                return ResourceManager.GetString("label.speedStep11", resourceCulture);
            }
        }
        
        internal static string label_speedStep12 {
            get {
                return ResourceManager.GetString("label.speedStep12", resourceCulture);
            }
        }
        
        internal static string label_speedStep13 {
            get {
                return ResourceManager.GetString("label.speedStep13", resourceCulture);
            }
        }
        
        internal static string label_speedStep14 {
            get {
                return ResourceManager.GetString("label.speedStep14", resourceCulture);
            }
        }
        
        internal static string label_speedStep15 {
            get {
                return ResourceManager.GetString("label.speedStep15", resourceCulture);
            }
        }
        
        internal static string label_speedStep16 {
            get {
                return ResourceManager.GetString("label.speedStep16", resourceCulture);
            }
        }
        
        internal static string label_speedStep17 {
            get {
                return ResourceManager.GetString("label.speedStep17", resourceCulture);
            }
        }
        
        internal static string label_speedStep18 {
            get {
                return ResourceManager.GetString("label.speedStep18", resourceCulture);
            }
        }
        
        internal static string label_speedStep19 {
            get {
                return ResourceManager.GetString("label.speedStep19", resourceCulture);
            }
        }
        
        internal static string label_speedStep2 {
            get {
                return ResourceManager.GetString("label.speedStep2", resourceCulture);
            }
        }
        
        internal static string label_speedStep20 {
            get {
                return ResourceManager.GetString("label.speedStep20", resourceCulture);
            }
        }
        
        internal static string label_speedStep21 {
            get {
                return ResourceManager.GetString("label.speedStep21", resourceCulture);
            }
        }
        
        internal static string label_speedStep22 {
            get {
                return ResourceManager.GetString("label.speedStep22", resourceCulture);
            }
        }
        
        internal static string label_speedStep23 {
            get {
                return ResourceManager.GetString("label.speedStep23", resourceCulture);
            }
        }
        
        internal static string label_speedStep24 {
            get {
                return ResourceManager.GetString("label.speedStep24", resourceCulture);
            }
        }
        
        internal static string label_speedStep25 {
            get {
                return ResourceManager.GetString("label.speedStep25", resourceCulture);
            }
        }
        
        internal static string label_speedStep26 {
            get {
                return ResourceManager.GetString("label.speedStep26", resourceCulture);
            }
        }
        
        internal static string label_speedStep27 {
            get {
                return ResourceManager.GetString("label.speedStep27", resourceCulture);
            }
        }
        
        internal static string label_speedStep28 {
            get {
                return ResourceManager.GetString("label.speedStep28", resourceCulture);
            }
        }
        
        internal static string label_speedStep3 {
            get {
                return ResourceManager.GetString("label.speedStep3", resourceCulture);
            }
        }
        
        internal static string label_speedStep4 {
            get {
                return ResourceManager.GetString("label.speedStep4", resourceCulture);
            }
        }
        
        internal static string label_speedStep5 {
            get {
                return ResourceManager.GetString("label.speedStep5", resourceCulture);
            }
        }
        
        internal static string label_speedStep6 {
            get {
                return ResourceManager.GetString("label.speedStep6", resourceCulture);
            }
        }
        
        internal static string label_speedStep7 {
            get {
                return ResourceManager.GetString("label.speedStep7", resourceCulture);
            }
        }
        
        internal static string label_speedStep8 {
            get {
                return ResourceManager.GetString("label.speedStep8", resourceCulture);
            }
        }
        
        internal static string label_speedStep9 {
            get {
                return ResourceManager.GetString("label.speedStep9", resourceCulture);
            }
        }
        
        internal static string label_susiClockSpeed {
            get {
                return ResourceManager.GetString("label.susiClockSpeed", resourceCulture);
            }
        }
        
        internal static string label_susiDelayPackages {
            get {
                return ResourceManager.GetString("label.susiDelayPackages", resourceCulture);
            }
        }
        
        internal static string label_susiDelayTransmission {
            get {
                return ResourceManager.GetString("label.susiDelayTransmission", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup1 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup1", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup2 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup2", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup3 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup3", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup4 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup4", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup5 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup5", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup6 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup6", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup7 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup7", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup8 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup8", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroup9 {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroup9", resourceCulture);
            }
        }
        
        internal static string label_susiSendFunctionGroups {
            get {
                return ResourceManager.GetString("label.susiSendFunctionGroups", resourceCulture);
            }
        }
        
        internal static string label_susiSendLoad {
            get {
                return ResourceManager.GetString("label.susiSendLoad", resourceCulture);
            }
        }
        
        internal static string label_susiSendSpeedActual {
            get {
                return ResourceManager.GetString("label.susiSendSpeedActual", resourceCulture);
            }
        }
        
        internal static string label_susiSendSpeedLegacyMode {
            get {
                return ResourceManager.GetString("label.susiSendSpeedLegacyMode", resourceCulture);
            }
        }
        
        internal static string label_susiSendSpeedTarget {
            get {
                return ResourceManager.GetString("label.susiSendSpeedTarget", resourceCulture);
            }
        }
        
        internal static string label_susiStateHold {
            get {
                return ResourceManager.GetString("label.susiStateHold", resourceCulture);
            }
        }
        
        internal static string label_susiStateOptions {
            get {
                return ResourceManager.GetString("label.susiStateOptions", resourceCulture);
            }
        }
        
        internal static string label_susiStateReadInterval {
            get {
                return ResourceManager.GetString("label.susiStateReadInterval", resourceCulture);
            }
        }
        
        internal static string label_susiStateSlow {
            get {
                return ResourceManager.GetString("label.susiStateSlow", resourceCulture);
            }
        }
        
        internal static string label_susiStateStop {
            get {
                return ResourceManager.GetString("label.susiStateStop", resourceCulture);
            }
        }
        
        internal static string label_susiStateStopFunctionImplementation {
            get {
                return ResourceManager.GetString("label.susiStateStopFunctionImplementation", resourceCulture);
            }
        }
        
        internal static string label_susiStateWait {
            get {
                return ResourceManager.GetString("label.susiStateWait", resourceCulture);
            }
        }
        
        internal static string label_susiTimeoutResponse {
            get {
                return ResourceManager.GetString("label.susiTimeoutResponse", resourceCulture);
            }
        }
        
        internal static string label_symbolLissy {
            get {
                return ResourceManager.GetString("label.symbolLissy", resourceCulture);
            }
        }
        
        internal static string label_symbolLissyCategory {
            get {
                return ResourceManager.GetString("label.symbolLissyCategory", resourceCulture);
            }
        }
        
        internal static string label_symbolMfxIcon {
            get {
                return ResourceManager.GetString("label.symbolMfxIcon", resourceCulture);
            }
        }
        
        internal static string label_symbolRailcom {
            get {
                return ResourceManager.GetString("label.symbolRailcom", resourceCulture);
            }
        }
        
        internal static string label_symbolRailcomIcon {
            get {
                return ResourceManager.GetString("label.symbolRailcomIcon", resourceCulture);
            }
        }
        
        internal static string label_symbolRailcomType {
            get {
                return ResourceManager.GetString("label.symbolRailcomType", resourceCulture);
            }
        }
        
        internal static string label_testCarAddress {
            get {
                return ResourceManager.GetString("label.testCarAddress", resourceCulture);
            }
        }
        
        internal static string label_testEngine {
            get {
                return ResourceManager.GetString("label.testEngine", resourceCulture);
            }
        }
        
        internal static string label_testerNoCars {
            get {
                return ResourceManager.GetString("label.testerNoCars", resourceCulture);
            }
        }
        
        internal static string label_throttleCurrentVoltage {
            get {
                return ResourceManager.GetString("label.throttleCurrentVoltage", resourceCulture);
            }
        }
        
        internal static string label_throttleDigitalNoCars {
            get {
                return ResourceManager.GetString("label.throttleDigitalNoCars", resourceCulture);
            }
        }
        
        internal static string label_throttleDigitalNoCurrentCar {
            get {
                return ResourceManager.GetString("label.throttleDigitalNoCurrentCar", resourceCulture);
            }
        }
        
        internal static string label_throttleLoadRegulation {
            get {
                return ResourceManager.GetString("label.throttleLoadRegulation", resourceCulture);
            }
        }
        
        internal static string label_throttleNoAccessories {
            get {
                return ResourceManager.GetString("label.throttleNoAccessories", resourceCulture);
            }
        }
        
        internal static string label_throttleSpeedDriveLock {
            get {
                return ResourceManager.GetString("label.throttleSpeedDriveLock", resourceCulture);
            }
        }
        
        internal static string label_throttleSpeedIsValue {
            get {
                return ResourceManager.GetString("label.throttleSpeedIsValue", resourceCulture);
            }
        }
        
        internal static string label_throttleSpeedToBeValue {
            get {
                return ResourceManager.GetString("label.throttleSpeedToBeValue", resourceCulture);
            }
        }
        
        internal static string label_trainBusAlternative1FunctionKey {
            get {
                return ResourceManager.GetString("label.trainBusAlternative1FunctionKey", resourceCulture);
            }
        }
        
        internal static string label_trainBusAlternative2FunctionKey {
            get {
                return ResourceManager.GetString("label.trainBusAlternative2FunctionKey", resourceCulture);
            }
        }
        
        internal static string label_trainBusHead1Off {
            get {
                return ResourceManager.GetString("label.trainBusHead1Off", resourceCulture);
            }
        }
        
        internal static string label_trainBusHead1OffFunctionKey {
            get {
                return ResourceManager.GetString("label.trainBusHead1OffFunctionKey", resourceCulture);
            }
        }
        
        internal static string label_trainBusHead2Off {
            get {
                return ResourceManager.GetString("label.trainBusHead2Off", resourceCulture);
            }
        }
        
        internal static string label_trainBusHead2OffFunctionKey {
            get {
                return ResourceManager.GetString("label.trainBusHead2OffFunctionKey", resourceCulture);
            }
        }
        
        internal static string label_trainBusMappingSusiSpeedIdentifier {
            get {
                return ResourceManager.GetString("label.trainBusMappingSusiSpeedIdentifier", resourceCulture);
            }
        }
        
        internal static string label_trainBusPowerTimeOut {
            get {
                return ResourceManager.GetString("label.trainBusPowerTimeOut", resourceCulture);
            }
        }
        
        internal static string label_updateAvailable {
            get {
                return ResourceManager.GetString("label.updateAvailable", resourceCulture);
            }
        }
        
        internal static string label_updateCurrentVersion {
            get {
                return ResourceManager.GetString("label.updateCurrentVersion", resourceCulture);
            }
        }
        
        internal static string label_updateMainProcessor {
            get {
                return ResourceManager.GetString("label.updateMainProcessor", resourceCulture);
            }
        }
        
        internal static string label_updateProductDatabaseChecking {
            get {
                return ResourceManager.GetString("label.updateProductDatabaseChecking", resourceCulture);
            }
        }
        
        internal static string label_updateProductDatabaseError {
            get {
                return ResourceManager.GetString("label.updateProductDatabaseError", resourceCulture);
            }
        }
        
        internal static string label_updateProductDatabaseFinish {
            get {
                return ResourceManager.GetString("label.updateProductDatabaseFinish", resourceCulture);
            }
        }
        
        internal static string label_updateProductDatabaseStart {
            get {
                return ResourceManager.GetString("label.updateProductDatabaseStart", resourceCulture);
            }
        }
        
        internal static string label_updateProductDatabaseUpdating {
            get {
                return ResourceManager.GetString("label.updateProductDatabaseUpdating", resourceCulture);
            }
        }
        
        internal static string label_updateSoundProcessor {
            get {
                return ResourceManager.GetString("label.updateSoundProcessor", resourceCulture);
            }
        }
        
        internal static string label_updateVersionAutomaticScenario {
            get {
                return ResourceManager.GetString("label.updateVersionAutomaticScenario", resourceCulture);
            }
        }
        
        internal static string label_updateVersionFirmware {
            get {
                return ResourceManager.GetString("label.updateVersionFirmware", resourceCulture);
            }
        }
        
        internal static string label_updateVersionProduktInformation {
            get {
                return ResourceManager.GetString("label.updateVersionProduktInformation", resourceCulture);
            }
        }
        
        internal static string label_version {
            get {
                return ResourceManager.GetString("label.version", resourceCulture);
            }
        }
        
        internal static string label_wifiAvailableSsids {
            get {
                return ResourceManager.GetString("label.wifiAvailableSsids", resourceCulture);
            }
        }
        
        internal static string label_wifiChannel {
            get {
                return ResourceManager.GetString("label.wifiChannel", resourceCulture);
            }
        }
        
        internal static string label_wifiChannelTitle {
            get {
                return ResourceManager.GetString("label.wifiChannelTitle", resourceCulture);
            }
        }
        
        internal static string label_wifiEnabled {
            get {
                return ResourceManager.GetString("label.wifiEnabled", resourceCulture);
            }
        }
        
        internal static string label_wifiIsChannelAuto {
            get {
                return ResourceManager.GetString("label.wifiIsChannelAuto", resourceCulture);
            }
        }
        
        internal static string label_wifiIsPasswordRequired {
            get {
                return ResourceManager.GetString("label.wifiIsPasswordRequired", resourceCulture);
            }
        }
        
        internal static string label_wifiMode {
            get {
                return ResourceManager.GetString("label.wifiMode", resourceCulture);
            }
        }
        
        internal static string label_wifiModeAccessPoint {
            get {
                return ResourceManager.GetString("label.wifiModeAccessPoint", resourceCulture);
            }
        }
        
        internal static string label_wifiModeAdHoc {
            get {
                return ResourceManager.GetString("label.wifiModeAdHoc", resourceCulture);
            }
        }
        
        internal static string label_wifiModeClient {
            get {
                return ResourceManager.GetString("label.wifiModeClient", resourceCulture);
            }
        }
        
        internal static string label_wifiPassword {
            get {
                return ResourceManager.GetString("label.wifiPassword", resourceCulture);
            }
        }
        
        internal static string label_wifiSignalPower {
            get {
                return ResourceManager.GetString("label.wifiSignalPower", resourceCulture);
            }
        }
        
        internal static string label_wifiSsid {
            get {
                return ResourceManager.GetString("label.wifiSsid", resourceCulture);
            }
        }
        
        internal static string menu_aboutSoldera {
            get {
                return ResourceManager.GetString("menu.aboutSoldera", resourceCulture);
            }
        }
        
        internal static string menu_add {
            get {
                return ResourceManager.GetString("menu.add", resourceCulture);
            }
        }
        
        internal static string menu_analogConnectors {
            get {
                return ResourceManager.GetString("menu.analogConnectors", resourceCulture);
            }
        }
        
        internal static string menu_analogFunctionKeys {
            get {
                return ResourceManager.GetString("menu.analogFunctionKeys", resourceCulture);
            }
        }
        
        internal static string menu_analogMotorTheory {
            get {
                return ResourceManager.GetString("menu.analogMotorTheory", resourceCulture);
            }
        }
        
        internal static string menu_analogVoltage {
            get {
                return ResourceManager.GetString("menu.analogVoltage", resourceCulture);
            }
        }
        
        internal static string menu_automaticModeScenario {
            get {
                return ResourceManager.GetString("menu.automaticModeScenario", resourceCulture);
            }
        }
        
        internal static string menu_brakeControl {
            get {
                return ResourceManager.GetString("menu.brakeControl", resourceCulture);
            }
        }
        
        internal static string menu_calibrateSpeedWithMeasureCar {
            get {
                return ResourceManager.GetString("menu.calibrateSpeedWithMeasureCar", resourceCulture);
            }
        }
        
        internal static string menu_commandStationTrackPower {
            get {
                return ResourceManager.GetString("menu.commandStationTrackPower", resourceCulture);
            }
        }
        
        internal static string menu_configurationWiFi {
            get {
                return ResourceManager.GetString("menu.configurationWiFi", resourceCulture);
            }
        }
        
        internal static string menu_cvAll {
            get {
                return ResourceManager.GetString("menu.cvAll", resourceCulture);
            }
        }
        
        internal static string menu_cvChanged {
            get {
                return ResourceManager.GetString("menu.cvChanged", resourceCulture);
            }
        }
        
        internal static string menu_cvDirect {
            get {
                return ResourceManager.GetString("menu.cvDirect", resourceCulture);
            }
        }
        
        internal static string menu_cvExport {
            get {
                return ResourceManager.GetString("menu.cvExport", resourceCulture);
            }
        }
        
        internal static string menu_cvSusi {
            get {
                return ResourceManager.GetString("menu.cvSusi", resourceCulture);
            }
        }
        
        internal static string menu_decoderInformation {
            get {
                return ResourceManager.GetString("menu.decoderInformation", resourceCulture);
            }
        }
        
        internal static string menu_decoderReset {
            get {
                return ResourceManager.GetString("menu.decoderReset", resourceCulture);
            }
        }
        
        internal static string menu_equipmentGeneral {
            get {
                return ResourceManager.GetString("menu.equipmentGeneral", resourceCulture);
            }
        }
        
        internal static string menu_equipmentTrainBus {
            get {
                return ResourceManager.GetString("menu.equipmentTrainBus", resourceCulture);
            }
        }
        
        internal static string menu_errorLog {
            get {
                return ResourceManager.GetString("menu.errorLog", resourceCulture);
            }
        }
        
        internal static string menu_feedback {
            get {
                return ResourceManager.GetString("menu.feedback", resourceCulture);
            }
        }
        
        internal static string menu_functionKey {
            get {
                return ResourceManager.GetString("menu.functionKey", resourceCulture);
            }
        }
        
        internal static string menu_functionKeysGeneral {
            get {
                return ResourceManager.GetString("menu.functionKeysGeneral", resourceCulture);
            }
        }
        
        internal static string menu_functionMappingGeneral {
            get {
                return ResourceManager.GetString("menu.functionMappingGeneral", resourceCulture);
            }
        }
        
        internal static string menu_functionMappingLights {
            get {
                return ResourceManager.GetString("menu.functionMappingLights", resourceCulture);
            }
        }
        
        internal static string menu_general {
            get {
                return ResourceManager.GetString("menu.general", resourceCulture);
            }
        }
        
        internal static string menu_information {
            get {
                return ResourceManager.GetString("menu.information", resourceCulture);
            }
        }
        
        internal static string menu_instruction {
            get {
                return ResourceManager.GetString("menu.instruction", resourceCulture);
            }
        }
        
        internal static string menu_instructionButtons {
            get {
                return ResourceManager.GetString("menu.instructionButtons", resourceCulture);
            }
        }
        
        internal static string menu_intellimaticGeneral {
            get {
                return ResourceManager.GetString("menu.intellimaticGeneral", resourceCulture);
            }
        }
        
        internal static string menu_license {
            get {
                return ResourceManager.GetString("menu.license", resourceCulture);
            }
        }
        
        internal static string menu_locomotiveAddress {
            get {
                return ResourceManager.GetString("menu.locomotiveAddress", resourceCulture);
            }
        }
        
        internal static string menu_locomotiveDirectCurrent {
            get {
                return ResourceManager.GetString("menu.locomotiveDirectCurrent", resourceCulture);
            }
        }
        
        internal static string menu_locomotiveName {
            get {
                return ResourceManager.GetString("menu.locomotiveName", resourceCulture);
            }
        }
        
        internal static string menu_locomotiveSymbol {
            get {
                return ResourceManager.GetString("menu.locomotiveSymbol", resourceCulture);
            }
        }
        
        internal static string menu_log {
            get {
                return ResourceManager.GetString("menu.log", resourceCulture);
            }
        }
        
        internal static string menu_managedAccessories {
            get {
                return ResourceManager.GetString("menu.managedAccessories", resourceCulture);
            }
        }
        
        internal static string menu_managedBooster {
            get {
                return ResourceManager.GetString("menu.managedBooster", resourceCulture);
            }
        }
        
        internal static string menu_managedLocomotives {
            get {
                return ResourceManager.GetString("menu.managedLocomotives", resourceCulture);
            }
        }
        
        internal static string menu_managedLocoNet {
            get {
                return ResourceManager.GetString("menu.managedLocoNet", resourceCulture);
            }
        }
        
        internal static string menu_motorControlTheory {
            get {
                return ResourceManager.GetString("menu.motorControlTheory", resourceCulture);
            }
        }
        
        internal static string menu_motorDirectCurrent {
            get {
                return ResourceManager.GetString("menu.motorDirectCurrent", resourceCulture);
            }
        }
        
        internal static string menu_motorSpeed {
            get {
                return ResourceManager.GetString("menu.motorSpeed", resourceCulture);
            }
        }
        
        internal static string menu_drateViaMeasureCarGraph {
            get {
                return ResourceManager.GetString("menu.drateViaMeasureCarGraph", resourceCulture);
            }
        }
        
        internal static string menu_drateViaMeasureCarMeasurements {
            get {
                return ResourceManager.GetString("menu.drateViaMeasureCarMeasurements", resourceCulture);
            }
        }
        
        internal static string menu_drateViaMeasureCarSettings {
            get {
                return ResourceManager.GetString("menu.drateViaMeasureCarSettings", resourceCulture);
            }
        }
        
        internal static string menu_powerautomaticModeAccessories {
            get {
                return ResourceManager.GetString("menu.powerautomaticModeAccessories", resourceCulture);
            }
        }
        
        internal static string menu_powerautomaticModeCars {
            get {
                return ResourceManager.GetString("menu.powerautomaticModeCars", resourceCulture);
            }
        }
        
        internal static string menu_powerautomaticModeInformation {
            get {
                return ResourceManager.GetString("menu.powerautomaticModeInformation", resourceCulture);
            }
        }
        
        internal static string menu_powerautomaticModeScenarioSensors {
            get {
                return ResourceManager.GetString("menu.powerautomaticModeScenarioSensors", resourceCulture);
            }
        }
        
        internal static string menu_powerautomaticModeSensors {
            get {
                return ResourceManager.GetString("menu.powerautomaticModeSensors", resourceCulture);
            }
        }
        
        internal static string menu_powerManagement {
            get {
                return ResourceManager.GetString("menu.powerManagement", resourceCulture);
            }
        }
        
        internal static string menu_privacyNotice {
            get {
                return ResourceManager.GetString("menu.privacyNotice", resourceCulture);
            }
        }
        
        internal static string menu_protocolAlternatingCurrent {
            get {
                return ResourceManager.GetString("menu.protocolAlternatingCurrent", resourceCulture);
            }
        }
        
        internal static string menu_protocolDirectCurrent {
            get {
                return ResourceManager.GetString("menu.protocolDirectCurrent", resourceCulture);
            }
        }
        
        internal static string menu_shuntingTango {
            get {
                return ResourceManager.GetString("menu.shuntingTango", resourceCulture);
            }
        }
        
        internal static string menu_soundGeneral {
            get {
                return ResourceManager.GetString("menu.soundGeneral", resourceCulture);
            }
        }
        
        internal static string menu_soundLoadControl {
            get {
                return ResourceManager.GetString("menu.soundLoadControl", resourceCulture);
            }
        }
        
        internal static string menu_speedFactor {
            get {
                return ResourceManager.GetString("menu.speedFactor", resourceCulture);
            }
        }
        
        internal static string menu_susiProtocol {
            get {
                return ResourceManager.GetString("menu.susiProtocol", resourceCulture);
            }
        }
        
        internal static string menu_throttleDirectCurrent {
            get {
                return ResourceManager.GetString("menu.throttleDirectCurrent", resourceCulture);
            }
        }
        
        internal static string menu_throttleLocomotive {
            get {
                return ResourceManager.GetString("menu.throttleLocomotive", resourceCulture);
            }
        }
        
        internal static string menu_throttleSignalTower {
            get {
                return ResourceManager.GetString("menu.throttleSignalTower", resourceCulture);
            }
        }
        
        internal static string menu_throttleSimulation {
            get {
                return ResourceManager.GetString("menu.throttleSimulation", resourceCulture);
            }
        }
        
        internal static string menu_throttleSmartTester {
            get {
                return ResourceManager.GetString("menu.throttleSmartTester", resourceCulture);
            }
        }
        
        internal static string menu_throttleSusi {
            get {
                return ResourceManager.GetString("menu.throttleSusi", resourceCulture);
            }
        }
        
        internal static string menu_tools {
            get {
                return ResourceManager.GetString("menu.tools", resourceCulture);
            }
        }
        
        internal static string menu_update {
            get {
                return ResourceManager.GetString("menu.update", resourceCulture);
            }
        }
        
        internal static string menu_webshop {
            get {
                return ResourceManager.GetString("menu.webshop", resourceCulture);
            }
        }
        
        internal static string menu_website {
            get {
                return ResourceManager.GetString("menu.website", resourceCulture);
            }
        }
        
        internal static string name_accessory {
            get {
                return ResourceManager.GetString("name.accessory", resourceCulture);
            }
        }
        
        internal static string noCommandStationsAvailable {
            get {
                return ResourceManager.GetString("noCommandStationsAvailable", resourceCulture);
            }
        }
        
        internal static string placeholder_accessoryAddress {
            get {
                return ResourceManager.GetString("placeholder.accessoryAddress", resourceCulture);
            }
        }
        
        internal static string placeholder_accessoryName1 {
            get {
                return ResourceManager.GetString("placeholder.accessoryName1", resourceCulture);
            }
        }
        
        internal static string placeholder_accessoryName2 {
            get {
                return ResourceManager.GetString("placeholder.accessoryName2", resourceCulture);
            }
        }
        
        internal static string placeholder_accessoryName3 {
            get {
                return ResourceManager.GetString("placeholder.accessoryName3", resourceCulture);
            }
        }
        
        internal static string placeholder_addressMotorolaAddress2 {
            get {
                return ResourceManager.GetString("placeholder.addressMotorolaAddress2", resourceCulture);
            }
        }
        
        internal static string placeholder_addressMotorolaAddress3 {
            get {
                return ResourceManager.GetString("placeholder.addressMotorolaAddress3", resourceCulture);
            }
        }
        
        internal static string placeholder_addressMotorolaAddress4 {
            get {
                return ResourceManager.GetString("placeholder.addressMotorolaAddress4", resourceCulture);
            }
        }
        
        internal static string placeholder_carAddress {
            get {
                return ResourceManager.GetString("placeholder.carAddress", resourceCulture);
            }
        }
        
        internal static string placeholder_carName {
            get {
                return ResourceManager.GetString("placeholder.carName", resourceCulture);
            }
        }
        
        internal static string placeholder_connectorName {
            get {
                return ResourceManager.GetString("placeholder.connectorName", resourceCulture);
            }
        }
        
        internal static string placeholder_description {
            get {
                return ResourceManager.GetString("placeholder.description", resourceCulture);
            }
        }
        
        internal static string placeholder_findSetting {
            get {
                return ResourceManager.GetString("placeholder.findSetting", resourceCulture);
            }
        }
        
        internal static string process_checking {
            get {
                return ResourceManager.GetString("process.checking", resourceCulture);
            }
        }
        
        internal static string process_commandStationConnecting {
            get {
                return ResourceManager.GetString("process.commandStationConnecting", resourceCulture);
            }
        }
        
        internal static string process_connecting {
            get {
                return ResourceManager.GetString("process.connecting", resourceCulture);
            }
        }
        
        internal static string process_dischargeEnergyStorage {
            get {
                return ResourceManager.GetString("process.dischargeEnergyStorage", resourceCulture);
            }
        }
        
        internal static string process_discoverDecoder {
            get {
                return ResourceManager.GetString("process.discoverDecoder", resourceCulture);
            }
        }
        
        internal static string process_discoverSmartProgrammer {
            get {
                return ResourceManager.GetString("process.discoverSmartProgrammer", resourceCulture);
            }
        }
        
        internal static string process_downloading {
            get {
                return ResourceManager.GetString("process.downloading", resourceCulture);
            }
        }
        
        internal static string process_erase {
            get {
                return ResourceManager.GetString("process.erase", resourceCulture);
            }
        }
        
        internal static string process_error {
            get {
                return ResourceManager.GetString("process.error", resourceCulture);
            }
        }
        
        internal static string process_findingDecoder {
            get {
                return ResourceManager.GetString("process.findingDecoder", resourceCulture);
            }
        }
        
        internal static string process_finishing {
            get {
                return ResourceManager.GetString("process.finishing", resourceCulture);
            }
        }
        
        internal static string process_initializeDecoder {
            get {
                return ResourceManager.GetString("process.initializeDecoder", resourceCulture);
            }
        }
        
        internal static string process_loading {
            get {
                return ResourceManager.GetString("process.loading", resourceCulture);
            }
        }
        
        internal static string process_measure {
            get {
                return ResourceManager.GetString("process.measure", resourceCulture);
            }
        }
        
        internal static string process_solderaSampleLoading {
            get {
                return ResourceManager.GetString("process.solderaSampleLoading", resourceCulture);
            }
        }
    }
}
