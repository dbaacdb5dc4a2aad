/*
 * Exposes the XP5.1 decoder's light effects (energy saving lamp, neon light, fade), four blink
 * generators, auto-off, shunting tango and sound flags as typed properties, each backed by one
 * byte configuration variable. Each supported setting follows the same path: a CV getter creates
 * the variable on first access and caches it in a field, a typed property reads Value and falls
 * back to DefaultValue, its setter writes Value and raises PropertyChanged, a Cv property wraps
 * the cached variable in an array, and FactoryReset copies DefaultValue into Value. Unsupported
 * settings answer false from their Has flag, read as constant numbers, return null from Cv and
 * have empty resets. The shunting tango enable flag stores nothing of its own and is derived from
 * the tango speed variable.
 */
using System;
using System.Text;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.Effects;
using BrilaTor.Models.Decoders;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Implementierung des Decoders XP5.1
    /// </summary>
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, PriteDor.Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1,
        IWatchdog,
        IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi,
        ISoundDucking, ISoundNoiseGate, ISoundVolumeControl, ISoundSpeedStep, ISoundStageAlternativeProcessing,
        ILoadControl, ISounds,
        IFirmware, IReset, IPowerManagement, IEngineDirectCurrent, IEngineSpeedRate2, IEngineSpeedRate3,
        IDC, IABC, IHLU, IConstantBrakingDistance,
        ICoupling, IEnergySavingLamp, INeonLight,
        IBlinkGenerator1, IBlinkGenerator2,
        IBlinkGenerator3, IBlinkGenerator4, IExtendedBlinkGenerators,
        IAutoOff,
        IFade,
        IShuntingTango,
        IErrorLog,
        IFunctionKeyEventTrigger1, IEquipments,
        IServo1, IServo2, IServo3, IServo4, IServo5, IServo6
    {


     
       
        #region EnergiesaverLamp 


        /// <summary>
        /// Builds a fresh one-element array on every call, wrapping the coupling-interchange
        /// variable with the flag true, so two calls never return the same array instance and
        /// callers should not compare or cache it by reference.
        /// </summary>
        public virtual ConfigurationVariable[] IsCouplingInterchangedCv
        {
            get { return new ConfigurationVariable[] { new ConfigurationVariable(IsCouplingInterchangedConfigurationVariable, true) }; }
        }


        /// <summary>
        /// Startwert aus der ConfigurationVariable EnergySavingLampEffectBrightness
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable EnergySavingLampEffectBrightnessConfigurationVariable
        {
            // Lazily creates the variable for CV 170 through DecoderInternal with 30 passed as
            // default, then returns the cached field, so the value property, the Cv wrapper and
            // the factory reset all work on one shared object.
            get
            {
                // A null field only means the variable has not been requested yet; once created it
                // is kept for the lifetime of this decoder object, and GetConfigurationVariable is
                // not called again for it.
                if (energySavingLampEffectBrightnessConfigurationVariable == null)
                    energySavingLampEffectBrightnessConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 170, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Energiesparlampe", "Start-Helligkeit", 30);
                return energySavingLampEffectBrightnessConfigurationVariable;
            }
        }
        /// <summary>
        /// Startwert der Helligkeit
        /// </summary>
        public virtual byte EnergySavingLampEffectBrightness
        {
            // Value is nullable, so a variable that holds no number yet reads as its DefaultValue:
            // with Value null and default 30 the brightness is 30, and after a write of 80 it is
            // 80.
            get { return EnergySavingLampEffectBrightnessConfigurationVariable.Value ?? EnergySavingLampEffectBrightnessConfigurationVariable.DefaultValue; }
            set
            {
                // The write goes into the shared cached variable before the notification is
                // raised, so a listener that reads the property in its handler already sees the
                // new number.
                EnergySavingLampEffectBrightnessConfigurationVariable.Value = value;
                OnPropertyChanged("EnergySavingLampEffectBrightness");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für den Startwert der Helligkeit
        /// </summary>
        public virtual ConfigurationVariable[] EnergySavingLampEffectBrightnessCv
        {
            // The wrapper is rebuilt on every read around the same cached variable, so changes
            // made through the typed property show up in any array fetched later.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(EnergySavingLampEffectBrightnessConfigurationVariable, true) }; }
        }

        /// <summary>
        /// Writes DefaultValue into Value instead of clearing it, so after a reset Value is no
        /// longer null but reads the same as an untouched variable; no PropertyChanged is raised
        /// here, so bound views refresh only on their next read.
        /// </summary>
        public virtual void EnergySavingLampEffectBrightnessFactoryReset()
        {
            EnergySavingLampEffectBrightnessConfigurationVariable.Value = EnergySavingLampEffectBrightnessConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Zeitwert aus der ConfigurationVariablen 
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable EnergySavingLampEffectOnTimeConfigurationVariable
        {
            get
            {
                // CV 171 counts in steps of 100 ms per its label; the default 30 therefore stands
                // for 30 × 100 ms = 3 seconds of fade-up time.
                if (energySavingLampEffectOnTimeConfigurationVariable == null)
                    energySavingLampEffectOnTimeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 171, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Energiesparlampe", "Aufblendzeit x100ms", 30);
                return energySavingLampEffectOnTimeConfigurationVariable;
            }
        }


        /// <summary>
        /// Aufblendzeit
        /// </summary>
        public virtual byte EnergySavingLampEffectOnTime
        {
            // Falls back to the default the same way as the brightness: Value null reads as the
            // stored default, any written byte from 0 to 255 reads back unchanged.
            get { return EnergySavingLampEffectOnTimeConfigurationVariable.Value ?? EnergySavingLampEffectOnTimeConfigurationVariable.DefaultValue; }
            set
            {
                // Stores the raw step count, not milliseconds; a caller wanting 1.5 seconds must
                // write 15.
                EnergySavingLampEffectOnTimeConfigurationVariable.Value = value;
                OnPropertyChanged("EnergySavingLampEffectOnTime");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für die Aufblendzeit x 100 ms
        /// </summary>
        public virtual ConfigurationVariable[] EnergySavingLampEffectOnTimeCv
        {
            // One-element array around CV 171, created anew per call like the other Cv properties.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(EnergySavingLampEffectOnTimeConfigurationVariable, true) }; }
        }
        /// <summary>
        /// Same reset pattern as the brightness: Value becomes the default and no change
        /// notification follows.
        /// </summary>
        public virtual void EnergySavingLampEffectOnTimeFactoryReset()
        {
            EnergySavingLampEffectOnTimeConfigurationVariable.Value = EnergySavingLampEffectOnTimeConfigurationVariable.DefaultValue;
        }
        #endregion EnergiesaverLamp 
        #region NeonLight
        /// <summary>
        /// Neonlight
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable NeonLightFlashTimeConfigurationVariable
        {
            get
            {
                // CV 172 holds the neon start time in 100 ms steps; the default 20 corresponds to
                // 20 × 100 ms = 2 seconds.
                if (neonLightFlashTimeConfigurationVariable == null)
                    neonLightFlashTimeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 172, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Leuchtstofflampe", "Startzeit x100ms", 20);
                return neonLightFlashTimeConfigurationVariable;
            }
        }




        /// <summary>
        /// Startzeit des Neonlichts in 0.1 Sekunden
        /// </summary>
        public virtual byte NeonLightFlashTime
        {
            // Returns Value when set, otherwise DefaultValue, so a fresh variable reads as its
            // default of 20 if that is what the variable keeps.
            get { return NeonLightFlashTimeConfigurationVariable.Value ?? NeonLightFlashTimeConfigurationVariable.DefaultValue; }
            // Raw step count in 0.1 s units goes straight into the variable; the notification is
            // raised after the write.
            set { NeonLightFlashTimeConfigurationVariable.Value = value;
                OnPropertyChanged("NeonLightFlashTime");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für die Startzeit des Neonlichts in 0.1 Sekunden
        /// </summary>
        public virtual ConfigurationVariable[] NeonLightFlashTimeCv
        {
            // Wraps the cached CV 172 in a new one-element array on each call.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(NeonLightFlashTimeConfigurationVariable, true) }; }
        }
        /// <summary>
        /// Restores the default into Value without raising PropertyChanged.
        /// </summary>
        public virtual void NeonLightFlashTimeFactoryReset()
        {
            NeonLightFlashTimeConfigurationVariable.Value = NeonLightFlashTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// The flash count is not backed by any variable: this flag is false, the count property
        /// always reads 0, its setter stores nothing, its Cv is null and its reset does nothing, so
        /// callers must check the flag before using the count.
        /// </summary>
        public virtual bool HasNeonLightFlashCount { get; } = false;
        /// <summary>
        /// Anzahl des Flackern des Neonlichts
        /// </summary>
        public virtual byte NeonLightFlashCount { get { return 0; } set { value = 0; } }
        /// <summary>
        /// ConfigurationVarible(n) für die Anzahl des Flackern des Neonlichts
        /// </summary>
        public virtual ConfigurationVariable[] NeonLightFlashCountCv { get; } = null;
        /// <summary>
        /// Empty because there is no flash count variable to reset.
        /// </summary>
        public virtual void NeonLightFlashCountFactoryReset()
        {
        }
        #endregion Neonlight

        #region Fade
        /// <summary>
        /// Fade Effect
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable FadeEffectTimeConfigurationVariable
        {
            get
            {
                // CV 177 in the group "Einblenden" counts fade-in time in 20 ms steps; the default
                // 30 gives 30 × 20 ms = 600 ms.
                if (fadeEffectTimeConfigurationVariable == null)
                    fadeEffectTimeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 177, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Einblenden", "Einblendzeit x20ms", 30);
                return fadeEffectTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// Einblendzeit in 20ms schritten
        /// </summary>
        public virtual byte FadeEffectTime
        {
            // Falls back to DefaultValue while Value is null; a written value of 50 reads back as
            // 50, meaning 1 second.
            get { return FadeEffectTimeConfigurationVariable.Value ?? FadeEffectTimeConfigurationVariable.DefaultValue; }
            set
            {
                // The raw 20 ms step count is stored; the notification follows the write.
                FadeEffectTimeConfigurationVariable.Value = value;
                OnPropertyChanged("FadeEffectTime");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für die Einblendzeit in 20ms schritten
        /// </summary>
        public virtual ConfigurationVariable[] FadeEffectTimeCv
        {
            // New one-element array per call around the cached CV 177.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(FadeEffectTimeConfigurationVariable, true) }; }
        }

        public virtual void FadeEffectTimeFactoryReset()
        {
            // Copies the default into Value; no notification is raised.
            FadeEffectTimeConfigurationVariable.Value = FadeEffectTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// FadeOut Effect
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable FadeEffectOutTimeConfigurationVariable
        {
            get
            {
                // CV 178 shares the "Einblenden" group with the fade-in variable and also counts
                // in 20 ms steps, so its default 30 is likewise 600 ms of fade-out.
                if (fadeEffectOutTimeConfigurationVariable == null)
                    fadeEffectOutTimeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 178, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Einblenden", "Ausblendzeit x20ms", 30);
                return fadeEffectOutTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// Fade-Out Zeit in 20ms
        /// </summary>
        public virtual byte FadeEffectOutTime
        {
            // Reads Value, or DefaultValue while Value is null.
            get { return FadeEffectOutTimeConfigurationVariable.Value ?? FadeEffectOutTimeConfigurationVariable.DefaultValue; }
            set
            {
                // Stores the raw step count, then notifies listeners of FadeEffectOutTime.
                FadeEffectOutTimeConfigurationVariable.Value = value;
                OnPropertyChanged("FadeEffectOutTime");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für die Fade-Out Zeit in 20ms
        /// </summary>
        public virtual ConfigurationVariable[] FadeEffectOutTimeCv
        {
            // Wraps CV 178 in a fresh array on every read.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(FadeEffectOutTimeConfigurationVariable, true) }; }
        }

        public virtual void FadeEffectOutTimeFactoryReset()
        {
            // Resets Value to the default without notification.
            FadeEffectOutTimeConfigurationVariable.Value = FadeEffectOutTimeConfigurationVariable.DefaultValue;
        }
        #endregion Fade
        #region BlinkGenerator
        /// <summary>
        /// BlinkGenerator 1 exists
        /// </summary>
        public bool HasBlinkGenerator1 { get { return true; } }
        /// <summary>
        /// BlinkGenerator 1 ON Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator1OnTimeCv
        {
            // Wraps the cached CV 173 variable in a new one-element array each time, so a caller
            // writing through the array changes the same object the typed property reads.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGenerator1OnTimeConfigurationVariable, true) }; }
        }
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OnTimeConfigurationVariable
        {
            get
            {
                // Unlike the light effect and tango variables, the blink generators obtain their
                // variable through Decoder rather than DecoderInternal; CV 173 counts in 20 ms
                // steps and its default 5 gives 5 × 20 ms = 100 ms.
                if (blinkGenerator1OnTimeConfigurationVariable == null)
                    blinkGenerator1OnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 173, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkgenerator 1 Einschaltzeit", "In 20ms Schritten", 5);
                return blinkGenerator1OnTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// Blinkgenerator 1 Einschaltzeit.
        /// </summary>
        public byte BlinkGenerator1OnTime
        {
            // Returns Value, or DefaultValue while Value is null.
            get { return BlinkGenerator1OnTimeConfigurationVariable.Value ?? BlinkGenerator1OnTimeConfigurationVariable.DefaultValue; }
            // The setter writes the byte straight into the variable; unlike the effect properties
            // above it raises no PropertyChanged.
            set { BlinkGenerator1OnTimeConfigurationVariable.Value = value; }
        }
        /// <summary>
        /// BlinkGenerator 1 Einschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator1OnTimeMaximum
        {
            // Upper bound for the raw on-time byte; combined with the multiplier of 0.02 the
            // longest on time is 255 × 0.02 = 5.1 seconds.
            get { return 255; }
        }
        public double BlinkGenerator1OnTimeMultiplier
        {
            // Converts the raw 20 ms step count into seconds: the default of 5 becomes 5 × 0.02 =
            // 0.1 s.
            get { return 0.02; }
        }
        public virtual void BlinkGenerator1OnTimeFactoryReset()
        {
            // Copies the default into Value; no notification is raised.
            BlinkGenerator1OnTimeConfigurationVariable.Value = BlinkGenerator1OnTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Blinkgenerator has OFF Time
        /// </summary>
        public virtual bool HasBlinkGenerator1OffTime { get { return false; } }
        /// <summary>
        /// BlinkGenerator 1 OFF Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator1OffTimeCv
        {
            // Null because this decoder has no off-time variable for generator 1, matching
            // HasBlinkGenerator1OffTime being false.
            get { return null; }
        }
        /// <summary>
        /// Blinkgenerator 1 Ausschaltzeit
        /// </summary>
        public byte BlinkGenerator1OffTime
        {
            // Always reads 0; the setter only raises the notification and discards the value
            // written, as no variable backs the off time.
            get { return 0; }
            set { OnPropertyChanged("BlinkGenerator1OffTime"); }
        }
        /// <summary>
        /// BlinkGenerator 1 Ausschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator1OffTimeMaximum
        {
            // With a maximum of 1 and a multiplier of 0.1 the unsupported off time can at most
            // mean 0.1 s.
            get { return 1; }
        }
        public double BlinkGenerator1OffTimeMultiplier
        {
            // Off time would be counted in 0.1 s steps, unlike the 0.02 s steps of the on time.
            get { return 0.1; }
        }
        /// <summary>
        /// Empty because there is no off-time variable to reset.
        /// </summary>
        public virtual void BlinkGenerator1OffTimeFactoryReset()
        {
        }


        /// <summary>
        /// BlinkGenerator 2 exists
        /// </summary>
        public bool HasBlinkGenerator2 { get { return true; } }
        /// <summary>
        /// BlinkGenerator 2 ON Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator2OnTimeCv
        {
            // New one-element array around CV 174, the on-time variable of generator 2.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGenerator2OnTimeConfigurationVariable, true) }; }
        }
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator2OnTimeConfigurationVariable
        {
            get
            {
                // CV 174 is fetched through Decoder with default 5, that is 100 ms in 20 ms steps;
                // its label reads "Schaltzeit" while generator 1 uses "Einschaltzeit".
                if (blinkGenerator2OnTimeConfigurationVariable == null)
                    blinkGenerator2OnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 174, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkgenerator 2 Schaltzeit", "In 20ms Schritten", 5);
                return blinkGenerator2OnTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// BlinkGenerator 2 Einschaltzeit.
        /// </summary>
        public byte BlinkGenerator2OnTime
        {
            // Falls back to DefaultValue while Value is null.
            get { return BlinkGenerator2OnTimeConfigurationVariable.Value ?? BlinkGenerator2OnTimeConfigurationVariable.DefaultValue; }
            // Writes the raw step count into CV 174 without raising a notification.
            set { BlinkGenerator2OnTimeConfigurationVariable.Value = value; }
        }
        /// <summary>
        /// BlinkGenerator 2 Einschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator2OnTimeMaximum
        {
            // Same bounds as generator 1: 255 steps, 5.1 seconds.
            get { return 255; }
        }
        public double BlinkGenerator2OnTimeMultiplier
        {
            // 0.02 seconds per step, matching the 20 ms label of CV 174.
            get { return 0.02; }
        }
        public virtual void BlinkGenerator2OnTimeFactoryReset()
        {
            // Restores the default into Value without notification.
            BlinkGenerator2OnTimeConfigurationVariable.Value = BlinkGenerator2OnTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Blinkgenerator 2 has OFF Time
        /// </summary>
        public virtual bool HasBlinkGenerator2OffTime { get { return false; } }
        /// <summary>
        /// BlinkGenerator 2 OFF Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator2OffTimeCv
        {
            // Null because generator 2 has no off-time variable.
            get { return null; }
        }
        /// <summary>
        /// BlinkGenerator 2 Ausschaltzeit
        /// </summary>
        public byte BlinkGenerator2OffTime
        {
            // Constant 0; the setter keeps nothing and only notifies.
            get { return 0; }
            set { OnPropertyChanged("BlinkGenerator2OffTime"); }
        }
        /// <summary>
        /// BlinkGenerator 2 Ausschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator2OffTimeMaximum
        {
            // Maximum 1, multiplier 0.1 below, so at most 0.1 s for the unsupported off time.
            get { return 1; }
        }
        public double BlinkGenerator2OffTimeMultiplier
        {
            get { return 0.1; }
        }
        /// <summary>
        /// Nothing to reset, as no variable backs this off time.
        /// </summary>
        public virtual void BlinkGenerator2OffTimeFactoryReset()
        {
        }

        /// <summary>
        /// BlinkGenerator 3 exists
        /// </summary>
        public bool HasBlinkGenerator3 { get { return true; } }
        /// <summary>
        /// BlinkGenerator 3 ON Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator3OnTimeCv
        {
            // Wraps CV 175, the on-time variable of generator 3, in a new array per call.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGenerator3OnTimeConfigurationVariable, true) }; }
        }
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator3OnTimeConfigurationVariable
        {
            get
            {
                // CV 175 through Decoder, default 5 steps of 20 ms, i.e. 100 ms.
                if (blinkGenerator3OnTimeConfigurationVariable == null)
                    blinkGenerator3OnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 175, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkgenerator 3 Schaltzeit", "In 20ms Schritten", 5);
                return blinkGenerator3OnTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// BlinkGenerator 3 Einschaltzeit.
        /// </summary>
        public byte BlinkGenerator3OnTime
        {
            // Value, or DefaultValue while Value is null.
            get { return BlinkGenerator3OnTimeConfigurationVariable.Value ?? BlinkGenerator3OnTimeConfigurationVariable.DefaultValue; }
            // Stores the raw byte without notification.
            set { BlinkGenerator3OnTimeConfigurationVariable.Value = value; }
        }
        /// <summary>
        /// BlinkGenerator 3 Einschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator3OnTimeMaximum
        {
            // 255 steps at 0.02 s give at most 5.1 seconds.
            get { return 255; }
        }
        public double BlinkGenerator3OnTimeMultiplier
        {
            get { return 0.02; }
        }
        /// <summary>
        /// Copies the default into Value.
        /// </summary>
        public virtual void BlinkGenerator3OnTimeFactoryReset()
        {
            BlinkGenerator3OnTimeConfigurationVariable.Value = BlinkGenerator3OnTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Blinkgenerator 3 has OFF Time
        /// </summary>
        public virtual bool HasBlinkGenerator3OffTime { get { return false; } }
        /// <summary>
        /// BlinkGenerator 3 OFF Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator3OffTimeCv
        {
            // Null, matching HasBlinkGenerator3OffTime being false.
            get { return null; }
        }
        /// <summary>
        /// BlinkGenerator 3 Ausschaltzeit
        /// </summary>
        public byte BlinkGenerator3OffTime
        {
            // Reads 0; the setter only raises the notification.
            get { return 0; }
            set { OnPropertyChanged("BlinkGenerator3OffTime"); }
        }
        /// <summary>
        /// BlinkGenerator 3 Ausschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator3OffTimeMaximum
        {
            get { return 1; }
        }
        public double BlinkGenerator3OffTimeMultiplier
        {
            get { return 0.1; }
        }
        /// <summary>
        /// Empty because there is no off-time variable.
        /// </summary>
        public virtual void BlinkGenerator3OffTimeFactoryReset()
        {
        }

        /// <summary>
        /// BlinkGenerator 4 exists
        /// </summary>
        public bool HasBlinkGenerator4 { get { return true; } }
        /// <summary>
        /// BlinkGenerator 4 ON Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator4OnTimeCv
        {
            // Wraps CV 176, the on-time variable of generator 4, in a fresh array.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(BlinkGenerator4OnTimeConfigurationVariable, true) }; }
        }
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator4OnTimeConfigurationVariable
        {
            get
            {
                // CV 176 through Decoder, default 5, i.e. 100 ms; together with CVs 173 to 175 the
                // four generators use four consecutive variables.
                if (blinkGenerator4OnTimeConfigurationVariable == null)
                    blinkGenerator4OnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 176, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkgenerator 4 Schaltzeit", "In 20ms Schritten", 5);
                return blinkGenerator4OnTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// BlinkGenerator 4 Einschaltzeit.
        /// </summary>
        public byte BlinkGenerator4OnTime
        {
            // Value, or DefaultValue while Value is null.
            get { return BlinkGenerator4OnTimeConfigurationVariable.Value ?? BlinkGenerator4OnTimeConfigurationVariable.DefaultValue; }
            // Stores the raw byte without notification.
            set { BlinkGenerator4OnTimeConfigurationVariable.Value = value; }
        }
        /// <summary>
        /// BlinkGenerator 4 Einschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator4OnTimeMaximum
        {
            // 255 steps at 0.02 s give at most 5.1 seconds.
            get { return 255; }
        }
        public double BlinkGenerator4OnTimeMultiplier
        {
            get { return 0.02; }
        }
        public virtual void BlinkGenerator4OnTimeFactoryReset()
        {
            // Copies the default into Value.
            BlinkGenerator4OnTimeConfigurationVariable.Value = BlinkGenerator4OnTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Blinkgenerator 4 has OFF Time
        /// </summary>
        public virtual bool HasBlinkGenerator4OffTime { get { return false; } }
        /// <summary>
        /// BlinkGenerator 4 OFF Time ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator4OffTimeCv
        {
            // Null, matching HasBlinkGenerator4OffTime being false.
            get { return null; }
        }
        /// <summary>
        /// BlinkGenerator 4 Ausschaltzeit
        /// </summary>
        public byte BlinkGenerator4OffTime
        {
            // Reads 0; the written value is not kept.
            get { return 0; }
            set { OnPropertyChanged("BlinkGenerator4OffTime"); }
        }
        /// <summary>
        /// BlinkGenerator 4 Ausschaltzeit Maximalwert
        /// </summary>
        public uint BlinkGenerator4OffTimeMaximum
        {
            get { return 1; }
        }
        public double BlinkGenerator4OffTimeMultiplier
        {
            get { return 0.1; }
        }
        /// <summary>
        /// Empty because there is no off-time variable.
        /// </summary>
        public virtual void BlinkGenerator4OffTimeFactoryReset()
        {
        }
        #endregion BlinkGenerator

        #region Auto Off

        /// <summary>
        /// AutoOff  effect exists
        /// </summary>
        public bool HasAutoOffEffectTime { get { return false; } }
        /// <summary>
        /// AutoOffEffect ConfigurationVarible(n)
        /// </summary>
        public ConfigurationVariable[] AutoOffEffectTimeCv { get { return null; } }
        /// <summary>
        /// Zeitintervall in 100ms
        /// </summary>
        public byte AutoOffEffectTime
        {
            // The auto-off time has no variable behind it, matching HasAutoOffEffectTime false: it
            // always reads 0, the setter only notifies, AutoOffEffectTimeCv is null and the reset
            // is empty.
            get { return 0; }
            set { OnPropertyChanged("AutoOffEffectTime"); }
        }

        /// <summary>
        /// Maximalwert der Zeitintervalls in 100ms
        /// </summary>
        public uint AutoOffEffectTimeMaximum
        {
            get { return 1; }
        }
        public virtual void AutoOffEffectTimeFactoryReset()
        {
        }


        /// <summary>
        /// Auto Off Effekt Geschwindigkeit
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable AutoOffEffectSpeedConfigurationVariable
        {
            get
            {
                // CV 179 is fetched through Decoder in the group "Automatisch Abschalten" with
                // default 50; it is the only supported auto-off setting in this class.
                if (autoOffEffectSpeedConfigurationVariable == null)
                    autoOffEffectSpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 179, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Automatisch Abschalten", "Langsamgeschwindigkeit", 50);
                return autoOffEffectSpeedConfigurationVariable;
            }
        }
        /// <summary>
        /// Geschwindigkeit
        /// </summary>
        public virtual byte AutoOffEffectSpeed
        {
            // Value, or DefaultValue while Value is null.
            get { return AutoOffEffectSpeedConfigurationVariable.Value ?? AutoOffEffectSpeedConfigurationVariable.DefaultValue; }
            set
            {
                // Writes the raw byte, then notifies listeners of AutoOffEffectSpeed.
                AutoOffEffectSpeedConfigurationVariable.Value = value;
                OnPropertyChanged("AutoOffEffectSpeed");
            }
        }
        /// <summary>
        /// ConfigurationVarible() für die AutoOffEffekt Geschwindigkeit
        /// </summary>
        public virtual ConfigurationVariable[] AutoOffEffectSpeedCv
        {
            // New one-element array around the cached CV 179.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(AutoOffEffectSpeedConfigurationVariable, true) }; }
        }

        public virtual void AutoOffEffectSpeedFactoryReset()
        {
            // Copies the default into Value without notification.
            AutoOffEffectSpeedConfigurationVariable.Value = AutoOffEffectSpeedConfigurationVariable.DefaultValue;
        }
        #endregion Auto Off
        #region ShuntingTango
        /// <summary>
        /// Ist Tango aktiviert
        /// </summary>
        public virtual bool IsShuntingTangoEnabled
        {
            // Derived from the tango speed rather than stored: a speed of 12 reads as enabled, a
            // speed of 0 as disabled, and with CV 131 untouched the result follows its default of
            // 0.
            get { return ShuntingTangoSpeed > 0; }
            set
            {
                // Enabling writes speed 1 and so overwrites any speed set before (12 becomes 1);
                // disabling writes 0. Because it goes through ShuntingTangoSpeed, both that
                // property's and this flag's notifications are raised, whereas setting the speed
                // directly raises only the speed notification.
                ShuntingTangoSpeed = (byte) (value ? 1 : 0);
                OnPropertyChanged("IsShuntingTangoEnabled");
            }
        }
        /// <summary>
        /// CV-Werte für Tango aktivieren
        /// </summary>
        public virtual ConfigurationVariable[] IsShuntingTangoEnabledCv { get { return null; } }
        /// <summary>
        /// The flag owns no variable, so resetting it resets CV 131, which also puts the tango
        /// speed back to its default.
        /// </summary>
        public virtual void IsShuntingTangoEnabledFactoryReset()
        {
            ShuntingTangoSpeedFactoryReset();
        }
        /// <summary>
        /// Geschwindigkeit im Forward Tango Modus
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoSpeedConfigurationVariable
        {
            get
            {
                // CV 131 is fetched through DecoderInternal in the group "Rangier-Tango" with
                // default 0, so the tango reads as switched off until a speed above 0 is written.
                if (shuntingTangoSpeedConfigurationVariable == null)
                    shuntingTangoSpeedConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 131, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rangier-Tango", "Fahrstufe", 0);
                return shuntingTangoSpeedConfigurationVariable;
            }
        }

        /// <summary>
        /// Geschwindigkeit im Tango-Modus
        /// </summary>
        public virtual byte ShuntingTangoSpeed
        {
            // Value, or DefaultValue while Value is null; this number also drives
            // IsShuntingTangoEnabled.
            get { return ShuntingTangoSpeedConfigurationVariable.Value ?? ShuntingTangoSpeedConfigurationVariable.DefaultValue; }
            set
            {
                // Any value above 0 turns the tango on as seen through IsShuntingTangoEnabled.
                ShuntingTangoSpeedConfigurationVariable.Value = value;
                OnPropertyChanged("ShuntingTangoSpeed");
            }
        }
        /// <summary>
        /// ConfigurationVarible(n) für die Geschwindigkeit im Tango-Modus.
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoSpeedCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(ShuntingTangoSpeedConfigurationVariable, true) }; } 
    }

        /// <summary>
        /// Restores the default into CV 131; with default 0 this also reads the tango as disabled,
        /// and no notification is raised.
        /// </summary>
        public virtual void ShuntingTangoSpeedFactoryReset()
        {
            ShuntingTangoSpeedConfigurationVariable.Value = ShuntingTangoSpeedConfigurationVariable.DefaultValue;
        }


        /// <summary>
        /// Zeitintervall der Baugruppe im Zustand ShuntingTangoPullDisconnect
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoTimePullDisconnectConfigurationVariable
        {
            get
            {
                // PullDisconnect is backed by CV 134, labelled "Ankuppeln" in 100 ms steps, with
                // default 40, that is 40 × 100 ms = 4 seconds.
                if (shuntingTangoTimePullDisconnectConfigurationVariable == null)
                    shuntingTangoTimePullDisconnectConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 134, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rangier-Tango", "Ankuppeln Wert x 100ms", 40);
                return shuntingTangoTimePullDisconnectConfigurationVariable;
            }
        }
        /// <summary>
        /// Zeitintervall in 100ms
        /// </summary>
        public virtual byte ShuntingTangoTimePullDisconnect
        {
            // Value, or DefaultValue while Value is null.
            get { return ShuntingTangoTimePullDisconnectConfigurationVariable.Value ?? ShuntingTangoTimePullDisconnectConfigurationVariable.DefaultValue; }
            set
            {
                // Stores the raw 100 ms step count; 25 would mean 2.5 seconds.
                ShuntingTangoTimePullDisconnectConfigurationVariable.Value = value;
                OnPropertyChanged("ShuntingTangoTimePullDisconnect");
            }
        }
        /// <summary>
        /// Configuration Variable(n) Zeitintervall in 100ms
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePullDisconnectCv
        {
            // New one-element array around CV 134.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(ShuntingTangoTimePullDisconnectConfigurationVariable, true) }; }
        }

        public virtual void ShuntingTangoTimePullDisconnectFactoryReset()
        {
            // Copies the default into Value without notification.
            ShuntingTangoTimePullDisconnectConfigurationVariable.Value = ShuntingTangoTimePullDisconnectConfigurationVariable.DefaultValue;
        }
        /// <summary>
        /// Zeitintervall der Baugruppe im Zustand ShuntingTangoPullConnect
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoTimePullConnectConfigurationVariable
        {
            get
            {
                // PullConnect is backed by CV 133, labelled "Abkuppeln" in 100 ms steps, with
                // default 30, i.e. 3 seconds.
                if (shuntingTangoTimePullConnectConfigurationVariable == null)
                    shuntingTangoTimePullConnectConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 133, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rangier-Tango", "Abkuppeln Wert x 100ms", 30);
                return shuntingTangoTimePullConnectConfigurationVariable;
            }
        }
        /// <summary>
        /// Zeitintervall in 100ms
        /// </summary>
        public virtual byte ShuntingTangoTimePullConnect
        {
            // Value, or DefaultValue while Value is null.
            get { return ShuntingTangoTimePullConnectConfigurationVariable.Value ?? ShuntingTangoTimePullConnectConfigurationVariable.DefaultValue; }
            set
            {
                // Stores the raw step count, then notifies.
                ShuntingTangoTimePullConnectConfigurationVariable.Value = value;
                OnPropertyChanged("ShuntingTangoTimePullConnect");
            }
        }
        /// <summary>
        /// Configuration Variable(n) Zeitintervall in 100ms
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePullConnectCv
        {
            // New one-element array around CV 133.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(ShuntingTangoTimePullConnectConfigurationVariable, true) }; }
        }

        public virtual void ShuntingTangoTimePullConnectFactoryReset()
        {
            // Copies the default into Value.
            ShuntingTangoTimePullConnectConfigurationVariable.Value = ShuntingTangoTimePullConnectConfigurationVariable.DefaultValue;
        }
        /// <summary>
        /// Zeitintervall der Baugruppe im Zustand ShuntingTangoPush
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoTimePushConfigurationVariable
        {
            get
            {
                // Push is backed by CV 132, labelled "Kupplung frei", with default 15, i.e. 15 ×
                // 100 ms = 1.5 seconds; CVs 131 to 134 together hold the complete tango
                // configuration.
                if (shuntingTangoTimePushConfigurationVariable == null)
                    shuntingTangoTimePushConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 132, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rangier-Tango", "Kupplung frei Wert x 100ms", 15);
                return shuntingTangoTimePushConfigurationVariable;
            }
        }
        /// <summary>
        /// Zeitintervall in 100ms
        /// </summary>
        public virtual byte ShuntingTangoTimePush
        {
            // Value, or DefaultValue while Value is null.
            get { return ShuntingTangoTimePushConfigurationVariable.Value ?? ShuntingTangoTimePushConfigurationVariable.DefaultValue; }
            set
            {
                // Stores the raw step count, then notifies.
                ShuntingTangoTimePushConfigurationVariable.Value = value;
                OnPropertyChanged("ShuntingTangoTimePush");
            }
        }
        /// <summary>
        /// Configuration Variable(n) Zeitintervall in 100ms
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePushCv
        {
            // New one-element array around CV 132.
            get { return new ConfigurationVariable[] { new ConfigurationVariable(ShuntingTangoTimePushConfigurationVariable, true) }; }
        }

        public virtual void ShuntingTangoTimePushFactoryReset()
        {
            // Copies the default into Value without notification.
            ShuntingTangoTimePushConfigurationVariable.Value = ShuntingTangoTimePushConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Shunting Tango has Time PULL effect
        /// </summary>
        public virtual bool HasShuntingTangoTimePull { get; } = false;
        /// <summary>
        /// Zeitintervall der Baugruppe im Zustand ShuntingTangoPull
        /// </summary>
        public virtual byte ShuntingTangoTimePull
        {
            // The plain Pull phase has no variable, matching HasShuntingTangoTimePull false: it
            // reads 0, the setter only notifies, its Cv is null, its maximum is 1 and its reset is
            // empty.
            get { return 0; }
            set { OnPropertyChanged("ShuntingTangoTimePull"); }
        }
        /// <summary>
        /// Configuration Variable(n) Zeitintervall in 100ms
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePullCv { get; } = null;

        /// <summary>
        /// Maximalwert der Zeitintervalls in 100ms
        /// </summary>
        public virtual uint ShuntingTangoTimePullMaximum { get; } = 1;
        /// <summary>
        /// Empty because there is no Pull variable to reset.
        /// </summary>
        public virtual void ShuntingTangoTimePullFactoryReset()
        {
        }

        #endregion ShuntingTango
        /// <summary>
        /// Sound Feature vorhanden
        /// </summary>
        public virtual bool HasSound { get { return Decoder.Model.HasFeatureSolderaSound; } }
        /// <summary>
        /// Sound availability above comes from the decoder model's HasFeatureSolderaSound flag,
        /// while sound files are not offered: this flag is false and GetSoundfiles returns null, so
        /// callers must check it before iterating.
        /// </summary>
        public virtual bool HasSoundfiles { get; } = false;
        /// <summary>
        /// gibt die internen Sounddateien zurück.
        /// </summary>
        public virtual Interfaces.Project.Sound.ISoundfile[] GetSoundfiles() { return null; }
    }
}
