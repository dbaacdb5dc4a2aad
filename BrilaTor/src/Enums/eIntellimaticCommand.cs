/*
 * One-byte command codes whose high bits pick the command family and whose low bits carry its
 * operand. The prefixes 0x80, 0xA0/0xB0, 0xC0 and 0x60/0x70 share one set of condition codes for
 * start, wait, exit and skip. 0x00 to 0x17 and 0x20 to 0x30 switch the aux outputs and the
 * function key, 0x40 to 0x5F set speed, direction and freezes, and 0xE0 to 0xFF hold jumps, marks,
 * the wait time, the flag and the exit. The editor commands fill byte values the families leave
 * free, so every member has a value of its own.
 */
namespace BrilaTor.Enums
{
    public enum eIntellimaticCommand : byte
    {
        /// <summary>
        /// Start conditions are 0x80 plus a condition code, and setting 0x10 gives the other state:
        /// CarStop is 0x80 and CarDriving is 0x90.
        /// </summary>
        StartProcessWithCarStop                      = 0b10000000 | 0x00,
        StartProcessWithCarDriving                   = 0b10000000 | 0x10,
        /// <summary>
        /// Inputs 1 to 3 use condition codes 1 to 3, so Input2High is 0x80 | 0x12 = 0x92.
        /// </summary>
        StartProcessWithInput1Low                    = 0b10000000 | 0x01,
        StartProcessWithInput1High                   = 0b10000000 | 0x11,
        StartProcessWithInput2Low                    = 0b10000000 | 0x02,
        StartProcessWithInput2High                   = 0b10000000 | 0x12,
        StartProcessWithInput3Low                    = 0b10000000 | 0x03,
        StartProcessWithInput3High                   = 0b10000000 | 0x13,
        /// <summary>
        /// Condition codes 4 to 6 are the three Break conditions: None without 0x10, Active with
        /// it.
        /// </summary>
        StartProcessWithBreakAbcNone                 = 0b10000000 | 0x04,
        StartProcessWithBreakAbcActive               = 0b10000000 | 0x14,
        StartProcessWithBreakAbcSlowNone             = 0b10000000 | 0x05,
        StartProcessWithBreakAbcSlowActive           = 0b10000000 | 0x15,
        StartProcessWithBreakDcNone                  = 0b10000000 | 0x06,
        StartProcessWithBreakDcActive                = 0b10000000 | 0x16,
        StartProcessWithSusiFunctionDisabled         = 0b10000000 | 0x07,
        StartProcessWithSusiFunctionEnabled          = 0b10000000 | 0x17,
        StartProcessWithFunctionKeyDisabled          = 0b10000000 | 0x08,
        StartProcessWithFunctionKeyEnabled           = 0b10000000 | 0x18,
        /// <summary>
        /// Condition code 9 is skipped. The speed comparisons use 0x0A and 0x0B, Unequal without
        /// 0x10 and Equal with it.
        /// </summary>
        StartProcessWithActualSpeedUnequal           = 0b10000000 | 0x0A,
        StartProcessWithActualSpeedEqual             = 0b10000000 | 0x1A,
        StartProcessWithTargetSpeedUnequal           = 0b10000000 | 0x0B,
        StartProcessWithTargetSpeedEqual             = 0b10000000 | 0x1B,
        /// <summary>
        /// The flag uses condition code 0x0F, so codes 0x0C to 0x0E are left unused by every
        /// condition family.
        /// </summary>
        StartProcessWithFlagIs0                      = 0b10000000 | 0x0F,
        StartProcessWithFlagIs1                      = 0b10000000 | 0x1F,

        /// <summary>
        /// Exit conditions repeat the start codes under 0xC0: ExitProcessIfInput1High is 0xC0 |
        /// 0x11 = 0xD1, 0x40 above its start twin 0x91.
        /// </summary>
        ExitProcessIfCarStop                         = 0b11000000 | 0x00,
        ExitProcessIfCarDriving                      = 0b11000000 | 0x10,
        ExitProcessIfInput1Low                       = 0b11000000 | 0x01,
        ExitProcessIfInput1High                      = 0b11000000 | 0x11,
        ExitProcessIfInput2Low                       = 0b11000000 | 0x02,
        ExitProcessIfInput2High                      = 0b11000000 | 0x12,
        ExitProcessIfInput3Low                       = 0b11000000 | 0x03,
        ExitProcessIfInput3High                      = 0b11000000 | 0x13,
        ExitProcessIfBreakAbcNone                    = 0b11000000 | 0x04,
        ExitProcessIfBreakAbcActive                  = 0b11000000 | 0x14,
        ExitProcessIfBreakAbcSlowNone                = 0b11000000 | 0x05,
        ExitProcessIfBreakAbcSlowActive              = 0b11000000 | 0x15,
        ExitProcessIfBreakDcNone                     = 0b11000000 | 0x06,
        ExitProcessIfBreakDcActive                   = 0b11000000 | 0x16,
        ExitProcessIfSusiFunctionDisabled            = 0b11000000 | 0x07,
        ExitProcessIfSusiFunctionEnabled             = 0b11000000 | 0x17,
        ExitProcessIfFunctionKeyDisabled             = 0b11000000 | 0x08,
        ExitProcessIfFunctionKeyEnabled              = 0b11000000 | 0x18,
        ExitProcessIfActualSpeedUnequal              = 0b11000000 | 0x0A,
        ExitProcessIfActualSpeedEqual                = 0b11000000 | 0x1A,
        ExitProcessIfTargetSpeedUnequal              = 0b11000000 | 0x0B,
        ExitProcessIfTargetSpeedEqual                = 0b11000000 | 0x1B,
        ExitProcessIfFlagIs0                         = 0b11000000 | 0x0F,
        ExitProcessIfFlagIs1                         = 0b11000000 | 0x1F,
        /// <summary>
        /// 0xC0 | 0x3F sets all six low bits, giving 0xFF, the value no editor command may take.
        /// </summary>
        ExitProcess                                  = 0b11000000 | 0x3F,

        /// <summary>
        /// 0xE0 | 0x1E is 0xFE, one below ExitProcess and apart from the GoTo and Point codes at
        /// 0xE0 to 0xE8.
        /// </summary>
        SetFlag                                      = 0b11100000 | 0x1E,

        /// <summary>
        /// For the aux commands, the low three bits pick output 0 to 7 and bits 3 and 4 pick the
        /// action: 0x00 off, 0x08 on, 0x10 toggle. SetAux5On is 0x08 | 0x05 = 0x0D, and the family
        /// ends at 0x17.
        /// </summary>
        SetAux0Off                                   = 0b00000000 | 0x00,
        SetAux0On                                    = 0b00000000 | 0x08,
        ToogleAux0State                              = 0b00000000 | 0x10,

        SetAux1Off                                   = 0b00000000 | 0x01,
        SetAux1On                                    = 0b00000000 | 0x09,
        ToogleAux1State                              = 0b00000000 | 0x11,

        SetAux2Off                                   = 0b00000000 | 0x02,
        SetAux2On                                    = 0b00000000 | 0x0A,
        ToogleAux2State                              = 0b00000000 | 0x12,

        SetAux3Off                                   = 0b00000000 | 0x03,
        SetAux3On                                    = 0b00000000 | 0x0B,
        ToogleAux3State                              = 0b00000000 | 0x13,

        SetAux4Off                                   = 0b00000000 | 0x04,
        SetAux4On                                    = 0b00000000 | 0x0C,
        ToogleAux4State                              = 0b00000000 | 0x14,

        SetAux5Off                                   = 0b00000000 | 0x05,
        SetAux5On                                    = 0b00000000 | 0x0D,
        ToogleAux5State                              = 0b00000000 | 0x15,

        SetAux6Off                                   = 0b00000000 | 0x06,
        SetAux6On                                    = 0b00000000 | 0x0E,
        ToogleAux6State                              = 0b00000000 | 0x16,

        SetAux7Off                                   = 0b00000000 | 0x07,
        SetAux7On                                    = 0b00000000 | 0x0F,
        ToogleAux7State                              = 0b00000000 | 0x17,

        /// <summary>
        /// The function key uses the same action bits as the aux outputs on base 0x20 (0x20 off,
        /// 0x28 on, 0x30 toggle), with no output number.
        /// </summary>
        SetFunctionKeyOff                            = 0b00100000 | 0x00,
        SetFunctionKeyOn                             = 0b00100000 | 0x08,
        ToogleFunctionKeyState                       = 0b00100000 | 0x10,

        /// <summary>
        /// 0x40 to 0x43 are the speed commands; 0x44 onward is left to editor codes.
        /// </summary>
        EmergencyStop                                = 0b01000000 | 0x00,
        SetTargetSpeed                               = 0b01000000 | 0x01,
        LoadTargetSpeed                              = 0b01000000 | 0x02,
        SaveTargetSpeed                              = 0b01000000 | 0x03,

        /// <summary>
        /// Direction uses base 0x50: Backward adds 0, Forward 1, toggle 2.
        /// </summary>
        SetDirectionBackward                         = 0b01010000 | 0x00,
        SetDirectionForward                          = 0b01010000 | 0x01,
        ToogleDirection                              = 0b01010000 | 0x02,

        /// <summary>
        /// Freeze codes 0x58 to 0x5F use the low three bits as a set: 1 speed, 2 direction, 4
        /// function keys. 0x58 | 0x07 = 0x5F freezes all three, and 0x58 freezes none.
        /// </summary>
        UnFreezeAll                                  = 0b01011000 | 0x00,
        FreezeTargetSpeed                            = 0b01011000 | 0x01,
        FreezeTargetDirection                        = 0b01011000 | 0x02,
        FreezeTargetDirection_Speed                  = 0b01011000 | 0x03,
        FreezeTargetFunctionKeys                     = 0b01011000 | 0x04,
        FreezeTargetFunctionKeys_Speed               = 0b01011000 | 0x05,
        FreezeTargetFunctionKeys_Direction           = 0b01011000 | 0x06,
        FreezeTargetFunctionKeys_Direction_Speed     = 0b01011000 | 0x07,

        /// <summary>
        /// Wait conditions carry the state in the prefix, 0xA0 for the first and 0xB0 for the
        /// second, with the same condition codes as start and exit: WaitUntilInput2High is 0xB2.
        /// </summary>
        WaitUntilCarStop                             = 0b10100000 | 0x00,
        WaitUntilCarDriving                          = 0b10110000 | 0x00,
        WaitUntilInput1Low                           = 0b10100000 | 0x01,
        WaitUntilInput1High                          = 0b10110000 | 0x01,
        WaitUntilInput2Low                           = 0b10100000 | 0x02,
        WaitUntilInput2High                          = 0b10110000 | 0x02,
        WaitUntilInput3Low                           = 0b10100000 | 0x03,
        WaitUntilInput3High                          = 0b10110000 | 0x03,
        WaitUntilBreakAbcNone                        = 0b10100000 | 0x04,
        WaitUntilBreakAbcActive                      = 0b10110000 | 0x04,
        WaitUntilBreakAbcSlowNone                    = 0b10100000 | 0x05,
        WaitUntilBreakAbcSlowActive                  = 0b10110000 | 0x05,
        WaitUntilBreakDcNone                         = 0b10100000 | 0x06,
        WaitUntilBreakDcActive                       = 0b10110000 | 0x06,
        WaitUntilSusiFunctionDisabled                = 0b10100000 | 0x07,
        WaitUntilSusiFunctionEnabled                 = 0b10110000 | 0x07,
        WaitUntilFunctionKeyDisabled                 = 0b10100000 | 0x08,
        WaitUntilFunctionKeyEnabled                  = 0b10110000 | 0x08,
        WaitUntilActualSpeedUnequal                  = 0b10100000 | 0x0A,
        WaitUntilActualSpeedEqual                    = 0b10110000 | 0x0A,
        WaitUntilTargetSpeedUnequal                  = 0b10100000 | 0x0B,
        WaitUntilTargetSpeedEqual                    = 0b10110000 | 0x0B,
        WaitUntilFlagIs0                             = 0b10100000 | 0x0F,
        WaitUntilFlagIs1                             = 0b10110000 | 0x0F,

        /// <summary>
        /// WaitTime 0xE8 follows the jump marks, leaving 0xE9 to 0xFD without a name.
        /// </summary>
        WaitTime                                     = 0b11101000,

        /// <summary>
        /// GoToStart is 0xE0 and GoToPoint n is 0xE0 + n, while the mark Point n is 0xE4 + n:
        /// GoToPoint2 (0xE2) and Point2 (0xE6) differ by 4, and 0xE4 is unused.
        /// </summary>
        GoToStart                                    = 0b11100000 | 0x00,
        GoToPoint1                                   = 0b11100000 | 0x01,
        GoToPoint2                                   = 0b11100000 | 0x02,
        GoToPoint3                                   = 0b11100000 | 0x03,
        Point1                                       = 0b11100101,
        Point2                                       = 0b11100110,
        Point3                                       = 0b11100111,

        /// <summary>
        /// Skip conditions use 0x60 and 0x70 as wait uses 0xA0 and 0xB0, but they begin at
        /// condition code 1, so there is no CarStop or CarDriving skip.
        /// </summary>
        SkipNextLineIfInput1Low                      = 0b01100000 | 0x01,
        SkipNextLineIfInput1High                     = 0b01110000 | 0x01,
        SkipNextLineIfInput2Low                      = 0b01100000 | 0x02,
        SkipNextLineIfInput2High                     = 0b01110000 | 0x02,
        SkipNextLineIfInput3Low                      = 0b01100000 | 0x03,
        SkipNextLineIfInput3High                     = 0b01110000 | 0x03,
        SkipNextLineIfBreakAbcNone                   = 0b01100000 | 0x04,
        SkipNextLineIfBreakAbcActive                 = 0b01110000 | 0x04,
        SkipNextLineIfBreakAbcSlowNone               = 0b01100000 | 0x05,
        SkipNextLineIfBreakAbcSlowActive             = 0b01110000 | 0x05,
        SkipNextLineIfBreakDcNone                    = 0b01100000 | 0x06,
        SkipNextLineIfBreakDcActive                  = 0b01110000 | 0x06,
        SkipNextLineIfSusiFunctionDisabled           = 0b01100000 | 0x07,
        SkipNextLineIfSusiFunctionEnabled            = 0b01110000 | 0x07,
        SkipNextLineIfFunctionKeyDisabled            = 0b01100000 | 0x08,
        SkipNextLineIfFunctionKeyEnabled             = 0b01110000 | 0x08,
        SkipNextLineIfActualSpeedUnequal             = 0b01100000 | 0x0A,
        SkipNextLineIfActualSpeedEqual               = 0b01110000 | 0x0A,
        SkipNextLineIfTargetSpeedUnequal             = 0b01100000 | 0x0B,
        SkipNextLineIfTargetSpeedEqual               = 0b01110000 | 0x0B,
        SkipNextLineIfFlagIs0                        = 0b01100000 | 0x0F,
        SkipNextLineIfFlagIs1                        = 0b01110000 | 0x0F,

        /// <summary>
        /// The program editor's commands below have no code in the encoding above. Each takes the
        /// next byte value that no member above uses (skipping 0x60 and 0x70, which stay nameless),
        /// so a documented code is never read as one of these, and none is 0xFF, which ends a program.
        /// </summary>
        OutputVoltage                                = 0x18,
        /// <summary>
        /// This run continues from OutputVoltage at 0x18 and fills 0x18 to 0x1F, between the last
        /// aux toggle 0x17 and the function key's 0x20.
        /// </summary>
        JumpOnF_HasTimeElapsed                       = 0x19,
        JumpOnF_F8                                   = 0x1A,
        JumpOnOutputVoltage                          = 0x1B,
        JumpOfF_HasTimeElapsed_reverse_F8            = 0x1C,
        JumpOfF_F8                                   = 0x1D,
        CallF_F8                                     = 0x1E,
        CallOnOutputVoltage                          = 0x1F,
        /// <summary>
        /// 0x20 is SetFunctionKeyOff, so the run resumes at 0x21.
        /// </summary>
        CallF_HasTimeElapsed_reverse_F8              = 0x21,
        JumpOfF_ClearState_F8                        = 0x22,
        JumpOfF_ClearToggleState_F8                  = 0x23,
        ToggleF_F8                                   = 0x24,
        ResetF_F8                                    = 0x25,
        JumpOnF_HasTimeElapsed_F15                   = 0x26,
        JumpOnF_F15                                  = 0x27,
        /// <summary>
        /// 0x28 is SetFunctionKeyOn, so JumpOnF_F15 at 0x27 is followed by 0x29.
        /// </summary>
        JumpOfF_HasTimeElapsed_reverse_F15           = 0x29,
        JumpOfF_F15                                  = 0x2A,
        CallF_F15                                    = 0x2B,
        CallF_HasTimeElapsed_reverse_F15             = 0x2C,
        JumpOfF_ClearState_F15                       = 0x2D,
        JumpOfF_ClearToggleState_F15                 = 0x2E,
        ToggleF_F15                                  = 0x2F,
        /// <summary>
        /// 0x30 is ToogleFunctionKeyState, so ResetF_F15 takes 0x31 and the run continues up to
        /// 0x3F.
        /// </summary>
        ResetF_F15                                   = 0x31,
        BackDelayTime                                = 0x32,
        JumpOnBackDelayTime                          = 0x33,
        CallOnBackDelayTime                          = 0x34,
        AddOutputVoltage                             = 0x35,
        SubOutputVoltage                             = 0x36,
        AddBackDelayTime                             = 0x37,
        SubBackDelayTime                             = 0x38,
        LimitOutputVoltage                           = 0x39,
        ScalingLimitOutputVoltage                    = 0x3A,
        ScalingLimitOutputVoltage_Inverted           = 0x3B,
        ScalingLimitDelayTime                        = 0x3C,
        ScalingLimitDelayTime_Inverted               = 0x3D,
        ScalingLimitCurrent                          = 0x3E,
        ScalingLimitCurrent_Inverted                 = 0x3F,
        /// <summary>
        /// 0x40 to 0x43 are the speed commands, so this run restarts at 0x44 and ends at 0x4F,
        /// before direction's 0x50.
        /// </summary>
        ReadCurrentThreshold                         = 0x44,
        ReadCurrentThreshold_10x                     = 0x45,
        ClearState                                   = 0x46,
        ClearState_10x                               = 0x47,
        ClearFlag                                    = 0x48,
        ToggleFlag                                   = 0x49,
        JumpOnFlagTrue                               = 0x4A,
        JumpOnFlagFalse                              = 0x4B,
        CallOnFlagTrue                               = 0x4C,
        CallOnFlagFalse                              = 0x4D,
        StartDelay                                   = 0x4E,
        CallSubTimerPattern                          = 0x4F,
        /// <summary>
        /// 0x50 to 0x52 are direction codes, so this run takes 0x53 to 0x57 and ends where the
        /// freeze codes begin at 0x58.
        /// </summary>
        AttenuationCompensationSwitchon              = 0x53,
        AttenuationCompensationSwitchon_ControlVoltage= 0x54,
        AttenuationCompensationSwitchon_ControlVoltage_10V= 0x55,
        AttenuationCompensationSwitchon_Voltage      = 0x56,
        NOP                                          = 0x57,
        /// <summary>
        /// 0x69 is 0x60 | 0x09, a condition code the skip family leaves out; 0x6A and 0x6B are
        /// taken by the speed skips.
        /// </summary>
        ReleaseF_HasTimeElapsed                      = 0x69,
        /// <summary>
        /// 0x6C is 0x60 | 0x0C, the next condition code with no skip member.
        /// </summary>
        ResetAdditionalTimerPattern                  = 0x6C,
    }
}
