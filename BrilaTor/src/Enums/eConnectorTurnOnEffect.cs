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
        // Turn-on effects of the single decoder models, each written to its own CV code by that decoder.
        FADE_NEONLIGHT_OFF,
        UnbalancedRg,
        UnbalancedGr,
        Alternating,
        Slowly,
        Immediately,
        Immediately30,
        Power,
        SausagePushWithBlueFlash,
        SteelCoal,
        Vapour,
        Torch,
        FireboxUnion,
        Sbb4nOrControlLighting,
        ArcWeldingOrAccount,
    }
}
