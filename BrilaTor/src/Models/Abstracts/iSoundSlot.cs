using System.Threading;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using Xamarin.Forms;

namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// Soundslot
    /// </summary>
    public abstract class iSoundSlot
    {
        /// <summary>
        /// <see cref="Number"/>
        /// </summary>
        public byte Number { get; protected set; }

        /// <summary>
        /// <see cref="Name"/>
        /// </summary>
        public TranslationDictionary Name { get; set; } = new TranslationDictionary();

        /// <summary>
        /// Create new abstract soundslot
        /// </summary>
        /// <param name="number">Number</param>
        /// <param name="name">Name</param>
        public iSoundSlot(byte number, TranslationDictionary name)
        {
            // Number and Name are set once here; Number has only a protected setter, so subclasses
            // may change it but callers cannot.
            Number = number;
            Name = name;
        }

        /// <summary>
        /// Resolved lazily on first access to Player, so constructing a slot never touches
        /// DependencyService.
        /// </summary>
        private ISimpleAudioPlayer player;
        /// <summary>
        /// <see cref="ISimpleAudioPlayer"/>
        /// </summary>
        public ISimpleAudioPlayer Player
        {
            get
            {
                // The lookup repeats on every access while DependencyService returns null, and the
                // cached player is shared by all sounds of this slot.
                if (player == null)
                    player = DependencyService.Get<ISimpleAudioPlayer>();

                return player;
            }
        }

        /// <summary>
        /// Start playing this sound as random simulation
        /// </summary>
        public abstract CancellationTokenSource StartSimulation();

        /// <summary>
        /// Stop playing this sound as random simulation
        /// </summary>
        public abstract void StopSimulation();

        /// <summary>
        /// Convert this object to a <see cref="LocomotiveProgrammingFile.Soundslot"/>
        /// </summary>
        /// <param name="file">Parent <see cref="LocomotiveProgrammingFile"/></param>
        /// <returns></returns>
        public abstract LocomotiveProgrammingFile.Soundslot ToLocomotiveProgrammingFileSoundslot(
            LocomotiveProgrammingFile file);

    }
}
