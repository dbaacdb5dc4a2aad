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
        // The SUSI sound module 4.1 and the IntelliDrive, as the app's project files name them
        SolderaSoundModul_4_1,
        IntelliDrive,
        NMRADCC,
        // The names the create-project menu uses: the template list keeps a product whose model equals
        // the chosen one, so each is the model of the product kind it names
        DrateViaDecoder = Soldera4_1,
        DrateViaDecoder4_1S = Soldera4_1S,
        SolderaFunctionDecoder8_5_9 = Soldera56126,
    }
}
