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
    }
}
