namespace BrilaTor.Enums.RailCom
{
    /// <summary>
    /// The values are not continuous, and some numbers such as 37 and 39 are left out. Values must
    /// stay within a byte (0 to 255).
    /// </summary>
    public enum eFunctionIcon : byte
    {
        /// <summary>
        /// Zero means that no icon has been assigned.
        /// </summary>
        NoSet = 0,
        Functionless = 1,
        Function = 2,
        HeadLight = 3,
        InteriorLighting = 4,
        Light1 = 5,
        Sound = 6,
        Music = 7,
        Announce = 8,
        SwitchingRange = 9,
        ABV = 10,
        Coupler = 11,
        Steam = 12,
        Panto = 13,
        HightBeam = 14,
        Bell = 15,
        Horn = 16,
        Whistle = 17,
        DoorSound = 18,
        Fan = 19,
        ShovelWorkSound = 20,
        Shift = 21,
        PlateLight = 22,
        BrakeSound = 23,
        CraneRaiseLower = 24,
        HookUpDown = 25,
        WheelLight = 26,
        TurnCrane = 27,
        SteamBlow = 28,
        RadioSound = 29,
        CouplerSound = 30,
        TrackSound = 31,
        DieselEngineNotchUp = 32,
        DieselEngineNotchDown = 33,
        ThundererWhistle = 34,
        BufferSound = 35,
        Light2 = 36,
        CurveSound = 38,
        ReliefValve = 40,
        Compressor = 44,
        SteamBlowOff = 45,
        AirPump = 47,
        WaterPump = 48,
        Sand = 57,
        DrainValve = 58,
        Brake = 59,
        ShuntingLight = 60,
        ThrottleLighting = 61,
        HeavyLoad = 76,
        CoastOperation = 77,
    }

    /// <summary>
    /// This is a coarse category for a function, stored in one byte.
    /// </summary>
    public enum eFunctionType : byte
    {
        Light = 0,
        Physical = 1,
        Sound = 2,
        Logic = 3,
    }
}
