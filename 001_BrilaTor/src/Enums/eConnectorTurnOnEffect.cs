namespace BrilaTor.Enums
{
    /// <summary>
    /// None is 0, so the default is no turn-on effect.
    /// </summary>
    public enum eConnectorTurnOnEffect
    {
        None,
        Fade,
        FadeIn,
        FadeOut,
        NeonLight,
        NeonLightDefect,
        EnergySavingLamp,
        SingleStrobe,
        MultiStrobe,
        RandomLinear,
    }
}
