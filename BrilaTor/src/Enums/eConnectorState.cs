namespace BrilaTor.Enums
{
    /// <summary>
    /// Kept as a byte. Fixed brightness levels are 10 plus the tenths, so On30 = 10 + 3 = 13.
    /// </summary>
    public enum eConnectorState : byte
    {
        Off         =  0,          // Aus
        /// <summary>
        /// 255 is automatic brightness, kept apart from the fixed steps 11 to 19.
        /// </summary>
        On          = 255,          // Ein mit automatischer Intelligenter Helligkeitseinstellung

        /// <summary>
        /// There is no On0 or On100. Full automatic is On, and zero is Off.
        /// </summary>
        On10        = 11,           // Ein mit fester Helligkeit 10%
        On20        = 12,           // Ein mit fester Helligkeit 20%
        On30        = 13,           // Ein mit fester Helligkeit 30%
        On40        = 14,           // Ein mit fester Helligkeit 40%
        On50        = 15,           // Ein mit fester Helligkeit 50%
        On60        = 16,           // Ein mit fester Helligkeit 60%
        On70        = 17,           // Ein mit fester Helligkeit 70%
        On80        = 18,           // Ein mit fester Helligkeit 80%
        On90        = 19,           // Ein mit fester Helligkeit 90%

        /// <summary>
        /// Blink modes start at 20, above the brightness steps.
        /// </summary>
        BlinkSlow   = 20,           // Langsam Blinken
        BlinkFast   = 21,           // Schnell Blinken

        /// <summary>
        /// 30 leaves room after the blink modes.
        /// </summary>
        FireGlowing = 30,           // Feuer glimmt

        /// <summary>
        /// Equipment states the views only compare, appended after the existing members.
        /// </summary>
        StandardMode,
        MultiLochtyp,
        Licht_Switch,
        AuxiliaryFunctionOutput,
        OutputMotorblock,
        InvertedOutputMotorblock,
        Servoblock,
        Rule17Blocking,
        ShakerFireboxWithSensor,
        Pumpblock,
        INVALID,

        /// <summary>
        /// A PWM duty cycle is the fixed brightness step of the same percent (10 plus the tenths),
        /// as the simulation sets On10 to On90 and the throttle shows them as PWM_10 to PWM_90.
        /// </summary>
        PWM_10      = On10,
        PWM_20      = On20,
        PWM_30      = On30,
        PWM_40      = On40,
        PWM_50      = On50,
        PWM_60      = On60,
        PWM_70      = On70,
        PWM_80      = On80,
        PWM_90      = On90,

        /// <summary>
        /// Tester steps carry their byte: 0 is Off, 11 to 19 are the fixed steps On10 to On90, 100 is full.
        /// </summary>
        AuxStep_0   = Off,
        AuxStep_11  = On10,
        AuxStep_12  = On20,
        AuxStep_13  = On30,
        AuxStep_14  = On40,
        AuxStep_15  = On50,
        AuxStep_16  = On60,
        AuxStep_17  = On70,
        AuxStep_18  = On80,
        AuxStep_19  = On90,
        AuxStep_100 = 100,

        /// <summary>
        /// Occupancy levels carry their number.
        /// </summary>
        OCCUPIED_1  = 1,
        OCCUPIED_2  = 2,
        OCCUPIED_3  = 3,
        OCCUPIED_4  = 4,
        OCCUPIED_5  = 5,
        OCCUPIED_6  = 6,
        OCCUPIED_7  = 7,
        OCCUPIED_8  = 8,
        OCCUPIED_9  = 9,
    }
}
