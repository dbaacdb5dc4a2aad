namespace BrilaTor.Translation {
    internal partial class TranslationResource {

        internal static string eConnectorName_TrainBusScheme3 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme3", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme4 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme4", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme5 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme5", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme6 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme6", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme7 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme7", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme8 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme8", resourceCulture);
            }
        }

        internal static string eConnectorName_TrainBusScheme9 {
            get {
                return ResourceManager.GetString("eConnectorName.TrainBusScheme9", resourceCulture);
            }
        }

        internal static string eConnectorName_VolumeControl {
            get {
                return ResourceManager.GetString("eConnectorName.VolumeControl", resourceCulture);
            }
        }

        internal static string eConnectorPlug_Cable {
            get {
                return ResourceManager.GetString("eConnectorPlug.Cable", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_NEM651 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_NEM651", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_NEM652 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_NEM652", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_Next18 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_Next18", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_Next18S {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_Next18S", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_PluX12 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_PluX12", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_PluX16 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_PluX16", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_PluX22 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_PluX22", resourceCulture);
            }
        }

        internal static string eConnectorPlug_NMRA_PluX8 {
            get {
                return ResourceManager.GetString("eConnectorPlug.NMRA_PluX8", resourceCulture);
            }
        }

        internal static string eConnectorPlug_Special {
            get {
                return ResourceManager.GetString("eConnectorPlug.Special", resourceCulture);
            }
        }

        internal static string eConnectorPlug_SUSI {
            get {
                return ResourceManager.GetString("eConnectorPlug.SUSI", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_EnergySavingLamp {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.EnergySavingLamp", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_Fade {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.Fade", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_FadeIn {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.FadeIn", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_FadeOut {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.FadeOut", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_NeonLight {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.NeonLight", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_NeonLightDefect {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.NeonLightDefect", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_None {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.None", resourceCulture);
            }
        }

        internal static string eConnectorTurnOnEffect_RandomLinear {
            get {
                return ResourceManager.GetString("eConnectorTurnOnEffect.RandomLinear", resourceCulture);
            }
        }

        internal static string eControlTheoryMotorType_BellShapedRotorMotor {
            get {
                return ResourceManager.GetString("eControlTheoryMotorType.BellShapedRotorMotor", resourceCulture);
            }
        }

        internal static string eControlTheoryMotorType_DcMotor {
            get {
                return ResourceManager.GetString("eControlTheoryMotorType.DcMotor", resourceCulture);
            }
        }

        internal static string eControlTheoryMotorType_MotorDisabled {
            get {
                return ResourceManager.GetString("eControlTheoryMotorType.MotorDisabled", resourceCulture);
            }
        }

        internal static string eDirections_Backward {
            get {
                return ResourceManager.GetString("eDirections.Backward", resourceCulture);
            }
        }

        internal static string eDirections_Forward {
            get {
                return ResourceManager.GetString("eDirections.Forward", resourceCulture);
            }
        }

        internal static string eDirections_Stop {
            get {
                return ResourceManager.GetString("eDirections.Stop", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Coupling {
            get {
                return ResourceManager.GetString("eEquipmentClass.Coupling", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Light {
            get {
                return ResourceManager.GetString("eEquipmentClass.Light", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Motor {
            get {
                return ResourceManager.GetString("eEquipmentClass.Motor", resourceCulture);
            }
        }

        internal static string eEquipmentClass_None {
            get {
                return ResourceManager.GetString("eEquipmentClass.None", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Sensor {
            get {
                return ResourceManager.GetString("eEquipmentClass.Sensor", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Servo {
            get {
                return ResourceManager.GetString("eEquipmentClass.Servo", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Speaker {
            get {
                return ResourceManager.GetString("eEquipmentClass.Speaker", resourceCulture);
            }
        }

        internal static string eEquipmentClass_Steam {
            get {
                return ResourceManager.GetString("eEquipmentClass.Steam", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_Dummy2Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.Dummy2Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_Dummy3Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.Dummy3Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_Dummy4Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.Dummy4Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncBoom {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncBoom", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncCoupler {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncCoupler", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncEngineShed {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncEngineShed", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncGeneric {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncGeneric", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncGenericTrack {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncGenericTrack", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncStartGoalBidirectional {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncStartGoalBidirectional", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_FuncStartGoalUnidirectional {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.FuncStartGoalUnidirectional", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightGeneric {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightGeneric", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightLatticeMast {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightLatticeMast", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalCfl {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalCfl", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalHp0Hp1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalHp0Hp1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalHp0Hp1Hp2 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalHp0Hp1Hp2", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalHp0Hp1Hp2Sh1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalHp0Hp1Hp2Sh1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalHp0Hp2 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalHp0Hp2", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalNs2Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalNs2Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalNs3Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalNs3Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalSh0Sh1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalSh0Sh1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalSncb2Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalSncb2Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalSncb3Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalSncb3Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalSncf {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalSncf", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalVr0Vr1Vr22Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalVr0Vr1Vr22Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightSignalVr0Vr1Vr23Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightSignalVr0Vr1Vr23Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_LightStreetlight {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.LightStreetlight", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_None {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.None", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreHp0Hp1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreHp0Hp1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreHp0Hp1Hp2 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreHp0Hp1Hp2", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreHp0Hp2 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreHp0Hp2", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreSh0Sh1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreSh0Sh1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreVr0Vr1 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreVr0Vr1", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_SemaphoreVr0Vr1Vr2 {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.SemaphoreVr0Vr1Vr2", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_Turnout3Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.Turnout3Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutCurveLeft {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutCurveLeft", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutCurveRight {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutCurveRight", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutDoubleCrossoverLeft2Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutDoubleCrossoverLeft2Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutDoubleCrossoverLeft4Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutDoubleCrossoverLeft4Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutDoubleCrossoverRight4Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutDoubleCrossoverRight4Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutDoubleSlip2Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutDoubleSlip2Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutDoubleSlip4Way {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutDoubleSlip4Way", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutLeft {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutLeft", resourceCulture);
            }
        }

        internal static string eEsuAccessoryIcon_TurnoutRight {
            get {
                return ResourceManager.GetString("eEsuAccessoryIcon.TurnoutRight", resourceCulture);
            }
        }

        internal static string eEsuLocoType_LOCO_TYPE_DIESEL {
            get {
                return ResourceManager.GetString("eEsuLocoType.LOCO_TYPE_DIESEL", resourceCulture);
            }
        }

        internal static string eEsuLocoType_LOCO_TYPE_ELECTRIC {
            get {
                return ResourceManager.GetString("eEsuLocoType.LOCO_TYPE_ELECTRIC", resourceCulture);
            }
        }

        internal static string eEsuLocoType_LOCO_TYPE_MISC {
            get {
                return ResourceManager.GetString("eEsuLocoType.LOCO_TYPE_MISC", resourceCulture);
            }
        }

        internal static string eEsuLocoType_LOCO_TYPE_STEAM {
            get {
                return ResourceManager.GetString("eEsuLocoType.LOCO_TYPE_STEAM", resourceCulture);
            }
        }

        internal static string eEsuLocoType_NONE {
            get {
                return ResourceManager.GetString("eEsuLocoType.NONE", resourceCulture);
            }
        }

        internal static string eFileTypes_AdioWav {
            get {
                return ResourceManager.GetString("eFileTypes.AdioWav", resourceCulture);
            }
        }

        internal static string eFileTypes_ConfigurationVariablesCsv {
            get {
                return ResourceManager.GetString("eFileTypes.ConfigurationVariablesCsv", resourceCulture);
            }
        }

        internal static string eFileTypes_DrateViaDecoderXp5_1Firmware {
            get {
                return ResourceManager.GetString("eFileTypes.DrateViaDecoderXp5_1Firmware", resourceCulture);
            }
        }

        internal static string eFileTypes_SolderaTrainBusFirmware {
            get {
                return ResourceManager.GetString("eFileTypes.SolderaTrainBusFirmware", resourceCulture);
            }
        }

        internal static string eFileTypes_SmartProgrammerProject {
            get {
                return ResourceManager.GetString("eFileTypes.SmartProgrammerProject", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Default {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Default", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Hidden {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Hidden", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Light {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Light", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Logical {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Logical", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Physical {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Physical", resourceCulture);
            }
        }

        internal static string eFunctionButtonType_Sound {
            get {
                return ResourceManager.GetString("eFunctionButtonType.Sound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_AbvOff1 {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.AbvOff1", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_AbvOff2 {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.AbvOff2", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Airpump {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Airpump", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Bell {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Bell", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BellSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BellSound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BlowersMechanic {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BlowersMechanic", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BlowersSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BlowersSound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BrakeSquealing {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BrakeSquealing", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BrakeSquealingOff {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BrakeSquealingOff", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_BuffersStriking {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.BuffersStriking", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CabLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CabLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CeilingLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CeilingLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CompressedAir {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CompressedAir", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_ConductorWhistle {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.ConductorWhistle", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Coupling_Uncoupling {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Coupling_Uncoupling", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Crane {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Crane", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CraneDoubleHook {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CraneDoubleHook", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CraneDown {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CraneDown", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CraneMagnet {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CraneMagnet", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CranenLeft {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CranenLeft", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CraneRight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CraneRight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_CraneUp {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.CraneUp", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Cylinder_Steam {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Cylinder_Steam", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_DoorsClosingMechanic {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.DoorsClosingMechanic", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_DoorsClosingSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.DoorsClosingSound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_ExteriorLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.ExteriorLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_F1Default {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.F1Default", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_F1Light {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.F1Light", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_F1Mechanic {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.F1Mechanic", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FeedwaterPump {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FeedwaterPump", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FireBoxLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FireBoxLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FrontLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FrontLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FrontLongDistanceLights {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FrontLongDistanceLights", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FrontPantograph {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FrontPantograph", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_FrontTelex {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.FrontTelex", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Functionless {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Functionless", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Generator {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Generator", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_GrateShaking {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.GrateShaking", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_HazardLights {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.HazardLights", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Horn {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Horn", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_HornSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.HornSound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Injector {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Injector", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_InteriorLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.InteriorLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_LanguageCloud {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.LanguageCloud", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Light {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Light", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_LineLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.LineLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_LongDistanceLights {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.LongDistanceLights", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_LongDistanceLightsMechanic {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.LongDistanceLightsMechanic", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_MachinePreLubrication {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.MachinePreLubrication", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_ManualAirPump {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.ManualAirPump", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_MechanicPantograph {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.MechanicPantograph", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Mute_Fade {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Mute_Fade", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_NumberBoard {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.NumberBoard", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_OperateCrane {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.OperateCrane", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_OperationSounds {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.OperationSounds", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_PantographSound {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.PantographSound", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_PantographUp_Down {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.PantographUp_Down", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Party {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Party", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_PlatformAnnouncement {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.PlatformAnnouncement", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RadioDialog {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RadioDialog", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RailJoints {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RailJoints", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_Raise_LowerCrane {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.Raise_LowerCrane", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RearLight {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RearLight", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RearLongDistanceLights {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RearLongDistanceLights", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RearPantograph {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RearPantograph", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RearTelex {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RearTelex", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RelaySteps {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RelaySteps", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RotateCraneClockwise {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RotateCraneClockwise", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RotateCraneCounterclockwise {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RotateCraneCounterclockwise", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RunningGear {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RunningGear", resourceCulture);
            }
        }

        internal static string eFunctionIconMfx_RunningSounds {
            get {
                return ResourceManager.GetString("eFunctionIconMfx.RunningSounds", resourceCulture);
            }
        }
    }
}
