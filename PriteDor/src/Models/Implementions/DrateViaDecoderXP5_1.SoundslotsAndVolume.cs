using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi,
        IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance,
        IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds,
        ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        /// <summary>
        /// With an id, an existing sample under that key is reused rather than replaced. Without
        /// one, a new sample is created under the lowest free key. Either way the caller gets a
        /// fresh Soundfile wrapper around the stored sample.
        /// </summary>
        public virtual ISoundfile AddSoundfile(uint? id)
        {
            if (id != null)
            {
                if (!this.Decoder.Soundsamples.ContainsKey(id.Value))
                {
                    // A new sample is named after its numeric id, e.g. id 7 gives the name "7".
                    Soundsample soundsample = new Soundsample(id.Value, id.ToString(), null);
                    this.Decoder.Soundsamples.Add(id.Value, soundsample);
                }

                // This runs after the add above, so the key is always present here.
                return new Soundfile(this.Decoder.Soundsamples[id.Value]);
            }
            else
            {
                // This checks Count + 1 candidate keys, 0 to Count. At most Count of them can be
                // taken, so a free key is always found. With keys {0, 1, 3}, Count is 3, keys 0 to
                // 3 are checked and 2 is picked. With keys {0, 1, 2}, 3 is picked.
                for (uint i = 0; i < this.Decoder.Soundsamples.Count + 1; i++)
                {
                    if (!this.Decoder.Soundsamples.ContainsKey(i))
                    {
                        Soundsample soundsample = new Soundsample(i, i.ToString(), null);
                        this.Decoder.Soundsamples.Add(i, soundsample);
                        return new Soundfile(this.Decoder.Soundsamples[i]);
                    }
                }

                return null;
            }
        }
        public virtual void RemoveSoundfile(ISoundfile soundfile)
        {
        }

        /// <summary>
        /// The wrappers are built once and cached in soundslots, and later calls return the cached
        /// array. When HasSound is false, or loading fails, nothing is loaded and the field stays
        /// as it was, so the result is null until something else sets it.
        /// </summary>
        public ISoundslot[] GetSoundslots()
        {
            // This token is used only as a completion signal. Cancel in the worker sets its
            // WaitHandle, and that releases the wait below.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            if (this.soundslots == null)
            {
                // Load Soundslot Web Data only is HasSound true
                if (this.HasSound)
                {
                    // Loading runs on its own thread while this caller blocks on the token's wait
                    // handle. The caller therefore only returns once loading has ended.
                    new Thread(new ThreadStart(async () =>
                    {
                        try
                        {
#if SOUNDSLOT_WEB_DATA
                            await LoadSoundslotWebData();
#endif

                            List<SmartDecoderXP5_1Soundslot> smartDecoderXP5_1Soundslots = new List<SmartDecoderXP5_1Soundslot>();
                            // The cast requires this.Decoder.Soundslots to be a
                            // DrateViaDecoderXP5_1Soundslot array. Any other array type throws
                            // here.
                            foreach (DrateViaDecoderXP5_1Soundslot drateViaDecoderXP5_1Soundslot in (DrateViaDecoderXP5_1Soundslot[])this.Decoder.Soundslots)
                            {
                                smartDecoderXP5_1Soundslots.Add(new SmartDecoderXP5_1Soundslot(this, drateViaDecoderXP5_1Soundslot));
                            }

                            this.soundslots = smartDecoderXP5_1Soundslots.ToArray();
                        }
                        catch (Exception)
                        {
                            // A failure leaves soundslots as it was, as for a decoder without
                            // sound; thrown out of this async lambda it would end the app.
                        }

                        // This must stay the last step. Cancelling before soundslots is assigned
                        // would let the waiting caller return the old value.
                        tokenSource.Cancel();
                    })).Start();

                    Task.Delay(250);
                    WaitHandle.WaitAll(new[] { tokenSource.Token.WaitHandle });
                }
            }
            return this.soundslots;
        }
        /// <summary>
        /// This is a linear search by Id, and the first match wins. It returns null when no slot
        /// has that id.
        /// </summary>
        public virtual ISoundslot GetSoundslot(byte id)
        {
            ISoundslot[] soundslots = this.GetSoundslots();
            for (int i = 0; soundslots != null && i < soundslots.Length; i++)
            {
                if (soundslots[i].Id == id)
                {
                    return soundslots[i];
                }
            }
            return null;
        }
        public virtual ISoundslot AddSoundslot(byte? id)
        {
            // Not supported in DrateViaDecoderXP5.1
            return null;
        }
        public virtual void RemoveSoundslot(ISoundslot soundslot)
        {
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable VolumeDefaultConfigurationVariable
        {
            get
            {
                // The variable is created on first use and then kept. Every later read and write
                // goes to the same instance, so a Value set earlier is seen by later reads.
                volumeDefaultConfigurationVariable ??= base.DecoderInternal.GetConfigurationVariable(16, 0, 257, eConfigurationVariableType.Byte8, "Lautstärke", "Allgemein", 200);
                return volumeDefaultConfigurationVariable;
            }
        }
        public virtual byte VolumeDefault
        {
            // While no value has been read or set, the getter reports the variable's DefaultValue
            // instead.
            get { return this.VolumeDefaultConfigurationVariable.Value ?? this.VolumeDefaultConfigurationVariable.DefaultValue; }
            set
            {
                this.VolumeDefaultConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.VolumeDefault));
            }
        }
        public virtual ConfigurationVariable[] VolumeDefaultCv
        {
            get
            {
                // Each call returns a new array holding a new ConfigurationVariable built from the
                // cached one. Callers do not share the array.
                return new[] { new ConfigurationVariable(this.VolumeDefaultConfigurationVariable, true) };
            }
        }
        public virtual bool HasMaxVolumeDefault { get; }
        public virtual byte MaxVolumeDefault { get; set; }
        public virtual ConfigurationVariable[] MaxVolumeDefaultCv { get; }

        public BrilaTor.Models.Decoders.ConfigurationVariable VolumeMuteConfigurationVariable
        {
            get
            {
                volumeMuteConfigurationVariable ??= base.DecoderInternal.GetConfigurationVariable(16, 0, 258, eConfigurationVariableType.Byte8, "Lautstärke", "Mute", 0);
                return volumeMuteConfigurationVariable;
            }
        }
        public virtual byte VolumeMute
        {
            get { return this.VolumeMuteConfigurationVariable.Value ?? this.VolumeMuteConfigurationVariable.DefaultValue; }
            set
            {
                this.VolumeMuteConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.VolumeMute));
            }
        }
        public virtual ConfigurationVariable[] VolumeMuteCv
        {
            get
            {
                return new[] { new ConfigurationVariable(this.VolumeMuteConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Only slots of type SmartDecoderXP5_1Soundslot are passed on, and other slot types are
        /// silently ignored. A null argument is treated like an empty list. The result is the
        /// length of the sound sample data that GetSoundData builds from those slots, which can be
        /// compared against SoundStorageSize.
        /// </summary>
        public virtual double GetSoundStorageUsed(ISoundslot[] skipedSoundslots = null)
        {
            List<iSoundSlot> castedSlots = new List<iSoundSlot>();
            if (skipedSoundslots != null)
            {
                for (int i = 0; i < skipedSoundslots.Length; i++)
                {
                    if (skipedSoundslots[i] is SmartDecoderXP5_1Soundslot)
                    {
                        castedSlots.Add((skipedSoundslots[i] as SmartDecoderXP5_1Soundslot).DecoderSoundSlot);
                    }
                }
            }

            return this.Decoder.GetSoundData(castedSlots.ToArray()).DataSoundsamples.Length;
        }
        public virtual double SoundStorageSize
        {
            // This is the capacity that GetSoundStorageUsed is measured against.
            get { return this.Decoder.DataSpaceSoundsamples; }
        }

        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingUseWheelSensorConfigurationVariable
        {
            get
            {
                isSoundSettingUseWheelSensorConfigurationVariable ??= base.DecoderInternal.GetConfigurationVariable(0, 0, 47, eConfigurationVariableType.BitWithValue, "Sound Einstellungen", "Radsensor verwenden", 0);
                return isSoundSettingUseWheelSensorConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingUseWheelSensor
        {
            // Any non-zero stored value reads as true, not just 1.
            get { return (this.IsSoundSettingUseWheelSensorConfigurationVariable.Value ?? IsSoundSettingUseWheelSensorConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingUseWheelSensorConfigurationVariable.Value = (byte)(value ? 1 : 0);

                // Turning the wheel sensor on also programs the IN 1 input: Effect A, Flags A and
                // both parameters. Turning it off only clears the flag and leaves those IN 1
                // values as they are.
                if (value)
                {
                    this.DecoderInternal.GetConfigurationVariable(18, 0, 367, eConfigurationVariableType.Byte8, "IN 1", "Effect A", 0).Value = 71;
                    this.DecoderInternal.GetConfigurationVariable(18, 0, 369, eConfigurationVariableType.Byte8, "IN 1", "Flags A", 0).Value = 128;
                    this.DecoderInternal.GetConfigurationVariable(18, 0, 370, eConfigurationVariableType.Byte8, "IN 1", "Param 1", 0).Value = 0;
                    this.DecoderInternal.GetConfigurationVariable(18, 0, 371, eConfigurationVariableType.Byte8, "IN 1", "Param 2", 0).Value = 0;
                }
                this.OnPropertyChanged(nameof(IsSoundSettingUseWheelSensor));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingUseWheelSensorCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingUseWheelSensorConfigurationVariable, true) };
            }
        }

        public virtual bool HasSoundSettingsCountGears
        {
            get
            {
                // The gear count applies only when the model's socket string is exactly "65822".
                // The comparison is ordinal and needs Socket to be non-null.
                return Decoder.Model.Socket.Equals("65822");
            }
        }
        protected BrilaTor.Models.Decoders.ConfigurationVariable SoundSettingsCountGearsConfigurationVariable
        {
            get
            {
                soundSettingsCountGearsConfigurationVariable ??= base.DecoderInternal.GetConfigurationVariable(0, 0, 162, eConfigurationVariableType.Byte8, "Sound Einstellungen", "Anzahl Schaltstufen für Schaltwerk", 0);
                return soundSettingsCountGearsConfigurationVariable;
            }
        }
        public virtual byte SoundSettingsCountGears
        {
            get { return SoundSettingsCountGearsConfigurationVariable.Value ?? SoundSettingsCountGearsConfigurationVariable.DefaultValue; }
            set
            {
                this.SoundSettingsCountGearsConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(SoundSettingsCountGears));
            }
        }
        public virtual ConfigurationVariable[] SoundSettingsCountGearsCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(SoundSettingsCountGearsConfigurationVariable, true) };
            }
        }

        protected BrilaTor.Models.Decoders.ConfigurationVariable SoundSettingsCountCylindersConfigurationVariable
        {
            get
            {
                soundSettingsCountCylindersConfigurationVariable ??= base.DecoderInternal.GetConfigurationVariable(0, 0, 163, eConfigurationVariableType.Byte8, "Sound Einstellungen", "Anzahl Zylinder einer Dampflok", 0);
                return soundSettingsCountCylindersConfigurationVariable;
            }
        }
        public virtual byte SoundSettingsCountCylinders
        {
            get { return SoundSettingsCountCylindersConfigurationVariable.Value ?? SoundSettingsCountCylindersConfigurationVariable.DefaultValue; }
            set
            {
                this.SoundSettingsCountCylindersConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(SoundSettingsCountCylinders));
            }
        }
        public virtual ConfigurationVariable[] SoundSettingsCountCylindersCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(SoundSettingsCountCylindersConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingDriveLockEnabledConfigurationVariable
        {
            get
            {
                // The drive lock, stop, hold, slow, lock analog and coupling flags all share
                // variable 270. Each one uses its own bit type, so GetConfigurationVariable
                // decides how its 1/0 maps onto that shared variable. Changing one of these
                // definitions can therefore affect how the others are stored.
                isSoundSettingDriveLockEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit0, "Sound Options", "Drive Lock", 1);
                return isSoundSettingDriveLockEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingDriveLockEnabled
        {
            // Only 0 reads as disabled. Drive Lock, Stop, Hold and Slow default to enabled (1).
            // Lock Analog and Coupling default to disabled (0).
            get { return (this.IsSoundSettingDriveLockEnabledConfigurationVariable.Value ?? IsSoundSettingDriveLockEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                // Only 1 or 0 is ever written from here.
                this.IsSoundSettingDriveLockEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingDriveLockEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingDriveLockEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingDriveLockEnabledConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingDriveStopEnabledConfigurationVariable
        {
            get
            {
                isSoundSettingDriveStopEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit1, "Sound Options", "Drive Stop", 1);
                return isSoundSettingDriveStopEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingDriveStopEnabled
        {
            get { return (this.IsSoundSettingDriveStopEnabledConfigurationVariable.Value ?? IsSoundSettingDriveStopEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingDriveStopEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingDriveStopEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingDriveStopEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingDriveStopEnabledConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingDriveHoldEnabledConfigurationVariable
        {
            get
            {
                isSoundSettingDriveHoldEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit2, "Sound Options", "Drive Hold", 1);
                return isSoundSettingDriveHoldEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingDriveHoldEnabled
        {
            get { return (this.IsSoundSettingDriveHoldEnabledConfigurationVariable.Value ?? IsSoundSettingDriveHoldEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingDriveHoldEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingDriveHoldEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingDriveHoldEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingDriveHoldEnabledConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingDriveSlowEnabledConfigurationVariable
        {
            get
            {
                isSoundSettingDriveSlowEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit3, "Sound Options", "Drive Slow", 1);
                return isSoundSettingDriveSlowEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingDriveSlowEnabled
        {
            get { return (this.IsSoundSettingDriveSlowEnabledConfigurationVariable.Value ?? IsSoundSettingDriveSlowEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingDriveSlowEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingDriveSlowEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingDriveSlowEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingDriveSlowEnabledConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingDriveLockAnalogEnabledConfigurationVariable
        {
            get
            {
                isSoundSettingDriveLockAnalogEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit4, "Sound Options", "Drive Lock Analog aus", 0);
                return isSoundSettingDriveLockAnalogEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingDriveLockAnalogEnabled
        {
            get { return (this.IsSoundSettingDriveLockAnalogEnabledConfigurationVariable.Value ?? IsSoundSettingDriveLockAnalogEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingDriveLockAnalogEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingDriveLockAnalogEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingDriveLockAnalogEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingDriveLockAnalogEnabledConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsSoundSettingCouplingEnabledConfigurationVariable
        {
            get
            {
                isSoundSettingCouplingEnabledConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 270, eConfigurationVariableType.Bit5, "Sound Options", "Sound -> Kupplung", 0);
                return isSoundSettingCouplingEnabledConfigurationVariable;
            }
        }
        public virtual bool IsSoundSettingCouplingEnabled
        {
            get { return (this.IsSoundSettingCouplingEnabledConfigurationVariable.Value ?? IsSoundSettingCouplingEnabledConfigurationVariable.DefaultValue) > 0; }
            set
            {
                this.IsSoundSettingCouplingEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
                this.OnPropertyChanged(nameof(this.IsSoundSettingCouplingEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsSoundSettingCouplingEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsSoundSettingCouplingEnabledConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// Volume by function key is not offered here. The getter always returns null, and the
        /// setter ignores the value and only raises the change notification.
        /// </summary>
        public virtual bool HasFunctionKeyForVolumeControl { get; }
        public virtual IFunctionKey FunctionKeyForVolumeControl
        {
            get { return null; }
            set { this.OnPropertyChanged(nameof(this.FunctionKeyForVolumeControl)); }
        }
        /// <summary>
        /// This resets the three volume steps to quarters of the byte range: 64/256 = 25%, 128/256
        /// = 50%, 192/256 = 75%. It goes through the property setters, so each step also raises
        /// PropertyChanged.
        /// </summary>
        public virtual void VolumeControlStepsFactoryReset()
        {
            this.VolumeControlStep1 = 64; // 25%
            this.VolumeControlStep2 = 128; // 50%
            this.VolumeControlStep3 = 192; // 75%
        }
        public BrilaTor.Models.Decoders.ConfigurationVariable VolumeControlStep1ConfigurationVariable
        {
            get
            {
                // Step 1 uses variable 261, step 2 uses 260 and step 3 uses 259, so the numbering
                // runs opposite to the step order. The defaults given here match the values set by
                // VolumeControlStepsFactoryReset.
                volumeControlStep1ConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 261, eConfigurationVariableType.Byte8, "Lautstärke", "Step 1", 64);
                return volumeControlStep1ConfigurationVariable;
            }
        }
        public virtual byte VolumeControlStep1
        {
            get { return this.VolumeControlStep1ConfigurationVariable.Value ?? this.VolumeControlStep1ConfigurationVariable.DefaultValue; }
            set
            {
                this.VolumeControlStep1ConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.VolumeControlStep1));
            }
        }
        public virtual ConfigurationVariable[] VolumeControlStep1Cv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.VolumeControlStep1ConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable VolumeControlStep2ConfigurationVariable
        {
            get
            {
                volumeControlStep2ConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 260, eConfigurationVariableType.Byte8, "Lautstärke", "Step 2", 128);
                return volumeControlStep2ConfigurationVariable;
            }
        }
        public virtual byte VolumeControlStep2
        {
            get { return this.VolumeControlStep2ConfigurationVariable.Value ?? this.VolumeControlStep2ConfigurationVariable.DefaultValue; }
            set
            {
                this.VolumeControlStep2ConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.VolumeControlStep2));
            }
        }
        public virtual ConfigurationVariable[] VolumeControlStep2Cv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.VolumeControlStep2ConfigurationVariable, true) };
            }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable VolumeControlStep3ConfigurationVariable
        {
            get
            {
                volumeControlStep3ConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 259, eConfigurationVariableType.Byte8, "Lautstärke", "Step 3", 192);
                return volumeControlStep3ConfigurationVariable;
            }
        }
        public virtual byte VolumeControlStep3
        {
            get { return this.VolumeControlStep3ConfigurationVariable.Value ?? this.VolumeControlStep3ConfigurationVariable.DefaultValue; }
            set
            {
                this.VolumeControlStep3ConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.VolumeControlStep3));
            }
        }
        public virtual ConfigurationVariable[] VolumeControlStep3Cv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.VolumeControlStep3ConfigurationVariable, true) };
            }
        }

        public virtual bool HasVolumeControlByPotentiometer
        {
            get
            {
                // SmartDecoder XP 5.1 doesn't support
                return false;
            }
        }
        /// <summary>
        /// The setter discards the value and only notifies, so bound controls fall back to false.
        /// </summary>
        public virtual bool IsVolumeControlByPotentiometer
        {
            get { return false; }
            set { this.OnPropertyChanged(nameof(IsVolumeControlByPotentiometer)); }
        }
        /// <summary>
        /// A null array here means there is no variable to program, in line with
        /// HasVolumeControlByPotentiometer being false.
        /// </summary>
        public virtual ConfigurationVariable[] VolumeControlByPotentiometerCv
        {
            get { return null; }
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing1ConfigurationVariable
        {
            get
            {
                // This variable carries an empty display name. Its meaning comes from
                // SoundStageAlternativeProcessing1Information instead.
                soundStageAlternativeProcessing1ConfigurationVariable ??= this.DecoderInternal.GetConfigurationVariable(16, 0, 281, eConfigurationVariableType.Byte8, "Sound Customer Variable 1", "", 0);
                return soundStageAlternativeProcessing1ConfigurationVariable;
            }
        }
        public byte SoundStageAlternativeProcessing1
        {
            get { return this.SoundStageAlternativeProcessing1ConfigurationVariable.Value ?? this.SoundStageAlternativeProcessing1ConfigurationVariable.DefaultValue; }
            set
            {
                this.SoundStageAlternativeProcessing1ConfigurationVariable.Value = value;
                this.OnPropertyChanged(nameof(this.SoundStageAlternativeProcessing1));
            }
        }
        public string SoundStageAlternativeProcessing1Information
        {
            get
            {
                // The lookup runs only once. On a miss the field is set to string.Empty rather
                // than left null, so later calls return the empty text without searching again.
                if (this.soundStageAlternativeProcessing1Information == null)
                {
                    this.soundStageAlternativeProcessing1Information = string.Empty;
                    // A missing product or an empty auxiliary list leaves the text empty.
                    if (base.SolderaProduct != null && base.SolderaProduct.Auxiliaries != null)
                    {
                        for (int i = 0; i < base.SolderaProduct.Auxiliaries.Length; i++)
                        {
                            // The first auxiliary named SoundCv1 supplies the translated
                            // description, and any later matches are ignored.
                            if (base.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv1)
                            {
                                this.soundStageAlternativeProcessing1Information = base.SolderaProduct.Auxiliaries[i].Description.Translation;
                                break;
                            }
                        }
                    }
                }
                return this.soundStageAlternativeProcessing1Information;
            }
        }
        public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing1ConfigurationVariable, true) };
            }
        }
    }
}
