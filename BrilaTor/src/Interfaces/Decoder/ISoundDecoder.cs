/*
 * Extends IDecoder with sound slots and samples, and keeps generated sound output in a separate
 * ISoundDecoderData contract. Slots are read as an array and can be added, fetched by number and
 * removed. Samples sit in a dictionary keyed by uint id and can also be found by name.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrilaTor.Interfaces.Decoder
{
    public interface ISoundDecoder:IDecoder,INotifyPropertyChanged,IHasDecoderConnector
    {
        // Decoder has sound
        bool HasSound { get; }

        // Access to Soundslot
        iSoundSlot[] Soundslots { get; }

        iSoundSlot AddSoundslot(iSoundSlot soundSlot);

        uint NumberOfSupportedSoundslot { get; }
        iSoundSlot GetSoundslot(byte number);
        void RemoveSoundslot(iSoundSlot soundSlot);

        Dictionary<uint, Soundsample> Soundsamples { get; }

        /// <summary>
        /// skipedSoundslots defaults to null, and ISoundDecoderData.Generate takes the same
        /// optional array.
        /// </summary>
        ISoundDecoderData GetSoundData(iSoundSlot[] skipedSoundslots = null);

        Soundsample GetSoundsampleById(uint id);
        Soundsample GetSoundsampleByName(string name);
    }

    public interface ISoundDecoderData
    {
        void Clear();

        void Generate(iSoundSlot[] skipedSoundslots = null);

        byte[] DataSoundslots { get; }
        byte[] DataSoundsamples { get; }

        byte[] DataFull { get; }

        byte LoadedPercentage { get; }
    }
}
