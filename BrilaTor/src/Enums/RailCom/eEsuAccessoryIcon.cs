/*
 * Byte codes for accessory icons, grouped by kind of accessory rather than ordered by value. The
 * explicitly given codes fill 0x00 to 0x29, each used once, and the unnumbered list symbols
 * continue from 0x2A. A member given no value takes the previous member's value plus one, so an
 * unnumbered member added inside a group would collide: one placed after TurnoutDoubleSlip4Way
 * (0x04) would become 0x05, the value of SemaphoreHp0Hp1.
 */
namespace BrilaTor.Enums.RailCom
{
    public enum eEsuAccessoryIcon : byte
    { 
        /// <summary>
        /// 0x63 is above every other code here, the highest of which is 0x31.
        /// </summary>
        None =                              0x63,
        /// <summary>
        /// Basic turnouts take the lowest codes, 0x00 to 0x04.
        /// </summary>
        TurnoutLeft =                       0x00,
        TurnoutRight =                      0x01,
        Turnout3Way =                       0x02,
        TurnoutDoubleSlip2Way =             0x03,
        TurnoutDoubleSlip4Way =             0x04,

        /// <summary>
        /// The curved turnouts sit at 0x13 and 0x14, between the first and the later light signal
        /// codes.
        /// </summary>
        TurnoutCurveLeft =                  0x13,
        TurnoutCurveRight =                 0x14,

        TurnoutDoubleCrossoverLeft2Way =    0x21,
        TurnoutDoubleCrossoverLeft4Way =    0x22,
        TurnoutDoubleCrossoverRight4Way =   0x23,

        /// <summary>
        /// Semaphore codes are split: 0x05 to 0x08 here, and 0x1d and 0x1e for the Vr variants.
        /// </summary>
        SemaphoreHp0Hp1 =                   0x05,
        SemaphoreHp0Hp2 =                   0x06,
        SemaphoreHp0Hp1Hp2 =                0x07,
        SemaphoreSh0Sh1 =                   0x08,
        SemaphoreVr0Vr1 =                   0x1d,
        SemaphoreVr0Vr1Vr2 =                0x1e,

        /// <summary>
        /// Light signals take three runs: 0x09 to 0x0d, 0x15 to 0x1a, and 0x1f to 0x20.
        /// </summary>
        LightSignalHp0Hp1 =                 0x09,
        LightSignalHp0Hp2 =                 0x0a,
        LightSignalHp0Hp1Hp2 =              0x0b,
        LightSignalHp0Hp1Hp2Sh1 =           0x0c,
        LightSignalSh0Sh1 =                 0x0d,
        LightSignalSncb2Way =               0x15,
        LightSignalSncb3Way =               0x16,
        LightSignalNs2Way =                 0x17,
        LightSignalNs3Way =                 0x18,
        LightSignalCfl =                    0x19,
        LightSignalSncf =                   0x1a,
        LightSignalVr0Vr1Vr22Way =          0x1f,
        LightSignalVr0Vr1Vr23Way =          0x20,


        LightLatticeMast =                  0x0e,
        LightStreetlight =                  0x0f,
        LightGeneric =                      0x10,
        
        /// <summary>
        /// Function codes are scattered: 0x11, 0x12, 0x1b, 0x1c, 0x24, 0x25 and 0x29, which is the
        /// last explicit code.
        /// </summary>
        FuncCoupler =                       0x11,
        FuncGeneric =                       0x12,
        FuncBoom =                          0x1b,
        FuncEngineShed =                    0x1c,
        FuncGenericTrack =                  0x24,
        FuncStartGoalUnidirectional =       0x25,
        FuncStartGoalBidirectional =        0x29,

        /// <summary>
        /// The Dummy codes 0x26 to 0x28 fill the gap between the two start-goal codes.
        /// </summary>
        Dummy2Way =                         0x26,
        Dummy3Way =                         0x27,
        Dummy4Way =                         0x28,

        /// <summary>
        /// The accessory list's symbols. No code is known for them, so they number on from 0x2A,
        /// after the highest code above, each with its own byte.
        /// </summary>
        Desktop =                           0x2A,
        Ape,
        Traffic_lights,
        Traffic_lights_3_aspect_1_lens_yellow_line,
        Traffic_lights_3_aspect_2_lens_yellow_line,
        Traffic_lights_2_aspect_1_lens_yellow_line,
        Traffic_lights_2_aspect_2_lens_yellow_line,
        Traffic_lights_combined,
    }
}
