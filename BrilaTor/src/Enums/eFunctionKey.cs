namespace BrilaTor.Enums
{
    /// <summary>
    /// Function key numbers with a meaning of their own. Off is the byte that no key carries, as
    /// 255 means "no key" in the decoders' own key fields.
    /// </summary>
    public enum eFunctionKey : byte
    {
        Off = 255,
    }
}
