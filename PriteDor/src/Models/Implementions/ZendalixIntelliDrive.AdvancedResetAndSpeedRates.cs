/*
 * Resets selected decoder setting groups through a DrateViaProgrammer command station, and exposes
 * a second and third pair of acceleration and deceleration rates stored in CVs 144 to 147. The
 * reset runs in order: it switches the station to programming-track mode, writes a group code to
 * CV 59 for each selected group, resets the matching part of the local decoder model, hands the
 * options to LocoProcessor, then switches back to digital track mode. Each speed rate property
 * fetches its CV object from Decoder on first use and caches it in a backing field. Value getters
 * fall back to the CV's DefaultValue while Value is null.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
        IDirectCurrent,
        IRailcom,
        IMfx,
        ISelectrix,
        IMM,
        IFunctionKeys,
        IFunctionKeyManipulation,
        IIntellimatic,
        IABC,
        IDC,
        IConstantBrakingDistance,
        IShuntingTango,
        IConnectors,
        IAdvancedConnectorSettings,
        IBlinkGenerator1,
        IFade,
        IEnergySavingLamp,
        INeonLight,
        IFireboxesFlicker,
        IExtendedBlinkGenerators,
        ICoupling,
        ISmokeUnit,
        IServo1,
        IServo2,
        IBaseControlTheory,
        IDynamicPeriode,
        IAnalog,
        ISX,
        IPID,
        IEngineDirectCurrent,
        ILissy,
        IFunctionMappings,
        IErrorLog,
        IDecoderDetail,
        IPowerManagement,
        INotifyPropertyChanged,
        ISimulation,
        IReset,
        IEngineSpeedRate2,
        IEngineSpeedRate3
    {

        #region Advanced Settings

        /// <summary>
        /// Resets each option group present in options on the programming track. Returns false when
        /// the command station is not a DrateViaProgrammer or when an uncaught step throws. An
        /// empty options array returns true without writing anything and leaves the station in PROG
        /// mode if it was switched there.
        /// </summary>
        public virtual async Task<bool> ResetAdvancedSettings(string[] options)
        {
            // Everything depends on this type check: with any other command station type, no mode
            // switch or write happens and the method ends at the final return false.
            if ((Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
            {
                // The as-cast cannot yield null here because the is-check above already matched
                // the type.
                var commandStation = (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer);

                // The 500 ms pause runs only when the mode actually changes; a station already in
                // programming mode goes straight on.
                if (commandStation.Mode != eDrateViaProgrammerPowerMode.TrackDigitalProg)
                {
                    commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                    await Task.Delay(500);
                }

                // Failures the inner catches do not swallow land here and return false. These
                // include the model resets, LocoProcessor and the mode switch. The switch back to
                // TrackDigital is then skipped, so the station stays in programming mode.
                try
                {
                    if (options.Length > 0)
                    {
                        // Options are matched by exact string. Groups are handled in a fixed order
                        // no matter how the array is ordered: basic (code 1), Railcom (2),
                        // function mapping (3), blink generators (4). Each code is written to CV
                        // 59.
                        if (Array.IndexOf(options, "resetAdvancedCvBasis") >= 0)
                        {
                            // Each write has its own try/catch, so a failed write is ignored and
                            // the next step still runs. The local model is reset even if both
                            // writes fail.
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 1);
                            }
                            catch (Exception)
                            {
                            }
                            // The same value is sent a second time, each time after a 500 ms
                            // pause, and the result of the first attempt is not checked. One group
                            // therefore takes at least about one second.
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 1);
                            }
                            catch (Exception)
                            {
                            }
                            // After the hardware writes, only the basic CV group of the in-memory
                            // model returns to factory values; other groups stay as they are
                            // unless they are selected too.
                            Decoder.ResetToBasicCvsToFactory();
                        }
                        // Group code 2. Unlike the basic branch, this one also reloads the decoder
                        // details before resetting the Railcom CVs.
                        if (Array.IndexOf(options, "resetAdvancedCvRailcom") >= 0)
                        {
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 2);
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 2);
                            }
                            catch (Exception)
                            {
                            }
                            // Decoder details are reset before the Railcom CV model reset, and the
                            // call is awaited so the two do not overlap.
                            await Decoder.ResetDecoderDetails();
                            Decoder.ResetToRailcomCvsToFactory();
                        }
                        // Group code 3, with the same double write and detail reload as the
                        // Railcom branch.
                        if (Array.IndexOf(options, "resetAdvancedCvFunctionMapping") >= 0)
                        {
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 3);
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 3);
                            }
                            catch (Exception)
                            {
                            }
                            await Decoder.ResetDecoderDetails();
                            Decoder.ResetToFunctionMappingCvsToFactory();
                        }
                        // Group code 4. This branch does not reset decoder details itself; the
                        // call after LocoProcessor covers it.
                        if (Array.IndexOf(options, "resetAdvancedCvBlinkGenerators") >= 0)
                        {
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 4);
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                await Task.Delay(500);
                                await (Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).DccConfigurationVariableProgModeWrite(59, 4);
                            }
                            catch (Exception)
                            {
                            }
                            Decoder.ResetToBlinkGeneratorsCvsToFactory();
                        }

                        // The whole options array is passed on, including strings that matched
                        // none of the four groups above.
                        await LocoProcessor.ResetAdvancedSettings(options);

                        // Runs once more after all groups, so decoder details are reset even when
                        // only the basic or blink generator group was chosen.
                        await Decoder.ResetDecoderDetails();

                        // Waits 1000 ms after the last write before switching back to the
                        // digital track, then 200 ms for the mode change to settle.
                        await Task.Delay(1000);

                        // The station ends in TrackDigital whatever mode it was in before the
                        // reset began.
                        commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigital;
                        await Task.Delay(200);
                    }
                    // Returns true even if every CV 59 write failed, because the inner catches
                    // swallow those errors. With an empty array nothing between the mode switch
                    // and here runs.
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region Factory Reset

        /// <summary>
        /// Completes with true and reads or writes no CV. The work is only a zero-length delay on a
        /// thread-pool task.
        /// </summary>
        public Task<bool> CopyActiveSettingsToFactorySettings()
        {
            var response = new TaskCompletionSource<bool>();

            // The Task.Run task itself is not returned; callers await response.Task, which
            // finishes when SetResult runs inside it.
            Task.Run(async () =>
            {
                await Task.Delay(0);
                response.SetResult(true);

            });

            return response.Task;
        }
        #endregion

        #region SpeedRate2
        /// <summary>
        /// Always true here; the property is virtual so a derived decoder can report the feature as
        /// missing.
        /// </summary>
        public virtual bool HasSpeedRateAcceleration2
        {
            get => true;
        }

        /// <summary>
        /// Created on the first get from CV 144 as an 8-bit variable. Later gets return the cached
        /// instance, so every property below shares one CV object.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateAcceleration2ConfigurationVariable
        {
            get
            {
                if (speedRateAcceleration2ConfigurationVariable == null)
                {
                    speedRateAcceleration2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 144, eConfigurationVariableType.Byte8, "Speed Rate Acceleration 2");
                }
                return speedRateAcceleration2ConfigurationVariable;
            }
        }

        /// <summary>
        /// The getter returns DefaultValue while no value is loaded. The setter stores into the
        /// shared CV object without checking it against the maximum.
        /// </summary>
        public byte SpeedRateAcceleration2
        {
            get => SpeedRateAcceleration2ConfigurationVariable.Value ?? SpeedRateAcceleration2ConfigurationVariable.DefaultValue;
            set { SpeedRateAcceleration2ConfigurationVariable.Value = value; }
        }

        /// <summary>
        /// 255 is the largest value an 8-bit CV can hold.
        /// </summary>
        public virtual uint SpeedRateAcceleration2Maximum
        {
            get => 255;
        }

        /// <summary>
        /// Each CV step scales the rate by 0.005. For example, a value of 100 gives 0.5 and the
        /// maximum of 255 gives 1.275.
        /// </summary>
        public virtual double SpeedRateAcceleration2Multiplier
        {
            get => 0.005D; // 0,5% pro CV-Wert
        }

        /// <summary>
        /// A new one-element array and wrapper are built on every get, so callers do not share the
        /// array.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedRateAcceleration2Cv
        {
            get => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateAcceleration2ConfigurationVariable, true) };
        }

        /// <summary>
        /// Copies DefaultValue into Value, so Value is no longer null afterwards and the getter
        /// returns the default through Value.
        /// </summary>
        public virtual void SpeedRateAcceleration2FactoryReset()
        {
            SpeedRateAcceleration2ConfigurationVariable.Value = SpeedRateAcceleration2ConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Always true, as with the acceleration flag; overridable.
        /// </summary>
        public virtual bool HasSpeedRateDeceleration2
        {
            get => true;
        }

        /// <summary>
        /// Same lazy caching as the acceleration rate, here for CV 145.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateDeceleration2ConfigurationVariable
        {
            get
            {
                if (speedRateDeceleration2ConfigurationVariable == null)
                {
                    speedRateDeceleration2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 145, eConfigurationVariableType.Byte8, "Speed Rate Deceleration 2");
                }
                return speedRateDeceleration2ConfigurationVariable;
            }
        }

        /// <summary>
        /// Falls back to DefaultValue while Value is null; the setter does no range check.
        /// </summary>
        public byte SpeedRateDeceleration2
        {
            get => SpeedRateDeceleration2ConfigurationVariable.Value ?? SpeedRateDeceleration2ConfigurationVariable.DefaultValue;
            set { SpeedRateDeceleration2ConfigurationVariable.Value = value; }
        }

        public virtual uint SpeedRateDeceleration2Maximum
        {
            get => 255;
        }

        /// <summary>
        /// A value of 40 gives 40 × 0.005 = 0.2.
        /// </summary>
        public virtual double SpeedRateDeceleration2Multiplier
        {
            get => 0.005D; // 0,5% pro CV-Wert
        }

        /// <summary>
        /// A fresh array is built on each get, wrapping the cached CV 145 object.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedRateDeceleration2Cv
        {
            get => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateDeceleration2ConfigurationVariable, true) };
        }
        /// <summary>
        /// Sets Value to DefaultValue for CV 145 only; the other speed rate CVs are untouched.
        /// </summary>
        public virtual void SpeedRateDeceleration2FactoryReset()
        {
            SpeedRateDeceleration2ConfigurationVariable.Value = SpeedRateDeceleration2ConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Speed Rate 3
        /// <summary>
        /// Always true here; overridable like the rate 2 flags.
        /// </summary>
        public virtual bool HasSpeedRateAcceleration3
        {
            get => true;
        }

        /// <summary>
        /// Cached on first access; this rate pair uses CV 146 for acceleration.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateAcceleration3ConfigurationVariable
        {
            get
            {
                if (speedRateAcceleration3ConfigurationVariable == null)
                {
                    speedRateAcceleration3ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 146, eConfigurationVariableType.Byte8, "Speed Rate Acceleration 3");
                }
                return speedRateAcceleration3ConfigurationVariable;
            }
        }

        /// <summary>
        /// Reads through the cached CV 146 object and falls back to its default while nothing is
        /// loaded.
        /// </summary>
        public byte SpeedRateAcceleration3
        {
            get => SpeedRateAcceleration3ConfigurationVariable.Value ?? SpeedRateAcceleration3ConfigurationVariable.DefaultValue;
            set { SpeedRateAcceleration3ConfigurationVariable.Value = value; }
        }

        public virtual uint SpeedRateAcceleration3Maximum
        {
            get => 255;
        }

        /// <summary>
        /// The maximum of 255 gives 1.275, as for rate 2.
        /// </summary>
        public virtual double SpeedRateAcceleration3Multiplier
        {
            get => 0.005D; // 0,5% pro CV-Wert
        }

        public virtual ConfigurationVariable[] SpeedRateAcceleration3Cv
        {
            get => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateAcceleration3ConfigurationVariable, true) };
        }

        /// <summary>
        /// Only CV 146 is reset to its default value.
        /// </summary>
        public virtual void SpeedRateAcceleration3FactoryReset()
        {
            SpeedRateAcceleration3ConfigurationVariable.Value = SpeedRateAcceleration3ConfigurationVariable.DefaultValue;
        }

        public virtual bool HasSpeedRateDeceleration3
        {
            get => true;
        }

        /// <summary>
        /// Deceleration 3 maps to CV 147, the last of the four consecutive speed rate CVs.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateDeceleration3ConfigurationVariable
        {
            get
            {
                if (speedRateDeceleration3ConfigurationVariable == null)
                {
                    speedRateDeceleration3ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 147, eConfigurationVariableType.Byte8, "Speed Rate Deceleration 3");
                }
                return speedRateDeceleration3ConfigurationVariable;
            }
        }

        /// <summary>
        /// The block-bodied getter behaves the same as the expression-bodied ones above.
        /// </summary>
        public byte SpeedRateDeceleration3
        {
            get
            {
                return SpeedRateDeceleration3ConfigurationVariable.Value ?? SpeedRateDeceleration3ConfigurationVariable.DefaultValue;
            }
            set { SpeedRateDeceleration3ConfigurationVariable.Value = value; }
        }

        public virtual uint SpeedRateDeceleration3Maximum
        {
            get => 255;
        }

        public virtual double SpeedRateDeceleration3Multiplier
        {
            get => 0.005D; // 0,5% pro CV-Wert
        }

        /// <summary>
        /// A new array is built on each get, wrapping the cached CV 147 object.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedRateDeceleration3Cv
        {
            get => new ConfigurationVariable[] { new ConfigurationVariable(SpeedRateDeceleration3ConfigurationVariable, true) };
        }

        /// <summary>
        /// Resetting CV 147 leaves CV 146 and the rate 2 CVs unchanged.
        /// </summary>
        public virtual void SpeedRateDeceleration3FactoryReset()
        {
            SpeedRateDeceleration3ConfigurationVariable.Value = SpeedRateDeceleration3ConfigurationVariable.DefaultValue;
        }
        #endregion
    }
}
