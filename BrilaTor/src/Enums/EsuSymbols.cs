namespace BrilaTor.Enums
{
    /// <summary>
    /// Function symbols of an ESU station's locomotive; Undefined is 0, no symbol assigned.
    /// </summary>
    public enum EsuSymbols : byte
    {
        Undefined = 0,
    }
}
