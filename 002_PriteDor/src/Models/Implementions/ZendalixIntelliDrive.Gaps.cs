using System.ComponentModel;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
    {
        /// <summary>
        /// Hides the base Decoder so this class reads the library's IntelliDrive model, as the
        /// derived DrateViaDecoder4_1 does with its own model.
        /// </summary>
        public new BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive Decoder { get; private set; }

        /// <summary>
        /// Wraps the library model; BaseDecoder.Load and DrateViaDecoder4_1 hand it in.
        /// </summary>
        public ZendalixIntelliDrive(BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// This decoder has no battery timeout (HasPowerLostBatteryTimeout is false); decoders that
        /// have one override both values.
        /// </summary>
        public virtual uint PowerLostBatteryTimeoutMaximum => 255;
        public virtual double PowerLostBatteryTimeoutMultiplier => 1;
    }
}
