using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// The 4.1 drive decoder: an IntelliDrive of the A2 manufacturer line, without sound.
    /// </summary>
    public class DrateViaDecoder4_1 : ZendalixIntelliDrive
    {
        public DrateViaDecoder4_1(iCar car, DecoderModel model, ConfigurationVariable[] configurationVariables = null) : base(car, model, configurationVariables)
        {
        }
    }
}
