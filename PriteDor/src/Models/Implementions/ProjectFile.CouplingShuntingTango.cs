/*
 * Exposes a project's coupling, shunting-tango and smoke-unit settings as properties that pair a
 * value stored in File.Behavior with the decoder object held in DecoderInternal. Each value getter
 * reads File.Behavior and falls back to a fixed default when the stored value is null. Each setter
 * writes File.Behavior first, then passes the same value to DecoderInternal when it implements the
 * matching interface (ICoupling, IShuntingTango or ISmokeUnit). The Has, Cv, Multiplier and
 * Maximum members only query the decoder. The FactoryReset methods copy product values from
 * File.SolderaProduct.CVs through those setters, so both stores are updated.
 */
using PriteDor.Interfaces.Project;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject
    {
        #region Couplings
        #region Time Break
        /// <summary>
        /// Time break has no value property in this file; only its CV list and limits are
        /// forwarded. The result is null whenever DecoderInternal is not an ICoupling, so callers
        /// must handle a null array.
        /// </summary>
        public ConfigurationVariable[] CouplingTimeBreakCv => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingTimeBreakCv : null;

        /// <summary>
        /// Here and in the matching members below, the fallbacks of 1 for multipliers and 255 for
        /// maxima apply only when DecoderInternal lacks the interface. 255 equals byte.MaxValue,
        /// the top of the byte-typed values.
        /// </summary>
        public double CouplingTimeBreakMultiplier => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingTimeBreakMultiplier : 1;

        public uint CouplingTimeBreakMaximum => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingTimeBreakMaximum : 255;
        #endregion

        #region Pwm Activating
        /// <summary>
        /// Uses &amp;&amp; rather than a fallback value, so the result is false both when the
        /// decoder lacks ICoupling and when it reports the feature as absent.
        /// </summary>
        public bool HasCouplingPwmActivating => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) && decoder.HasCouplingPwmActivating;
        public byte CouplingPwmActivating
        {
            // A null stored value reads as 63, but that default is not written back, so
            // File.Behavior stays null until the setter runs.
            get => File.Behavior.CouplingPwmActivating ?? 63;
            set
            {
                // The project file is updated even when no ICoupling decoder is attached. In that
                // case the decoder update is skipped without any error.
                File.Behavior.CouplingPwmActivating = value;

                if (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder)
                {
                    decoder.CouplingPwmActivating = value;
                }
            }
        }
        public ConfigurationVariable[] CouplingPwmActivatingCv => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmActivatingCv : null;

        public double CouplingPwmActivatingMultiplier => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmActivatingMultiplier : 1;

        public uint CouplingPwmActivatingMaximum => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmActivatingMaximum : 255;
        #endregion

        #region Pwm Holding
        /// <summary>
        /// Follows the same pattern as the PWM activating group, with its own stored field and a
        /// getter default of 30.
        /// </summary>
        public bool HasCouplingPwmHolding => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) && decoder.HasCouplingPwmHolding;
        public byte CouplingPwmHolding
        {
            get => File.Behavior.CouplingPwmHolding ?? 30;
            set
            {
                File.Behavior.CouplingPwmHolding = value;

                if (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder)
                {
                    decoder.CouplingPwmHolding = value;
                }
            }
        }
        public ConfigurationVariable[] CouplingPwmHoldingCv => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmHoldingCv : null;

        public double CouplingPwmHoldingMultiplier => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmHoldingMultiplier : 1;

        public uint CouplingPwmHoldingMaximum => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingPwmHoldingMaximum : 255;
        #endregion

        #region Current Holding
        /// <summary>
        /// Shares the getter default of 30 with PWM holding, but is stored in a separate
        /// File.Behavior field, so changing one does not affect the other.
        /// </summary>
        public bool HasCouplingCurrentHolding => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) && decoder.HasCouplingCurrentHolding;
        public byte CouplingCurrentHolding
        {
            get => File.Behavior.CouplingCurrentHolding ?? 30;
            set
            {
                File.Behavior.CouplingCurrentHolding = value;

                if (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder)
                {
                    decoder.CouplingCurrentHolding = value;
                }
            }
        }
        public ConfigurationVariable[] CouplingCurrentHoldingCv => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingCurrentHoldingCv : null;

        public double CouplingCurrentHoldingMultiplier => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingCurrentHoldingMultiplier : 1;

        public uint CouplingCurrentHoldingMaximum => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.CouplingCurrentHoldingMaximum : 255;
        #endregion

        #region Interchanged
        public bool HasCouplingInterchanged => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) && decoder.HasCouplingInterchanged;
        /// <summary>
        /// A null stored value reads as false. The setter writes the file first and then the
        /// decoder, like the byte settings.
        /// </summary>
        public bool IsCouplingInterchanged
        {
            get => File.Behavior.CouplingInterchanged ?? false;
            set
            {
                File.Behavior.CouplingInterchanged = value;

                if (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder)
                {
                    decoder.IsCouplingInterchanged = value;
                }
            }
        }

        /// <summary>
        /// This boolean setting exposes only its CV list, with no multiplier or maximum.
        /// </summary>
        public ConfigurationVariable[] IsCouplingInterchangedCv => (DecoderInternal is Interfaces.Project.Effects.ICoupling decoder) ? decoder.IsCouplingInterchangedCv : null;
        #endregion
        #endregion

        #region Shunting Tango
        /// <summary>
        /// Tested against IShuntingTango, which is a separate interface from ICoupling. A decoder
        /// can therefore support either group without the other.
        /// </summary>
        public bool HasShuntingTango => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTango;

        #region IsShuntingTangoEnabled
        /// <summary>
        /// Has no stored field of its own; it is derived from and written through
        /// ShuntingTangoSpeed.
        /// </summary>
        public bool IsShuntingTangoEnabled
        {
            // A stored speed of null or 0 reads as disabled. A speed of 12 reads as enabled.
            get => (File.Behavior.ShuntingTangoSpeed ?? 0) > 0;
            set
            {
                // Setting true replaces any stored speed with 1, even when already enabled. For
                // example, a speed of 12 becomes 1. The decoder receives the boolean, not the
                // speed.
                File.Behavior.ShuntingTangoSpeed = (byte)(value == true ? 1 : 0);

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.IsShuntingTangoEnabled = value;
                }
            }
        }
        public ConfigurationVariable[] IsShuntingTangoEnabledCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.IsShuntingTangoEnabledCv : null;

        /// <summary>
        /// Virtual, so a derived class can replace the reset behaviour.
        /// </summary>
        public virtual void IsShuntingTangoEnabledFactoryReset()
        {
            try
            {
                // A product speed of 20 enables the setting, but the setter then stores speed 1.
                // Calling ShuntingTangoSpeedFactoryReset after this method restores 20. Calling it
                // in the reverse order leaves 1.
                IsShuntingTangoEnabled = (File.SolderaProduct.CVs.ShuntingTangoSpeed ?? 0) > 0;
            }
            catch (Exception)
            {
                // Any exception leads here, including a null File.SolderaProduct or an exception
                // thrown by the decoder inside the setter. The setter then runs again with false.
                IsShuntingTangoEnabled = false;
            }
        }
        #endregion

        #region Speed
        public bool HasShuntingTangoSpeed => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTangoSpeed;
        public byte ShuntingTangoSpeed
        {
            // Reads the same field as IsShuntingTangoEnabled. Setting 0 here also makes
            // IsShuntingTangoEnabled read false.
            get => File.Behavior.ShuntingTangoSpeed ?? 0;
            set
            {
                // Stores the full byte value, unlike IsShuntingTangoEnabled, which only ever
                // stores 0 or 1.
                File.Behavior.ShuntingTangoSpeed = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.ShuntingTangoSpeed = value;
                }
            }
        }
        public ConfigurationVariable[] ShuntingTangoSpeedCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoSpeedCv : null;

        /// <summary>
        /// Like the other maxima in this file, this applies no limit itself. Nothing in the setter
        /// clamps the value against it.
        /// </summary>
        public uint ShuntingTangoSpeedMaximum => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoSpeedMaximum : 255;

        public double ShuntingTangoSpeedMultiplier => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoSpeedMultiplier : 1;

        public virtual void ShuntingTangoSpeedFactoryReset()
        {
            try
            {
                // A null product value resets to 0, which also disables shunting tango. The
                // exception fallback has the same effect.
                ShuntingTangoSpeed = File.SolderaProduct.CVs.ShuntingTangoSpeed ?? 0;
            }
            catch (Exception)
            {
                ShuntingTangoSpeed = 0;
            }
        }
        #endregion

        #region Time Push
        public bool HasShuntingTangoTimePush => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTangoTimePush;
        public byte ShuntingTangoTimePush
        {
            // The default of 10 matches both fallbacks in ShuntingTangoTimePushFactoryReset. A
            // null stored value and a failed reset therefore read the same.
            get => File.Behavior.ShuntingTangoTimePush ?? 10;
            set
            {
                // The file is written before the decoder. If the decoder setter throws, the file
                // already holds the new value.
                File.Behavior.ShuntingTangoTimePush = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.ShuntingTangoTimePush = value;
                }
            }
        }
        public ConfigurationVariable[] ShuntingTangoTimePushCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePushCv : null;

        public double ShuntingTangoTimePushMultiplier => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePushMultiplier : 1;

        public uint ShuntingTangoTimePushMaximum => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePushMaximum : 255;

        public virtual void ShuntingTangoTimePushFactoryReset()
        {
            try
            {
                // Goes through the property setter, so an attached IShuntingTango decoder is
                // updated along with File.Behavior.
                ShuntingTangoTimePush = File.SolderaProduct.CVs.ShuntingTangoTimePush ?? 10;
            }
            catch (Exception)
            {
                ShuntingTangoTimePush = 10;
            }
        }
        #endregion

        #region Time Pull
        public bool HasShuntingTangoTimePull => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTangoTimePull;
        public byte ShuntingTangoTimePull
        {
            // Same default of 10 as the other shunting-tango times, each kept in its own field.
            get => File.Behavior.ShuntingTangoTimePull ?? 10;
            set
            {
                File.Behavior.ShuntingTangoTimePull = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.ShuntingTangoTimePull = value;
                }
            }
        }
        public ConfigurationVariable[] ShuntingTangoTimePullCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullCv : null;

        public double ShuntingTangoTimePullMultiplier => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullMultiplier : 1;

        public uint ShuntingTangoTimePullMaximum => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullMaximum : 255;

        public virtual void ShuntingTangoTimePullFactoryReset()
        {
            try
            {
                // A missing product value and an exception both leave 10, matching the getter
                // default.
                ShuntingTangoTimePull = File.SolderaProduct.CVs.ShuntingTangoTimePull ?? 10;
            }
            catch (Exception)
            {
                ShuntingTangoTimePull = 10;
            }
        }
        #endregion

        #region Time Pull Connect
        public bool HasShuntingTangoTimePullConnect => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTangoTimePullConnect;
        public byte ShuntingTangoTimePullConnect
        {
            // Another independent time with its own field and a default of 10.
            get => File.Behavior.ShuntingTangoTimePullConnect ?? 10;
            set
            {
                File.Behavior.ShuntingTangoTimePullConnect = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.ShuntingTangoTimePullConnect = value;
                }
            }
        }
        public ConfigurationVariable[] ShuntingTangoTimePullConnectCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullConnectCv : null;

        public double ShuntingTangoTimePullConnectMultiplier => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullConnectMultiplier : 1;

        public uint ShuntingTangoTimePullConnectMaximum => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullConnectMaximum : 255;

        public virtual void ShuntingTangoTimePullConnectFactoryReset()
        {
            try
            {
                // Like the other resets, catches every exception type, and the fallback write
                // passes through the setter again.
                ShuntingTangoTimePullConnect = File.SolderaProduct.CVs.ShuntingTangoTimePullConnect ?? 10;
            }
            catch (Exception)
            {
                ShuntingTangoTimePullConnect = 10;
            }
        }
        #endregion

        #region Time Pull Disconnect
        public bool HasShuntingTangoTimePullDisconnect => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) && decoder.HasShuntingTangoTimePullDisconnect;
        public byte ShuntingTangoTimePullDisconnect
        {
            // Same pattern as the other shunting-tango times, with a default of 10.
            get => File.Behavior.ShuntingTangoTimePullDisconnect ?? 10;
            set
            {
                File.Behavior.ShuntingTangoTimePullDisconnect = value;

                if (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder)
                {
                    decoder.ShuntingTangoTimePullDisconnect = value;
                }
            }
        }
        public ConfigurationVariable[] ShuntingTangoTimePullDisconnectCv => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullDisconnectCv : null;

        public double ShuntingTangoTimePullDisconnectMultiplier => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullDisconnectMultiplier : 1;

        public uint ShuntingTangoTimePullDisconnectMaximum => (DecoderInternal is Interfaces.Project.BrakeControl.IShuntingTango decoder) ? decoder.ShuntingTangoTimePullDisconnectMaximum : 255;

        public virtual void ShuntingTangoTimePullDisconnectFactoryReset()
        {
            try
            {
                // A null product value gives 10. If File.SolderaProduct is missing, the catch
                // below also writes 10.
                ShuntingTangoTimePullDisconnect = File.SolderaProduct.CVs.ShuntingTangoTimePullDisconnect ?? 10;
            }
            catch (Exception)
            {
                ShuntingTangoTimePullDisconnect = 10;
            }
        }
        #endregion
        #endregion

        #region Smoke unit
        /// <summary>
        /// Both Has members need DecoderInternal to be an ISmokeUnit. Each returns false otherwise.
        /// </summary>
        public bool HasSmokeUnit => (DecoderInternal is Interfaces.Project.Effects.ISmokeUnit decoder) && decoder.HasSmokeUnit;
        public bool HasSmokeUnitWaitingTime => (DecoderInternal is Interfaces.Project.Effects.ISmokeUnit decoder) && decoder.HasSmokeUnitWaitingTime;
        /// <summary>
        /// Stored as ushort rather than byte, so values above 255 fit. A null stored value reads as
        /// 30. This group exposes no multiplier, maximum or factory reset.
        /// </summary>
        public ushort SmokeUnitWaitingTime
        {
            get => File.Behavior.SmokeUnitWaitingTime ?? 30;
            set
            {
                // As elsewhere, the file keeps the value even when no ISmokeUnit decoder is
                // attached.
                File.Behavior.SmokeUnitWaitingTime = value;

                if (DecoderInternal is Interfaces.Project.Effects.ISmokeUnit decoder)
                {
                    decoder.SmokeUnitWaitingTime = value;
                }
            }
        }
        /// <summary>
        /// Returns null when DecoderInternal is not an ISmokeUnit, the same convention as the other
        /// CV lists.
        /// </summary>
        public ConfigurationVariable[] SmokeUnitWaitingTimeCv => (DecoderInternal is Interfaces.Project.Effects.ISmokeUnit decoder) ? decoder.SmokeUnitWaitingTimeCv : null;
        #endregion
    }
}
