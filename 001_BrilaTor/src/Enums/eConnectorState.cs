namespace BrilaTor.Enums
{
    /// <summary>
    /// Kept as a byte. Fixed brightness levels are 10 plus the tenths, so On30 = 10 + 3 = 13.
    /// </summary>
    public enum eConnectorState : byte
    {
        Off         =  0,          // Aus
        /// <summary>
        /// 255 is automatic brightness, kept apart from the fixed steps 11 to 19.
        /// </summary>
        On          = 255,          // Ein mit automatischer Intelligenter Helligkeitseinstellung

        /// <summary>
        /// There is no On0 or On100. Full automatic is On, and zero is Off.
        /// </summary>
        On10        = 11,           // Ein mit fester Helligkeit 10%
        On20        = 12,           // Ein mit fester Helligkeit 20%
        On30        = 13,           // Ein mit fester Helligkeit 30%
        On40        = 14,           // Ein mit fester Helligkeit 40%
        On50        = 15,           // Ein mit fester Helligkeit 50%
        On60        = 16,           // Ein mit fester Helligkeit 60%
        On70        = 17,           // Ein mit fester Helligkeit 70%
        On80        = 18,           // Ein mit fester Helligkeit 80%
        On90        = 19,           // Ein mit fester Helligkeit 90%

        /// <summary>
        /// Blink modes start at 20, above the brightness steps.
        /// </summary>
        BlinkSlow   = 20,           // Langsam Blinken
        BlinkFast   = 21,           // Schnell Blinken

        /// <summary>
        /// 30 leaves room after the blink modes.
        /// </summary>
        FireGlowing = 30,           // Feuer glimmt
    }
}
