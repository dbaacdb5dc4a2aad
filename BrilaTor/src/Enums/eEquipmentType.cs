/*
 * Byte-sized equipment types numbered by position, from None 0 to SensorLight 53. Lights come
 * first (1 to 32), then steam, speaker, couplings, exhausters, servos, displays and sensors. No
 * member has an explicit value, so inserting one shifts every later value.
 */
namespace BrilaTor.Enums
{
    public enum eEquipmentType : byte
    {
        None,
        /// <summary>
        /// The first twelve cover front then rear, each left, top and right, in red then white:
        /// LightRearTopWhite is 10.
        /// </summary>
        LightFrontLeftRed,
        LightFrontLeftWhite,
        LightFrontTopRed,
        LightFrontTopWhite,
        LightFrontRightRed,
        LightFrontRightWhite,
        LightRearLeftRed,
        LightRearLeftWhite,
        LightRearTopRed,
        LightRearTopWhite,
        LightRearRightRed,
        LightRearRightWhite,
        LightCabin1,
        LightCabin2,
        LightCabin3,
        LightCabin4,
        LightCabin5,
        LightCabin6,
        LightCabin7,
        LightCabin8,
        LightFrontCockpit,
        LightRearCockpit,
        LightFrontDriversConsole,
        LightRearDriversConsole,
        LightCautionFront,
        LightCautionMiddle,
        LightCautionRear,
        LightDestinationDisplayFrontCockpit,
        LightDestinationDisplayRearCockpit,
        LightDestinationDisplayCabin,
        LightBrakeGlow,
        LightFirebox,
        SteamMain,
        SteamLeft,
        SteamRight,
        Speaker,
        CouplingFront,
        CouplingRear,
        MotorExhausterFront,
        MotorExhausterMiddle,
        MotorExhausterRear,
        Servo1,
        Servo2,
        ServoDoorLeft,
        ServoDoorRight,
        ServoPantographFront,
        ServoPantographMiddle,
        ServoPantographRear,
        DisplayReargroundLight,
        DisplayLeft,
        DisplayRight,
        SensorWheelRotation,
        SensorLight,
    }
}
