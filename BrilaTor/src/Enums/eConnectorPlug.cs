namespace BrilaTor.Enums
{
    /// <summary>
    /// The values are codes, not pin counts or an order. For example, 658 followed by 08 gives
    /// 65808 for PluX8.
    /// </summary>
    public enum eConnectorPlug
    {
        /// <summary>
        /// für Sound-Decoder
        /// </summary>
        SUSI        = 600,      // für Sound-Decoder (Schnittstelle Q von ESU.de)
        NMRA_NEM651 =  651,     // entwickelt von Firma ZIMO
        NMRA_NEM652 =  652,     // entwickelt von Firma ZIMO
        NMRA_21mtc  =  660,     // entwickelt durch NTC (Northern Things Consulting)
        /// <summary>
        /// The PluX values are 658 followed by two digits for the pin count. For example, 65822 is
        /// PluX22. These exceed 65535, so the type has to stay int.
        /// </summary>
        NMRA_PluX8  = 65808,    // Schnittstellen-Norm von BSW.de
        NMRA_PluX12 = 65812,    // Schnittstellen-Norm von BSW.de
        NMRA_PluX16 = 65816,    // Schnittstellen-Norm von BSW.de
        NMRA_PluX22 = 65822,    // Schnittstellen-Norm von BSW.de
        NMRA_Next18 =  662,     // früher MTC18-Schnittstelle genannt; Schnittstellen-Norm von NTC
        /// <summary>
        /// 662 followed by 1 marks the variant of NMRA_Next18.
        /// </summary>
        NMRA_Next18S = 6621,    // früher MTC18-S-Schnittstelle genannt; Steckplätze sind vertauscht ggü. NMRA_Next18
        Special     =   999,    // Spezielle, Herstellerabhängige Schnittstelle
        Cable       =   111,    // Lötverbindung
        /// <summary>
        /// 365 followed by 11.
        /// </summary>
        G_PCB       = 36511,    // 365: Digitaldecoder für Faller, 11: Ausgangsplatine
        // Plugs the app sets or compares by name only
        COMMON_MOTOTOLA_NMRA_DCC,
        Full,
        NemMotor,
        NemaDCC,
        WE_6MTJ,
    }
}
