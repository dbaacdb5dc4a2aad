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

        // The function key page's type names: only keys of its icon lists and shown choices
        StateFunction,
        SoundFunction,
        SoundFunctionVolume,
        StepSoundFunction,
        ConstructionFunction,
    }
}
