/*
 * Exposes a project's brake settings (ABC braking, DC braking and constant braking distance) as
 * one set of properties on the partial project class. Capability flags, CV lists, multipliers and
 * maxima are read from DecoderInternal when it implements IABC, IDC or IConstantBrakingDistance,
 * with fixed fallbacks when it does not. Setting values are kept in File.Behavior, and each setter
 * writes there first and then copies the value to the decoder if the decoder supports that brake
 * type. The FactoryReset methods go through these setters, so a reset updates both the stored file
 * and the decoder.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject
    {
        /// <summary>
        /// Upper limit for the ABC voltage difference, taken from the decoder; 255 is the fallback
        /// when DecoderInternal is not an IABC.
        /// </summary>
        public uint AbcBrakeVoltageDifferenceMaximum
        {
            get
            {
                // The pattern match both tests the decoder type and binds it, so a null
                // DecoderInternal also takes the fallback branch.
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return 255;
                else
                    return decoder.AbcBrakeVoltageDifferenceMaximum;
            }
        }
        /// <summary>
        /// True only when the decoder implements IABC and reports ABC brake speed support; any
        /// other decoder gives false.
        /// </summary>
        public bool HasAbcBrakeSpeed
        {
            get
            {
                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    return decoder.HasAbcBrakeSpeed;
                else
                    return false;
            }
        }
        /// <summary>
        /// Unlike the capability flags, the value lives in the project file, so it can be read and
        /// edited even with no ABC-capable decoder attached.
        /// </summary>
        public byte AbcBrakeSpeed
        {
            get
            {
                // An unset stored speed reads as 30.
                return File.Behavior.AbcBrakeSpeed.GetValueOrDefault(30);
            }
            set
            {
                // Storing before mirroring keeps the file as the source of truth, and the value is
                // still saved when the decoder lacks ABC support.
                File.Behavior.AbcBrakeSpeed = value;

                // Only decoders that implement IABC get the value; for other decoders the change
                // stays in the file alone.
                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC B)
                    B.AbcBrakeSpeed = value;
            }
        }
        /// <summary>
        /// Restores the speed to the product's CV default through the AbcBrakeSpeed setter, so both
        /// file and decoder change.
        /// </summary>
        public void AbcBrakeSpeedFactoryReset()
        {
            try
            {
                // A product CV table entry with no value gives 30, the same default the getter
                // uses.
                AbcBrakeSpeed = File.SolderaProduct.CVs.AbcBrakeSpeed.GetValueOrDefault(30);
            }
            catch (Exception)
            {
                // Any exception while reading the product defaults, for example when
                // SolderaProduct or its CVs is null, falls back to 8 rather than 30.
                AbcBrakeSpeed = 8;
            }
        }
        /// <summary>
        /// Capability flag for the ABV option; false unless the decoder is an IABC that reports
        /// support.
        /// </summary>
        public bool HasAbcUseAbv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcUseAbv;
            }
        }
        /// <summary>
        /// The choice is kept in the file as the enum's name, written by the setter with ToString.
        /// </summary>
        public eConnectorLogical AbcUseAbv
        {
            get
            {
                // A stored value that yields no enum reads as ABV_NO, which is also the value the
                // factory reset writes.
                return (eConnectorLogical?)File.Behavior.AbcUseAbv ?? eConnectorLogical.ABV_NO;
            }
            set
            {
                // Storing as text means the file keeps the enum name, not its numeric value.
                File.Behavior.AbcUseAbv = value.ToString();

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.AbcUseAbv = value;
            }
        }
        /// <summary>
        /// Options offered for the ABV setting; an empty array, not null, when the decoder has no
        /// ABC support, so callers can enumerate it without a null check.
        /// </summary>
        public eConnectorLogical[] AbcUseAbvPossibility
        {
            get
            {
                // Returns a new empty array on each read in the fallback case.
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return new eConnectorLogical[] { };
                else
                    return decoder.AbcUseAbvPossibility;
            }
        }
        /// <summary>
        /// CV list behind the ABV setting; null when the decoder is not an IABC, unlike the empty
        /// array returned for the options.
        /// </summary>
        public ConfigurationVariable[] AbcUseAbvCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.AbcUseAbvCv;
            }
        }
        /// <summary>
        /// Resets through the setter, so the decoder is updated as well as the file.
        /// </summary>
        public void AbcUseAbvFactoryReset()
        {
            AbcUseAbv = eConnectorLogical.ABV_NO;
        }
        public bool HasAbcShuttleTrainControl
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcShuttleTrainControl;
            }
        }
        /// <summary>
        /// Shuttle-train control flag kept in the file; an unset value reads as false.
        /// </summary>
        public bool IsAbcShuttleTrainControlEnabled
        {
            get
            {
                return File.Behavior.AbcShuttleTrainControlEnabled.GetValueOrDefault();
            }
            set
            {
                // Written to the file whether or not the decoder supports ABC.
                File.Behavior.AbcShuttleTrainControlEnabled = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcShuttleTrainControlEnabled = value;
            }
        }
        /// <summary>
        /// Null here means the decoder is not an IABC, so callers must check before using the CV
        /// list.
        /// </summary>
        public ConfigurationVariable[] IsAbcShuttleTrainControlEnabledCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcShuttleTrainControlEnabledCv;
            }
        }
        public void IsAbcShuttleTrainControlEnabledFactoryReset()
        {
            IsAbcShuttleTrainControlEnabled = false;
        }
        /// <summary>
        /// Capability flag for switching ABC off in the direction of travel; false for decoders
        /// without IABC.
        /// </summary>
        public bool HasAbcDisabledInDirectionOfTravel
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcDisabledInDirectionOfTravel;
            }
        }
        /// <summary>
        /// Unset stored value reads as false.
        /// </summary>
        public bool IsAbcDisabledInDirectionOfTravel
        {
            get
            {
                return File.Behavior.IsAbcDisabledInDirectionOfTravel.GetValueOrDefault();
            }
            set
            {
                File.Behavior.IsAbcDisabledInDirectionOfTravel = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcDisabledInDirectionOfTravel = value;
            }
        }
        public ConfigurationVariable[] IsAbcDisabledInDirectionOfTravelCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcDisabledInDirectionOfTravelCv;
            }
        }
        public void IsAbcDisabledInDirectionOfTravelFactoryReset()
        {
            IsAbcDisabledInDirectionOfTravel = false;
        }
        public bool HasAbcDisabledAgainstDirectionOfTravel
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcDisabledAgainstDirectionOfTravel;
            }
        }
        /// <summary>
        /// This flag differs from its sibling: an unset stored value reads as true, not false.
        /// </summary>
        public bool IsAbcDisabledAgainstDirectionOfTravel
        {
            get
            {
                // With nothing stored, the getter gives true, yet the factory reset below writes
                // false, so the value after a reset is not the unset default.
                return File.Behavior.IsAbcDisabledAgainstDirectionOfTravel.GetValueOrDefault(true);
            }
            set
            {
                File.Behavior.IsAbcDisabledAgainstDirectionOfTravel = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcDisabledAgainstDirectionOfTravel = value;
            }
        }
        public ConfigurationVariable[] IsAbcDisabledAgainstDirectionOfTravelCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcDisabledAgainstDirectionOfTravelCv;
            }
        }
        /// <summary>
        /// Writes false through the setter, which then stores an explicit false in the file.
        /// </summary>
        public void IsAbcDisabledAgainstDirectionOfTravelFactoryReset()
        {
            IsAbcDisabledAgainstDirectionOfTravel = false;
        }
        public bool HasAbcSlowSpeed
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcSlowSpeed;
            }
        }
        /// <summary>
        /// Capability flag for slow travel at a stop track; false for decoders without IABC.
        /// </summary>
        public bool HasAbcDriveSlowAtStopTrack
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcDriveSlowAtStopTrack;
            }
        }
        /// <summary>
        /// Stored in the file; an unset value reads as false.
        /// </summary>
        public bool IsAbcDriveSlowAtStopTrack
        {
            get
            {
                return File.Behavior.AbcDriveSlowAtStopTrack.GetValueOrDefault();
            }
            set
            {
                File.Behavior.AbcDriveSlowAtStopTrack = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcDriveSlowAtStopTrack = value;
            }
        }
        public ConfigurationVariable[] IsAbcDriveSlowAtStopTrackCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcDriveSlowAtStopTrackCv;
            }
        }
        /// <summary>
        /// Resets the stop-track slow-drive flag to false through its setter.
        /// </summary>
        public void IsAbcDriveSlowStStopTrackFactoryReset()
        {
            IsAbcDriveSlowAtStopTrack = false;
        }
        /// <summary>
        /// Polarity choice for slow speed on the left track, kept in the file; unset reads as
        /// false.
        /// </summary>
        public bool IsAbcSlowSpeedLeftTrackPositiv
        {
            get
            {
                return File.Behavior.AbcSlowSpeedLeftTrackPositiv.GetValueOrDefault();
            }
            set
            {
                File.Behavior.AbcSlowSpeedLeftTrackPositiv = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcSlowSpeedLeftTrackPositiv = value;
            }
        }
        public ConfigurationVariable[] IsAbcSlowSpeedLeftTrackPositivCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcSlowSpeedLeftTrackPositivCv;
            }
        }
        public void IsAbcSlowSpeedLeftTrackPositivFactoryReset()
        {
            IsAbcSlowSpeedLeftTrackPositiv = false;
        }
        /// <summary>
        /// Right-track counterpart of the left-track polarity flag, with the same false default and
        /// same write-through setter.
        /// </summary>
        public bool IsAbcSlowSpeedRightTrackPositiv
        {
            get
            {
                return File.Behavior.AbcSlowSpeedRightTrackPositiv.GetValueOrDefault();
            }
            set
            {
                File.Behavior.AbcSlowSpeedRightTrackPositiv = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.IsAbcSlowSpeedRightTrackPositiv = value;
            }
        }
        public ConfigurationVariable[] IsAbcSlowSpeedRightTrackPositivCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.IsAbcSlowSpeedRightTrackPositivCv;
            }
        }
        public void IsAbcSlowSpeedRightTrackPositivFactoryReset()
        {
            IsAbcSlowSpeedRightTrackPositiv = false;
        }
        /// <summary>
        /// CV list for the ABC brake speed; null when the decoder is not an IABC.
        /// </summary>
        public ConfigurationVariable[] AbcBrakeSpeedCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.AbcBrakeSpeedCv;
            }
        }
        /// <summary>
        /// Scale factor reported by the decoder for the brake speed value.
        /// </summary>
        public double AbcBrakeSpeedMultiplier
        {
            get
            {
                // Fallback factor when no ABC-capable decoder is present.
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return 0.1098;
                else
                    return decoder.AbcBrakeSpeedMultiplier;
            }
        }
        /// <summary>
        /// Largest allowed ABC brake speed; 255 when the decoder is not an IABC.
        /// </summary>
        public uint AbcBrakeSpeedMaximum
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return 255;
                else
                    return decoder.AbcBrakeSpeedMaximum;
            }
        }
        public bool HasAbcWaitTimeOnDirectionChange
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return false;
                else
                    return decoder.HasAbcWaitTimeOnDirectionChange;
            }
        }
        /// <summary>
        /// Wait time on direction change, stored in the file with the same write-through pattern as
        /// the brake speed.
        /// </summary>
        public byte AbcWaitTimeOnDirectionChange
        {
            get
            {
                // An unset stored value reads as 30.
                return File.Behavior.AbcWaitTimeOnDirectionChange.GetValueOrDefault(30);
            }
            set
            {
                File.Behavior.AbcWaitTimeOnDirectionChange = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder)
                    decoder.AbcWaitTimeOnDirectionChange = value;
            }
        }
        /// <summary>
        /// Writes 30 directly, with no lookup in the product defaults, unlike the brake speed
        /// reset.
        /// </summary>
        public void AbcWaitTimeOnDirectionChangeFactoryReset()
        {
            AbcWaitTimeOnDirectionChange = 30;
        }
        public ConfigurationVariable[] AbcWaitTimeOnDirectionChangeCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return null;
                else
                    return decoder.AbcWaitTimeOnDirectionChangeCv;
            }
        }
        /// <summary>
        /// Scale factor for the wait time; 1 when the decoder is not an IABC.
        /// </summary>
        public double AbcWaitTimeOnDirectionChangeMultiplier
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return 1;
                else
                    return decoder.AbcWaitTimeOnDirectionChangeMultiplier;
            }
        }
        /// <summary>
        /// Largest allowed wait time; 255 when the decoder is not an IABC.
        /// </summary>
        public uint AbcWaitTimeOnDirectionChangeMaximum
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IABC decoder))
                    return 255;
                else
                    return decoder.AbcWaitTimeOnDirectionChangeMaximum;
            }
        }

        /// <summary>
        /// DC braking uses the IDC interface instead of IABC, so a decoder may support one brake
        /// type without the other.
        /// </summary>
        public bool HasDcBrakeControl
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder))
                    return false;
                else
                    return decoder.HasDcBrakeControl;
            }
        }
        /// <summary>
        /// Combined DC switch derived from the two direction flags; it has no stored value of its
        /// own.
        /// </summary>
        public bool IsDcBrakeEnabled
        {
            get
            {
                // True if either direction is on, for example in-direction true and contrariwise
                // false gives true.
                return IsDcBrakeInDirection || IsDcBrakeContrariwiseDirection;
            }
            set
            {
                // The chained assignment runs the contrariwise setter first and then the
                // in-direction setter, so each writes the file and the decoder before the overall
                // flag goes to the decoder.
                IsDcBrakeInDirection = IsDcBrakeContrariwiseDirection = value;

                // The decoder also gets the combined flag, on top of the two per-direction values
                // already sent by the setters above.
                if (DecoderInternal is Interfaces.Project.BrakeControl.IDC DCBC)
                    DCBC.IsDcBrakeEnabled = value;
            }
        }
        public void IsDcBrakeEnabledFactoryReset()
        {

        }
        /// <summary>
        /// CV list for the combined DC switch; null when the decoder is not an IDC.
        /// </summary>
        public ConfigurationVariable[] IsDcBrakeEnabledCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder))
                    return null;
                else
                    return decoder.IsDcBrakeEnabledCv;
            }
        }
        /// <summary>
        /// DC braking in the direction of travel; an unset stored value reads as true.
        /// </summary>
        public bool IsDcBrakeInDirection
        {
            get
            {
                // Defaulting to true makes IsDcBrakeEnabled read as enabled for a file that stores
                // neither direction.
                return File.Behavior.IsDcBrakeInDirection.GetValueOrDefault(true);
            }
            set
            {
                File.Behavior.IsDcBrakeInDirection = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder)
                    decoder.IsDcBrakeInDirection = value;
            }
        }
        public ConfigurationVariable[] IsDcBrakeInDirectionCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder))
                    return null;
                else
                    return decoder.IsDcBrakeInDirectionCv;
            }
        }
        /// <summary>
        /// Restores the in-direction flag from the product's CV defaults through the setter.
        /// </summary>
        public void IsDcBrakeInDirectionFactoryReset()
        {
            try
            {
                // A product entry with no value gives false here, while the getter's unset default
                // is true.
                IsDcBrakeInDirection = File.SolderaProduct.CVs.IsDcBrakeInDirection.GetValueOrDefault();
            }
            catch (Exception)
            {
                IsDcBrakeInDirection = false;
            }
        }
        public bool HasDcBrakeContrariwiseDirection
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder))
                    return false;
                else
                    return decoder.HasDcBrakeContrariwiseDirection;
            }
        }
        /// <summary>
        /// DC braking against the direction of travel; like the in-direction flag, unset reads as
        /// true.
        /// </summary>
        public bool IsDcBrakeContrariwiseDirection
        {
            get
            {
                return File.Behavior.IsDcBrakeContrariwiseDirection.GetValueOrDefault(true);
            }
            set
            {
                File.Behavior.IsDcBrakeContrariwiseDirection = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder)
                    decoder.IsDcBrakeContrariwiseDirection = value;
            }
        }
        public ConfigurationVariable[] IsDcBrakeContrariwiseDirectionCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IDC decoder))
                    return null;
                else
                    return decoder.IsDcBrakeContrariwiseDirectionCv;
            }
        }
        /// <summary>
        /// Same reset pattern as the in-direction flag: product default, then false on any
        /// exception.
        /// </summary>
        public void IsDcBrakeContrariwiseDirectionFactoryReset()
        {
            try
            {
                IsDcBrakeContrariwiseDirection = File.SolderaProduct.CVs.IsDcBrakeContrariwiseDirection.GetValueOrDefault();
            }
            catch (Exception)
            {
                IsDcBrakeContrariwiseDirection = false;
            }
        }
        /// <summary>
        /// Constant braking distance has its own interface, IConstantBrakingDistance, separate from
        /// ABC and DC.
        /// </summary>
        public bool HasConstantBrakingDistance
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IConstantBrakingDistance decoder))
                    return false;
                else
                    return decoder.HasConstantBrakingDistance;
            }
        }
        /// <summary>
        /// Enabled state is derived from the speed threshold and not stored as a separate flag.
        /// </summary>
        public bool IsConstantBrakingDistanceEnabled
        {
            get
            {
                // Any threshold above zero counts as enabled, for example a threshold of 40 reads
                // as true.
                return ConstantBrakingDistanceSpeedThreshold > 0;
            }
            set
            {
                // Enabling writes threshold 1 and disabling writes 0, so setting true on a
                // threshold of 40 replaces it with 1.
                ConstantBrakingDistanceSpeedThreshold = (byte)(value ? 1 : 0);

                // The activation sources below are only changed when the decoder supports constant
                // braking distance; otherwise only the threshold changes.
                if (DecoderInternal is Interfaces.Project.BrakeControl.IConstantBrakingDistance C)
                {
                    C.IsConstantBrakingDistanceEnabled = value;

                    // Each activation source is set both in the project and on the decoder, and
                    // only if the decoder offers that source.
                    if (C.HasConstantBrakingDistanceActivatingSpeed0)
                    {
                        IsConstantBrakingDistanceActivatingSpeed0 = value;
                        C.IsConstantBrakingDistanceActivatingSpeed0 = value;
                    }
                    if (C.HasConstantBrakingDistanceActivatingDcc)
                    {
                        IsConstantBrakingDistanceActivatingDcc = value;
                        C.IsConstantBrakingDistanceActivatingDcc = value;
                    }
                    // The ABC source follows the decoder's own ABC support and enabled state, not
                    // the project's stored ABC values.
                    if (DecoderInternal is Interfaces.Project.BrakeControl.IABC ABC && ABC.HasAbcBrakeControl && ABC.IsAbcEnabled)
                    {
                        IsConstantBrakingDistanceActivatingAbc = value;
                        C.IsConstantBrakingDistanceActivatingAbc = value;
                    }
                    // Likewise, the DC source is only switched when the decoder supports DC
                    // braking and reports it enabled.
                    if (DecoderInternal is Interfaces.Project.BrakeControl.IDC DC && DC.HasDcBrakeControl && DC.IsDcBrakeEnabled)
                    {
                        IsConstantBrakingDistanceActivatingDc = value;
                        C.IsConstantBrakingDistanceActivatingDc = value;
                    }
                }
            }
        }
        /// <summary>
        /// CV list for the constant braking distance switch; null when the decoder is not an
        /// IConstantBrakingDistance.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceEnabledCv
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IConstantBrakingDistance decoder))
                    return null;
                else
                    return decoder.IsConstantBrakingDistanceEnabledCv;
            }
        }
        /// <summary>
        /// Disabling through the setter also clears each activation source the decoder supports.
        /// </summary>
        public void IsConstantBrakingDistanceEnabledFactoryReset()
        {
            IsConstantBrakingDistanceEnabled = false;
        }
        /// <summary>
        /// Capability flag for activation at speed zero; false unless the decoder is an
        /// IConstantBrakingDistance reporting support.
        /// </summary>
        public bool HasConstantBrakingDistanceActivatingSpeed0
        {
            get
            {
                if (!(DecoderInternal is Interfaces.Project.BrakeControl.IConstantBrakingDistance decoder))
                    return false;
                else
                    return decoder.HasConstantBrakingDistanceActivatingSpeed0;
            }
        }
    }
}
