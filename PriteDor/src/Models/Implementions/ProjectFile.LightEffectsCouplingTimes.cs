/*
 * Exposes the project's light-effect and coupling settings, which the project file stores and
 * mirrors to the attached decoder. Each stored setting is read from File.Behavior, with a fixed
 * default when the stored value is null. Writes go to File.Behavior first and are then copied to
 * DecoderInternal when it implements the matching effect interface. Capability flags, CV arrays,
 * multipliers and maximums come only from the decoder. With no suitable decoder they fall back to
 * false, null, a fixed multiplier and 255. Factory resets assign through the same setters, so they
 * update the file and the decoder together.
 */
using Newtonsoft.Json;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : IProject
    {
        #region IFade

        /// <summary>
        /// Returns the decoder's CV array when DecoderInternal implements IFade, otherwise null.
        /// The is-pattern is already false for a null DecoderInternal, so no separate null test is
        /// needed. Callers must handle a null result.
        /// </summary>
        public ConfigurationVariable[] FadeEffectOutTimeCv
        {
            get
            {
                if (DecoderInternal is IFade decoder)
                {
                    return decoder.FadeEffectOutTimeCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Resets by assigning 30 through FadeEffectOutTime, so any side effects of that property's
        /// setter also run on reset.
        /// </summary>
        public void FadeEffectOutTimeFactoryReset() { FadeEffectOutTime = 30; }


        #endregion IFade

        #region IAutoOff

        /// <summary>
        /// Support is reported only by a decoder implementing IAutoOff. Without one this is false,
        /// but AutoOffEffectTime can still be read and written, because it lives in File.Behavior.
        /// </summary>
        public bool HasAutoOffEffectTime
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.HasAutoOffEffectTime;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored AutoOffTime, or 30 when it is null, which matches the
        /// fallback in AutoOffEffectTimeFactoryReset. Both accessors require File and File.Behavior
        /// to be non-null.
        /// </summary>
        public byte AutoOffEffectTime
        {
            get { return File.Behavior.AutoOffTime ?? 30; }
            set
            {
                // The file is written before the decoder, so the project keeps the value even when
                // no IAutoOff decoder is attached to receive it.
                File.Behavior.AutoOffTime = value;
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    decoder.AutoOffEffectTime = value;
                }
            }
        }

        /// <summary>
        /// Null unless the decoder implements IAutoOff, so a null here also means the value has no
        /// CV mapping to write.
        /// </summary>
        public ConfigurationVariable[] AutoOffEffectTimeCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectTimeCv;
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Falls back to 0.5 when no IAutoOff decoder is attached, the same fallback the auto-off
        /// speed multiplier uses.
        /// </summary>
        public double AutoOffEffectTimeMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectTimeMultiplier;
                }
                else
                {
                    return 0.5;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the largest byte. AutoOffEffectTime is a byte, so a decoder maximum
        /// above 255 cannot be reached through the setter.
        /// </summary>
        public uint AutoOffEffectTimeMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectTimeMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Unlike the other resets in this file, the reset value comes from the product definition
        /// rather than a constant, with 30 used only when that value is null or unreadable.
        /// </summary>
        public void AutoOffEffectTimeFactoryReset()
        {
            // Any exception while reading the product's stored value (for example a null
            // File.SolderaProduct or CVs) falls back to 30, the same default the getter uses. The
            // value goes through the setter, so the decoder is updated too.
            try { AutoOffEffectTime = File.SolderaProduct.CVs.AuxAutoOffTime ?? 30; } catch (Exception) { AutoOffEffectTime = 30; }
        }

        /// <summary>
        /// Reported separately from HasAutoOffEffectTime, so a decoder can support the auto-off
        /// time without the speed, or the reverse. With no IAutoOff decoder this is false.
        /// </summary>
        public bool HasAutoOffEffectSpeed
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.HasAutoOffEffectSpeed;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored AutoOffSpeed, or 50 when it is null, the same value
        /// AutoOffEffectSpeedFactoryReset assigns. The setter writes the file first, then the
        /// decoder when it implements IAutoOff.
        /// </summary>
        public byte AutoOffEffectSpeed
        {
            get { return File.Behavior.AutoOffSpeed ?? 50; }
            set
            {
                File.Behavior.AutoOffSpeed = value;
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    decoder.AutoOffEffectSpeed = value;
                }
            }
        }

        /// <summary>
        /// Null when DecoderInternal is null or does not implement IAutoOff.
        /// </summary>
        public ConfigurationVariable[] AutoOffEffectSpeedCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectSpeedCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 0.5 with no IAutoOff decoder, matching AutoOffEffectTimeMultiplier.
        /// </summary>
        public double AutoOffEffectSpeedMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectSpeedMultiplier;
                }
                else
                {
                    return 0.5;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, which matches the byte range of AutoOffEffectSpeed.
        /// </summary>
        public uint AutoOffEffectSpeedMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IAutoOff decoder)
                {
                    return decoder.AutoOffEffectSpeedMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Assigns 50 through the setter, so the file changes and an IAutoOff decoder receives the
        /// value too. A reset followed by a read returns 50, whether or not a decoder is attached.
        /// </summary>
        public void AutoOffEffectSpeedFactoryReset() { AutoOffEffectSpeed = 50; }


        #endregion IAutoOff

        #region IEnergySavingLamp

        /// <summary>
        /// False unless the decoder implements IEnergySavingLamp. This single flag covers both the
        /// brightness and the on-time settings below.
        /// </summary>
        public bool HasEnergySavingLampEffect
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.HasEnergySavingLampEffect;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored brightness, or 10 when it is null, matching the reset
        /// value. The setter writes File.Behavior, then forwards to an IEnergySavingLamp decoder.
        /// </summary>
        public byte EnergySavingLampEffectBrightness
        {
            get { return File.Behavior.EnergySavingLampEffectBrightness ?? 10; }
            set
            {
                File.Behavior.EnergySavingLampEffectBrightness = value;
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    decoder.EnergySavingLampEffectBrightness = value;
                }
            }
        }

        /// <summary>
        /// Null when there is no IEnergySavingLamp decoder.
        /// </summary>
        public ConfigurationVariable[] EnergySavingLampEffectBrightnessCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectBrightnessCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 1 here, unlike the 0.5 used by the auto-off members, so the fallback
        /// differs per setting.
        /// </summary>
        public double EnergySavingLampEffectBrightnessMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectBrightnessMultiplier;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Falls back to 255 without an IEnergySavingLamp decoder.
        /// </summary>
        public uint EnergySavingLampEffectBrightnessMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectBrightnessMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Virtual, like EnergySavingLampEffectOnTimeFactoryReset; these are the only two resets in
        /// this file that a derived class can override. The base version assigns 10 through the
        /// setter.
        /// </summary>
        public virtual void EnergySavingLampEffectBrightnessFactoryReset() { EnergySavingLampEffectBrightness = 10; }

        /// <summary>
        /// The getter returns the stored on-time, or 100 when it is null, the same value the reset
        /// assigns. Writes go to the file first, then to an IEnergySavingLamp decoder.
        /// </summary>
        public byte EnergySavingLampEffectOnTime
        {
            get { return File.Behavior.EnergySavingLampEffectOnTime ?? 100; }
            set
            {
                File.Behavior.EnergySavingLampEffectOnTime = value;
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    decoder.EnergySavingLampEffectOnTime = value;
                }
            }
        }

        /// <summary>
        /// Null when DecoderInternal is null or lacks IEnergySavingLamp.
        /// </summary>
        public ConfigurationVariable[] EnergySavingLampEffectOnTimeCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectOnTimeCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 1 without an IEnergySavingLamp decoder.
        /// </summary>
        public double EnergySavingLampEffectOnTimeMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectOnTimeMultiplier;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the byte limit of EnergySavingLampEffectOnTime.
        /// </summary>
        public uint EnergySavingLampEffectOnTimeMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IEnergySavingLamp decoder)
                {
                    return decoder.EnergySavingLampEffectOnTimeMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Virtual reset. The base version assigns 100 through the setter, so the decoder is
        /// updated when it implements IEnergySavingLamp.
        /// </summary>
        public virtual void EnergySavingLampEffectOnTimeFactoryReset() { EnergySavingLampEffectOnTime = 100; }


        #endregion IEnergySavingLamp

        #region INeonLight

        /// <summary>
        /// False unless DecoderInternal implements INeonLight. The flash count has its own flag,
        /// HasNeonLightFlashCount.
        /// </summary>
        public bool HasNeonLightEffect
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.HasNeonLightEffect;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored flash time, or 20 when it is null, matching
        /// NeonLightFlashTimeFactoryReset. Writes reach the file first, then an INeonLight decoder.
        /// </summary>
        public byte NeonLightFlashTime
        {
            get { return File.Behavior.NeonLightFlashTime ?? 20; }
            set
            {
                File.Behavior.NeonLightFlashTime = value;
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    decoder.NeonLightFlashTime = value;
                }
            }
        }

        /// <summary>
        /// Null when there is no INeonLight decoder.
        /// </summary>
        public ConfigurationVariable[] NeonLightFlashTimeCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.NeonLightFlashTimeCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The fallback of 0.01 is the smallest multiplier fallback in this file, so neon flash
        /// time uses a different scale from the other settings when no decoder supplies one.
        /// </summary>
        public double NeonLightFlashTimeMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.NeonLightFlashTimeMultiplier;
                }
                else
                {
                    return 0.01;
                }
            }
        }

        /// <summary>
        /// Falls back to 255 without an INeonLight decoder.
        /// </summary>
        public uint NeonLightFlashTimeMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.NeonLightFlashTimeMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Assigns 20 through the setter, which also forwards the value to an INeonLight decoder.
        /// </summary>
        public void NeonLightFlashTimeFactoryReset() { NeonLightFlashTime = 20; }

        /// <summary>
        /// Reported separately from HasNeonLightEffect, so a decoder with the neon effect may still
        /// not support setting the flash count. False without an INeonLight decoder.
        /// </summary>
        public bool HasNeonLightFlashCount
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.HasNeonLightFlashCount;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored flash count, or 20 when it is null, the same value the
        /// reset assigns. The setter mirrors the value to an INeonLight decoder after writing the
        /// file.
        /// </summary>
        public byte NeonLightFlashCount
        {
            get { return File.Behavior.NeonLightFlashCount ?? 20; }
            set
            {
                File.Behavior.NeonLightFlashCount = value;
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    decoder.NeonLightFlashCount = value;
                }
            }
        }

        /// <summary>
        /// Null when DecoderInternal is null or lacks INeonLight.
        /// </summary>
        public ConfigurationVariable[] NeonLightFlashCountCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.NeonLightFlashCountCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the byte limit of NeonLightFlashCount.
        /// </summary>
        public uint NeonLightFlashCountMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is INeonLight decoder)
                {
                    return decoder.NeonLightFlashCountMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Assigns 20 through the setter, so file and decoder stay in step.
        /// </summary>
        public void NeonLightFlashCountFactoryReset() { NeonLightFlashCount = 20; }


        #endregion INeonLight

        #region IFireboxesFlicker

        /// <summary>
        /// False unless DecoderInternal implements IFireboxesFlicker. This one flag covers rhythm,
        /// brightness and the max-brightness switch.
        /// </summary>
        public bool HasFireboxesFlicker
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.HasFireboxesFlicker;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored rhythm, or 1 when it is null. The setter writes
        /// File.Behavior, then forwards to an IFireboxesFlicker decoder.
        /// </summary>
        public byte FireboxesFlickerRhythm
        {
            get { return File.Behavior.FireboxesFlickerRhythm ?? 1; }
            set
            {
                File.Behavior.FireboxesFlickerRhythm = value;
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    decoder.FireboxesFlickerRhythm = value;
                }
            }
        }

        /// <summary>
        /// Null without an IFireboxesFlicker decoder.
        /// </summary>
        public ConfigurationVariable[] FireboxesFlickerRhythmCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.FireboxesFlickerRhythmCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 255 when no IFireboxesFlicker decoder is attached.
        /// </summary>
        public uint FireboxesFlickerRhythmMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.FireboxesFlickerRhythmMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored brightness, or 1 when it is null. This is a different
        /// default from the energy-saving lamp brightness, which falls back to 10.
        /// </summary>
        public byte FireboxesFlickerBrightness
        {
            get { return File.Behavior.FireboxesFlickerBrightness ?? 1; }
            set
            {
                File.Behavior.FireboxesFlickerBrightness = value;
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    decoder.FireboxesFlickerBrightness = value;
                }
            }
        }

        /// <summary>
        /// Null when DecoderInternal is null or lacks IFireboxesFlicker.
        /// </summary>
        public ConfigurationVariable[] FireboxesFlickerBrightnessCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.FireboxesFlickerBrightnessCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 1 without an IFireboxesFlicker decoder.
        /// </summary>
        public double FireboxesFlickerBrightnessMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.FireboxesFlickerBrightnessMultiplier;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the byte limit of FireboxesFlickerBrightness.
        /// </summary>
        public uint FireboxesFlickerBrightnessMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.FireboxesFlickerBrightnessMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// The getter reads a nullable bool and treats null as false. The setter writes the file,
        /// then the decoder, in the same order as the byte settings.
        /// </summary>
        public bool IsFireboxesFlickerMaxBrightness
        {
            get { return File.Behavior.IsFireboxesFlickerMaxBrightness??false; }
            set
            {
                File.Behavior.IsFireboxesFlickerMaxBrightness = value;
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    decoder.IsFireboxesFlickerMaxBrightness = value;
                }
            }
        }

        /// <summary>
        /// Null without an IFireboxesFlicker decoder. The switch keeps its own CV array, separate
        /// from the brightness CVs.
        /// </summary>
        public ConfigurationVariable[] IsFireboxesFlickerMaxBrightnessCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is IFireboxesFlicker decoder)
                {
                    return decoder.IsFireboxesFlickerMaxBrightnessCv;
                }
                else
                {
                    return null;
                }
            }
        }


        #endregion IFireboxesFlicker

        #region ICoupling

        /// <summary>
        /// False unless DecoderInternal implements ICoupling. The repeat, activating, holding and
        /// break settings each have their own flag as well.
        /// </summary>
        public bool HasCoupling
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.HasCoupling;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reported separately from HasCoupling, so a coupling decoder may still not support the
        /// repeat setting. False without an ICoupling decoder.
        /// </summary>
        public bool HasCouplingRepeat
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.HasCouplingRepeat;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored repeat count, or 1 when it is null. The setter writes
        /// File.Behavior before forwarding to an ICoupling decoder.
        /// </summary>
        public byte CouplingRepeat
        {
            get { return File.Behavior.CouplingRepeat ?? 1; }
            set
            {
                File.Behavior.CouplingRepeat = value;
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    decoder.CouplingRepeat = value;
                }
            }
        }

        /// <summary>
        /// Null when there is no ICoupling decoder.
        /// </summary>
        public ConfigurationVariable[] CouplingRepeatCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingRepeatCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the byte limit of CouplingRepeat.
        /// </summary>
        public uint CouplingRepeatMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingRepeatMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Per-setting support flag; false without an ICoupling decoder.
        /// </summary>
        public bool HasCouplingTimeActivating
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.HasCouplingTimeActivating;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored activating time, or 10 when it is null. Writes reach the
        /// file first, then an ICoupling decoder.
        /// </summary>
        public byte CouplingTimeActivating
        {
            get { return File.Behavior.CouplingTimeActivating ?? 10; }
            set
            {
                File.Behavior.CouplingTimeActivating = value;
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    decoder.CouplingTimeActivating = value;
                }
            }
        }

        /// <summary>
        /// Null when DecoderInternal is null or lacks ICoupling.
        /// </summary>
        public ConfigurationVariable[] CouplingTimeActivatingCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeActivatingCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 1 without an ICoupling decoder.
        /// </summary>
        public double CouplingTimeActivatingMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeActivatingMultiplier;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Falls back to 255 when no ICoupling decoder is attached.
        /// </summary>
        public uint CouplingTimeActivatingMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeActivatingMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Per-setting support flag for the holding time; false without an ICoupling decoder.
        /// </summary>
        public bool HasCouplingTimeHolding
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.HasCouplingTimeHolding;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored holding time, or 20 when it is null. This is twice the 10
        /// used for the activating and break times. The setter mirrors the value to an ICoupling
        /// decoder.
        /// </summary>
        public byte CouplingTimeHolding
        {
            get { return File.Behavior.CouplingTimeHolding ?? 20; }
            set
            {
                File.Behavior.CouplingTimeHolding = value;
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    decoder.CouplingTimeHolding = value;
                }
            }
        }

        /// <summary>
        /// Null without an ICoupling decoder.
        /// </summary>
        public ConfigurationVariable[] CouplingTimeHoldingCv
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeHoldingCv;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 1 without an ICoupling decoder.
        /// </summary>
        public double CouplingTimeHoldingMultiplier
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeHoldingMultiplier;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Falls back to 255, the byte limit of CouplingTimeHolding.
        /// </summary>
        public uint CouplingTimeHoldingMaximum
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.CouplingTimeHoldingMaximum;
                }
                else
                {
                    return 255;
                }
            }
        }

        /// <summary>
        /// Per-setting support flag for the break time; false when DecoderInternal is null or lacks
        /// ICoupling.
        /// </summary>
        public bool HasCouplingTimeBreak
        {
            get
            {
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    return decoder.HasCouplingTimeBreak;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored break time, or 10 when it is null, the same default as
        /// CouplingTimeActivating. The setter writes File.Behavior first, then forwards the value
        /// to an ICoupling decoder.
        /// </summary>
        public byte CouplingTimeBreak
        {
            get { return File.Behavior.CouplingTimeBreak ?? 10; }
            set
            {
                File.Behavior.CouplingTimeBreak = value;
                if (DecoderInternal != null && DecoderInternal is ICoupling decoder)
                {
                    decoder.CouplingTimeBreak = value;
                }
            }
        }

        #endregion ICoupling
    }
}
