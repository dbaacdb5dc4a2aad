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
    }
}
