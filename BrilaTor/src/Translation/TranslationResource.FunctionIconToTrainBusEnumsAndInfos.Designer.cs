namespace BrilaTor.Translation {
    internal partial class TranslationResource {

        internal static string eFunctionIconMfx_Sanding {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Sanding", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_Shift {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Shift", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_ShovelingCoal {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.ShovelingCoal", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_SmokeUnit {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.SmokeUnit", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_SmokeUnitSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.SmokeUnitSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_SpeechOutput {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.SpeechOutput", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_StationAnnouncement {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.StationAnnouncement", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_StepLighting {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.StepLighting", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_SwitchingRangeOn {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.SwitchingRangeOn", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_SwitchingRelease {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.SwitchingRelease", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_TableLight1 {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.TableLight1", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_TableLight2 {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.TableLight2", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_TableLight3 {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.TableLight3", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_Telex {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Telex", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_TelexSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.TelexSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_TiltCrane {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.TiltCrane", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_VacuumPump {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.VacuumPump", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_Whistle {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Whistle", resourceCulture);
            }
        }
        
        internal static string eFunctionIconMfx_WhistleSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.WhistleSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ABV {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ABV", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_AirPump {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.AirPump", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Announce {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Announce", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Bell {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Bell", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Brake {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Brake", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_BrakeSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.BrakeSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_BufferSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.BufferSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_CoastOperation {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.CoastOperation", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Compressor {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Compressor", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Coupler {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Coupler", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_CouplerSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.CouplerSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_CraneRaiseLower {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.CraneRaiseLower", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_CurveSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.CurveSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_DieselEngineNotchDown {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.DieselEngineNotchDown", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_DieselEngineNotchUp {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.DieselEngineNotchUp", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_DoorSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.DoorSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_DrainValve {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.DrainValve", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Fan {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Fan", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Function {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Function", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Functionless {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Functionless", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_HeadLight {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.HeadLight", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_HeavyLoad {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.HeavyLoad", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_HightBeam {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.HightBeam", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_HookUpDown {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.HookUpDown", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Horn {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Horn", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_InteriorLighting {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.InteriorLighting", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Light1 {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Light1", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Light2 {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Light2", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Music {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Music", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_NoSet {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.NoSet", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Panto {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Panto", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_PlateLight {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.PlateLight", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_RadioSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.RadioSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ReliefValve {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ReliefValve", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Sand {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Sand", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Shift {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Shift", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ShovelWorkSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ShovelWorkSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ShuntingLight {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ShuntingLight", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Sound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Sound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Steam {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Steam", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_SteamBlow {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.SteamBlow", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_SteamBlowOff {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.SteamBlowOff", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_SwitchingRange {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.SwitchingRange", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ThrottleLighting {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ThrottleLighting", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_ThundererWhistle {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.ThundererWhistle", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_TrackSound {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.TrackSound", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_TurnCrane {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.TurnCrane", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_WaterPump {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.WaterPump", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_WheelLight {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.WheelLight", resourceCulture);
            }
        }
        
        internal static string eFunctionIconRailCom_Whistle {
            get {
                return ResourceManager.GetString("eFunctionIconRailCom.Whistle", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_DirectionBackward {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.DirectionBackward", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_DirectionForward {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.DirectionForward", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_DrivingFalse {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.DrivingFalse", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_DrivingTrue {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.DrivingTrue", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_Off {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.Off", resourceCulture);
            }
        }
        
        internal static string eFunctionMappingConditionType_On {
            get {
                return ResourceManager.GetString("eFunctionMappingConditionType.On", resourceCulture);
            }
        }
        
        internal static string eFunctionType_Light {
            get {
                return ResourceManager.GetString("eFunctionType.Light", resourceCulture);
            }
        }
        
        internal static string eFunctionType_Logical {
            get {
                return ResourceManager.GetString("eFunctionType.Logical", resourceCulture);
            }
        }
        
        internal static string eFunctionType_Physical {
            get {
                return ResourceManager.GetString("eFunctionType.Physical", resourceCulture);
            }
        }
        
        internal static string eFunctionType_Sound {
            get {
                return ResourceManager.GetString("eFunctionType.Sound", resourceCulture);
            }
        }
        
        internal static string eLocoIcon_None {
            get {
                return ResourceManager.GetString("eLocoIcon.None", resourceCulture);
            }
        }
        
        internal static string eLocoIcon_Symbol_Diesel {
            get {
                return ResourceManager.GetString("eLocoIcon.Symbol_Diesel", resourceCulture);
            }
        }
        
        internal static string eLocoIcon_Symbol_Electric {
            get {
                return ResourceManager.GetString("eLocoIcon.Symbol_Electric", resourceCulture);
            }
        }
        
        internal static string eLocoIcon_Symbol_Steam {
            get {
                return ResourceManager.GetString("eLocoIcon.Symbol_Steam", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerExtensions_DrateViaProgrammer {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerExtensions.DrateViaProgrammer", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerExtensions_DrateViaTester {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerExtensions.DrateViaTester", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_AutomaticMode {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.AutomaticMode", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_PowerOff {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.PowerOff", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_SusiConfigurationVariable {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.SusiConfigurationVariable", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_SusiSimulation {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.SusiSimulation", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_TrackAnalog {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.TrackAnalog", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_TrackDigital {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.TrackDigital", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_TrackDigitalProg {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.TrackDigitalProg", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_UpdateOverSusi {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.UpdateOverSusi", resourceCulture);
            }
        }
        
        internal static string eDrateViaProgrammerPowerMode_UpdateOverTrack {
            get {
                return ResourceManager.GetString("eDrateViaProgrammerPowerMode.UpdateOverTrack", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_exponential1 {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.exponential1", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_exponential2 {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.exponential2", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_logarithm1 {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.logarithm1", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_logarithm2 {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.logarithm2", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_uniform {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.uniform", resourceCulture);
            }
        }
        
        internal static string eSpeedCharacteristics_userDefined {
            get {
                return ResourceManager.GetString("eSpeedCharacteristics.userDefined", resourceCulture);
            }
        }
        
        internal static string eSteamBasedOn_Load {
            get {
                return ResourceManager.GetString("eSteamBasedOn.Load", resourceCulture);
            }
        }
        
        internal static string eSteamBasedOn_On {
            get {
                return ResourceManager.GetString("eSteamBasedOn.On", resourceCulture);
            }
        }
        
        internal static string eSteamBasedOn_Speed {
            get {
                return ResourceManager.GetString("eSteamBasedOn.Speed", resourceCulture);
            }
        }
        
        internal static string eTrainBusFirmwareIdentifier_Head1Controller {
            get {
                return ResourceManager.GetString("eTrainBusFirmwareIdentifier.Head1Controller", resourceCulture);
            }
        }
        
        internal static string eTrainBusFirmwareIdentifier_Head2Controller {
            get {
                return ResourceManager.GetString("eTrainBusFirmwareIdentifier.Head2Controller", resourceCulture);
            }
        }
        
        internal static string eTrainBusFirmwareIdentifier_MainController {
            get {
                return ResourceManager.GetString("eTrainBusFirmwareIdentifier.MainController", resourceCulture);
            }
        }
        
        internal static string filetype_audio {
            get {
                return ResourceManager.GetString("filetype.audio", resourceCulture);
            }
        }
        
        internal static string filter_importAudioFile {
            get {
                return ResourceManager.GetString("filter.importAudioFile", resourceCulture);
            }
        }
        
        internal static string info_add {
            get {
                return ResourceManager.GetString("info.add", resourceCulture);
            }
        }
        
        internal static string info_addressDcc {
            get {
                return ResourceManager.GetString("info.addressDcc", resourceCulture);
            }
        }
        
        internal static string info_addressDcc14 {
            get {
                return ResourceManager.GetString("info.addressDcc14", resourceCulture);
            }
        }
        
        internal static string info_addressDcc28 {
            get {
                return ResourceManager.GetString("info.addressDcc28", resourceCulture);
            }
        }
        
        internal static string info_addressDccAddress {
            get {
                return ResourceManager.GetString("info.addressDccAddress", resourceCulture);
            }
        }
        
        internal static string info_addressMfx {
            get {
                return ResourceManager.GetString("info.addressMfx", resourceCulture);
            }
        }
        
        internal static string info_addressMotorola {
            get {
                return ResourceManager.GetString("info.addressMotorola", resourceCulture);
            }
        }
        
        internal static string info_addressMultipleTraction {
            get {
                return ResourceManager.GetString("info.addressMultipleTraction", resourceCulture);
            }
        }
        
        internal static string info_addressSelectrix {
            get {
                return ResourceManager.GetString("info.addressSelectrix", resourceCulture);
            }
        }
        
        internal static string info_analog_configuration {
            get {
                return ResourceManager.GetString("info.analog_configuration", resourceCulture);
            }
        }
        
        internal static string info_analogAc {
            get {
                return ResourceManager.GetString("info.analogAc", resourceCulture);
            }
        }
        
        internal static string info_analogCurrentVoltage {
            get {
                return ResourceManager.GetString("info.analogCurrentVoltage", resourceCulture);
            }
        }
        
        internal static string info_analogDc {
            get {
                return ResourceManager.GetString("info.analogDc", resourceCulture);
            }
        }
        
        internal static string info_analogFunctionKeys {
            get {
                return ResourceManager.GetString("info.analogFunctionKeys", resourceCulture);
            }
        }
        
        internal static string info_analogMaxSpeedCheck {
            get {
                return ResourceManager.GetString("info.analogMaxSpeedCheck", resourceCulture);
            }
        }
        
        internal static string info_analogMaxSpeedVoltage {
            get {
                return ResourceManager.GetString("info.analogMaxSpeedVoltage", resourceCulture);
            }
        }
        
        internal static string info_analogMotorTheory {
            get {
                return ResourceManager.GetString("info.analogMotorTheory", resourceCulture);
            }
        }
        
        internal static string info_analogNoSpeedCheck {
            get {
                return ResourceManager.GetString("info.analogNoSpeedCheck", resourceCulture);
            }
        }
        
        internal static string info_automaitcSwitchOperatingMode {
            get {
                return ResourceManager.GetString("info.automaitcSwitchOperatingMode", resourceCulture);
            }
        }
        
        internal static string info_automaticMode {
            get {
                return ResourceManager.GetString("info.automaticMode", resourceCulture);
            }
        }
        
        internal static string info_automaticModeScenario {
            get {
                return ResourceManager.GetString("info.automaticModeScenario", resourceCulture);
            }
        }
        
        internal static string info_automaticScenarioImage {
            get {
                return ResourceManager.GetString("info.automaticScenarioImage", resourceCulture);
            }
        }
        
        internal static string info_automaticSwitchOperatingMode {
            get {
                return ResourceManager.GetString("info.automaticSwitchOperatingMode", resourceCulture);
            }
        }
        
        internal static string info_basicConfiguration {
            get {
                return ResourceManager.GetString("info.basicConfiguration", resourceCulture);
            }
        }
        
        internal static string info_brakeAbc {
            get {
                return ResourceManager.GetString("info.brakeAbc", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcDriveSlowAtStopTrack {
            get {
                return ResourceManager.GetString("info.brakeAbcDriveSlowAtStopTrack", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcInDirection {
            get {
                return ResourceManager.GetString("info.brakeAbcInDirection", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcShuttleTrainControl {
            get {
                return ResourceManager.GetString("info.brakeAbcShuttleTrainControl", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcSpeedAtSlowlyRoute {
            get {
                return ResourceManager.GetString("info.brakeAbcSpeedAtSlowlyRoute", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcTrackPositiv {
            get {
                return ResourceManager.GetString("info.brakeAbcTrackPositiv", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcUseAbv {
            get {
                return ResourceManager.GetString("info.brakeAbcUseAbv", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcVoltageDifference {
            get {
                return ResourceManager.GetString("info.brakeAbcVoltageDifference", resourceCulture);
            }
        }
        
        internal static string info_brakeAbcWaitTimeOnDirectionChange {
            get {
                return ResourceManager.GetString("info.brakeAbcWaitTimeOnDirectionChange", resourceCulture);
            }
        }
        
        internal static string info_brakeCbd {
            get {
                return ResourceManager.GetString("info.brakeCbd", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdActivatingAbc {
            get {
                return ResourceManager.GetString("info.brakeCbdActivatingAbc", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdActivatingDc {
            get {
                return ResourceManager.GetString("info.brakeCbdActivatingDc", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdActivatingDcc {
            get {
                return ResourceManager.GetString("info.brakeCbdActivatingDcc", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdActivatingSpeed0 {
            get {
                return ResourceManager.GetString("info.brakeCbdActivatingSpeed0", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdCalibrationHighSpeed {
            get {
                return ResourceManager.GetString("info.brakeCbdCalibrationHighSpeed", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdCalibrationSlowSpeed {
            get {
                return ResourceManager.GetString("info.brakeCbdCalibrationSlowSpeed", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdMaxSpeedDistance {
            get {
                return ResourceManager.GetString("info.brakeCbdMaxSpeedDistance", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdSlowSpeedDistance {
            get {
                return ResourceManager.GetString("info.brakeCbdSlowSpeedDistance", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdSpeed {
            get {
                return ResourceManager.GetString("info.brakeCbdSpeed", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdSpeedThreshold {
            get {
                return ResourceManager.GetString("info.brakeCbdSpeedThreshold", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdStoppingDistance {
            get {
                return ResourceManager.GetString("info.brakeCbdStoppingDistance", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdStoppingDistanceAlternative {
            get {
                return ResourceManager.GetString("info.brakeCbdStoppingDistanceAlternative", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdTest {
            get {
                return ResourceManager.GetString("info.brakeCbdTest", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdTestFunctionKey {
            get {
                return ResourceManager.GetString("info.brakeCbdTestFunctionKey", resourceCulture);
            }
        }
        
        internal static string info_brakeCbdTestTrigger {
            get {
                return ResourceManager.GetString("info.brakeCbdTestTrigger", resourceCulture);
            }
        }
        
        internal static string info_brakeControl {
            get {
                return ResourceManager.GetString("info.brakeControl", resourceCulture);
            }
        }
        
        internal static string info_brakeDc {
            get {
                return ResourceManager.GetString("info.brakeDc", resourceCulture);
            }
        }
        
        internal static string info_carAddress {
            get {
                return ResourceManager.GetString("info.carAddress", resourceCulture);
            }
        }
        
        internal static string info_carName {
            get {
                return ResourceManager.GetString("info.carName", resourceCulture);
            }
        }
        
        internal static string info_checkDecoder {
            get {
                return ResourceManager.GetString("info.checkDecoder", resourceCulture);
            }
        }
        
        internal static string info_connectorAutoOff {
            get {
                return ResourceManager.GetString("info.connectorAutoOff", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink1 {
            get {
                return ResourceManager.GetString("info.connectorBlink1", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink2 {
            get {
                return ResourceManager.GetString("info.connectorBlink2", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink3 {
            get {
                return ResourceManager.GetString("info.connectorBlink3", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink4 {
            get {
                return ResourceManager.GetString("info.connectorBlink4", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink5 {
            get {
                return ResourceManager.GetString("info.connectorBlink5", resourceCulture);
            }
        }
        
        internal static string info_connectorBlink6 {
            get {
                return ResourceManager.GetString("info.connectorBlink6", resourceCulture);
            }
        }
        
        internal static string info_connectorBlinkGeneratorCourse {
            get {
                return ResourceManager.GetString("info.connectorBlinkGeneratorCourse", resourceCulture);
            }
        }
        
        internal static string info_connectorBlinkGenerators {
            get {
                return ResourceManager.GetString("info.connectorBlinkGenerators", resourceCulture);
            }
        }
        
        internal static string info_connectorBlinkGeneratorsSpeed {
            get {
                return ResourceManager.GetString("info.connectorBlinkGeneratorsSpeed", resourceCulture);
            }
        }
        
        internal static string info_connectorConfiguration {
            get {
                return ResourceManager.GetString("info.connectorConfiguration", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingHoldCurrent {
            get {
                return ResourceManager.GetString("info.connectorCouplingHoldCurrent", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingHoldPwm {
            get {
                return ResourceManager.GetString("info.connectorCouplingHoldPwm", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingRepeat {
            get {
                return ResourceManager.GetString("info.connectorCouplingRepeat", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingsInterchanged {
            get {
                return ResourceManager.GetString("info.connectorCouplingsInterchanged", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingStartPwm {
            get {
                return ResourceManager.GetString("info.connectorCouplingStartPwm", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingTimeActivating {
            get {
                return ResourceManager.GetString("info.connectorCouplingTimeActivating", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingTimeBreak {
            get {
                return ResourceManager.GetString("info.connectorCouplingTimeBreak", resourceCulture);
            }
        }
        
        internal static string info_connectorCouplingTimeHolding {
            get {
                return ResourceManager.GetString("info.connectorCouplingTimeHolding", resourceCulture);
            }
        }
        
        internal static string info_connectorFade {
            get {
                return ResourceManager.GetString("info.connectorFade", resourceCulture);
            }
        }
        
        internal static string info_connectorFireboxesFlicker {
            get {
                return ResourceManager.GetString("info.connectorFireboxesFlicker", resourceCulture);
            }
        }
        
        internal static string info_connectorFireboxesFlickerMaxBrightness {
            get {
                return ResourceManager.GetString("info.connectorFireboxesFlickerMaxBrightness", resourceCulture);
            }
        }
        
        internal static string info_connectorInputTitle {
            get {
                return ResourceManager.GetString("info.connectorInputTitle", resourceCulture);
            }
        }
        
        internal static string info_connectorLightExtendedBlinkCross {
            get {
                return ResourceManager.GetString("info.connectorLightExtendedBlinkCross", resourceCulture);
            }
        }
        
        internal static string info_connectorName {
            get {
                return ResourceManager.GetString("info.connectorName", resourceCulture);
            }
        }
        
        internal static string info_connectorNeonLightFlashCount {
            get {
                return ResourceManager.GetString("info.connectorNeonLightFlashCount", resourceCulture);
            }
        }
        
        internal static string info_connectorOutputCoupling {
            get {
                return ResourceManager.GetString("info.connectorOutputCoupling", resourceCulture);
            }
        }
    }
}
