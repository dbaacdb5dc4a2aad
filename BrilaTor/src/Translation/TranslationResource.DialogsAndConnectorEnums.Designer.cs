namespace BrilaTor.Translation {
    internal partial class TranslationResource {

        internal static string dialog_startLowSpeedDataTransferMessage {
            get {
                return ResourceManager.GetString("dialog.startLowSpeedDataTransferMessage", resourceCulture);
            }
        }

        internal static string dialog_startLowSpeedDataTransferTitle {
            get {
                return ResourceManager.GetString("dialog.startLowSpeedDataTransferTitle", resourceCulture);
            }
        }

        internal static string dialog_storeWifiConfigurationBackToMainMessage {
            get {
                return ResourceManager.GetString("dialog.storeWifiConfigurationBackToMainMessage", resourceCulture);
            }
        }

        internal static string dialog_storeWifiConfigurationBackToMainTitle {
            get {
                return ResourceManager.GetString("dialog.storeWifiConfigurationBackToMainTitle", resourceCulture);
            }
        }

        internal static string dialog_unsuitableDecoderNonSoundRequiredMessage {
            get {
                return ResourceManager.GetString("dialog.unsuitableDecoderNonSoundRequiredMessage", resourceCulture);
            }
        }

        internal static string dialog_unsuitableDecoderNonSoundRequiredWarning {
            get {
                return ResourceManager.GetString("dialog.unsuitableDecoderNonSoundRequiredWarning", resourceCulture);
            }
        }

        internal static string dialog_unsuitableDecoderSoundRequiredMessage {
            get {
                return ResourceManager.GetString("dialog.unsuitableDecoderSoundRequiredMessage", resourceCulture);
            }
        }

        internal static string dialog_unsuitableDecoderTitle {
            get {
                return ResourceManager.GetString("dialog.unsuitableDecoderTitle", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderFunctionMessage {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderFunctionMessage", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderGenerationMessage {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderGenerationMessage", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderGenerationTitle {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderGenerationTitle", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderMessage {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderMessage", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderSocketMessage {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderSocketMessage", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderSocketTitle {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderSocketTitle", resourceCulture);
            }
        }

        internal static string dialog_unsupportedDecoderTitle {
            get {
                return ResourceManager.GetString("dialog.unsupportedDecoderTitle", resourceCulture);
            }
        }

        internal static string dialog_updateChannelDevMessage {
            get {
                return ResourceManager.GetString("dialog.updateChannelDevMessage", resourceCulture);
            }
        }

        internal static string dialog_updateChannelDevTitle {
            get {
                return ResourceManager.GetString("dialog.updateChannelDevTitle", resourceCulture);
            }
        }

        internal static string dialog_updateErrorMessage {
            get {
                return ResourceManager.GetString("dialog.updateErrorMessage", resourceCulture);
            }
        }

        internal static string dialog_updateErrorTitle {
            get {
                return ResourceManager.GetString("dialog.updateErrorTitle", resourceCulture);
            }
        }

        internal static string dialog_updateFirmwareFailedMessage {
            get {
                return ResourceManager.GetString("dialog.updateFirmwareFailedMessage", resourceCulture);
            }
        }

        internal static string dialog_updateFirmwareFailedTitle {
            get {
                return ResourceManager.GetString("dialog.updateFirmwareFailedTitle", resourceCulture);
            }
        }

        internal static string dialog_updateFirmwareSuccessMessage {
            get {
                return ResourceManager.GetString("dialog.updateFirmwareSuccessMessage", resourceCulture);
            }
        }

        internal static string dialog_updateFirmwareSuccessTitle {
            get {
                return ResourceManager.GetString("dialog.updateFirmwareSuccessTitle", resourceCulture);
            }
        }

        internal static string dialog_updateInformationTitle {
            get {
                return ResourceManager.GetString("dialog.updateInformationTitle", resourceCulture);
            }
        }

        internal static string dialog_updateOnlyOverUsbMessage {
            get {
                return ResourceManager.GetString("dialog.updateOnlyOverUsbMessage", resourceCulture);
            }
        }

        internal static string dialog_updateOnlyOverUsbTitle {
            get {
                return ResourceManager.GetString("dialog.updateOnlyOverUsbTitle", resourceCulture);
            }
        }

        internal static string dialog_updateProductDatabaseStartupMessage {
            get {
                return ResourceManager.GetString("dialog.updateProductDatabaseStartupMessage", resourceCulture);
            }
        }

        internal static string dialog_updateProductDatabaseStartupTitle {
            get {
                return ResourceManager.GetString("dialog.updateProductDatabaseStartupTitle", resourceCulture);
            }
        }

        internal static string dialog_valueUnsuitableTitle {
            get {
                return ResourceManager.GetString("dialog.valueUnsuitableTitle", resourceCulture);
            }
        }

        internal static string dialog_wdywtdCloneProject {
            get {
                return ResourceManager.GetString("dialog.wdywtdCloneProject", resourceCulture);
            }
        }

        internal static string dialog_wdywtdLoadProject {
            get {
                return ResourceManager.GetString("dialog.wdywtdLoadProject", resourceCulture);
            }
        }

        internal static string dialog_wdywtdLoadProjectOffline {
            get {
                return ResourceManager.GetString("dialog.wdywtdLoadProjectOffline", resourceCulture);
            }
        }

        internal static string dialog_wdywtdOpenProject {
            get {
                return ResourceManager.GetString("dialog.wdywtdOpenProject", resourceCulture);
            }
        }

        internal static string dialog_wdywtdTitle {
            get {
                return ResourceManager.GetString("dialog.wdywtdTitle", resourceCulture);
            }
        }

        internal static string dialog_write {
            get {
                return ResourceManager.GetString("dialog.write", resourceCulture);
            }
        }

        internal static string dialog_writePlcNotFoundMessage {
            get {
                return ResourceManager.GetString("dialog.writePlcNotFoundMessage", resourceCulture);
            }
        }

        internal static string dialog_writePlcNotFoundTitle {
            get {
                return ResourceManager.GetString("dialog.writePlcNotFoundTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationActionMfxDecoderNotDetected {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationActionMfxDecoderNotDetected", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationActionMfxFunctionKeyError {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationActionMfxFunctionKeyError", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationActionMfxLoginFailed {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationActionMfxLoginFailed", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationActionMiscellaneous {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationActionMiscellaneous", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationActionTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationActionTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationErrorMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationErrorMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationErrorTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationErrorTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationFeedbackMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationFeedbackMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationFeedbackTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationFeedbackTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationNoPstMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationNoPstMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationNoPstTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationNoPstTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationUnsupportedMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationUnsupportedMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxCalibrationUnsupportedTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxCalibrationUnsupportedTitle", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxFunctionKeyErrorMessage {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxFunctionKeyErrorMessage", resourceCulture);
            }
        }

        internal static string dialog_xp5_1MfxFunctionKeyErrorTitle {
            get {
                return ResourceManager.GetString("dialog.xp5_1MfxFunctionKeyErrorTitle", resourceCulture);
            }
        }

        internal static string dialog_yes {
            get {
                return ResourceManager.GetString("dialog.yes", resourceCulture);
            }
        }

        internal static string eConnectorEffect_AutoOff {
            get {
                return ResourceManager.GetString("eConnectorEffect.AutoOff", resourceCulture);
            }
        }

        internal static string eConnectorEffect_BlinkGenerator1 {
            get {
                return ResourceManager.GetString("eConnectorEffect.BlinkGenerator1", resourceCulture);
            }
        }

        internal static string eConnectorEffect_BlinkGenerator2 {
            get {
                return ResourceManager.GetString("eConnectorEffect.BlinkGenerator2", resourceCulture);
            }
        }

        internal static string eConnectorEffect_BlinkGenerator3 {
            get {
                return ResourceManager.GetString("eConnectorEffect.BlinkGenerator3", resourceCulture);
            }
        }

        internal static string eConnectorEffect_BlinkGenerator4 {
            get {
                return ResourceManager.GetString("eConnectorEffect.BlinkGenerator4", resourceCulture);
            }
        }

        internal static string eConnectorEffect_BlinkGeneratorExtended {
            get {
                return ResourceManager.GetString("eConnectorEffect.BlinkGeneratorExtended", resourceCulture);
            }
        }

        internal static string eConnectorEffect_DitchLight {
            get {
                return ResourceManager.GetString("eConnectorEffect.DitchLight", resourceCulture);
            }
        }

        internal static string eConnectorEffect_DoubleStrobeRepeating {
            get {
                return ResourceManager.GetString("eConnectorEffect.DoubleStrobeRepeating", resourceCulture);
            }
        }

        internal static string eConnectorEffect_DoubleStrobeSingle {
            get {
                return ResourceManager.GetString("eConnectorEffect.DoubleStrobeSingle", resourceCulture);
            }
        }

        internal static string eConnectorEffect_FireboxFlicker {
            get {
                return ResourceManager.GetString("eConnectorEffect.FireboxFlicker", resourceCulture);
            }
        }

        internal static string eConnectorEffect_GyroLight {
            get {
                return ResourceManager.GetString("eConnectorEffect.GyroLight", resourceCulture);
            }
        }

        internal static string eConnectorEffect_MarsLight {
            get {
                return ResourceManager.GetString("eConnectorEffect.MarsLight", resourceCulture);
            }
        }

        internal static string eConnectorEffect_MultiStrobeRepeating {
            get {
                return ResourceManager.GetString("eConnectorEffect.MultiStrobeRepeating", resourceCulture);
            }
        }

        internal static string eConnectorEffect_None {
            get {
                return ResourceManager.GetString("eConnectorEffect.None", resourceCulture);
            }
        }

        internal static string eConnectorEffect_OscillatingHeadlight {
            get {
                return ResourceManager.GetString("eConnectorEffect.OscillatingHeadlight", resourceCulture);
            }
        }

        internal static string eConnectorEffect_OwnBlinkGenerator {
            get {
                return ResourceManager.GetString("eConnectorEffect.OwnBlinkGenerator", resourceCulture);
            }
        }

        internal static string eConnectorEffect_RotaryBeacon {
            get {
                return ResourceManager.GetString("eConnectorEffect.RotaryBeacon", resourceCulture);
            }
        }

        internal static string eConnectorEffect_SingleStrobeRepeating {
            get {
                return ResourceManager.GetString("eConnectorEffect.SingleStrobeRepeating", resourceCulture);
            }
        }

        internal static string eConnectorEffect_SingleStrobeSingle {
            get {
                return ResourceManager.GetString("eConnectorEffect.SingleStrobeSingle", resourceCulture);
            }
        }

        internal static string eConnectorEffect_Spark {
            get {
                return ResourceManager.GetString("eConnectorEffect.Spark", resourceCulture);
            }
        }

        internal static string eConnectorEffect_StakatoLight {
            get {
                return ResourceManager.GetString("eConnectorEffect.StakatoLight", resourceCulture);
            }
        }

        internal static string eConnectorEffect_Tv {
            get {
                return ResourceManager.GetString("eConnectorEffect.Tv", resourceCulture);
            }
        }

        internal static string eConnectorInputPullUpPullDown_None {
            get {
                return ResourceManager.GetString("eConnectorInputPullUpPullDown.None", resourceCulture);
            }
        }

        internal static string eConnectorInputPullUpPullDown_PullDown {
            get {
                return ResourceManager.GetString("eConnectorInputPullUpPullDown.PullDown", resourceCulture);
            }
        }

        internal static string eConnectorInputPullUpPullDown_PullUp {
            get {
                return ResourceManager.GetString("eConnectorInputPullUpPullDown.PullUp", resourceCulture);
            }
        }

        internal static string eConnectorInputTrigger_EdgeFalling {
            get {
                return ResourceManager.GetString("eConnectorInputTrigger.EdgeFalling", resourceCulture);
            }
        }

        internal static string eConnectorInputTrigger_EdgeRising {
            get {
                return ResourceManager.GetString("eConnectorInputTrigger.EdgeRising", resourceCulture);
            }
        }

        internal static string eConnectorInputTrigger_EdgeRising_Falling {
            get {
                return ResourceManager.GetString("eConnectorInputTrigger.EdgeRising_Falling", resourceCulture);
            }
        }

        internal static string eConnectorInputTrigger_LevelHigh {
            get {
                return ResourceManager.GetString("eConnectorInputTrigger.LevelHigh", resourceCulture);
            }
        }

        internal static string eConnectorInputTrigger_LevelLow {
            get {
                return ResourceManager.GetString("eConnectorInputTrigger.LevelLow", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_None {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.None", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_Output {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.Output", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_SoundVolume {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.SoundVolume", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_TriggerAutomaticMode {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.TriggerAutomaticMode", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_TriggerFunctionKey {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.TriggerFunctionKey", resourceCulture);
            }
        }

        internal static string eConnectorInputUsing_WheelSensor {
            get {
                return ResourceManager.GetString("eConnectorInputUsing.WheelSensor", resourceCulture);
            }
        }

        internal static string eConnectorName_ABV_NO {
            get {
                return ResourceManager.GetString("eConnectorName.ABV_NO", resourceCulture);
            }
        }

        internal static string eConnectorName_ABV1 {
            get {
                return ResourceManager.GetString("eConnectorName.ABV1", resourceCulture);
            }
        }

        internal static string eConnectorName_ABV2 {
            get {
                return ResourceManager.GetString("eConnectorName.ABV2", resourceCulture);
            }
        }

        internal static string eConnectorName_ABV3 {
            get {
                return ResourceManager.GetString("eConnectorName.ABV3", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX0_FRONT {
            get {
                return ResourceManager.GetString("eConnectorName.AUX0_FRONT", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX0_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX0_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX0_REAR {
            get {
                return ResourceManager.GetString("eConnectorName.AUX0_REAR", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX0_REAR_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX0_REAR_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX1 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX1", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX1_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX1_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX2_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX2_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX3 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX3", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX3_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX3_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX4 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX4", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX4_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX4_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX5 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX5", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX5_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX5_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX6 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX6", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX6_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX6_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX7 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX7", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX7_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX7_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX8 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX8", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX8_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX8_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX8_S {
            get {
                return ResourceManager.GetString("eConnectorName.AUX8_S", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX9 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX9", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX9_P2 {
            get {
                return ResourceManager.GetString("eConnectorName.AUX9_P2", resourceCulture);
            }
        }

        internal static string eConnectorName_AUX9_S {
            get {
                return ResourceManager.GetString("eConnectorName.AUX9_S", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption1 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption1", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption10 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption10", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption11 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption11", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption12 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption12", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption2 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption2", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption3 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption3", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption4 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption4", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption5 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption5", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption6 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption6", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption7 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption7", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption8 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption8", resourceCulture);
            }
        }

        internal static string eConnectorName_Consumption9 {
            get {
                return ResourceManager.GetString("eConnectorName.Consumption9", resourceCulture);
            }
        }

        internal static string eConnectorName_CROSS {
            get {
                return ResourceManager.GetString("eConnectorName.CROSS", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedAUX1 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedAUX1", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedAUX2 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedAUX2", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedAUX3 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedAUX3", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedAUX4 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedAUX4", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedAUX5 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedAUX5", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedIO1 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedIO1", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedIO2 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedIO2", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedIO3 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedIO3", resourceCulture);
            }
        }

        internal static string eConnectorName_ExtendedIO4 {
            get {
                return ResourceManager.GetString("eConnectorName.ExtendedIO4", resourceCulture);
            }
        }

        internal static string eConnectorName_IN1 {
            get {
                return ResourceManager.GetString("eConnectorName.IN1", resourceCulture);
            }
        }

        internal static string eConnectorName_IN1_65822 {
            get {
                return ResourceManager.GetString("eConnectorName.IN1_65822", resourceCulture);
            }
        }

        internal static string eConnectorName_IN2 {
            get {
                return ResourceManager.GetString("eConnectorName.IN2", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA1 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA1", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA2 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA2", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA3 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA3", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA4 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA4", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA5 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA5", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA6 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA6", resourceCulture);
            }
        }

        internal static string eConnectorName_LocoA7 {
            get {
                return ResourceManager.GetString("eConnectorName.LocoA7", resourceCulture);
            }
        }

        internal static string eConnectorName_Mute {
            get {
                return ResourceManager.GetString("eConnectorName.Mute", resourceCulture);
            }
        }

        internal static string eConnectorName_None {
            get {
                return ResourceManager.GetString("eConnectorName.None", resourceCulture);
            }
        }

        internal static string eConnectorName_Staging {
            get {
                return ResourceManager.GetString("eConnectorName.Staging", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSICLK {
            get {
                return ResourceManager.GetString("eConnectorName.SUSICLK", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIDATA {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIDATA", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF22 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF22", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF23 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF23", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF24 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF24", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF25 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF25", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF26 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF26", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF27 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF27", resourceCulture);
            }
        }

        internal static string eConnectorName_SUSIF28 {
            get {
                return ResourceManager.GetString("eConnectorName.SUSIF28", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA1 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA1", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA10 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA10", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA11 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA11", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA12 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA12", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA13 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA13", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA2 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA2", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA3 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA3", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA4 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA4", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA5 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA5", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA6 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA6", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA7 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA7", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA8 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA8", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusA9 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusA9", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme1 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme1", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme11 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme11", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme12 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme12", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme13 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme13", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme14 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme14", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme15 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme15", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme16 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme16", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme2 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme2", resourceCulture);
            }
        }
    }
}
