namespace BrilaTor.Translation {
    internal partial class TranslationResource {
        
        internal static string label_connectorMotorStoppingTime {
            get {
                return ResourceManager.GetString("label.connectorMotorStoppingTime", resourceCulture);
            }
        }
        
        internal static string label_connectorName {
            get {
                return ResourceManager.GetString("label.connectorName", resourceCulture);
            }
        }
        
        internal static string label_connectorNeonLight {
            get {
                return ResourceManager.GetString("label.connectorNeonLight", resourceCulture);
            }
        }
        
        internal static string label_connectorNeonLightFlashCount {
            get {
                return ResourceManager.GetString("label.connectorNeonLightFlashCount", resourceCulture);
            }
        }
        
        internal static string label_connectorNeonLightFlashTime {
            get {
                return ResourceManager.GetString("label.connectorNeonLightFlashTime", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputCoupling {
            get {
                return ResourceManager.GetString("label.connectorOutputCoupling", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputLight {
            get {
                return ResourceManager.GetString("label.connectorOutputLight", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputLight2 {
            get {
                return ResourceManager.GetString("label.connectorOutputLight2", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputLogic {
            get {
                return ResourceManager.GetString("label.connectorOutputLogic", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputMotor2 {
            get {
                return ResourceManager.GetString("label.connectorOutputMotor2", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputOff {
            get {
                return ResourceManager.GetString("label.connectorOutputOff", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputServo {
            get {
                return ResourceManager.GetString("label.connectorOutputServo", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputServo2 {
            get {
                return ResourceManager.GetString("label.connectorOutputServo2", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputSteam {
            get {
                return ResourceManager.GetString("label.connectorOutputSteam", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputSteam2 {
            get {
                return ResourceManager.GetString("label.connectorOutputSteam2", resourceCulture);
            }
        }
        
        internal static string label_connectorOutputSusi {
            get {
                return ResourceManager.GetString("label.connectorOutputSusi", resourceCulture);
            }
        }
        
        internal static string label_connectorServoConsumptionEmptySlowSpeed {
            get {
                return ResourceManager.GetString("label.connectorServoConsumptionEmptySlowSpeed", resourceCulture);
            }
        }
        
        internal static string label_connectorServoConsumptionTime {
            get {
                return ResourceManager.GetString("label.connectorServoConsumptionTime", resourceCulture);
            }
        }
        
        internal static string label_connectorServoI {
            get {
                return ResourceManager.GetString("label.connectorServoI", resourceCulture);
            }
        }
        
        internal static string label_connectorServoII {
            get {
                return ResourceManager.GetString("label.connectorServoII", resourceCulture);
            }
        }
        
        internal static string label_connectorServoIII {
            get {
                return ResourceManager.GetString("label.connectorServoIII", resourceCulture);
            }
        }
        
        internal static string label_connectorServoIV {
            get {
                return ResourceManager.GetString("label.connectorServoIV", resourceCulture);
            }
        }
        
        internal static string label_connectorServoMappedConnector {
            get {
                return ResourceManager.GetString("label.connectorServoMappedConnector", resourceCulture);
            }
        }
        
        internal static string label_connectorServoMappedFunctionKey {
            get {
                return ResourceManager.GetString("label.connectorServoMappedFunctionKey", resourceCulture);
            }
        }
        
        internal static string label_connectorServoPositionA {
            get {
                return ResourceManager.GetString("label.connectorServoPositionA", resourceCulture);
            }
        }
        
        internal static string label_connectorServoPositionB {
            get {
                return ResourceManager.GetString("label.connectorServoPositionB", resourceCulture);
            }
        }
        
        internal static string label_connectorServoPositionSwapped {
            get {
                return ResourceManager.GetString("label.connectorServoPositionSwapped", resourceCulture);
            }
        }
        
        internal static string label_connectorServoSpeed {
            get {
                return ResourceManager.GetString("label.connectorServoSpeed", resourceCulture);
            }
        }
        
        internal static string label_connectorServoV {
            get {
                return ResourceManager.GetString("label.connectorServoV", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueBy {
            get {
                return ResourceManager.GetString("label.connectorServoValueBy", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueByConnectorState {
            get {
                return ResourceManager.GetString("label.connectorServoValueByConnectorState", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueByConsumption {
            get {
                return ResourceManager.GetString("label.connectorServoValueByConsumption", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueByConsumptionSource {
            get {
                return ResourceManager.GetString("label.connectorServoValueByConsumptionSource", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueByDccAnalogFunction {
            get {
                return ResourceManager.GetString("label.connectorServoValueByDccAnalogFunction", resourceCulture);
            }
        }
        
        internal static string label_connectorServoValueByDccAnalogFunctionIndex {
            get {
                return ResourceManager.GetString("label.connectorServoValueByDccAnalogFunctionIndex", resourceCulture);
            }
        }
        
        internal static string label_connectorServoVI {
            get {
                return ResourceManager.GetString("label.connectorServoVI", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamActivityRegulated {
            get {
                return ResourceManager.GetString("label.connectorSteamActivityRegulated", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamBasedOnLoad {
            get {
                return ResourceManager.GetString("label.connectorSteamBasedOnLoad", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamDrivePwm {
            get {
                return ResourceManager.GetString("label.connectorSteamDrivePwm", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamDrivingPwm {
            get {
                return ResourceManager.GetString("label.connectorSteamDrivingPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamIdlePwm {
            get {
                return ResourceManager.GetString("label.connectorSteamIdlePwm", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamLoadPwm {
            get {
                return ResourceManager.GetString("label.connectorSteamLoadPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamLoadThreshold {
            get {
                return ResourceManager.GetString("label.connectorSteamLoadThreshold", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamSetting {
            get {
                return ResourceManager.GetString("label.connectorSteamSetting", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamStartPwm {
            get {
                return ResourceManager.GetString("label.connectorSteamStartPwm", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamStartSpeedThreshold {
            get {
                return ResourceManager.GetString("label.connectorSteamStartSpeedThreshold", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamTimeStarting {
            get {
                return ResourceManager.GetString("label.connectorSteamTimeStarting", resourceCulture);
            }
        }
        
        internal static string label_connectorSteamTimeWaiting {
            get {
                return ResourceManager.GetString("label.connectorSteamTimeWaiting", resourceCulture);
            }
        }
        
        internal static string label_connectorSusiAlternativeUsage {
            get {
                return ResourceManager.GetString("label.connectorSusiAlternativeUsage", resourceCulture);
            }
        }
        
        internal static string label_connectorSusiAlternativeUsageA3_A4 {
            get {
                return ResourceManager.GetString("label.connectorSusiAlternativeUsageA3_A4", resourceCulture);
            }
        }
        
        internal static string label_connectorSusiAlternativeUsageInput {
            get {
                return ResourceManager.GetString("label.connectorSusiAlternativeUsageInput", resourceCulture);
            }
        }
        
        internal static string label_connectorSusiAlternativeUsageServo {
            get {
                return ResourceManager.GetString("label.connectorSusiAlternativeUsageServo", resourceCulture);
            }
        }
        
        internal static string label_connectorSusiAlternativeUsageSusi {
            get {
                return ResourceManager.GetString("label.connectorSusiAlternativeUsageSusi", resourceCulture);
            }
        }
        
        internal static string label_connectorType {
            get {
                return ResourceManager.GetString("label.connectorType", resourceCulture);
            }
        }
        
        internal static string label_connectorUseHighPwmFrequency {
            get {
                return ResourceManager.GetString("label.connectorUseHighPwmFrequency", resourceCulture);
            }
        }
        
        internal static string label_copyProjectToCommandStation {
            get {
                return ResourceManager.GetString("label.copyProjectToCommandStation", resourceCulture);
            }
        }
        
        internal static string label_createNewProject {
            get {
                return ResourceManager.GetString("label.createNewProject", resourceCulture);
            }
        }
        
        internal static string label_createProjectAddress {
            get {
                return ResourceManager.GetString("label.createProjectAddress", resourceCulture);
            }
        }
        
        internal static string label_createProjectAddressNew {
            get {
                return ResourceManager.GetString("label.createProjectAddressNew", resourceCulture);
            }
        }
        
        internal static string label_createProjectChangeAddress {
            get {
                return ResourceManager.GetString("label.createProjectChangeAddress", resourceCulture);
            }
        }
        
        internal static string label_createProjectName {
            get {
                return ResourceManager.GetString("label.createProjectName", resourceCulture);
            }
        }
        
        internal static string label_createProjectNoSearchResult {
            get {
                return ResourceManager.GetString("label.createProjectNoSearchResult", resourceCulture);
            }
        }
        
        internal static string label_createProjectSearch {
            get {
                return ResourceManager.GetString("label.createProjectSearch", resourceCulture);
            }
        }
        
        internal static string label_createProjectSearchPlaceholder {
            get {
                return ResourceManager.GetString("label.createProjectSearchPlaceholder", resourceCulture);
            }
        }
        
        internal static string label_cv1021 {
            get {
                return ResourceManager.GetString("label.cv1021", resourceCulture);
            }
        }
        
        internal static string label_cv124 {
            get {
                return ResourceManager.GetString("label.cv124", resourceCulture);
            }
        }
        
        internal static string label_cv17 {
            get {
                return ResourceManager.GetString("label.cv17", resourceCulture);
            }
        }
        
        internal static string label_cv18 {
            get {
                return ResourceManager.GetString("label.cv18", resourceCulture);
            }
        }
        
        internal static string label_cv269 {
            get {
                return ResourceManager.GetString("label.cv269", resourceCulture);
            }
        }
        
        internal static string label_cv270 {
            get {
                return ResourceManager.GetString("label.cv270", resourceCulture);
            }
        }
        
        internal static string label_cv271 {
            get {
                return ResourceManager.GetString("label.cv271", resourceCulture);
            }
        }
        
        internal static string label_cv272 {
            get {
                return ResourceManager.GetString("label.cv272", resourceCulture);
            }
        }
        
        internal static string label_cv31 {
            get {
                return ResourceManager.GetString("label.cv31", resourceCulture);
            }
        }
        
        internal static string label_cv32 {
            get {
                return ResourceManager.GetString("label.cv32", resourceCulture);
            }
        }
        
        internal static string label_cv8 {
            get {
                return ResourceManager.GetString("label.cv8", resourceCulture);
            }
        }
        
        internal static string label_cvAccessViaAck {
            get {
                return ResourceManager.GetString("label.cvAccessViaAck", resourceCulture);
            }
        }
        
        internal static string label_cvAccessViaManaged {
            get {
                return ResourceManager.GetString("label.cvAccessViaManaged", resourceCulture);
            }
        }
        
        internal static string label_cvAccessViaRailCom {
            get {
                return ResourceManager.GetString("label.cvAccessViaRailCom", resourceCulture);
            }
        }
        
        internal static string label_cvAccessViaXpom {
            get {
                return ResourceManager.GetString("label.cvAccessViaXpom", resourceCulture);
            }
        }
        
        internal static string label_cvAddressToRead {
            get {
                return ResourceManager.GetString("label.cvAddressToRead", resourceCulture);
            }
        }
        
        internal static string label_cvExportInformation {
            get {
                return ResourceManager.GetString("label.cvExportInformation", resourceCulture);
            }
        }
        
        internal static string label_cvIndex {
            get {
                return ResourceManager.GetString("label.cvIndex", resourceCulture);
            }
        }
        
        internal static string label_cvLocomotiveToRead {
            get {
                return ResourceManager.GetString("label.cvLocomotiveToRead", resourceCulture);
            }
        }
        
        internal static string label_cvOriginalValue {
            get {
                return ResourceManager.GetString("label.cvOriginalValue", resourceCulture);
            }
        }
        
        internal static string label_cvPageBankTitle {
            get {
                return ResourceManager.GetString("label.cvPageBankTitle", resourceCulture);
            }
        }
        
        internal static string label_cvValue {
            get {
                return ResourceManager.GetString("label.cvValue", resourceCulture);
            }
        }
        
        internal static string label_cvValue2 {
            get {
                return ResourceManager.GetString("label.cvValue2", resourceCulture);
            }
        }
        
        internal static string label_cvValue3 {
            get {
                return ResourceManager.GetString("label.cvValue3", resourceCulture);
            }
        }
        
        internal static string label_cvValue4 {
            get {
                return ResourceManager.GetString("label.cvValue4", resourceCulture);
            }
        }
        
        internal static string label_cvValueAdditional {
            get {
                return ResourceManager.GetString("label.cvValueAdditional", resourceCulture);
            }
        }
        
        internal static string label_cvValueBin {
            get {
                return ResourceManager.GetString("label.cvValueBin", resourceCulture);
            }
        }
        
        internal static string label_cvValueDec {
            get {
                return ResourceManager.GetString("label.cvValueDec", resourceCulture);
            }
        }
        
        internal static string label_cvValueDecoder {
            get {
                return ResourceManager.GetString("label.cvValueDecoder", resourceCulture);
            }
        }
        
        internal static string label_cvValueHex {
            get {
                return ResourceManager.GetString("label.cvValueHex", resourceCulture);
            }
        }
        
        internal static string label_date {
            get {
                return ResourceManager.GetString("label.date", resourceCulture);
            }
        }
        
        internal static string label_dccAckPulseLength {
            get {
                return ResourceManager.GetString("label.dccAckPulseLength", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsAddress {
            get {
                return ResourceManager.GetString("label.decoderDetailsAddress", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsAssembledDate {
            get {
                return ResourceManager.GetString("label.decoderDetailsAssembledDate", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsCar {
            get {
                return ResourceManager.GetString("label.decoderDetailsCar", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsFirmware {
            get {
                return ResourceManager.GetString("label.decoderDetailsFirmware", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsManufacturerId {
            get {
                return ResourceManager.GetString("label.decoderDetailsManufacturerId", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsManufacturerName {
            get {
                return ResourceManager.GetString("label.decoderDetailsManufacturerName", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsModel {
            get {
                return ResourceManager.GetString("label.decoderDetailsModel", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsSolderaNumber {
            get {
                return ResourceManager.GetString("label.decoderDetailsSolderaNumber", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsProduct {
            get {
                return ResourceManager.GetString("label.decoderDetailsProduct", resourceCulture);
            }
        }
        
        internal static string label_decoderDetailsSerial {
            get {
                return ResourceManager.GetString("label.decoderDetailsSerial", resourceCulture);
            }
        }
        
        internal static string label_decoderNoDetails {
            get {
                return ResourceManager.GetString("label.decoderNoDetails", resourceCulture);
            }
        }
        
        internal static string label_decoderProtocols {
            get {
                return ResourceManager.GetString("label.decoderProtocols", resourceCulture);
            }
        }
        
        internal static string label_decoderReset {
            get {
                return ResourceManager.GetString("label.decoderReset", resourceCulture);
            }
        }
        
        internal static string label_decoderResetBasic {
            get {
                return ResourceManager.GetString("label.decoderResetBasic", resourceCulture);
            }
        }
        
        internal static string label_description {
            get {
                return ResourceManager.GetString("label.description", resourceCulture);
            }
        }
        
        internal static string label_editProject {
            get {
                return ResourceManager.GetString("label.editProject", resourceCulture);
            }
        }
        
        internal static string label_editSound {
            get {
                return ResourceManager.GetString("label.editSound", resourceCulture);
            }
        }
        
        internal static string label_effectInformationPositionOff {
            get {
                return ResourceManager.GetString("label.effectInformationPositionOff", resourceCulture);
            }
        }
        
        internal static string label_effectInformationPositionOn {
            get {
                return ResourceManager.GetString("label.effectInformationPositionOn", resourceCulture);
            }
        }
        
        internal static string label_effectInformationPwm0_00 {
            get {
                return ResourceManager.GetString("label.effectInformationPwm0_00", resourceCulture);
            }
        }
        
        internal static string label_effectInformationSmokeLoadOffset {
            get {
                return ResourceManager.GetString("label.effectInformationSmokeLoadOffset", resourceCulture);
            }
        }
        
        internal static string label_effectInformationSmokeMaxOffset {
            get {
                return ResourceManager.GetString("label.effectInformationSmokeMaxOffset", resourceCulture);
            }
        }
        
        internal static string label_effectInformationSmokeSpeedOffset {
            get {
                return ResourceManager.GetString("label.effectInformationSmokeSpeedOffset", resourceCulture);
            }
        }
        
        internal static string label_effectInformationSpeed0_0ms {
            get {
                return ResourceManager.GetString("label.effectInformationSpeed0_0ms", resourceCulture);
            }
        }
        
        internal static string label_effectInformationTimeBrightnessChanges {
            get {
                return ResourceManager.GetString("label.effectInformationTimeBrightnessChanges", resourceCulture);
            }
        }
        
        internal static string label_effectInformationTimeFlicker {
            get {
                return ResourceManager.GetString("label.effectInformationTimeFlicker", resourceCulture);
            }
        }
        
        internal static string label_effectInformationTimeOff {
            get {
                return ResourceManager.GetString("label.effectInformationTimeOff", resourceCulture);
            }
        }
        
        internal static string label_effectInformationTimeOn {
            get {
                return ResourceManager.GetString("label.effectInformationTimeOn", resourceCulture);
            }
        }
        
        internal static string label_emergencyBrakeDeceleration {
            get {
                return ResourceManager.GetString("label.emergencyBrakeDeceleration", resourceCulture);
            }
        }
        
        internal static string label_emptyContent {
            get {
                return ResourceManager.GetString("label.emptyContent", resourceCulture);
            }
        }
        
        internal static string label_errorMemory {
            get {
                return ResourceManager.GetString("label.errorMemory", resourceCulture);
            }
        }
        
        internal static string label_errorMemoryEmpty {
            get {
                return ResourceManager.GetString("label.errorMemoryEmpty", resourceCulture);
            }
        }
        
        internal static string label_errorMemoryEntryEngine {
            get {
                return ResourceManager.GetString("label.errorMemoryEntryEngine", resourceCulture);
            }
        }
        
        internal static string label_errorMemoryEntryInput {
            get {
                return ResourceManager.GetString("label.errorMemoryEntryInput", resourceCulture);
            }
        }
        
        internal static string label_errorMemoryEntryOutput {
            get {
                return ResourceManager.GetString("label.errorMemoryEntryOutput", resourceCulture);
            }
        }
        
        internal static string label_errorMemoryEntryOvertemperature {
            get {
                return ResourceManager.GetString("label.errorMemoryEntryOvertemperature", resourceCulture);
            }
        }
        
        internal static string label_feedbackContactData {
            get {
                return ResourceManager.GetString("label.feedbackContactData", resourceCulture);
            }
        }
        
        internal static string label_feedbackContactMail {
            get {
                return ResourceManager.GetString("label.feedbackContactMail", resourceCulture);
            }
        }
        
        internal static string label_feedbackContactMessage {
            get {
                return ResourceManager.GetString("label.feedbackContactMessage", resourceCulture);
            }
        }
        
        internal static string label_feedbackContactName {
            get {
                return ResourceManager.GetString("label.feedbackContactName", resourceCulture);
            }
        }
        
        internal static string label_feedbackContactPhone {
            get {
                return ResourceManager.GetString("label.feedbackContactPhone", resourceCulture);
            }
        }
        
        internal static string label_feedbackInTransmission {
            get {
                return ResourceManager.GetString("label.feedbackInTransmission", resourceCulture);
            }
        }
        
        internal static string label_feedbackProblemCaption {
            get {
                return ResourceManager.GetString("label.feedbackProblemCaption", resourceCulture);
            }
        }
        
        internal static string label_feedbackProblemMessage {
            get {
                return ResourceManager.GetString("label.feedbackProblemMessage", resourceCulture);
            }
        }
        
        internal static string label_feedbackSuggestionCaption {
            get {
                return ResourceManager.GetString("label.feedbackSuggestionCaption", resourceCulture);
            }
        }
        
        internal static string label_feedbackSuggestionMessage {
            get {
                return ResourceManager.GetString("label.feedbackSuggestionMessage", resourceCulture);
            }
        }
        
        internal static string label_feedbackType {
            get {
                return ResourceManager.GetString("label.feedbackType", resourceCulture);
            }
        }
        
        internal static string label_feedbackTypeProblem {
            get {
                return ResourceManager.GetString("label.feedbackTypeProblem", resourceCulture);
            }
        }
        
        internal static string label_feedbackTypeSuggestion {
            get {
                return ResourceManager.GetString("label.feedbackTypeSuggestion", resourceCulture);
            }
        }
        
        internal static string label_firmwareVersionAvailable {
            get {
                return ResourceManager.GetString("label.firmwareVersionAvailable", resourceCulture);
            }
        }
        
        internal static string label_firmwareVersionInstalled {
            get {
                return ResourceManager.GetString("label.firmwareVersionInstalled", resourceCulture);
            }
        }
        
        internal static string label_firmwareVersionUpdating {
            get {
                return ResourceManager.GetString("label.firmwareVersionUpdating", resourceCulture);
            }
        }
        
        internal static string label_functionKeyActive {
            get {
                return ResourceManager.GetString("label.functionKeyActive", resourceCulture);
            }
        }
        
        internal static string label_functionKeyDescription {
            get {
                return ResourceManager.GetString("label.functionKeyDescription", resourceCulture);
            }
        }
        
        internal static string label_functionKeyDirectCurrentEnabled {
            get {
                return ResourceManager.GetString("label.functionKeyDirectCurrentEnabled", resourceCulture);
            }
        }
        
        internal static string label_functionKeyEventTrigger {
            get {
                return ResourceManager.GetString("label.functionKeyEventTrigger", resourceCulture);
            }
        }
        
        internal static string label_functionKeyEventTrigger1 {
            get {
                return ResourceManager.GetString("label.functionKeyEventTrigger1", resourceCulture);
            }
        }
        
        internal static string label_functionKeyEventTrigger2 {
            get {
                return ResourceManager.GetString("label.functionKeyEventTrigger2", resourceCulture);
            }
        }
        
        internal static string label_functionKeyIcon {
            get {
                return ResourceManager.GetString("label.functionKeyIcon", resourceCulture);
            }
        }
        
        internal static string label_functionKeyIconMfx {
            get {
                return ResourceManager.GetString("label.functionKeyIconMfx", resourceCulture);
            }
        }
        
        internal static string label_functionKeyIconRailCom {
            get {
                return ResourceManager.GetString("label.functionKeyIconRailCom", resourceCulture);
            }
        }
        
        internal static string label_functionKeyInverse {
            get {
                return ResourceManager.GetString("label.functionKeyInverse", resourceCulture);
            }
        }
        
        internal static string label_functionKeyMoment {
            get {
                return ResourceManager.GetString("label.functionKeyMoment", resourceCulture);
            }
        }
        
        internal static string label_functionKeys {
            get {
                return ResourceManager.GetString("label.functionKeys", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF22 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF22", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF23 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF23", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF24 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF24", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF25 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF25", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF26 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF26", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF27 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF27", resourceCulture);
            }
        }
        
        internal static string label_functionKeysManipulateSusiF28 {
            get {
                return ResourceManager.GetString("label.functionKeysManipulateSusiF28", resourceCulture);
            }
        }
        
        internal static string label_functionKeysSpecial {
            get {
                return ResourceManager.GetString("label.functionKeysSpecial", resourceCulture);
            }
        }
        
        internal static string label_functionKeysSusiSpecialOperation {
            get {
                return ResourceManager.GetString("label.functionKeysSusiSpecialOperation", resourceCulture);
            }
        }
        
        internal static string label_functionKeyTractionAddressBackwardsEnabled {
            get {
                return ResourceManager.GetString("label.functionKeyTractionAddressBackwardsEnabled", resourceCulture);
            }
        }
        
        internal static string label_functionKeyTractionAddressEnabled {
            get {
                return ResourceManager.GetString("label.functionKeyTractionAddressEnabled", resourceCulture);
            }
        }
        
        internal static string label_functionKeyType {
            get {
                return ResourceManager.GetString("label.functionKeyType", resourceCulture);
            }
        }
        
        internal static string label_functionMappingAlternativeOutputs {
            get {
                return ResourceManager.GetString("label.functionMappingAlternativeOutputs", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDirectionBackward {
            get {
                return ResourceManager.GetString("label.functionMappingDirectionBackward", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDirectionForward {
            get {
                return ResourceManager.GetString("label.functionMappingDirectionForward", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDirectionTravel {
            get {
                return ResourceManager.GetString("label.functionMappingDirectionTravel", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDriving {
            get {
                return ResourceManager.GetString("label.functionMappingDriving", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDrivingDrives {
            get {
                return ResourceManager.GetString("label.functionMappingDrivingDrives", resourceCulture);
            }
        }
        
        internal static string label_functionMappingDrivingStands {
            get {
                return ResourceManager.GetString("label.functionMappingDrivingStands", resourceCulture);
            }
        }
        
        internal static string label_functionMappingOffKeys {
            get {
                return ResourceManager.GetString("label.functionMappingOffKeys", resourceCulture);
            }
        }
        
        internal static string label_functionMappingOnKeys {
            get {
                return ResourceManager.GetString("label.functionMappingOnKeys", resourceCulture);
            }
        }
        
        internal static string label_functionMappingOutputs {
            get {
                return ResourceManager.GetString("label.functionMappingOutputs", resourceCulture);
            }
        }
        
        internal static string label_functionMappingResults {
            get {
                return ResourceManager.GetString("label.functionMappingResults", resourceCulture);
            }
        }
        
        internal static string label_functionMappingSoundFlag {
            get {
                return ResourceManager.GetString("label.functionMappingSoundFlag", resourceCulture);
            }
        }
        
        internal static string label_functionMappingSounds {
            get {
                return ResourceManager.GetString("label.functionMappingSounds", resourceCulture);
            }
        }
        
        internal static string label_functionMappingSpecial {
            get {
                return ResourceManager.GetString("label.functionMappingSpecial", resourceCulture);
            }
        }
        
        internal static string label_functionMappingType {
            get {
                return ResourceManager.GetString("label.functionMappingType", resourceCulture);
            }
        }
        
        internal static string label_functionMappingTypeExtended {
            get {
                return ResourceManager.GetString("label.functionMappingTypeExtended", resourceCulture);
            }
        }
        
        internal static string label_functionMappingTypeSimple {
            get {
                return ResourceManager.GetString("label.functionMappingTypeSimple", resourceCulture);
            }
        }
        
        internal static string label_hasNoSmartProgrammers {
            get {
                return ResourceManager.GetString("label.hasNoSmartProgrammers", resourceCulture);
            }
        }
        
        internal static string label_hasPowerPackConnected {
            get {
                return ResourceManager.GetString("label.hasPowerPackConnected", resourceCulture);
            }
        }
        
        internal static string label_informationCurrentCurrent {
            get {
                return ResourceManager.GetString("label.informationCurrentCurrent", resourceCulture);
            }
        }
        
        internal static string label_informationCurrentExtensions {
            get {
                return ResourceManager.GetString("label.informationCurrentExtensions", resourceCulture);
            }
        }
        
        internal static string label_informationCurrentState {
            get {
                return ResourceManager.GetString("label.informationCurrentState", resourceCulture);
            }
        }
        
        internal static string label_informationCurrentVoltage {
            get {
                return ResourceManager.GetString("label.informationCurrentVoltage", resourceCulture);
            }
        }
        
        internal static string label_intellimatic {
            get {
                return ResourceManager.GetString("label.intellimatic", resourceCulture);
            }
        }
        
        internal static string label_intellimaticActive {
            get {
                return ResourceManager.GetString("label.intellimaticActive", resourceCulture);
            }
        }
        
        internal static string label_lightControllerInvertedFunctionKeys {
            get {
                return ResourceManager.GetString("label.lightControllerInvertedFunctionKeys", resourceCulture);
            }
        }
        
        internal static string label_longAddressCalculator {
            get {
                return ResourceManager.GetString("label.longAddressCalculator", resourceCulture);
            }
        }
        
        internal static string label_manufacturerId {
            get {
                return ResourceManager.GetString("label.manufacturerId", resourceCulture);
            }
        }
        
        internal static string label_manufacturerName {
            get {
                return ResourceManager.GetString("label.manufacturerName", resourceCulture);
            }
        }
        
        internal static string label_mfx {
            get {
                return ResourceManager.GetString("label.mfx", resourceCulture);
            }
        }
        
        internal static string label_motorControl {
            get {
                return ResourceManager.GetString("label.motorControl", resourceCulture);
            }
        }
        
        internal static string label_motorControl5_1 {
            get {
                return ResourceManager.GetString("label.motorControl5_1", resourceCulture);
            }
        }
        
        internal static string label_motorControlActive {
            get {
                return ResourceManager.GetString("label.motorControlActive", resourceCulture);
            }
        }
        
        internal static string label_motorControlControlPackageWidth {
            get {
                return ResourceManager.GetString("label.motorControlControlPackageWidth", resourceCulture);
            }
        }
        
        internal static string label_motorControlDampingWhenSlipping {
            get {
                return ResourceManager.GetString("label.motorControlDampingWhenSlipping", resourceCulture);
            }
        }
        
        internal static string label_motorControlDynamicPeriod {
            get {
                return ResourceManager.GetString("label.motorControlDynamicPeriod", resourceCulture);
            }
        }
        
        internal static string label_motorControlDynamicPeriodI {
            get {
                return ResourceManager.GetString("label.motorControlDynamicPeriodI", resourceCulture);
            }
        }
        
        internal static string label_motorControlDynamicPeriodII {
            get {
                return ResourceManager.GetString("label.motorControlDynamicPeriodII", resourceCulture);
            }
        }
    }
}
