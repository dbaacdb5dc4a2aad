namespace BrilaTor.Enums
{
    /// <summary>
    /// Hidden is -1, so Default becomes 0 and is the default value.
    /// </summary>
    public enum eFunctionButtonType
    {
        Hidden  = -1,
        Default,
        Physical,
        Logical,
        Light,
        Sound,
        /// <summary>
        /// No number is known for it; it only follows Sound.
        /// </summary>
        Automatic,

        /// <summary>
        /// The function key page's type names. Each groups the icons of one type above, so it is
        /// that type: StateFunction holds no icon/function, SoundFunction the lights,
        /// SoundFunctionVolume the mechanical, StepSoundFunction the sound and ConstructionFunction
        /// the logic icons.
        /// </summary>
        StateFunction = Default,
        SoundFunction = Light,
        SoundFunctionVolume = Physical,
        StepSoundFunction = Sound,
        ConstructionFunction = Logical,
    }
}
