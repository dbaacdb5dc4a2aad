using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders.DecoderModels;

namespace BrilaTor.Files
{
    public partial class LocomotiveProgrammingFile
    {
        public partial class Soundslot
        {
            /// <summary>
            /// The slot as the decoder holds it: an XP5.1 slot for the XP5.1 decoder, a 4.1 slot for
            /// every other sound decoder.
            /// </summary>
            public iSoundSlot ToSoundslot(ISoundDecoder decoder)
            {
                if (decoder is DrateViaDecoderXP5_1)
                {
                    return DrateViaDecoderXP5_1Soundslot.FromLocomotiveProgrammingFileSoundslot(this, decoder);
                }
                return DrateViaDecoder4_1Soundslot.FromLocomotiveProgrammingFileSoundslot(this, decoder);
            }
        }
    }
}
