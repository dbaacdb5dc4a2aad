#pragma warning disable 1591

namespace BrilaTor.Translation {
    internal partial class TranslationResource {
        
        internal static string process_drateViaProgrammerStoreWiFi {
            get {
                return ResourceManager.GetString("process.drateViaProgrammerStoreWiFi", resourceCulture);
            }
        }
        
        internal static string process_solderaTemplateLoading {
            get {
                return ResourceManager.GetString("process.solderaTemplateLoading", resourceCulture);
            }
        }
        
        internal static string process_solderaTemplateProcessing {
            get {
                return ResourceManager.GetString("process.solderaTemplateProcessing", resourceCulture);
            }
        }
        
        internal static string process_preparing {
            get {
                return ResourceManager.GetString("process.preparing", resourceCulture);
            }
        }
        
        internal static string process_readingCV {
            get {
                return ResourceManager.GetString("process.readingCV", resourceCulture);
            }
        }
        
        internal static string process_reseting {
            get {
                return ResourceManager.GetString("process.reseting", resourceCulture);
            }
        }
        
        internal static string process_save {
            get {
                return ResourceManager.GetString("process.save", resourceCulture);
            }
        }
        
        internal static string process_transfering {
            get {
                return ResourceManager.GetString("process.transfering", resourceCulture);
            }
        }
        
        internal static string process_updating {
            get {
                return ResourceManager.GetString("process.updating", resourceCulture);
            }
        }
        
        internal static string process_writing {
            get {
                return ResourceManager.GetString("process.writing", resourceCulture);
            }
        }
        
        internal static string process_writingCV {
            get {
                return ResourceManager.GetString("process.writingCV", resourceCulture);
            }
        }
        
        internal static string progress_calibration {
            get {
                return ResourceManager.GetString("progress.calibration", resourceCulture);
            }
        }
        
        internal static string progress_finish {
            get {
                return ResourceManager.GetString("progress.finish", resourceCulture);
            }
        }
        
        internal static string progress_initialize {
            get {
                return ResourceManager.GetString("progress.initialize", resourceCulture);
            }
        }
        
        internal static string progress_updateDownload {
            get {
                return ResourceManager.GetString("progress.updateDownload", resourceCulture);
            }
        }
        
        internal static string progress_updateInstall {
            get {
                return ResourceManager.GetString("progress.updateInstall", resourceCulture);
            }
        }
        
        internal static string resetAdvancedCvTrainBus {
            get {
                return ResourceManager.GetString("resetAdvancedCvTrainBus", resourceCulture);
            }
        }
        
        internal static string susiStateStopFunctionImplementation_ABV1 {
            get {
                return ResourceManager.GetString("susiStateStopFunctionImplementation.ABV1", resourceCulture);
            }
        }
        
        internal static string susiStateStopFunctionImplementation_ABV2 {
            get {
                return ResourceManager.GetString("susiStateStopFunctionImplementation.ABV2", resourceCulture);
            }
        }
        
        internal static string susiStateStopFunctionImplementation_ConstantBraking1 {
            get {
                return ResourceManager.GetString("susiStateStopFunctionImplementation.ConstantBraking1", resourceCulture);
            }
        }
        
        internal static string susiStateStopFunctionImplementation_ConstantBraking2 {
            get {
                return ResourceManager.GetString("susiStateStopFunctionImplementation.ConstantBraking2", resourceCulture);
            }
        }
        
        internal static string susiStateStopFunctionImplementation_Default {
            get {
                return ResourceManager.GetString("susiStateStopFunctionImplementation.Default", resourceCulture);
            }
        }
        
        internal static string text_brakeCbdTestTrigger {
            get {
                return ResourceManager.GetString("text.brakeCbdTestTrigger", resourceCulture);
            }
        }
        
        internal static string text_commandStationLocoTakeOver {
            get {
                return ResourceManager.GetString("text.commandStationLocoTakeOver", resourceCulture);
            }
        }
        
        internal static string text_commandStationsCompatibilityNceAcceptDcc28StopAtDcc128Mode {
            get {
                return ResourceManager.GetString("text.commandStationsCompatibilityNceAcceptDcc28StopAtDcc128Mode", resourceCulture);
            }
        }
        
        internal static string text_commandStationsCompatibilityNceDccLegacyCommandRegistrymodeAndPagedMode {
            get {
                return ResourceManager.GetString("text.commandStationsCompatibilityNceDccLegacyCommandRegistrymodeAndPagedMode", resourceCulture);
            }
        }
        
        internal static string text_connectorSteamBasedOnLoad {
            get {
                return ResourceManager.GetString("text.connectorSteamBasedOnLoad", resourceCulture);
            }
        }
        
        internal static string text_cv269 {
            get {
                return ResourceManager.GetString("text.cv269", resourceCulture);
            }
        }
        
        internal static string text_dccAckPulseLength {
            get {
                return ResourceManager.GetString("text.dccAckPulseLength", resourceCulture);
            }
        }
        
        internal static string text_longAddressCalculator {
            get {
                return ResourceManager.GetString("text.longAddressCalculator", resourceCulture);
            }
        }
        
        internal static string text_resetAdvancedCvBasis {
            get {
                return ResourceManager.GetString("text.resetAdvancedCvBasis", resourceCulture);
            }
        }
        
        internal static string text_resetAdvancedCvBlinkGenerators {
            get {
                return ResourceManager.GetString("text.resetAdvancedCvBlinkGenerators", resourceCulture);
            }
        }
        
        internal static string text_resetAdvancedCvFunctionMapping {
            get {
                return ResourceManager.GetString("text.resetAdvancedCvFunctionMapping", resourceCulture);
            }
        }
        
        internal static string text_resetAdvancedCvRailcom {
            get {
                return ResourceManager.GetString("text.resetAdvancedCvRailcom", resourceCulture);
            }
        }
        
        internal static string text_resetAdvancedCvSound {
            get {
                return ResourceManager.GetString("text.resetAdvancedCvSound", resourceCulture);
            }
        }
        
        internal static string text_speedFactorCorrectionBackwardValue {
            get {
                return ResourceManager.GetString("text.speedFactorCorrectionBackwardValue", resourceCulture);
            }
        }
        
        internal static string text_speedFactorCorrectionForwardValue {
            get {
                return ResourceManager.GetString("text.speedFactorCorrectionForwardValue", resourceCulture);
            }
        }
        
        internal static string title_aboutSoldera {
            get {
                return ResourceManager.GetString("title.aboutSoldera", resourceCulture);
            }
        }
        
        internal static string title_accessories {
            get {
                return ResourceManager.GetString("title.accessories", resourceCulture);
            }
        }
        
        internal static string title_analogConnectors {
            get {
                return ResourceManager.GetString("title.analogConnectors", resourceCulture);
            }
        }
        
        internal static string title_analogFunctionKeys {
            get {
                return ResourceManager.GetString("title.analogFunctionKeys", resourceCulture);
            }
        }
        
        internal static string title_analogMotorControlTheory {
            get {
                return ResourceManager.GetString("title.analogMotorControlTheory", resourceCulture);
            }
        }
        
        internal static string title_analogProtocols {
            get {
                return ResourceManager.GetString("title.analogProtocols", resourceCulture);
            }
        }
        
        internal static string title_analogVoltageConfiguration {
            get {
                return ResourceManager.GetString("title.analogVoltageConfiguration", resourceCulture);
            }
        }
        
        internal static string title_automaticMode {
            get {
                return ResourceManager.GetString("title.automaticMode", resourceCulture);
            }
        }
        
        internal static string title_automaticModeAccessories {
            get {
                return ResourceManager.GetString("title.automaticModeAccessories", resourceCulture);
            }
        }
        
        internal static string title_automaticModeCars {
            get {
                return ResourceManager.GetString("title.automaticModeCars", resourceCulture);
            }
        }
        
        internal static string title_automaticModeScenario {
            get {
                return ResourceManager.GetString("title.automaticModeScenario", resourceCulture);
            }
        }
        
        internal static string title_automaticModeScenarioDownload {
            get {
                return ResourceManager.GetString("title.automaticModeScenarioDownload", resourceCulture);
            }
        }
        
        internal static string title_automaticModeSensors {
            get {
                return ResourceManager.GetString("title.automaticModeSensors", resourceCulture);
            }
        }
        
        internal static string title_basicConfiguration {
            get {
                return ResourceManager.GetString("title.basicConfiguration", resourceCulture);
            }
        }
        
        internal static string title_brakeControl {
            get {
                return ResourceManager.GetString("title.brakeControl", resourceCulture);
            }
        }
        
        internal static string title_calibrateSpeedWithMeasureCar {
            get {
                return ResourceManager.GetString("title.calibrateSpeedWithMeasureCar", resourceCulture);
            }
        }
        
        internal static string title_commandStationTrackConfiguration {
            get {
                return ResourceManager.GetString("title.commandStationTrackConfiguration", resourceCulture);
            }
        }
        
        internal static string title_connectDrateViaProgrammer {
            get {
                return ResourceManager.GetString("title.connectDrateViaProgrammer", resourceCulture);
            }
        }
        
        internal static string title_createFromTemplate {
            get {
                return ResourceManager.GetString("title.createFromTemplate", resourceCulture);
            }
        }
        
        internal static string title_createFromTemplateOffline {
            get {
                return ResourceManager.GetString("title.createFromTemplateOffline", resourceCulture);
            }
        }
        
        internal static string title_createWithoutTemplate {
            get {
                return ResourceManager.GetString("title.createWithoutTemplate", resourceCulture);
            }
        }
        
        internal static string title_currentStateInformation {
            get {
                return ResourceManager.GetString("title.currentStateInformation", resourceCulture);
            }
        }
        
        internal static string title_cv {
            get {
                return ResourceManager.GetString("title.cv", resourceCulture);
            }
        }
        
        internal static string title_cvChanged {
            get {
                return ResourceManager.GetString("title.cvChanged", resourceCulture);
            }
        }
        
        internal static string title_cvEditSusi {
            get {
                return ResourceManager.GetString("title.cvEditSusi", resourceCulture);
            }
        }
        
        internal static string title_cvExport {
            get {
                return ResourceManager.GetString("title.cvExport", resourceCulture);
            }
        }
        
        internal static string title_debugger {
            get {
                return ResourceManager.GetString("title.debugger", resourceCulture);
            }
        }
        
        internal static string title_decoderDetails {
            get {
                return ResourceManager.GetString("title.decoderDetails", resourceCulture);
            }
        }
        
        internal static string title_decoderInformation {
            get {
                return ResourceManager.GetString("title.decoderInformation", resourceCulture);
            }
        }
        
        internal static string title_decoderReset {
            get {
                return ResourceManager.GetString("title.decoderReset", resourceCulture);
            }
        }
        
        internal static string title_equipment {
            get {
                return ResourceManager.GetString("title.equipment", resourceCulture);
            }
        }
        
        internal static string title_feedback {
            get {
                return ResourceManager.GetString("title.feedback", resourceCulture);
            }
        }
        
        internal static string title_functionKey {
            get {
                return ResourceManager.GetString("title.functionKey", resourceCulture);
            }
        }
        
        internal static string title_functionKeyDetail {
            get {
                return ResourceManager.GetString("title.functionKeyDetail", resourceCulture);
            }
        }
        
        internal static string title_functionKeys {
            get {
                return ResourceManager.GetString("title.functionKeys", resourceCulture);
            }
        }
        
        internal static string title_functionKeySwap {
            get {
                return ResourceManager.GetString("title.functionKeySwap", resourceCulture);
            }
        }
        
        internal static string title_functionMapping {
            get {
                return ResourceManager.GetString("title.functionMapping", resourceCulture);
            }
        }
        
        internal static string title_general {
            get {
                return ResourceManager.GetString("title.general", resourceCulture);
            }
        }
        
        internal static string title_importAudioFile {
            get {
                return ResourceManager.GetString("title.importAudioFile", resourceCulture);
            }
        }
        
        internal static string title_information {
            get {
                return ResourceManager.GetString("title.information", resourceCulture);
            }
        }
        
        internal static string title_informationInstruction {
            get {
                return ResourceManager.GetString("title.informationInstruction", resourceCulture);
            }
        }
        
        internal static string title_informationInstructionButtons {
            get {
                return ResourceManager.GetString("title.informationInstructionButtons", resourceCulture);
            }
        }
        
        internal static string title_intellimatic {
            get {
                return ResourceManager.GetString("title.intellimatic", resourceCulture);
            }
        }
        
        internal static string title_license {
            get {
                return ResourceManager.GetString("title.license", resourceCulture);
            }
        }
        
        internal static string title_locomotiveName {
            get {
                return ResourceManager.GetString("title.locomotiveName", resourceCulture);
            }
        }
        
        internal static string title_locomotiveSymbol {
            get {
                return ResourceManager.GetString("title.locomotiveSymbol", resourceCulture);
            }
        }
        
        internal static string title_managedAccessoryAdd {
            get {
                return ResourceManager.GetString("title.managedAccessoryAdd", resourceCulture);
            }
        }
        
        internal static string title_managedCarAdd {
            get {
                return ResourceManager.GetString("title.managedCarAdd", resourceCulture);
            }
        }
        
        internal static string title_managedObjects {
            get {
                return ResourceManager.GetString("title.managedObjects", resourceCulture);
            }
        }
        
        internal static string title_motorControl {
            get {
                return ResourceManager.GetString("title.motorControl", resourceCulture);
            }
        }
        
        internal static string title_motorControlTheory {
            get {
                return ResourceManager.GetString("title.motorControlTheory", resourceCulture);
            }
        }
        
        internal static string title_motorSpeed {
            get {
                return ResourceManager.GetString("title.motorSpeed", resourceCulture);
            }
        }
        
        internal static string title_notifications {
            get {
                return ResourceManager.GetString("title.notifications", resourceCulture);
            }
        }
        
        internal static string title_drateViaMeasureCar {
            get {
                return ResourceManager.GetString("title.drateViaMeasureCar", resourceCulture);
            }
        }
        
        internal static string title_drateViaProgrammerWelcomePage {
            get {
                return ResourceManager.GetString("title.drateViaProgrammerWelcomePage", resourceCulture);
            }
        }
        
        internal static string title_powerManagement {
            get {
                return ResourceManager.GetString("title.powerManagement", resourceCulture);
            }
        }
        
        internal static string title_printDecoderInformation {
            get {
                return ResourceManager.GetString("title.printDecoderInformation", resourceCulture);
            }
        }
        
        internal static string title_projectWriteToDecoder {
            get {
                return ResourceManager.GetString("title.projectWriteToDecoder", resourceCulture);
            }
        }
        
        internal static string title_protocolsAddresses {
            get {
                return ResourceManager.GetString("title.protocolsAddresses", resourceCulture);
            }
        }
        
        internal static string title_protocolsSusi {
            get {
                return ResourceManager.GetString("title.protocolsSusi", resourceCulture);
            }
        }
        
        internal static string title_save {
            get {
                return ResourceManager.GetString("title.save", resourceCulture);
            }
        }
        
        internal static string title_settings {
            get {
                return ResourceManager.GetString("title.settings", resourceCulture);
            }
        }
        
        internal static string title_settingsEmergencyUpdate {
            get {
                return ResourceManager.GetString("title.settingsEmergencyUpdate", resourceCulture);
            }
        }
        
        internal static string title_settingsDrateViaProgrammer {
            get {
                return ResourceManager.GetString("title.settingsDrateViaProgrammer", resourceCulture);
            }
        }
        
        internal static string title_shuntingTango {
            get {
                return ResourceManager.GetString("title.shuntingTango", resourceCulture);
            }
        }
        
        internal static string title_simulation {
            get {
                return ResourceManager.GetString("title.simulation", resourceCulture);
            }
        }
        
        internal static string title_sound {
            get {
                return ResourceManager.GetString("title.sound", resourceCulture);
            }
        }
        
        internal static string title_soundGeneral {
            get {
                return ResourceManager.GetString("title.soundGeneral", resourceCulture);
            }
        }
        
        internal static string title_soundLoadControl {
            get {
                return ResourceManager.GetString("title.soundLoadControl", resourceCulture);
            }
        }
        
        internal static string title_soundslotFromTemplate {
            get {
                return ResourceManager.GetString("title.soundslotFromTemplate", resourceCulture);
            }
        }
        
        internal static string title_speedFactor {
            get {
                return ResourceManager.GetString("title.speedFactor", resourceCulture);
            }
        }
        
        internal static string title_throttle {
            get {
                return ResourceManager.GetString("title.throttle", resourceCulture);
            }
        }
        
        internal static string title_throttleAnalog {
            get {
                return ResourceManager.GetString("title.throttleAnalog", resourceCulture);
            }
        }
        
        internal static string title_throttleDigital {
            get {
                return ResourceManager.GetString("title.throttleDigital", resourceCulture);
            }
        }
        
        internal static string title_throttleDigitalLoco {
            get {
                return ResourceManager.GetString("title.throttleDigitalLoco", resourceCulture);
            }
        }
        
        internal static string title_throttleSignalTower {
            get {
                return ResourceManager.GetString("title.throttleSignalTower", resourceCulture);
            }
        }
        
        internal static string title_throttleSusi {
            get {
                return ResourceManager.GetString("title.throttleSusi", resourceCulture);
            }
        }
        
        internal static string title_throttleTester {
            get {
                return ResourceManager.GetString("title.throttleTester", resourceCulture);
            }
        }
        
        internal static string title_tools {
            get {
                return ResourceManager.GetString("title.tools", resourceCulture);
            }
        }
        
        internal static string title_trainBus {
            get {
                return ResourceManager.GetString("title.trainBus", resourceCulture);
            }
        }
        
        internal static string title_update {
            get {
                return ResourceManager.GetString("title.update", resourceCulture);
            }
        }
        
        internal static string title_updateProductDatabase {
            get {
                return ResourceManager.GetString("title.updateProductDatabase", resourceCulture);
            }
        }
        
        internal static string title_wifiConfiguration {
            get {
                return ResourceManager.GetString("title.wifiConfiguration", resourceCulture);
            }
        }
        
        internal static string toolbar_add {
            get {
                return ResourceManager.GetString("toolbar.add", resourceCulture);
            }
        }
        
        internal static string toolbar_back {
            get {
                return ResourceManager.GetString("toolbar.back", resourceCulture);
            }
        }
        
        internal static string toolbar_call {
            get {
                return ResourceManager.GetString("toolbar.call", resourceCulture);
            }
        }
        
        internal static string toolbar_change {
            get {
                return ResourceManager.GetString("toolbar.change", resourceCulture);
            }
        }
        
        internal static string toolbar_check {
            get {
                return ResourceManager.GetString("toolbar.check", resourceCulture);
            }
        }
        
        internal static string toolbar_clear {
            get {
                return ResourceManager.GetString("toolbar.clear", resourceCulture);
            }
        }
        
        internal static string toolbar_connect {
            get {
                return ResourceManager.GetString("toolbar.connect", resourceCulture);
            }
        }
        
        internal static string toolbar_copy {
            get {
                return ResourceManager.GetString("toolbar.copy", resourceCulture);
            }
        }
        
        internal static string toolbar_delete {
            get {
                return ResourceManager.GetString("toolbar.delete", resourceCulture);
            }
        }
        
        internal static string toolbar_detect {
            get {
                return ResourceManager.GetString("toolbar.detect", resourceCulture);
            }
        }
        
        internal static string toolbar_edit {
            get {
                return ResourceManager.GetString("toolbar.edit", resourceCulture);
            }
        }
        
        internal static string toolbar_export {
            get {
                return ResourceManager.GetString("toolbar.export", resourceCulture);
            }
        }
        
        internal static string toolbar_feedback {
            get {
                return ResourceManager.GetString("toolbar.feedback", resourceCulture);
            }
        }
        
        internal static string toolbar_filterFunction {
            get {
                return ResourceManager.GetString("toolbar.filterFunction", resourceCulture);
            }
        }
        
        internal static string toolbar_filterNonSound {
            get {
                return ResourceManager.GetString("toolbar.filterNonSound", resourceCulture);
            }
        }
        
        internal static string toolbar_filterScale {
            get {
                return ResourceManager.GetString("toolbar.filterScale", resourceCulture);
            }
        }
        
        internal static string toolbar_filterScaleG {
            get {
                return ResourceManager.GetString("toolbar.filterScaleG", resourceCulture);
            }
        }
        
        internal static string toolbar_filterScaleH0 {
            get {
                return ResourceManager.GetString("toolbar.filterScaleH0", resourceCulture);
            }
        }
        
        internal static string toolbar_filterScaleN {
            get {
                return ResourceManager.GetString("toolbar.filterScaleN", resourceCulture);
            }
        }
        
        internal static string toolbar_filterScaleTT {
            get {
                return ResourceManager.GetString("toolbar.filterScaleTT", resourceCulture);
            }
        }
        
        internal static string toolbar_filterSound {
            get {
                return ResourceManager.GetString("toolbar.filterSound", resourceCulture);
            }
        }
        
        internal static string toolbar_filterSoundDefault {
            get {
                return ResourceManager.GetString("toolbar.filterSoundDefault", resourceCulture);
            }
        }
        
        internal static string toolbar_information {
            get {
                return ResourceManager.GetString("toolbar.information", resourceCulture);
            }
        }
        
        internal static string toolbar_install {
            get {
                return ResourceManager.GetString("toolbar.install", resourceCulture);
            }
        }
        
        internal static string toolbar_load {
            get {
                return ResourceManager.GetString("toolbar.load", resourceCulture);
            }
        }
        
        internal static string toolbar_measure {
            get {
                return ResourceManager.GetString("toolbar.measure", resourceCulture);
            }
        }
        
        internal static string toolbar_menu {
            get {
                return ResourceManager.GetString("toolbar.menu", resourceCulture);
            }
        }
        
        internal static string toolbar_modeBasic {
            get {
                return ResourceManager.GetString("toolbar.modeBasic", resourceCulture);
            }
        }
        
        internal static string toolbar_modeExpert {
            get {
                return ResourceManager.GetString("toolbar.modeExpert", resourceCulture);
            }
        }
        
        internal static string toolbar_next {
            get {
                return ResourceManager.GetString("toolbar.next", resourceCulture);
            }
        }
        
        internal static string toolbar_noTemplate {
            get {
                return ResourceManager.GetString("toolbar.noTemplate", resourceCulture);
            }
        }
        
        internal static string toolbar_notification {
            get {
                return ResourceManager.GetString("toolbar.notification", resourceCulture);
            }
        }
        
        internal static string toolbar_open {
            get {
                return ResourceManager.GetString("toolbar.open", resourceCulture);
            }
        }
        
        internal static string toolbar_play {
            get {
                return ResourceManager.GetString("toolbar.play", resourceCulture);
            }
        }
        
        internal static string toolbar_power {
            get {
                return ResourceManager.GetString("toolbar.power", resourceCulture);
            }
        }
        
        internal static string toolbar_powerNem651 {
            get {
                return ResourceManager.GetString("toolbar.powerNem651", resourceCulture);
            }
        }
        
        internal static string toolbar_print {
            get {
                return ResourceManager.GetString("toolbar.print", resourceCulture);
            }
        }
        
        internal static string toolbar_privacyNotice {
            get {
                return ResourceManager.GetString("toolbar.privacyNotice", resourceCulture);
            }
        }
        
        internal static string toolbar_read {
            get {
                return ResourceManager.GetString("toolbar.read", resourceCulture);
            }
        }
        
        internal static string toolbar_readed {
            get {
                return ResourceManager.GetString("toolbar.readed", resourceCulture);
            }
        }
        
        internal static string toolbar_refresh {
            get {
                return ResourceManager.GetString("toolbar.refresh", resourceCulture);
            }
        }
        
        internal static string toolbar_replace {
            get {
                return ResourceManager.GetString("toolbar.replace", resourceCulture);
            }
        }
        
        internal static string toolbar_reset {
            get {
                return ResourceManager.GetString("toolbar.reset", resourceCulture);
            }
        }
        
        internal static string toolbar_save {
            get {
                return ResourceManager.GetString("toolbar.save", resourceCulture);
            }
        }
        
        internal static string toolbar_saveFile {
            get {
                return ResourceManager.GetString("toolbar.saveFile", resourceCulture);
            }
        }
        
        internal static string toolbar_saveLoco {
            get {
                return ResourceManager.GetString("toolbar.saveLoco", resourceCulture);
            }
        }
        
        internal static string toolbar_search {
            get {
                return ResourceManager.GetString("toolbar.search", resourceCulture);
            }
        }
        
        internal static string toolbar_send {
            get {
                return ResourceManager.GetString("toolbar.send", resourceCulture);
            }
        }
        
        internal static string toolbar_set {
            get {
                return ResourceManager.GetString("toolbar.set", resourceCulture);
            }
        }
        
        internal static string toolbar_settings {
            get {
                return ResourceManager.GetString("toolbar.settings", resourceCulture);
            }
        }
        
        internal static string toolbar_skip {
            get {
                return ResourceManager.GetString("toolbar.skip", resourceCulture);
            }
        }
        
        internal static string toolbar_start {
            get {
                return ResourceManager.GetString("toolbar.start", resourceCulture);
            }
        }
        
        internal static string toolbar_stop {
            get {
                return ResourceManager.GetString("toolbar.stop", resourceCulture);
            }
        }
        
        internal static string toolbar_swap {
            get {
                return ResourceManager.GetString("toolbar.swap", resourceCulture);
            }
        }
        
        internal static string toolbar_test {
            get {
                return ResourceManager.GetString("toolbar.test", resourceCulture);
            }
        }
        
        internal static string toolbar_website {
            get {
                return ResourceManager.GetString("toolbar.website", resourceCulture);
            }
        }
        
        internal static string toolbar_wifi {
            get {
                return ResourceManager.GetString("toolbar.wifi", resourceCulture);
            }
        }
        
        internal static string toolbar_write {
            get {
                return ResourceManager.GetString("toolbar.write", resourceCulture);
            }
        }
        
        internal static string unit_analogMaximumVoltageValue {
            get {
                return ResourceManager.GetString("unit.analogMaximumVoltageValue", resourceCulture);
            }
        }
        
        internal static string unit_analogMaxSpeedValue {
            get {
                return ResourceManager.GetString("unit.analogMaxSpeedValue", resourceCulture);
            }
        }
        
        internal static string unit_analogMinimumVoltageSoundValue {
            get {
                return ResourceManager.GetString("unit.analogMinimumVoltageSoundValue", resourceCulture);
            }
        }
        
        internal static string unit_analogMinimumVoltageValue {
            get {
                return ResourceManager.GetString("unit.analogMinimumVoltageValue", resourceCulture);
            }
        }
        
        internal static string unit_brakeAbcSpeedAtSlowlyRoute {
            get {
                return ResourceManager.GetString("unit.brakeAbcSpeedAtSlowlyRoute", resourceCulture);
            }
        }
        
        internal static string unit_brakeAbcVoltageDifference {
            get {
                return ResourceManager.GetString("unit.brakeAbcVoltageDifference", resourceCulture);
            }
        }
        
        internal static string unit_brakeAbcWaitTimeOnDirectionChange {
            get {
                return ResourceManager.GetString("unit.brakeAbcWaitTimeOnDirectionChange", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdMaxSpeedDistance {
            get {
                return ResourceManager.GetString("unit.brakeCbdMaxSpeedDistance", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdSlowSpeedDistance {
            get {
                return ResourceManager.GetString("unit.brakeCbdSlowSpeedDistance", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdSpeed {
            get {
                return ResourceManager.GetString("unit.brakeCbdSpeed", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdSpeedThreshold {
            get {
                return ResourceManager.GetString("unit.brakeCbdSpeedThreshold", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdStoppingDistance {
            get {
                return ResourceManager.GetString("unit.brakeCbdStoppingDistance", resourceCulture);
            }
        }
        
        internal static string unit_brakeCbdStoppingDistanceAlternative {
            get {
                return ResourceManager.GetString("unit.brakeCbdStoppingDistanceAlternative", resourceCulture);
            }
        }
        
        internal static string unit_commandStationTrackPowerCurrentMax {
            get {
                return ResourceManager.GetString("unit.commandStationTrackPowerCurrentMax", resourceCulture);
            }
        }
        
        internal static string unit_commandStationTrackPowerDCVoltageMax {
            get {
                return ResourceManager.GetString("unit.commandStationTrackPowerDCVoltageMax", resourceCulture);
            }
        }
        
        internal static string unit_commandStationTrackPowerDCVoltageMin {
            get {
                return ResourceManager.GetString("unit.commandStationTrackPowerDCVoltageMin", resourceCulture);
            }
        }
        
        internal static string unit_commandStationTrackPowerDigitalVoltageMax {
            get {
                return ResourceManager.GetString("unit.commandStationTrackPowerDigitalVoltageMax", resourceCulture);
            }
        }
        
        internal static string unit_commandStationTrackPowerDigitalVoltageMin {
            get {
                return ResourceManager.GetString("unit.commandStationTrackPowerDigitalVoltageMin", resourceCulture);
            }
        }
        
        internal static string unit_connectorAutoOffSpeed {
            get {
                return ResourceManager.GetString("unit.connectorAutoOffSpeed", resourceCulture);
            }
        }
        
        internal static string unit_connectorAutoOffTime {
            get {
                return ResourceManager.GetString("unit.connectorAutoOffTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorBlinkGeneratorsSpeed {
            get {
                return ResourceManager.GetString("unit.connectorBlinkGeneratorsSpeed", resourceCulture);
            }
        }
        
        internal static string unit_connectorBlinkOffTime {
            get {
                return ResourceManager.GetString("unit.connectorBlinkOffTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorBlinkOnTime {
            get {
                return ResourceManager.GetString("unit.connectorBlinkOnTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingHoldCurrent {
            get {
                return ResourceManager.GetString("unit.connectorCouplingHoldCurrent", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingHoldPwm {
            get {
                return ResourceManager.GetString("unit.connectorCouplingHoldPwm", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingRepeat {
            get {
                return ResourceManager.GetString("unit.connectorCouplingRepeat", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingStartPwm {
            get {
                return ResourceManager.GetString("unit.connectorCouplingStartPwm", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingTimeActivating {
            get {
                return ResourceManager.GetString("unit.connectorCouplingTimeActivating", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingTimeBreak {
            get {
                return ResourceManager.GetString("unit.connectorCouplingTimeBreak", resourceCulture);
            }
        }
        
        internal static string unit_connectorCouplingTimeHolding {
            get {
                return ResourceManager.GetString("unit.connectorCouplingTimeHolding", resourceCulture);
            }
        }
        
        internal static string unit_connectorEnergySavingLampBrightness {
            get {
                return ResourceManager.GetString("unit.connectorEnergySavingLampBrightness", resourceCulture);
            }
        }
        
        internal static string unit_connectorEnergySavingLampOnTime {
            get {
                return ResourceManager.GetString("unit.connectorEnergySavingLampOnTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorFadeInTime {
            get {
                return ResourceManager.GetString("unit.connectorFadeInTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorFadeOutTime {
            get {
                return ResourceManager.GetString("unit.connectorFadeOutTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorFadeTime {
            get {
                return ResourceManager.GetString("unit.connectorFadeTime", resourceCulture);
            }
        }
        
        internal static string unit_connectorFireboxesFlickerBrightness {
            get {
                return ResourceManager.GetString("unit.connectorFireboxesFlickerBrightness", resourceCulture);
            }
        }
        
        internal static string unit_connectorFireboxesFlickerRhythm {
            get {
                return ResourceManager.GetString("unit.connectorFireboxesFlickerRhythm", resourceCulture);
            }
        }
        
        internal static string unit_connectorInputTriggerTimeout {
            get {
                return ResourceManager.GetString("unit.connectorInputTriggerTimeout", resourceCulture);
            }
        }
        
        internal static string unit_connectorLightDim {
            get {
                return ResourceManager.GetString("unit.connectorLightDim", resourceCulture);
            }
        }
        
        internal static string unit_connectorMotorPwm {
            get {
                return ResourceManager.GetString("unit.connectorMotorPwm", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
