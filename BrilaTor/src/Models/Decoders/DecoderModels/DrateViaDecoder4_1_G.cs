/*
 * Defines a decoder variant of its sound-capable base class whose sound support is chosen per
 * instance at construction, and which sets a fixed display name.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;

namespace BrilaTor.Models.Decoders.DecoderModels
{
	public class DrateViaDecoder4_1_G : DrateViaDecoder4_1Sound
	{
		bool? hasSound;

		public DrateViaDecoder4_1_G(
			iCar car,
			DecoderModel model,
			ConfigurationVariable[] configurationVariables = null,
			bool? withSoundModul = null
		) : base(
			car, 
			model, 
			configurationVariables
		) {
			hasSound = withSoundModul;
			Name = "SOLDERA SmartDecoder 4.1 G";
		}

		/// <summary>
		/// A null withSoundModul, which is also the default, reports no sound, so callers that omit
		/// the argument get a decoder without sound.
		/// </summary>
		public override bool HasSound => hasSound ?? false;
	}
}
