using BrilaTor.Models.Abstracts;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// The function decoder 56124 (cable connected); the mini variant answers without CV 14.
    /// </summary>
    public class SolderaFunctionDecoder56124 : iDecoder
    {
        public SolderaFunctionDecoder56124(iCar car, ConfigurationVariable[] configurationVariables = null, bool isFunctionDecoderMini = false) : base(car, configurationVariables)
        {
            IsFunctionDecoderMini = isFunctionDecoderMini;
            Name = "Function decoder 56124";
            ConnectorPlug = Enums.eConnectorPlug.Cable;
        }

        public bool IsFunctionDecoderMini { get; }
    }
}
