/*
 * Six conditions in three opposite pairs, numbered 0 to 5 in order.
 */
namespace BrilaTor.Enums
{
    public enum eFunctionMappingConditionType
    {
        On,
        Off,
        DrivingTrue,
        DrivingFalse,
        DirectionForward,
        DirectionBackward,
    }
}
