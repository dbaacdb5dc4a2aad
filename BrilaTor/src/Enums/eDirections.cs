namespace BrilaTor.Enums
{
    /// <summary>
    /// Byte-sized. Forward and Backward are 0 and 1. Any and Stop are put at the top of the byte so
    /// they never meet a real direction.
    /// </summary>
    public enum eDirections : byte
    {
        Forward     = 0,
        Backward    = 1,
        Any         = 254,
        Error       = 253,
        Stop        = 255,
        FORWARD     = Forward,
        BACKWARD    = Backward,
        dirForward  = Forward,
        /// <summary>
        /// The other way than dirForward (the station test drives dirLeft, then dirForward).
        /// </summary>
        dirLeft     = Backward,
    }
}
