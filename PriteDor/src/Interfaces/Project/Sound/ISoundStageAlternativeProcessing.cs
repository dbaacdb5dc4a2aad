/*
 * Declares eight alternative-processing settings for a sound stage, numbered 1 to 8, under an
 * overall HasSoundStageAlternativeProcessing flag. Each numbered setting has its own Has flag, a
 * byte value, a uint Maximum, a get-only Information string and a ConfigurationVariable array, and
 * no factory reset is declared anywhere. The settings are separate property groups rather than an
 * indexed collection, so code that handles all of them must name each group.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundStageAlternativeProcessing
    {
        #region ALTERNATIVE_PROCESSING

        /// <summary>
        /// The overall flag is separate from the eight numbered Has flags, and nothing here defines
        /// how they combine.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing { get; }

        #region ALTERNATIVE_PROCESSING_1

        public bool HasSoundStageAlternativeProcessing1 { get; }

        /// <summary>
        /// The value is a byte, so it holds 0 to 255 whatever the uint Maximum reports.
        /// </summary>
        public byte SoundStageAlternativeProcessing1 { get; set; }

        public uint SoundStageAlternativeProcessing1Maximum { get; }

        /// <summary>
        /// Information is get-only text paired with the setting, and the contract sets no format
        /// for it.
        /// </summary>
        public string SoundStageAlternativeProcessing1Information { get; }

        /// <summary>
        /// Each numbered group exposes its own ConfigurationVariable array rather than sharing one.
        /// </summary>
        public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_1

        #region ALTERNATIVE_PROCESSING_2

        /// <summary>
        /// Groups 2 to 8 repeat the shape of group 1 member for member, differing only in the
        /// number in each name.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing2 { get; }

        public byte SoundStageAlternativeProcessing2 { get; set; }

        public uint SoundStageAlternativeProcessing2Maximum { get; }

        public string SoundStageAlternativeProcessing2Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_2

        #region ALTERNATIVE_PROCESSING_3

        public bool HasSoundStageAlternativeProcessing3 { get; }

        public byte SoundStageAlternativeProcessing3 { get; set; }

        public uint SoundStageAlternativeProcessing3Maximum { get; }

        public string SoundStageAlternativeProcessing3Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing3Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_3

        #region ALTERNATIVE_PROCESSING_4

        public bool HasSoundStageAlternativeProcessing4 { get; }

        public byte SoundStageAlternativeProcessing4 { get; set; }

        public uint SoundStageAlternativeProcessing4Maximum { get; }

        public string SoundStageAlternativeProcessing4Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing4Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_4

        #region ALTERNATIVE_PROCESSING_5

        public bool HasSoundStageAlternativeProcessing5 { get; }

        public byte SoundStageAlternativeProcessing5 { get; set; }

        public uint SoundStageAlternativeProcessing5Maximum { get; }

        public string SoundStageAlternativeProcessing5Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing5Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_5

        #region ALTERNATIVE_PROCESSING_6

        public bool HasSoundStageAlternativeProcessing6 { get; }

        public byte SoundStageAlternativeProcessing6 { get; set; }

        public uint SoundStageAlternativeProcessing6Maximum { get; }

        public string SoundStageAlternativeProcessing6Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing6Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_6

        #region ALTERNATIVE_PROCESSING_7

        public bool HasSoundStageAlternativeProcessing7 { get; }

        public byte SoundStageAlternativeProcessing7 { get; set; }

        public uint SoundStageAlternativeProcessing7Maximum { get; }

        public string SoundStageAlternativeProcessing7Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing7Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_7

        #region ALTERNATIVE_PROCESSING_8

        /// <summary>
        /// Group 8 is the last one. The interface declares no count property, so the member list
        /// fixes the number of groups at eight.
        /// </summary>
        public bool HasSoundStageAlternativeProcessing8 { get; }

        public byte SoundStageAlternativeProcessing8 { get; set; }

        public uint SoundStageAlternativeProcessing8Maximum { get; }

        public string SoundStageAlternativeProcessing8Information { get; }

        public ConfigurationVariable[] SoundStageAlternativeProcessing8Cv { get; }

        #endregion ALTERNATIVE_PROCESSING_8

        #endregion ALTERNATIVE_PROCESSING
    }
}
