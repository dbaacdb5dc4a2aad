using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Sound;
using System;

namespace PriteDor.Models.Implementions
{
  public partial class ProjectFile : IControlTheoryXP5_1
  {
    /// <summary>
    /// Gapless mode maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing2Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing2Maximum : 255;

    /// <summary>
    /// Gapless mode information.
    /// </summary>
    public string SoundStageAlternativeProcessing2Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing2Information : string.Empty;

    /// <summary>
    /// Gapless mode reset.
    /// </summary>
    public void SoundStageAlternativeProcessing2Reset()
    {
      // Goes through the property setter, so both the project file and the decoder receive 0.
      SoundStageAlternativeProcessing2 = 0;
    }

    /// <summary>
    /// Returns if decoder has automatic sound stage looping
    /// </summary>
    public bool HasSoundStageAlternativeProcessing3
    {
      get
      {
        // Without a decoder that implements ISoundStageAlternativeProcessing this reports false.
        // The maximums then default to 255, the information to an empty string and the CVs to
        // null.
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing3;
        return false;
      }
    }

    /// <summary>
    /// Sends automatic sound stage looping to the decoder.
    /// </summary>
    public byte SoundStageAlternativeProcessing3
    {
      // An empty project value reads as 0, the same value the reset writes.
      get => File.Behavior.Sound.AlternativeProcessing3.GetValueOrDefault();
      set
      {
        // The project file is written first and the decoder second, so the stored value is kept
        // even if the decoder call throws. The decoder is skipped when it lacks
        // ISoundStageAlternativeProcessing.
        File.Behavior.Sound.AlternativeProcessing3 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing3 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing3Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing3Cv : null;

    /// <summary>
    /// Gets the automatic sound stage looping maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing3Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing3Maximum : 255;

    /// <summary>
    /// Gets the automatic sound stage looping information.
    /// </summary>
    public string SoundStageAlternativeProcessing3Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing3Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 3.
    /// </summary>
    public void SoundStageAlternativeProcessing3Reset()
    {
      // Goes through the setter, so the project file and any decoder that supports it are both set
      // to 0.
      SoundStageAlternativeProcessing3 = 0;
    }

    /// <summary>
    /// Returns if decoder has sound stage alternative processing 4.
    /// </summary>
    public bool HasSoundStageAlternativeProcessing4
    {
      get
      {
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing4;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets sound stage alternative processing 4.
    /// </summary>
    public byte SoundStageAlternativeProcessing4
    {
      get => File.Behavior.Sound.AlternativeProcessing4.GetValueOrDefault();
      set
      {
        // Project file first, then the decoder when it implements
        // ISoundStageAlternativeProcessing, as for processing 3.
        File.Behavior.Sound.AlternativeProcessing4 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing4 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing4Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing4Cv : null;

    /// <summary>
    /// Gets the sound stage alternative processing 4 maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing4Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing4Maximum : 255;

    /// <summary>
    /// Gets the sound stage alternative processing 4 information.
    /// </summary>
    public string SoundStageAlternativeProcessing4Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing4Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 4.
    /// </summary>
    public void SoundStageAlternativeProcessing4Reset()
    {
      SoundStageAlternativeProcessing4 = 0;
    }

    /// <summary>
    /// Returns if decoder has sound stage alternative processing 5.
    /// </summary>
    public bool HasSoundStageAlternativeProcessing5
    {
      get
      {
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing5;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets sound stage alternative processing 5.
    /// </summary>
    public byte SoundStageAlternativeProcessing5
    {
      get => File.Behavior.Sound.AlternativeProcessing5.GetValueOrDefault();
      set
      {
        // Project file first, then the decoder when it implements
        // ISoundStageAlternativeProcessing, as for processing 3.
        File.Behavior.Sound.AlternativeProcessing5 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing5 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing5Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing5Cv : null;

    /// <summary>
    /// Gets the sound stage alternative processing 5 maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing5Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing5Maximum : 255;

    /// <summary>
    /// Gets the sound stage alternative processing 5 information.
    /// </summary>
    public string SoundStageAlternativeProcessing5Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing5Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 5.
    /// </summary>
    public void SoundStageAlternativeProcessing5Reset()
    {
      SoundStageAlternativeProcessing5 = 0;
    }

    /// <summary>
    /// Returns if decoder has sound stage alternative processing 6.
    /// </summary>
    public bool HasSoundStageAlternativeProcessing6
    {
      get
      {
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing6;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets sound stage alternative processing 6.
    /// </summary>
    public byte SoundStageAlternativeProcessing6
    {
      get => File.Behavior.Sound.AlternativeProcessing6.GetValueOrDefault();
      set
      {
        // Project file first, then the decoder when it implements
        // ISoundStageAlternativeProcessing, as for processing 3.
        File.Behavior.Sound.AlternativeProcessing6 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing6 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing6Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing6Cv : null;

    /// <summary>
    /// Gets the sound stage alternative processing 6 maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing6Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing6Maximum : 255;

    /// <summary>
    /// Gets the sound stage alternative processing 6 information.
    /// </summary>
    public string SoundStageAlternativeProcessing6Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing6Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 6.
    /// </summary>
    public void SoundStageAlternativeProcessing6Reset()
    {
      SoundStageAlternativeProcessing6 = 0;
    }

    /// <summary>
    /// Returns if decoder has sound stage alternative processing 7.
    /// </summary>
    public bool HasSoundStageAlternativeProcessing7
    {
      get
      {
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing7;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets sound stage alternative processing 7.
    /// </summary>
    public byte SoundStageAlternativeProcessing7
    {
      get => File.Behavior.Sound.AlternativeProcessing7.GetValueOrDefault();
      set
      {
        // Project file first, then the decoder when it implements
        // ISoundStageAlternativeProcessing, as for processing 3.
        File.Behavior.Sound.AlternativeProcessing7 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing7 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing7Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing7Cv : null;

    /// <summary>
    /// Gets the sound stage alternative processing 7 maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing7Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing7Maximum : 255;

    /// <summary>
    /// Gets the sound stage alternative processing 7 information.
    /// </summary>
    public string SoundStageAlternativeProcessing7Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing7Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 7.
    /// </summary>
    public void SoundStageAlternativeProcessing7Reset()
    {
      SoundStageAlternativeProcessing7 = 0;
    }

    /// <summary>
    /// Returns if decoder has sound stage alternative processing 8.
    /// </summary>
    public bool HasSoundStageAlternativeProcessing8
    {
      get
      {
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) return decoder.HasSoundStageAlternativeProcessing8;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets sound stage alternative processing 8.
    /// </summary>
    public byte SoundStageAlternativeProcessing8
    {
      get => File.Behavior.Sound.AlternativeProcessing8.GetValueOrDefault();
      set
      {
        // Project file first, then the decoder when it implements
        // ISoundStageAlternativeProcessing, as for processing 3.
        File.Behavior.Sound.AlternativeProcessing8 = value;
        if (DecoderInternal is ISoundStageAlternativeProcessing decoder) decoder.SoundStageAlternativeProcessing8 = value;
      }
    }

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] SoundStageAlternativeProcessing8Cv => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing8Cv : null;

    /// <summary>
    /// Gets the sound stage alternative processing 8 maximum.
    /// </summary>
    public uint SoundStageAlternativeProcessing8Maximum => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing8Maximum : 255;

    /// <summary>
    /// Gets the sound stage alternative processing 8 information.
    /// </summary>
    public string SoundStageAlternativeProcessing8Information => (DecoderInternal is ISoundStageAlternativeProcessing decoder) ? decoder.SoundStageAlternativeProcessing8Information : string.Empty;

    /// <summary>
    /// Resets sound stage alternative processing 8.
    /// </summary>
    public void SoundStageAlternativeProcessing8Reset()
    {
      SoundStageAlternativeProcessing8 = 0;
    }

    /// <summary>
    /// Gets if train use base control theory, on every decoder is control theory enabled.
    /// </summary>
    public bool HasBaseControlTheory
    {
      get
      {
        // Without a decoder that implements IBaseControlTheory this reports false, and the Has and
        // Cv members below fall back to false and null in the same way.
        if (DecoderInternal is IBaseControlTheory decoder) return decoder.HasBaseControlTheory;
        return false;
      }
    }

    /// <summary>
    /// Gets or sets control theory enabled status.
    /// </summary>
    public bool IsControlTheoryEnabled
    {
      // An empty project value reads as enabled, which matches the value that
      // IsControlTheoryEnabledFactoryReset writes.
      get => File.Behavior.MotorControlTheory.Enabled.GetValueOrDefault(true);
      set
      {
        // The decoder is written before the project file, so if the decoder call throws, the
        // project file keeps its old value.
        if (DecoderInternal is IBaseControlTheory decoder) decoder.IsControlTheoryEnabled = value;
        File.Behavior.MotorControlTheory.Enabled = value;
      }
    }

    /// <summary>
    /// Control theory enabled status.
    /// </summary>
    public bool HasControlTheoryEnabled => (DecoderInternal is IBaseControlTheory decoder) ? decoder.HasControlTheoryEnabled : false;

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] IsControlTheoryEnabledCv => (DecoderInternal is IBaseControlTheory decoder) ? decoder.IsControlTheoryEnabledCv : null;

    /// <summary>
    /// Control theory enabled status factory reset.
    /// </summary>
    public void IsControlTheoryEnabledFactoryReset()
    {
      // The factory value is fixed here and is not read from the product CVs, unlike the offset
      // and gap resets.
      IsControlTheoryEnabled = true;
    }

    /// <summary>
    /// Gets if train use control theory offset.
    /// </summary>
    public bool HasControlTheoryOffset => (DecoderInternal is IBaseControlTheory decoder) ? decoder.HasControlTheoryOffset : false;

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] ControlTheoryOffsetCv => (DecoderInternal is IBaseControlTheory decoder) ? decoder.ControlTheoryOffsetCv : null;

    /// <summary>
    /// Control theory offset maximum.
    /// </summary>
    public uint ControlTheoryOffsetMaximum => (DecoderInternal is IBaseControlTheory decoder) ? decoder.ControlTheoryOffsetMaximum : 255;

    /// <summary>
    /// Control theory factory reset.
    /// </summary>
    public void ControlTheoryOffsetFactoryReset()
    {
      try
      {
        // The default comes from the product's CV defaults, and 6 is used when the product has no
        // value for it.
        ControlTheoryOffset = File.SolderaProduct.CVs.MotorControlTheoryOffset.GetValueOrDefault(6);
      }
      catch (Exception)
      {
        // Any exception while reading the product defaults, such as a missing product or CV block,
        // falls back to the same 6 as the no-value case.
        ControlTheoryOffset = 6;
      }
    }

    /// <summary>
    /// Gets if train use control theory measurement between EMF measurements.
    /// </summary>
    public bool HasControlTheoryMeasurementGapEMF => (DecoderInternal is IBaseControlTheory decoder) ? decoder.HasControlTheoryMeasurementGapEMF : false;

    /// <summary>
    /// ConfigurationVariables (CVs)
    /// </summary>
    public ConfigurationVariable[] ControlTheoryMeasurementGapEMFCv => (DecoderInternal is IBaseControlTheory decoder) ? decoder.ControlTheoryMeasurementGapEMFCv : null;

    /// <summary>
    /// Control theory measurement between EMF measurements maximum.
    /// </summary>
    public uint ControlTheoryMeasurementGapEMFMaximum => (DecoderInternal is IBaseControlTheory decoder) ? decoder.ControlTheoryMeasurementGapEMFMaximum : 255;

    /// <summary>
    /// Control theory measurement between EMF measurements multiplier.
    /// </summary>
    public double ControlTheoryMeasurementGapEMFMultiplier => (DecoderInternal is IBaseControlTheory decoder) ? decoder.ControlTheoryMeasurementGapEMFMultiplier : 1d;

    /// <summary>
    /// Control theory factory reset.
    /// </summary>
    public void ControlTheoryMeasurementGapEMFFactoryReset()
    {
      try
      {
        // The default comes from the product's CV defaults, and 8 is used when the product has no
        // value for it.
        ControlTheoryMeasurementGapEMF = File.SolderaProduct.CVs.MotorControlTheoryMeasurementGapEMF.GetValueOrDefault(8);
      }
      catch (Exception)
      {
        // Same fallback as the no-value case, so a failed lookup and an empty one end in the same
        // value.
        ControlTheoryMeasurementGapEMF = 8;
      }
    }

    /// <summary>
    /// Gets or sets if control theory dynamic duty cycle is enabled.
    /// </summary>
    public bool IsControlTheoryDynamicPeriodeEnabled
    {
      // An empty project value reads as enabled.
      get => File.Behavior.MotorControlTheory.IsDynamicPeriodeEnabled.GetValueOrDefault(true);
      set
      {
        // Decoder before project file, as for the other control theory setters. The sound setters
        // in this file use the opposite order.
        if (DecoderInternal is IDynamicPeriode decoder) decoder.IsControlTheoryDynamicPeriodeEnabled = value;
        File.Behavior.MotorControlTheory.IsDynamicPeriodeEnabled = value;
      }
    }

    /// <summary>
    /// Control theory sets default.
    /// </summary>
    public virtual void IsControlTheoryDynamicPeriodeEnabledFactoryReset()
    {
      // Virtual, so a derived project type can supply its own default. The other resets in this
      // file are not virtual.
      try
      {
        // With no product value stored this resolves to false, while the getter treats a missing
        // project value as true, so a reset can change what the page showed before it.
        IsControlTheoryDynamicPeriodeEnabled = File.SolderaProduct.CVs.MotorControlTheoryIsDynamicPeriodeEnabled.GetValueOrDefault();
      }
      catch (Exception)
      {
        // Any exception while reading the product defaults (for example a missing product or CV
        // block) falls back to false, matching the no-value case on the line above.
        IsControlTheoryDynamicPeriodeEnabled = false;
      }
    }

    /// <summary>
    /// Control theory dynamic duty cycle duration.
    /// </summary>
    public byte ControlTheoryDynamicPeriodeDuration
    {
      // An empty project value reads as 40, the same as the factory default used below.
      get => File.Behavior.MotorControlTheory.DynamicPeriodeDuration.GetValueOrDefault(40);
      set
      {
        // The decoder is written before the project file, so if the decoder call throws, the
        // project file keeps its old value.
        if (DecoderInternal is IDynamicPeriode decoder) decoder.ControlTheoryDynamicPeriodeDuration = value;
        File.Behavior.MotorControlTheory.DynamicPeriodeDuration = value;
      }
    }

    /// <summary>
    /// Control theory current duty cycle duration factory reset.
    /// </summary>
    public void ControlTheoryDynamicPeriodeDurationFactoryReset()
    {
      try
      {
        // Uses the product default, or 40 when it is not set. 40 is also what the getter reports
        // while the project value is empty.
        ControlTheoryDynamicPeriodeDuration = File.SolderaProduct.CVs.MotorControlTheoryDynamicPeriodeDuration.GetValueOrDefault(40);
      }
      catch (Exception)
      {
        // Any exception while reading the product defaults ends in the same 40.
        ControlTheoryDynamicPeriodeDuration = 40;
      }
    }

    /// <summary>
    /// Control theory dynamic duty cycle speed dependent mode.
    /// </summary>
    public bool HasControlTheoryDynamicPeriodeSpeedDependent => (decoderInternal is IDynamicPeriode) ? ((IDynamicPeriode)DecoderInternal).HasControlTheoryDynamicPeriodeSpeedDependent : false;

    /// <summary>
    /// Control theory dynamic duty cycle speed dependent mode.
    /// </summary>
    public bool IsControlTheoryDynamicPeriodeSpeedDependentEnabled
    {
      // Speed-dependent mode has no stored flag of its own: it is on exactly when the minimum
      // speed is non-zero, so writing the minimum speed elsewhere also switches this mode.
      get => ControlTheoryDynamicPeriodeMinimumSpeed != 0;
      set
      {
        // The decoder is told first, then the minimum speed is written through its own property,
        // so the project file is only changed after the decoder call returns.
        if (DecoderInternal is IDynamicPeriode decoder) decoder.IsControlTheoryDynamicPeriodeSpeedDependentEnabled = value;
        // Enabling stores a minimum speed of 10 and disabling stores 0, which keeps the getter
        // above consistent. Setting true again overwrites any other minimum speed with 10.
        ControlTheoryDynamicPeriodeMinimumSpeed = (byte)(value ? 10 : 0);
      }
    }

    /// <summary>
    /// Control theory sets default.
    /// </summary>
    public void IsControlTheoryDynamicPeriodeSpeedDependentEnabledFactoryReset()
    {
      // Factory state means a minimum speed of 0.
      IsControlTheoryDynamicPeriodeSpeedDependentEnabled = false;
    }
  }
}
