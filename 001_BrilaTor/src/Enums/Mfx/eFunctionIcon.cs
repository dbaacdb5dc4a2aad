namespace BrilaTor.Enums.Mfx
{
    /// <summary>
    /// The numbers are codes. Rear and front variants add 0x40 and 0x80 to their base. For example,
    /// Telex 0x2000 gives RearTelex 0x2040 and FrontTelex 0x2080.
    /// </summary>
    public enum eFunctionIcon
    {
        /// <summary>
        /// 0 is the default, so an unset icon reads as Functionless.
        /// </summary>
        Functionless =          0x0000000,
        Telex =                 0x0002000,            
        RearTelex =             0x0002040,
        FrontTelex =            0x0002080,
        SmokeUnit =             0x0002100,
        MechanicPantograph =    0x0002200,
        /// <summary>
        /// 0x2200 + 0x40.
        /// </summary>
        RearPantograph =        0x0002240,            
        FrontPantograph =       0x0002280,
        /// <summary>
        /// Base 0x2300, with rear at +0x40 and front at +0x80.
        /// </summary>
        LongDistanceLights =    0x0002300,
        RearLongDistanceLights= 0x0002340,
        FrontLongDistanceLights=0x0002380,            
        Bell =                  0x0002400,
        Horn =                  0x0002500,
        Whistle =               0x0002600,
        DoorsClosingSound =     0x0002700,
        /// <summary>
        /// Entries under one base differ only in the lowest byte. For example, DoorsClosingSound is
        /// 0x2700 and DoorsClosingMechanic is 0x2701.
        /// </summary>
        DoorsClosingMechanic =  0x0002701,
        BlowersSound =          0x0002800,
        BlowersMechanic =       0x0002801,            
        Airpump =               0x0002900,
        ManualAirPump =         0x0002901,        
        VacuumPump =            0x0002902,
        Injector =              0x0002904,
        FeedwaterPump =         0x0002905,            
        ShovelingCoal =         0x0002A00,
        Crane =                 0x0002B00,
        TiltCrane =             0x0002B01,
        Raise_LowerCrane =      0x0002B02,
        RotateCraneClockwise =  0x0002B03,
        OperateCrane =          0x0002B04,
        CraneDoubleHook =       0x0002B05,
        CraneMagnet =           0x0002B06,            
        CraneUp =               0x0002B07,
        CraneDown =             0x0002B08,
        CranenLeft =            0x0002B09,
        CraneRight =            0x0002B0A,
        RotateCraneCounterclockwise =0x0002B0C,            
        Shift =                 0x0002C00,
        Mute_Fade =             0x0002C01,
        F1Default =             0x0020200,
        F1Light =               0x0021F00,
        /// <summary>
        /// Base 0x30300. RearLight adds 0x40 and FrontLight adds 0x80, as the Telex entries do.
        /// </summary>
        Light =                 0x0030300,            
        RearLight =             0x0030340,
        FrontLight =            0x0030380,
        LongDistanceLightsMechanic =0x0032300,
        InteriorLight =         0x0040400,
        CabLight =              0x0040401,
        CeilingLight =          0x0040404,
        TableLight1 =           0x0040405,
        TableLight2 =           0x0040406,
        TableLight3 =           0x0040407,            
        ExteriorLight =         0x0050500,
        NumberBoard =           0x0050501,
        LineLight =             0x0050502,
        RunningGear =           0x0050503,
        HazardLights =          0x0050506,            
        StepLighting =          0x0050507,
        FireBoxLight =          0x0050509,            
        F1Mechanic =            0x0060600,            
        /// <summary>
        /// This keeps the low 16 bits of Telex (0x2000), so the two differ only in the upper
        /// digits.
        /// </summary>
        TelexSound =            0x0062000,
        SmokeUnitSound =        0x0062100,
        PantographSound =       0x0062200,
        OperationSounds =       0x0070700,
        BrakeSquealingOff =     0x0070701,
        PantographUp_Down =     0x0070702,            
        Coupling_Uncoupling =   0x0070705,
        RailJoints =            0x0070706,
        ConductorWhistle =      0x0070708,
        RelaySteps =            0x0070709,
        Cylinder_Steam =        0x007070A,            
        GrateShaking =          0x007070D,
        Generator =             0x007070E,
        BuffersStriking =       0x007070F,
        Party =                 0x0070711,
        CompressedAir =         0x0070713,
        MachinePreLubrication = 0x0070714,            
        Sanding =               0x007072E,
        BrakeSquealing =        0x007072F,
        /// <summary>
        /// The low 16 bits match Bell (0x2400), as with Horn and Whistle below.
        /// </summary>
        BellSound =             0x0072400,
        HornSound =             0x0072500,
        WhistleSound =          0x0072600,
        RunningSounds =         0x0080800,
        SpeechOutput =          0x0090900,
        StationAnnouncement =   0x0090901,
        PlatformAnnouncement =  0x0090902,
        RadioDialog =           0x0090904,
        LanguageCloud =         0x0090905,
        SwitchingRangeOn =      0x00A0A00,
        SwitchingRelease =      0x00A0A01,
        AbvOff1 =               0x00B0B00,
        AbvOff2 =               0x00B0B01,
    }
}
