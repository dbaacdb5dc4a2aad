using System;
using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using Newtonsoft.Json;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;

namespace BrilaTor.Files
{
    public partial class LocomotiveProgrammingFile
    {
        public partial class Soundsample
        {
            public byte[] Data { get; set; }
            public uint Id { get; set; }
            public string Name { get; set; }
        }

        public partial class Soundslot
        {
            public List<SoundslotAction> AbortActions { get; set; } = new List<SoundslotAction>();
            public byte DuckSourceOffset { get; set; }
            public byte Groups { get; set; }
            public byte Id { get; set; }
            public bool IsDriveNoise { get; set; }
            public bool IsDuckSource { get; set; }
            public bool IsDucking { get; set; }
            public bool IsGlobalAbort { get; set; }
            public bool IsRandomAtDrive { get; set; }
            public bool IsRandomAtDriveNoise { get; set; }
            public bool IsRandomAtStand { get; set; }
            public bool IsUnlimited { get; set; }
            public List<SoundslotMacro> Macros { get; set; } = new List<SoundslotMacro>();
            public TranslationDictionary Name { get; set; } = new TranslationDictionary();
            public byte PitchMax { get; set; }
            public sbyte PitchMaximum { get; set; }
            public byte PitchMin { get; set; }
            public sbyte PitchMinimum { get; set; }
            public byte PitchSpeedMaximum { get; set; }
            public byte PitchSpeedMinimum { get; set; }
            public bool PlayIfDriveNoise { get; set; }
            public byte RandomOffMaximum { get; set; }
            public byte RandomOffMinimum { get; set; }
            public byte RandomOnMaximum { get; set; }
            public byte RandomOnMinimum { get; set; }
            public bool SetVolumeAcceleration { get; set; }
            public bool SetVolumeLoad { get; set; }
            public bool SetVolumeSpeed { get; set; }
            public List<SoundslotStage> Stages { get; set; } = new List<SoundslotStage>();
            public int StartStateIndex { get; set; }
            public bool UsePitch { get; set; }
            public List<SoundslotVariable> Variables { get; set; } = new List<SoundslotVariable>();
            public sbyte VolumeAccelerationTuneMaximum { get; set; }
            public sbyte VolumeAccelerationTuneMinimum { get; set; }
            public byte VolumeDefault { get; set; }
            public sbyte VolumeLoadTuneMaximum { get; set; }
            public sbyte VolumeLoadTuneMinimum { get; set; }
            public byte VolumeMax { get; set; }
            public byte VolumeMin { get; set; }
            public byte VolumeSpeedMaximum { get; set; }
            public byte VolumeSpeedMinimum { get; set; }
            public sbyte VolumeSpeedTuneMaximum { get; set; }
            public sbyte VolumeSpeedTuneMinimum { get; set; }
        }

        public partial class SoundslotVariable
        {
            public byte Id { get; set; }
            public string Name { get; set; }
            public byte Value { get; set; }
        }

        public partial class SoundslotStage
        {
            public int AutoRepeatCount { get; set; }
            [JsonProperty(ItemConverterType = typeof(StringConnectorNameConverter))]
            public List<eConnectorName> Auxiliaries { get; set; } = new List<eConnectorName>();
            public byte AuxiliaryDimStep { get; set; }
            public ushort Id { get; set; }
            public bool IsAbort { get; set; }
            public bool IsAutoRepeat { get; set; }
            public bool IsAuxiliaryDimRandom { get; set; }
            public bool IsDriveHold { get; set; }
            public bool IsDriveLock { get; set; }
            public bool IsDriveStop { get; set; }
            public bool IsNoGate { get; set; }
            public bool IsPitchable { get; set; }
            public int[] MacroIndexes { get; set; }
            public string MacroType { get; set; }
            public List<SoundslotMacro> Macros { get; set; } = new List<SoundslotMacro>();
            public string Name { get; set; }
            public byte? Priority { get; set; }
            public int? SoundsampleId { get; set; }
            public int[] SoundsampleIds { get; set; }
            public List<SoundslotTransition> Transitions { get; set; } = new List<SoundslotTransition>();
        }

        public partial class SoundslotMacro
        {
            public ushort Id { get; set; }
            public bool IsAbort { get; set; }
            public bool IsDriveLock { get; set; }
            public bool IsPitchable { get; set; }
            public string Name { get; set; }
            public List<SoundslotStage> Stages { get; set; } = new List<SoundslotStage>();
            public List<SoundslotTransition> Transitions { get; set; } = new List<SoundslotTransition>();
            public string Type { get; set; }
        }

        public partial class SoundslotTransition
        {
            public List<SoundslotAction> Actions { get; set; } = new List<SoundslotAction>();
            public List<SoundslotCondition> Conditions { get; set; } = new List<SoundslotCondition>();
            public bool IsImmediate { get; set; }
            public string Name { get; set; }
            public ushort Priority { get; set; }
            public ushort TargetMacroId { get; set; }
            public ushort TargetStageId { get; set; }
        }

        public partial class SoundslotCondition
        {
            public string Comparer { get; set; }
            public string Glue { get; set; }
            public string LeftSide { get; set; }
            public string RightSide { get; set; }
        }

        public partial class SoundslotAction
        {
            public string LeftSide { get; set; }
            public string Operator { get; set; }
            public string RightSide { get; set; }
        }
    }
}
