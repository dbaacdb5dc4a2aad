namespace BrilaTor.Enums
{
    /// <summary>
    /// The numbers run from 0 to 27 without gaps, in the order listed.
    /// </summary>
    public enum eConnectorEffect
    {
        None = 0,
        BlinkGenerator1 = 1,
        BlinkGenerator2 = 2,
        BlinkGenerator3 = 3,
        BlinkGenerator4 = 4,
        BlinkGeneratorExtended = 5,
        FireboxFlicker = 6,
        AutoOff = 7,
        MarsLight = 8,
        GyroLight = 9,
        OscillatingHeadlight = 10,
        StakatoLight = 11,
        DitchLight = 12,
        RotaryBeacon = 13,
        SingleStrobeSingle = 14,
        SingleStrobeRepeating = 15,
        DoubleStrobeSingle = 16,
        DoubleStrobeRepeating = 17,
        MultiStrobeRepeating = 18,
        Spark = 19,
        OwnBlinkGenerator = 20,
        /// <summary>
        /// Off is 21, not 0. None (0) is the default value of this type.
        /// </summary>
        Off = 21,
        SteamPermanentlyOn = 22,
        SteamLoadDependent = 23,
        SteamSpeedDependent = 24,
        CouplingCab1 = 25,
        CouplingCab2 = 26,
        Tv = 27,
        // Output effects of the single decoder models, each written to its own CV code by that decoder.
        Dashboard1 = 28,
        Dashboard2 = 29,
        Simple1 = 30,
        SimpleSinus = 31,
        Turn = 32,
        BlinkGenerator = 33,
        NoPolarityReversalTactGeneration = 34,
        Cabin = 35,
        CabinB = 36,
        Doppelblitz = 37,
        Gyrophare = 38,
        KlFirebox = 39,
        DbGyro = 40,
        FirePipe = 41,
        DoubleFirebox = 42,
        Chronometer = 43,
        Unbalanced = 44,
        AlternatingAtDifferentialSpeed = 45,
        WaveformWithOffset = 46,
        HhpLine = 47,
        Sncf1 = 48,
        Sncf3 = 49,
        NonDimmable = 50,
        DimmableFront = 51,
        LightSweepFront = 52,
        BlinkAFront = 53,
        BlinkInverseFrontA = 54,
        EndOfTrainA = 55,
        Beacons = 56,
        SoundActuator = 57,
        Lightning = 58,
        Flicker = 59,
        NeonLightOn = 60,
        WelderFlicker = 61,
        SpotlightFront = 62,
        Fade = 63,
        NeonLightOff = 64,
        FadeLEDStep2 = 65,
        RandomFlickering = 66,
        SteamPwmDrive = 67,
        SteamPwmBasedOnLoad = 68,
        DirectionMapping = 69,
        SteamPwmConstant = 70,
        /// <summary>
        /// Only compared (the connector page shows the extended blink generator for it). Not an alias
        /// of BlinkGeneratorExtended: that would change which name the effect pickers translate.
        /// </summary>
        FlashLamp = 71,
    }
}
