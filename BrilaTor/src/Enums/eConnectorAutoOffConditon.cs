/*
 * Auto-off conditions as bit sets. 4, 8 and 16 mark Stop, Slow and Fast; bits 1 and 2 mark
 * direction (3 for either, 1 forward, 2 backward). StopSlow 15 is Stop 7 | Slow 11.
 */
namespace BrilaTor.Enums
{
    public enum eConnectorAutoOffConditon
    {
        Off = 0,
        Time = 255,
        Stop = 7,
        StopForward = 5,
        StopBackward = 6,
        Slow = 11,
        SlowForward = 9,
        SlowBackward = 10,
        Fast = 19,
        FastForward = 17,
        FastBackward = 18,
        StopSlow = 15,
        StopSlowForward = 13,
        StopSlowBackward = 14,
        StopFast = 23,
        StopFastForward = 21,
        StopFastBackward = 22,
        StopSlowFast = 31,
        StopSlowFastForward = 29,
        StopSlowFastBackward = 30,
        SlowFast = 27,
        SlowFastForward = 25,
        SlowFastBackward = 26,
    }
}
