/*
 * Three enums for a connector input: pull resistor, trigger and use. Each is numbered from 0 in
 * declaration order, so inserting a member shifts later values.
 */
namespace BrilaTor.Enums
{
    public enum eConnectorInputPullUpPullDown
    {
        None,
        PullUp,
        PullDown,
    }

    public enum eConnectorInputTrigger
    {
        LevelHigh,
        LevelLow,
        EdgeRising,
        EdgeFalling,
        EdgeRising_Falling,
        Timeout,
        OnBrakeSignal,
    }

    public enum eConnectorInputUsing
    {
        None,
        Output,
        WheelSensor,
        TriggerFunctionKey,
        TriggerAutomaticMode,
        SoundVolume,
        ControlSignal,
        LoadInACrossFigure,
    }
}
