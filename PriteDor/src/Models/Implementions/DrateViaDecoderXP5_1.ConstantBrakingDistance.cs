/*
 * Exposes the decoder's constant-braking-distance settings as properties that raise change
 * notifications. Each setting is backed by a configuration variable that is fetched once from
 * Decoder.GetConfigurationVariable and then cached. Its getter falls back to DefaultValue while
 * Value is null, its Cv member wraps it in a one-element array, and its FactoryReset method copies
 * DefaultValue back into Value. Four activation flags share CV 145 under different types, and
 * IsConstantBrakingDistanceEnabled combines them. ConstantBrakingDistanceTest blocks the calling
 * thread, copying a caller's flag into a function key until cancelled, and writes CV 142 before
 * and after. The file also builds equipment from the decoder's article information.
 */
using System;
using System.Threading;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.SolderaProductDatabase;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, 
        IControlTheoryXP5_1, 
        IRailcom, 
        IDccCommandStationImprovments,
        IMfx,
        ISelectrix,
        IMM,
        IRadio,
        ISusi,
        IExtendedBlinkGenerators,
        ISoundDucking,
        ISoundNoiseGate,
        IFirmware,
        IReset,
        IDC,
        IABC,
        IHLU,
        IConstantBrakingDistance,
        IEngineSpeedRate2,
        IEngineSpeedRate3,
        ICoupling,
        IEnergySavingLamp,
        INeonLight,
        IFade,
        IServo1,
        IServo2,
        IServo3, 
        IServo4,
        IServo5,
        IServo6,
        IBlinkGenerator1,
        IBlinkGenerator2,
        IBlinkGenerator3,
        IBlinkGenerator4,
        IAutoOff,
        IShuntingTango,
        IWatchdog,
        IPowerManagement,
        ISounds,
        ISoundVolumeControl,
        ILoadControl,
        IEngineDirectCurrent,
        ISoundSpeedStep,
        ISoundStageAlternativeProcessing,
        IErrorLog,
        IFunctionKeyEventTrigger1,
        IEquipments
    {
        /// <summary>
        /// Combined switch over the four activation flags of CV 145, kept in step with them through
        /// their own setters.
        /// </summary>
        public bool IsConstantBrakingDistanceEnabled
        {
            get
            {
                // True when the Speed0 or DCC flag is set, or when the ABC flag is set while
                // IsAbcEnabled holds, or when the DC flag is set while IsDcBrakeEnabled holds. For
                // example, with only the ABC flag set and IsAbcEnabled false, the result is false.
                if (IsConstantBrakingDistanceActivatingSpeed0 ||
                    IsAbcEnabled && IsConstantBrakingDistanceActivatingAbc ||
                    IsDcBrakeEnabled && IsConstantBrakingDistanceActivatingDc ||
                    IsConstantBrakingDistanceActivatingDcc)
                    return true;
                else
                    return false;
            }
            // Writes the same value to all four flags. Each flag setter already raises a change
            // for this property, so together with the last line the event fires five times per
            // assignment.
            set
            {
                IsConstantBrakingDistanceActivatingSpeed0 = value;
                IsConstantBrakingDistanceActivatingAbc = value;
                IsConstantBrakingDistanceActivatingDc = value;
                IsConstantBrakingDistanceActivatingDcc = value;
                OnPropertyChanged(nameof(IsConstantBrakingDistanceEnabled));
            }
        }
        /// <summary>
        /// Reads CV 145 as a whole byte, while the four flag variables below read the same CV
        /// number under their own types.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceEnabledConfigurationVariable =>
            constantBrakingDistanceEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Byte8, "Konstanter Bremsweg", "", 0);
        /// <summary>
        /// Returns null while any activating condition holds, and a one-element array for CV 145
        /// otherwise.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceEnabledCv
        {
            get
            {
                if (IsConstantBrakingDistanceEnabled)
                    return null;
                else
                    return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(ConstantBrakingDistanceEnabledConfigurationVariable, true)
                        };
            }
        }
        /// <summary>
        /// Restores the whole CV 145 byte to its default, but raises no change notification for the
        /// flags or the combined property.
        /// </summary>
        public virtual void IsConstantBrakingDistanceEnabledFactoryReset()
        {
            ConstantBrakingDistanceEnabledConfigurationVariable.Value = ConstantBrakingDistanceEnabledConfigurationVariable.DefaultValue;
        }

        public bool HasConstantBrakingDistanceActivatingSpeed0 => true;
        /// <summary>
        /// CV 145 read as Bit0, default 0, exposed below as a true/false flag.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable =>
            isConstantBrakingDistanceActivatingSpeed0ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Bit0, "Konstanter Bremsweg in cm", "0: aus, 1: Sollfahrstufe = 0", 0);
        public bool IsConstantBrakingDistanceActivatingSpeed0
        {
            // A stored null falls back to DefaultValue. Any value above zero counts as true.
            get => (IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.DefaultValue) > 0;
            set
            {
                // Stores only 1 or 0, whatever the previous content of the variable was.
                IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsConstantBrakingDistanceActivatingSpeed0));
                // The combined property is raised as well because its getter reads this flag.
                OnPropertyChanged(nameof(IsConstantBrakingDistanceEnabled));
            }
        }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingSpeed0Cv =>
            [
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable, true)
            ];
        public virtual void IsConstantBrakingDistanceActivatingSpeed0FactoryReset()
        {
            IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value = IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.DefaultValue;
        }

        public bool HasConstantBrakingDistanceActivatingAbc => true;
        /// <summary>
        /// CV 145 read under the Abc type, default 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingAbcConfigurationVariable =>
            isConstantBrakingDistanceActivatingAbcConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Abc, "Konstanter Bremsweg in cm", "0: aus, 1: ABC Bremsen", 0);
        public bool IsConstantBrakingDistanceActivatingAbc
        {
            // Null falls back to DefaultValue. Above zero means true.
            get => (IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingAbcConfigurationVariable.DefaultValue) > 0;
            set
            {
                // Stores 1 or 0, then notifies this flag and the combined property, whose getter
                // also checks IsAbcEnabled for this flag.
                IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsConstantBrakingDistanceActivatingAbc));
                OnPropertyChanged(nameof(IsConstantBrakingDistanceEnabled));
            }
        }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingAbcCv =>
            [
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingAbcConfigurationVariable, true)
            ];
        public virtual void IsConstantBrakingDistanceActivatingAbcFactoryReset()
        {
            IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value = IsConstantBrakingDistanceActivatingAbcConfigurationVariable.DefaultValue;
        }

        public bool HasConstantBrakingDistanceActivatingDc => true;
        /// <summary>
        /// CV 145 read under the DC type, default 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingDcConfigurationVariable =>
            isConstantBrakingDistanceActivatingDcConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.DC, "Konstanter Bremsweg in cm", "0: aus, 1: DC Bremsen", 0);
        public bool IsConstantBrakingDistanceActivatingDc
        {
            // Null falls back to DefaultValue. Above zero means true.
            get => (IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingDcConfigurationVariable.DefaultValue) > 0;
            set
            {
                // Stores 1 or 0, then notifies this flag and the combined property, whose getter
                // also checks IsDcBrakeEnabled for this flag.
                IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsConstantBrakingDistanceActivatingDc));
                OnPropertyChanged(nameof(IsConstantBrakingDistanceEnabled));
            }
        }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDcCv =>
            [
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingDcConfigurationVariable, true)
            ];
        public virtual void IsConstantBrakingDistanceActivatingDcFactoryReset()
        {
            IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value = IsConstantBrakingDistanceActivatingDcConfigurationVariable.DefaultValue;
        }

        public bool HasConstantBrakingDistanceActivatingDcc => true;
        /// <summary>
        /// CV 145 read under the Dcc type, default 0.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingDccConfigurationVariable =>
            isConstantBrakingDistanceActivatingDccConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Dcc, "Konstanter Bremsweg in cm", "0: aus, 1: DCC Bremsen", 0);
        public bool IsConstantBrakingDistanceActivatingDcc
        {
            // Null falls back to DefaultValue. Above zero means true.
            get => (IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingDccConfigurationVariable.DefaultValue) > 0;
            set
            {
                // Stores 1 or 0. The combined property treats this flag as enough on its own, so
                // both are notified.
                IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsConstantBrakingDistanceActivatingDcc));
                OnPropertyChanged(nameof(IsConstantBrakingDistanceEnabled));
            }
        }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccCv =>
            [
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingDccConfigurationVariable, true)
            ];
        public virtual void IsConstantBrakingDistanceActivatingDccFactoryReset()
        {
            IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value = IsConstantBrakingDistanceActivatingDccConfigurationVariable.DefaultValue;
        }

        public bool HasConstantBrakingDistanceActivatingDccAddress => true;
        /// <summary>
        /// CV 145 read under the Speed type, default 0. The combined property at the top does not
        /// read this flag.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable =>
            isConstantBrakingDistanceActivatingDccAddressConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Speed, "Konstanter Bremsweg Einstellungen", "DCC adressiert", 0);
        public bool IsConstantBrakingDistanceActivatingDccAddress
        {
            // Null falls back to DefaultValue. Above zero means true.
            get => (IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable.DefaultValue) > 0;
            set
            {
                // Stores 1 or 0 and raises no property-changed event, unlike the other flag
                // setters.
                IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccAddressCv =>
            [
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable, true)
            ];
        public virtual void IsConstantBrakingDistanceActivatingDccAddressFactoryReset()
        {
            IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable.Value = IsConstantBrakingDistanceActivatingDccAddressConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// The getter-only auto-property is never assigned here, so it stays false. The threshold
        /// always reads 0, and the setter ignores the value and only raises the notification. The
        /// Cv array stays null and the reset does nothing.
        /// </summary>
        public bool HasConstantBrakingDistanceSpeedThreshold { get; }
        public byte ConstantBrakingDistanceSpeedThreshold
        {
            get { return 0; }
            set { OnPropertyChanged(nameof(ConstantBrakingDistanceSpeedThreshold)); }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedThresholdCv { get; }
        public virtual void ConstantBrakingDistanceSpeedThresholdFactoryReset()
        {
        }

        /// <summary>
        /// CV 141 as a whole byte, default 50.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceStoppingDistanceConfigurationVariable =>
            constantBrakingDistanceStoppingDistanceConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 141, eConfigurationVariableType.Byte8, "Constant Braking Distance", "Stopping Distance", 50);
        public byte ConstantBrakingDistanceStoppingDistance
        {
            // Falls back to 50 while the variable holds no value.
            get => ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value ?? ConstantBrakingDistanceStoppingDistanceConfigurationVariable.DefaultValue;
            set
            {
                ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(ConstantBrakingDistanceStoppingDistance));
            }
        }
        /// <summary>
        /// Lets callers write CV 141 through a one-element array.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceStoppingDistanceCv =>
            [
                new ConfigurationVariable(ConstantBrakingDistanceStoppingDistanceConfigurationVariable, true)
            ];
        /// <summary>
        /// The upper bound 255 matches the byte range. Multiplier 1 means the value is used
        /// unscaled.
        /// </summary>
        public uint ConstantBrakingDistanceStoppingDistanceMaximum => 255;
        public double ConstantBrakingDistanceStoppingDistanceMultiplier => 1;
        public virtual void ConstantBrakingDistanceStoppingDistanceFactoryReset()
        {
            ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value = ConstantBrakingDistanceStoppingDistanceConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Not backed by any CV. The flag stays false, the getter always returns 0, the Cv array is
        /// null and the maximum is 0.
        /// </summary>
        public bool HasConstantBrakingDistanceAlternativeStoppingDistance { get; }
        public byte ConstantBrakingDistanceAlternativeStoppingDistance
        {
            get { return 0; }
            set { OnPropertyChanged(nameof(ConstantBrakingDistanceAlternativeStoppingDistance)); }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceAlternativeStoppingDistanceCv { get; }
        public uint ConstantBrakingDistanceAlternativeStoppingDistanceMaximum => 0;
        public double ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier => 1;
        public virtual void ConstantBrakingDistanceAlternativeStoppingDistanceFactoryReset()
        {
        }

        /// <summary>
        /// CV 140 as a whole byte, default 128.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceSpeedConfigurationVariable =>
            constantBrakingDistanceSpeedConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 140, eConfigurationVariableType.Byte8, "Constant Braking Distance", "Drving Speed", 128);
        public byte ConstantBrakingDistanceSpeed
        {
            // Falls back to 128 while the variable holds no value.
            get => ConstantBrakingDistanceSpeedConfigurationVariable.Value ?? ConstantBrakingDistanceSpeedConfigurationVariable.DefaultValue;
            set
            {
                // Stores the byte without raising a property-changed event.
                ConstantBrakingDistanceSpeedConfigurationVariable.Value = value;
            }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedCv =>
            [
                new ConfigurationVariable(ConstantBrakingDistanceSpeedConfigurationVariable, true)
            ];
        public virtual void ConstantBrakingDistanceSpeedFactoryReset()
        {
            ConstantBrakingDistanceSpeedConfigurationVariable.Value = ConstantBrakingDistanceSpeedConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Not backed by any CV. The flag stays false, the getter always returns 0, the Cv array is
        /// null, the maximum stays 0 and the reset does nothing.
        /// </summary>
        public bool HasConstantBrakingDistanceMaxSpeedDistance { get; }
        public ushort ConstantBrakingDistanceMaxSpeedDistance
        {
            get { return 0; }
            set { OnPropertyChanged(nameof(ConstantBrakingDistanceMaxSpeedDistance)); }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceMaxSpeedDistanceCv { get; }
        public uint ConstantBrakingDistanceMaxSpeedDistanceMaximum { get; }
        public virtual void ConstantBrakingDistanceMaxSpeedDistanceFactoryReset()
        {

        }

        /// <summary>
        /// Same pattern as the max-speed distance: no backing CV, the getter returns 0 and the
        /// setter only notifies.
        /// </summary>
        public bool HasConstantBrakingDistanceSlowSpeedDistance { get; }
        public ushort ConstantBrakingDistanceSlowSpeedDistance
        {
            get { return 0; }
            set { OnPropertyChanged(nameof(ConstantBrakingDistanceSlowSpeedDistance)); }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceSlowSpeedDistanceCv { get; }
        public uint ConstantBrakingDistanceSlowSpeedDistanceMaximum { get; }
        public virtual void ConstantBrakingDistanceSlowSpeedDistanceFactoryReset()
        {

        }

        /// <summary>
        /// CV 144 as a whole byte, default 40. It is exposed as ushort but stored as a byte.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable =>
            constantBrakingDistanceCalibrationSlowSpeedConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 144, eConfigurationVariableType.Byte8, "Constant Braking Distance Slow Speed", "", 40);
        public ushort ConstantBrakingDistanceCalibrationSlowSpeed
        {
            // Falls back to 40 while the variable holds no value.
            get => ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable.Value ?? ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable.DefaultValue;
            set
            {
                // The byte cast keeps the low eight bits. Setting 300 stores 44 (300 - 256), and
                // the getter then returns 44.
                ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable.Value = (byte)value;
                OnPropertyChanged(nameof(ConstantBrakingDistanceCalibrationSlowSpeed));
            }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationSlowSpeedCv =>
            [
                new ConfigurationVariable(ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable, true)
            ];
        /// <summary>
        /// A maximum of 255 keeps the ushort input inside what the byte cast can hold without
        /// wrapping.
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum => 255;
        public double ConstantBrakingDistanceCalibrationSlowSpeedMultiplier => 1;
        public virtual void ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset()
        {
            ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable.Value = ConstantBrakingDistanceCalibrationSlowSpeedConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// CV 143 as a whole byte, default 40.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable =>
            constantBrakingDistanceCalibrationHighSpeedConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 143, eConfigurationVariableType.Byte8, "Constant Braking Distance", "", 40);
        public ushort ConstantBrakingDistanceCalibrationHighSpeed
        {
            // Falls back to 40 while the variable holds no value.
            get => ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable.Value ?? ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable.DefaultValue;
            set
            {
                // Values above 255 wrap just as for the slow-speed calibration. For example, 256
                // becomes 0.
                ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable.Value = (byte)value;
                OnPropertyChanged(nameof(ConstantBrakingDistanceCalibrationHighSpeed));
            }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationHighSpeedCv =>
            [
                new ConfigurationVariable(ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable, true)
            ];
        /// <summary>
        /// The bound 255 keeps values inside the byte range stored by the setter.
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationHighSpeedMaximum => 255;
        public double ConstantBrakingDistanceCalibrationHighSpeedMultiplier => 1;
        public virtual void ConstantBrakingDistanceCalibrationHighSpeedFactoryReset()
        {
            ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable.Value = ConstantBrakingDistanceCalibrationHighSpeedConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// CV 142 as a whole byte, default 255. It holds the function key number used by the
        /// braking test below.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceTestFunctionKeyConfigurationVariable =>
            constantBrakingDistanceTestFunctionKeyConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 142, eConfigurationVariableType.Byte8, "Constant Braking Test", "Function Key", 255);
        public byte ConstantBrakingDistanceTestFunctionKey
        {
            // Falls back to 255 while the variable holds no value, which the test treats as a
            // configured key.
            get => ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.Value ?? ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.DefaultValue;
            set
            {
                ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(ConstantBrakingDistanceTestFunctionKey));
            }
        }
        public ConfigurationVariable[] ConstantBrakingDistanceTestFunctionKeyCv =>
            [
                new ConfigurationVariable(ConstantBrakingDistanceTestFunctionKeyConfigurationVariable, true)
            ];
        /// <summary>
        /// Blocks the calling thread until the token source is cancelled. Because the flag is
        /// passed by ref, the loop reads the caller's variable directly and picks up changes made
        /// to it while the test runs. If writing the temporary key fails, the method cancels the
        /// source itself.
        /// </summary>
        public void ConstantBrakingDistanceTest(ref bool isBrakingEnabled, CancellationTokenSource cancellationToken)
        {
            // Key 28 is used only when CV 142 currently holds 0.
            byte testKey = 28;
            var resetTestKeyAtEnd = false;
            // Three cases decide the key. If the CV holds 0, key 28 is written first and reset
            // afterwards. If it holds 28, that key is used and also reset afterwards. For any
            // other value, that value is used and left as it is. For example, a stored 5 gives
            // testKey 5 and no reset.
            if (ConstantBrakingDistanceTestFunctionKey == 0)
            {
                ConstantBrakingDistanceTestFunctionKey = testKey;
                resetTestKeyAtEnd = true;
                // RunSync waits for the asynchronous write. A false result means the key could not
                // be written.
                if (!AsyncHelpers.RunSync(async () => await ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.Write()))
                {
                    // After a failed write, the key is put back to 0 and written again, with that
                    // second result ignored. The source is then cancelled and the method returns
                    // before the loop.
                    ConstantBrakingDistanceTestFunctionKey = 0;
                    AsyncHelpers.RunSync(async () => await ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.Write());
                    cancellationToken.Cancel();
                    return;
                }
            }
            else if (ConstantBrakingDistanceTestFunctionKey == testKey)
                resetTestKeyAtEnd = true;
            else
                testKey = ConstantBrakingDistanceTestFunctionKey;
            // The function key object whose state the loop drives.
            var function = AddFunctionKey(testKey) as SmartDecoderXP5_1FunctionKey;
            // Local copy of the last state sent, starting at false, so nothing is sent until the
            // caller's flag first turns true.
            var braking = false;
            // A null token source skips the loop entirely. Otherwise the loop runs until
            // cancellation is requested.
            while (cancellationToken != null && !cancellationToken.IsCancellationRequested)
            {
                // The function state is set only when the caller's flag differs from the last
                // state sent, not on every pass.
                if (braking != isBrakingEnabled)
                {
                    function.Function.State = isBrakingEnabled;
                    braking = isBrakingEnabled;
                }
                // Polls about ten times per second, so a change is picked up within roughly 100
                // ms.
                Thread.Sleep(100);
            }
            // Only a key that started at 0 or 28 is cleared. A key that started at 28 therefore
            // ends at 0 rather than 28.
            if (resetTestKeyAtEnd)
                ConstantBrakingDistanceTestFunctionKey = 0;
            // Writes CV 142 in every case that reaches the end, so the decoder holds whatever key
            // value the property holds now.
            AsyncHelpers.RunSync(async () => await ConstantBrakingDistanceTestFunctionKeyConfigurationVariable.Write());
        }
        /// <summary>
        /// True only when article information exists and lists at least one equipment entry.
        /// </summary>
        public bool HasEquipments => Decoder.SolderaArticleInformation != null && Decoder.SolderaArticleInformation.Equipments.Length > 0;
        /// <summary>
        /// Null when the decoder has no article information.
        /// </summary>
        public Graphic EquipmentsBaseImage => Decoder.SolderaArticleInformation?.Schematic;
        /// <summary>
        /// The result is cached in getEquipments once built. When there is no article information,
        /// an empty array is returned without caching, so a later call builds the list once the
        /// information appears.
        /// </summary>
        public IEquipment[] GetEquipments() =>
            getEquipments ?? (Decoder.SolderaArticleInformation == null ? [] : getEquipments = ProjectFile.ProjectEquipment.FromDatabaseEquipments(Decoder, Decoder.SolderaArticleInformation.Equipments));
    }
}
