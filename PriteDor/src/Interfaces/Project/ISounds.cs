using System.Diagnostics.CodeAnalysis;

using PriteDor.Interfaces.Project.Sound;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Sound settings and files. The Has flags say which members apply to the current article.
    /// </summary>
    public interface ISounds
    {
        // === General ===

        // --- Has Sound ---

        bool HasSound { get; }


        // --- Has Soundfiles ---

        bool HasSoundfiles { get; }


        // --- Procject soundfiles ---

        ISoundfile[] GetSoundfiles();
        /// <summary>
        /// The id is optional; a null id leaves the choice of id to the implementation.
        /// </summary>
        ISoundfile AddSoundfile(uint? id);
        /// <summary>
        /// Takes a soundfile obtained from GetSoundfiles or AddSoundfile.
        /// </summary>
        void RemoveSoundfile(ISoundfile soundfile);


        // --- Project soundslots ---

        ISoundslot[] GetSoundslots();
        /// <summary>
        /// The slot id is optional; a null id leaves the choice of id to the implementation.
        /// </summary>
        ISoundslot AddSoundslot(byte? id);
        /// <summary>
        /// Takes a soundslot obtained from GetSoundslots or AddSoundslot.
        /// </summary>
        void RemoveSoundslot(ISoundslot soundslot);


        // === General settings ===

        // --- Volume 0=> Mute => 115 Max-1 ---

        bool HasVolumeDefault { get; }

        /// <summary>
        /// Raw volume byte. As the section comment says, 0 means mute, and it is limited by
        /// VolumeDefaultMaximum.
        /// </summary>
        byte VolumeDefault { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the default volume.
        /// </summary>
        ConfigurationVariable[] VolumeDefaultCv { get; }
        /// <summary>
        /// Upper bound for VolumeDefault.
        /// </summary>
        uint VolumeDefaultMaximum { get; }
        /// <summary>
        /// Scales the raw volume into display units.
        /// </summary>
        double VolumeDefaultMultiplier { get; }


        // --- Maximum volume 0=> Mute => 115 Max-1 ---
        bool HasMaxVolumeDefault { get; }

        /// <summary>
        /// Raw maximum volume byte; this member has no separate maximum or multiplier.
        /// </summary>
        byte MaxVolumeDefault { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the maximum volume.
        /// </summary>
        ConfigurationVariable[] MaxVolumeDefaultCv { get; }

        // --- Mute volume 0=> Mute => 115 Max-1 ---

        bool HasVolumeMute { get; }

        /// <summary>
        /// Volume used while muted, limited by VolumeMuteMaximum.
        /// </summary>
        byte VolumeMute { get; set; }
        /// <summary>
        /// Upper bound for VolumeMute.
        /// </summary>
        uint VolumeMuteMaximum { get; }
        /// <summary>
        /// Lists the configuration variables that hold the mute volume.
        /// </summary>
        ConfigurationVariable[] VolumeMuteCv { get; }


        // === Storage usage ===

        // --- Has storage usage
        bool HasSoundStorageUsage { get; }


        // --- Get sound storage used ---
        /// <param name="skipedSoundslots">If set the specified soundslots are skipped in the calculation.</param>
        /// <returns>The storage size used in megabytes.</returns>
        double GetSoundStorageUsed(
            [SuppressMessage("ReSharper", "ConvertToAuto.Global")]
            ISoundslot[] skipedSoundslots = null);


        // --- Get sound storage size ---
        /// <returns>The storage size in megabytes.</returns>
        double SoundStorageSize { get; }


        // === Sound Settings ===

        // --- Drive hold actives lock sound ---

        bool HasSoundSettingDriveLockEnabled { get; }

        /// <summary>
        /// Holds the lock sound while driving when set.
        /// </summary>
        bool IsSoundSettingDriveLockEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingDriveLockEnabledCv { get; }


        // --- Hold changing drive to drive stop ---

        bool HasSoundSettingDriveStopEnabled { get; }

        /// <summary>
        /// Controls whether a hold changes drive to drive stop.
        /// </summary>
        bool IsSoundSettingDriveStopEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingDriveStopEnabledCv { get; }


        // --- Hold changing drive to drive hold ---

        bool HasSoundSettingDriveHoldEnabled { get; }

        /// <summary>
        /// Controls whether a hold changes drive to drive hold.
        /// </summary>
        bool IsSoundSettingDriveHoldEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingDriveHoldEnabledCv { get; }


        // --- Hold changing drive to drive slow ---

        bool HasSoundSettingDriveSlowEnabled { get; }

        /// <summary>
        /// Controls whether a hold changes drive to drive slow.
        /// </summary>
        bool IsSoundSettingDriveSlowEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingDriveSlowEnabledCv { get; }


        // --- Lock sound works also for analog sound (steam engines) ---

        bool HasSoundSettingDriveLockAnalogEnabled { get; }

        /// <summary>
        /// Extends the lock sound to analog operation.
        /// </summary>
        bool IsSoundSettingDriveLockAnalogEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingDriveLockAnalogEnabledCv { get; }


        // --- Is sound coupling used ---

        bool HasSoundSettingCouplingEnabled { get; }

        /// <summary>
        /// Turns the coupling sound on or off.
        /// </summary>
        bool IsSoundSettingCouplingEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingCouplingEnabledCv { get; }


        // --- Sound driving with wheel sensor enabled ---

        bool HasSoundSettingUseWheelSensor { get; }

        /// <summary>
        /// Ties driving sound to the wheel sensor when set.
        /// </summary>
        bool IsSoundSettingUseWheelSensor { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsSoundSettingUseWheelSensorCv { get; }


        // --- Gears count ---

        bool HasSoundSettingsCountGears { get; }

        /// <summary>
        /// Number of gears, limited by SoundSettingsCountGearsMaximum.
        /// </summary>
        byte SoundSettingsCountGears { get; set; }
        /// <summary>
        /// Upper bound for the gear count.
        /// </summary>
        uint SoundSettingsCountGearsMaximum { get; }
        /// <summary>
        /// Lists the configuration variables that hold the gear count.
        /// </summary>
        ConfigurationVariable[] SoundSettingsCountGearsCv { get; }


        // --- Count cylinders ---

        bool HasSoundSettingsCountCylinders { get; }

        /// <summary>
        /// Number of cylinders, limited by SoundSettingsCountCylindersMaximum.
        /// </summary>
        byte SoundSettingsCountCylinders { get; set; }
        /// <summary>
        /// Upper bound for the cylinder count.
        /// </summary>
        uint SoundSettingsCountCylindersMaximum { get; }
        /// <summary>
        /// Lists the configuration variables that hold the cylinder count.
        /// </summary>
        ConfigurationVariable[] SoundSettingsCountCylindersCv { get; }
    }
}
