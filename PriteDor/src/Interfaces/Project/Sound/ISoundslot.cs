/*
 * Declares a sound slot within a project. It holds a byte Id, a back-reference to the owning
 * IProject, a name, pitch and volume ranges and a default volume setting, along with a trigger
 * function key with its state and change event. It also covers playback, its parts, redirect keys
 * and replacement from a template. Parts are fetched as an array and added or removed one at a
 * time, and InitSoundslotPart is a separate get-only property. Listeners can follow changes
 * through INotifyPropertyChanged.
 */
using System;
using System.Threading.Tasks;
using BrilaTor.Models.SolderaProductDatabase;
using System.ComponentModel;
using System.Threading;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslot : INotifyPropertyChanged
    {
        #region DATA

        #region ID

        public IProject Project { get; }

        public byte Id { get; }

        #endregion ID

        #region NAME

        public string Name { get; set; }

        #endregion NAME

        #region PITCH

        public ushort PitchMin { get; set; }

        public ushort PitchMax { get; set; }

        #endregion PITCH

        #region VOLUME

        public bool HasVolumeDefault { get; }

        public ushort VolumeDefault { get; set; }

        public uint VolumeDefaultMaximum { get; }

        public double VolumeDefaultMultiplier { get; }

        public ConfigurationVariable[] VolumeDefaultCv { get; }

        public ushort VolumeMin { get; set; }

        public ushort VolumeMax { get; set; }

        #endregion VOLUME

        #region FUNCTION_KEY

        public bool HasTriggerFunctionKey { get; }

        /// <summary>
        /// TriggerFunctionKey returns nothing; the state is read through TriggerFunctionState, and
        /// the TriggerFunctionStateChanged event is declared for changes to it.
        /// </summary>
        void TriggerFunctionKey();

        public bool TriggerFunctionState { get; }

        event EventHandler<EventArgs> TriggerFunctionStateChanged;

        #endregion FUNCTION_KEY

        #region AUDIO_FILE

        public Task<bool> Play(CancellationToken cancellationToken);

        #endregion AUDIO_FILE

        #endregion DATA

        #region SOUNDSLOT_PARTS

        public bool CanEditSoundParts { get; }

        public ISoundslotPart InitSoundslotPart { get; }

        public ISoundslotPart[] GetSoundslotParts();

        /// <summary>
        /// The id is nullable, so callers may pass null; how an id is chosen in that case is up to
        /// the implementation.
        /// </summary>
        public ISoundslotPart AddSoundslotPart(ushort? id, eSoundslotPartType type);

        void RemoveSoundslotParts(ISoundslotPart soundslotPart);

        #endregion SOUNDSLOT_PARTS

        #region REDIRECT_SETTINGS

        public ISoundslotRedirectConditionLineKey[] GetConditionLineKeys();

        public ISoundslotRedirectConditionActionKey[] GetConditionActionKeys();

        #endregion REDIRECT_SETTINGS

        #region SWITCH_TO_TEMPLATE

        public Task<bool> ReplaceWithTemplate(Soundtemplate model);

        #endregion SWITCH_TO_TEMPLATE
    }
}
