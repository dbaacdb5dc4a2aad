namespace BrilaTor.Enums
{
    /// <summary>
    /// Unknown is 0 and is the default for a model that has not been recognised.
    /// </summary>
    public enum eDecoderModel
    {
        Unknown,
        Soldera4_1,
        Soldera4_1S,
        Soldera56126,
        Soldera36228,
        SolderaXP5_1,
        SolderaXP5_1S,
    }
}
