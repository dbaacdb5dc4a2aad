/*
 * Exposes a decoder's load-control settings as typed properties backed by configuration variables.
 * It also runs a timed load-control test drive that samples motor drive values through the command
 * station into a 16-bucket histogram, and it manages the decoder's function key list, including
 * swapping two keys. Each single-value setting follows one pattern: a lazily created
 * ConfigurationVariable is cached in a backing field, a typed property reads Value and falls back
 * to DefaultValue, a Cv property wraps the variable for bulk transfer, and a FactoryReset method
 * copies DefaultValue back into Value. Function keys are built on demand from Decoder.Functions
 * and cached in functionKeys. AddFunctionKey and ToggleFunctionKey clear that cache so the next
 * lookup rebuilds it. ToggleFunctionKey does its work on a thread-pool task but blocks its caller
 * until that task has finished.
 */
using BrilaTor.Models;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Interfaces;
using BrilaTor.Exceptions;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Enums.RailCom;
using PriteDor.Views;
using PriteDor.ViewModels;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
		//
		// Zero-Band
		//

        public virtual byte LoadControlZeroHysteresis
        {
            // When Value is null the getter reports DefaultValue instead, so callers always get a
            // byte and never null.
            get { return LoadControlZeroHysteresisConfigurationVariable.Value ?? LoadControlZeroHysteresisConfigurationVariable.DefaultValue; }
            set
            {
                // The new byte goes straight into the shared configuration variable. The change
                // notification then uses the property's own name so bound views reread this
                // property rather than the variable.
                LoadControlZeroHysteresisConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(LoadControlZeroHysteresis));
            }
        }

        /// <summary>
        /// Every access builds a new array and a new wrapper around the one cached configuration
        /// variable, so callers get no shared array to mutate.
        /// </summary>
        public virtual ConfigurationVariable[] LoadControlZeroHysteresisCv
        {
            get
            {
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(LoadControlZeroHysteresisConfigurationVariable, true),
                };
            }
        }

        /// <summary>
        /// Only Value is reset here and no OnPropertyChanged for LoadControlZeroHysteresis is
        /// raised, unlike the property setter.
        /// </summary>
        public virtual void LoadControlZeroHysteresisFactoryReset()
        {
            LoadControlZeroHysteresisConfigurationVariable.Value = LoadControlZeroHysteresisConfigurationVariable.DefaultValue;
        }

		//
		// Load Control
		//

        public BrilaTor.Models.Decoders.ConfigurationVariable LoadControlSensitivityGradientConfigurationVariable
        {
            // The variable is created on the first read and cached in the backing field. Every
            // later read, the typed property and the Cv wrapper therefore all work on the same
            // instance.
            get
            {
                // The third argument is the only number that differs between these load-control
                // settings (56 here, 57 and 58 below). The two strings are the group and name
                // labels passed to DecoderInternal.
                if (loadControlSensitivityGradientConfigurationVariable == null)
                    loadControlSensitivityGradientConfigurationVariable = DecoderInternal.GetConfigurationVariable(
                        0, 0, 56, eConfigurationVariableType.Byte8,
                        "Lastregelung", "Maximum ");
                return loadControlSensitivityGradientConfigurationVariable;
            }
        }

        public virtual byte LoadControlSensitivityGradient
        {
            // The Value-or-DefaultValue read matches the other settings, so an unset variable
            // shows its default.
            get { return LoadControlSensitivityGradientConfigurationVariable.Value ?? LoadControlSensitivityGradientConfigurationVariable.DefaultValue; }
            set
            {
                // Writes go to the cached variable created by the accessor above. The first set
                // can therefore trigger the lazy creation.
                LoadControlSensitivityGradientConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(LoadControlSensitivityGradient));
            }
        }

        public virtual ConfigurationVariable[] LoadControlSensitivityGradientCv
        {
            get
            {
                // A fresh single-element array is returned on each call, as for the other
                // settings.
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(LoadControlSensitivityGradientConfigurationVariable, true),
                };
            }
        }

        public virtual void LoadControlSensitivityGradientFactoryReset()
        {
            // Restores the default without raising PropertyChanged for
            // LoadControlSensitivityGradient.
            LoadControlSensitivityGradientConfigurationVariable.Value = LoadControlSensitivityGradientConfigurationVariable.DefaultValue;
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable LoadControlPeakLoadThresholdConfigurationVariable
        {
            get
            {
                // Unlike the sensitivity variable, this call passes an extra trailing argument of
                // 100 after the labels.
                if (loadControlPeakLoadThresholdConfigurationVariable == null)
                    loadControlPeakLoadThresholdConfigurationVariable = DecoderInternal.GetConfigurationVariable(
                        0, 0, 57, eConfigurationVariableType.Byte8,
                        "Lastregelung", "Spitzenlast", 100);
                return loadControlPeakLoadThresholdConfigurationVariable;
            }
        }

        /// <summary>
        /// This get-only auto-property has no initializer, so it is false here unless a derived
        /// class overrides it.
        /// </summary>
        public virtual bool HasLoadControlPeakLoadThreshold { get; }

        public virtual byte LoadControlPeakLoadThreshold
        {
            // Falls back to DefaultValue while Value is null.
            get { return LoadControlPeakLoadThresholdConfigurationVariable.Value ?? LoadControlPeakLoadThresholdConfigurationVariable.DefaultValue; }
            set
            {
                // Stores into the cached variable and then notifies under this property's name.
                LoadControlPeakLoadThresholdConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(LoadControlPeakLoadThreshold));
            }
        }

        public virtual ConfigurationVariable[] LoadControlPeakLoadThresholdCv
        {
            get
            {
                // Wraps the single cached variable in a new array on every call.
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(LoadControlPeakLoadThresholdConfigurationVariable, true),
                };
            }
        }

        public virtual void LoadControlPeakLoadThresholdFactoryReset()
        {
            // The default is copied into Value with no change notification for the typed property.
            LoadControlPeakLoadThresholdConfigurationVariable.Value = LoadControlPeakLoadThresholdConfigurationVariable.DefaultValue;
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable LoadControlPeakLoadTimeConfigurationVariable
        {
            get
            {
                // Created once on first access with third argument 58 and the same trailing 100 as
                // the peak-load threshold variable.
                if (loadControlPeakLoadTimeConfigurationVariable == null)
                    loadControlPeakLoadTimeConfigurationVariable = DecoderInternal.GetConfigurationVariable(
                        0, 0, 58, eConfigurationVariableType.Byte8,
                        "Lastregelung", "Spitzenlast", 100);
                return loadControlPeakLoadTimeConfigurationVariable;
            }
        }

        public virtual byte LoadControlPeakLoadTime
        {
            // Reads the cached variable, or its default while no value is present.
            get { return LoadControlPeakLoadTimeConfigurationVariable.Value ?? LoadControlPeakLoadTimeConfigurationVariable.DefaultValue; }
            set
            {
                // The setter writes first and raises the change notification afterwards, so
                // listeners see the new value.
                LoadControlPeakLoadTimeConfigurationVariable.Value = value;
                OnPropertyChanged(nameof(LoadControlPeakLoadTime));
            }
        }

        public virtual ConfigurationVariable[] LoadControlPeakLoadTimeCv
        {
            get
            {
                // A new wrapper array is returned per access.
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(LoadControlPeakLoadTimeConfigurationVariable, true),
                };
            }
        }

        public virtual void LoadControlPeakLoadTimeFactoryReset()
        {
            // Resets only the variable's Value and leaves property notification to the caller.
            LoadControlPeakLoadTimeConfigurationVariable.Value = LoadControlPeakLoadTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// The test drive needs motor drive measurements and the load control test switch from the
        /// command station, so it is offered only when the command station is a
        /// DrateViaProgrammer.
        /// </summary>
        public virtual bool HasLoadControlTestDrive => Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

        /// <summary>
        /// Returns at once with a task that the background run completes itself. The result is true
        /// when the run ends normally, by time or by cancellation, and false when an exception was
        /// caught, so the returned task never faults. The token source is only polled between loop
        /// passes, so cancelling takes effect at the next check rather than interrupting an awaited
        /// measurement.
        /// </summary>
        public virtual Task<bool> StartLoadControlTestDrive(CancellationTokenSource cancellationToken, IProgressState progressState)
        {
            // Test length in seconds. It serves as the loop limit and is also inserted into the
            // user message and the log header.
            uint testWaitTime = 180;
            // The Task.Run task is not awaited or returned. Completion is reported only through
            // this source, on each path of the try/catch.
            var response = new TaskCompletionSource<bool>();
            Task.Run(async () =>
            {
                try
                {
                    // Each message is registered under a key ("General", "05", "06", "09"). Later
                    // ChangeState calls address entries by these keys, so the keys must stay in
                    // step with those calls.
                    progressState.AddInformation("General", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone, "<p>Bitte warten Sie in der Regel rundenweise bis die folgenden Anweisungen erscheinen.");
                    progressState.AddInformation("General", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone, "Sobald die folgenden Anweisungen abgarbeitet wurden, setzen Sie den Test fort.");
                    progressState.AddInformation("05", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone, string.Format("Es werden in Folge die 4 Last-Schwellen ausgelesen. Wiederholen Sie dies zumindest {0} s lang, wobei die Last stets leicht schwanken sollte.", testWaitTime));
                    progressState.AddInformation("06", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone, "Im letzten Datenpaket wird auch eine Empfehlung für die Regel-Sensibilität ausgegeben. Bitte lassen Sie den Test danach SOFORT stoppen, da die Last ansonsten die Anzeige verzerrt.");
                    progressState.AddInformation("09", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info, "<p>Hinweis: Lastschwankungen bis zu rund 5% sind als unproblematisch zu betrachten. Der öfters ausgegebene Wert ist jener der für den Spannungsgradienten verwendet wird.");

                    // The progress view is shown only after the initial messages are queued, so it
                    // opens with all of them present.
                    progressState.Show();

                    // lastMaxVoltage holds the total sample count at the last printed
                    // distribution. maxVoltages counts samples per bucket, and maxVoltageTimestamp
                    // holds the time of the last successful sample, which throttles measurement
                    // requests.
                    var lastMaxVoltage = 0;
                    var maxVoltages = new int[16];
                    var maxVoltageTimestamp = CurrentTimeMillis();

                    var testDurationTimestamp = CurrentTimeMillis();
                    // The loop runs while elapsed whole seconds plus one stay within testWaitTime
                    // and no cancellation is requested. An early break also happens once enough
                    // samples are collected.
                    while ((CurrentTimeMillis() - testDurationTimestamp) / 1000 + 1 <= testWaitTime && !cancellationToken.IsCancellationRequested)
                    {
                        // Elapsed milliseconds divided by 20 is a whole number only at exact
                        // multiples of 20 ms, so entry "05" alternates between OK and Failed as
                        // the loop runs. For example, 40 ms gives 2.0 and OK, while 41 ms gives
                        // 2.05 and Failed.
                        var testDiv = (CurrentTimeMillis() - testDurationTimestamp) / (20.0);
                        if (testDiv == (int)testDiv)
                            progressState.ChangeState("05", PriteDor.Views.PopupPages.Decoder.ProgressState.eStateType.OK);
                        else
                            progressState.ChangeState("05", PriteDor.Views.PopupPages.Decoder.ProgressState.eStateType.Failed);

                        // At most one measurement is requested per 100 ms. The timestamp moves
                        // only when a measurement arrives, so a null reply is retried on the next
                        // pass instead of waiting another 100 ms.
                        if (CurrentTimeMillis() - maxVoltageTimestamp >= 100)
                        {
                            var motorDriveMeasurement = await Decoder.Car.CommandStation.GetLocomotiveMeasurementMotorDriveValue(Decoder.Car);
                            if (motorDriveMeasurement != null)
                            {
                                var motorDrive = motorDriveMeasurement.Data.Value;
                                // Maps the drive value inversely onto 16 buckets, then rounds and
                                // clamps the result to 0..15. For example, 63 gives 0 and bucket
                                // 0, and 31 gives 32/64*16 = 8 and bucket 8. 0 gives 15.75, which
                                // rounds to 16 and is clamped to 15. 61 gives exactly 0.5, which
                                // Math.Round's default to-even rule puts in bucket 0.
                                var index = Math.Max(0, Math.Min(15, (int)Math.Round(((63.0 - motorDrive) / 64.0) * 16.0)));
                                // Only the count in the chosen bucket changes. The total over all
                                // buckets is the number of samples taken so far.
                                maxVoltages[index]++;

                                maxVoltageTimestamp = CurrentTimeMillis();
                            }
                        }

                        // The distribution is reprinted only when the total has changed and is
                        // even. Samples arrive one at a time, so this happens on every second
                        // sample: totals 2, 4, 6 print, while 3 and 5 are skipped. With no samples
                        // the total is 0 and equal to lastMaxVoltage, so nothing prints.
                        if (Math.Abs(lastMaxVoltage - maxVoltages.Sum()) >= 1 && maxVoltages.Sum() % 2 == 0)
                        {
                            // Recording the printed total keeps the same distribution from
                            // printing again on loop passes without a new sample.
                            lastMaxVoltage = maxVoltages.Sum();

                            // Produces the 16 counts from bucket 0 to 15, separated by single
                            // spaces.
                            var sb = new StringBuilder();
                            for (int i = 0; i < maxVoltages.Length; i++)
                            {
                                if (sb.Length > 0)
                                    sb.Append(" ");
                                sb.Append(maxVoltages[i]);
                            }

                            progressState.AddInformation("07", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone,
                                string.Format("Messwertverteilung: {0}", sb.ToString()));

                            {
                                // Walks the buckets from index 0 and counts only the leading empty
                                // ones. It stops at the first bucket that has samples and
                                // sets maxV to the number of leading empty buckets.
                                var maxV = 16;
                                // maxR starts at the bucket count and drops with maxV for each
                                // leading empty bucket. At the first filled bucket, maxV + maxR
                                // equals 16.
                                var maxR = maxVoltages.Length;
                                for (int i = 0; i < maxVoltages.Length; i++)
                                {
                                    if (maxVoltages[i] == 0)
                                    {
                                        maxR--;
                                        maxV--;
                                    }
                                    else
                                    {
                                        maxV = maxVoltages.Length - maxR;
                                        break;
                                    }
                                }

                                // The range runs from bucket maxV+1 to maxV+maxR, shown as step
                                // numbers and percentages of 16 with to-even rounding. For
                                // example, with three leading empty buckets, maxV is 3 and maxR is
                                // 13, which gives "Stufe 4 bis 16" and 25% to 100%.
                                progressState.AddInformation("08", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.MustBeDone,
                                    string.Format("aktueller Messbereich: Stufe {0} bis {1} bzw {2}% bis {3}%",
                                        maxV + 1, (maxV + maxR), Math.Round(((maxV + 1) / 16.0) * 100, 0, MidpointRounding.ToEven), Math.Round(((maxV + maxR) / 16.0) * 100, 0, MidpointRounding.ToEven)));
                            }
                        }

                        // A 1 ms delay yields between passes so the loop does not keep a
                        // thread-pool thread spinning while it waits for the next 100 ms sample
                        // window.
                        await Task.Delay(1);

                        // The early stop triggers once the total across all buckets reaches 16 *
                        // 500 = 8000 samples.
                        if (maxVoltages.Sum() >= 16 * 500)
                        {
                            progressState.AddInformation("10", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info, "Der Test wurde aufgrund ausreichender Messwertverteilung beended.");
                            break;
                        }
                    }

                    // Both end messages use key "10". Cancellation adds only a warning here, and
                    // the summary below is still produced from whatever samples were collected.
                    if (cancellationToken.IsCancellationRequested)
                        progressState.AddInformation("10", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Warning, "Der Test wurde auf Benutzeranforderung beendet. Fehlmessungen sind möglich.");
                    // Entry "05" is marked Finished after the loop whichever way it ended, which
                    // stops the OK/Failed alternation.
                    progressState.ChangeState("05", PriteDor.Views.PopupPages.Decoder.ProgressState.eStateType.Finished);

                    {
                        // The same space-separated distribution is built again for the log header
                        // below.
                        var sb = new StringBuilder();
                        for (int i = 0; i < maxVoltages.Length; i++)
                        {
                            if (sb.Length > 0)
                                sb.Append(" ");
                            sb.Append(maxVoltages[i]);
                        }

                        // The command station's load-control test switch is turned on before the
                        // per-bucket summary lines are added and turned off after them. If either
                        // call throws, the catch block reports the error and the result becomes
                        // false.
                        await Decoder.Car.CommandStation.SetLocomotiveLoadControlTest(Decoder.Car, true);
                        // Each line shows the bucket index, its count, the lower bound i/16*100
                        // and that bound plus 6.25, rounded to one decimal to-even. For example,
                        // bucket 1 shows 6.2% to 12.5% because the exact tie 6.25 rounds to the
                        // even 6.2. Bucket 3 shows 18.8% to 25%.
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 0, maxVoltages[0], Math.Round((0 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((0 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 1, maxVoltages[1], Math.Round((1 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((1 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 2, maxVoltages[2], Math.Round((2 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((2 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 3, maxVoltages[3], Math.Round((3 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((3 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 4, maxVoltages[4], Math.Round((4 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((4 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 5, maxVoltages[5], Math.Round((5 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((5 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 6, maxVoltages[6], Math.Round((6 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((6 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 7, maxVoltages[7], Math.Round((7 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((7 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 8, maxVoltages[8], Math.Round((8 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((8 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 9, maxVoltages[9], Math.Round((9 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((9 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 10, maxVoltages[10], Math.Round((10 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((10 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 11, maxVoltages[11], Math.Round((11 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((11 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 12, maxVoltages[12], Math.Round((12 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((12 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 13, maxVoltages[13], Math.Round((13 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((13 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 14, maxVoltages[14], Math.Round((14 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((14 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        progressState.AddInformation("13", PriteDor.Views.PopupPages.Decoder.ProgressState.eMessageType.Info,
                            string.Format("LC {0}: {1} | {2}% | {3}%", 15, maxVoltages[15], Math.Round((15 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((15 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        // Switches the test mode off again once all 16 lines are added.
                        await Decoder.Car.CommandStation.SetLocomotiveLoadControlTest(Decoder.Car, false);

                        // Logging happens only when the global command-station log is enabled. It
                        // repeats the 16 lines indented, after a header with the test length and
                        // the raw distribution.
                        if (BrilaTor.GlobalSettings.CommandStationLogEnabled)
                        {
                            BrilaTor.GlobalSettings.CommandStationLogAdd(string.Format("statistics for {0} seconds test duration : {1}", testWaitTime, sb.ToString()));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 0, maxVoltages[0], Math.Round((0 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((0 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 1, maxVoltages[1], Math.Round((1 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((1 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 2, maxVoltages[2], Math.Round((2 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((2 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 3, maxVoltages[3], Math.Round((3 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((3 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 4, maxVoltages[4], Math.Round((4 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((4 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 5, maxVoltages[5], Math.Round((5 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((5 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 6, maxVoltages[6], Math.Round((6 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((6 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 7, maxVoltages[7], Math.Round((7 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((7 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 8, maxVoltages[8], Math.Round((8 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((8 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 9, maxVoltages[9], Math.Round((9 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((9 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 10, maxVoltages[10], Math.Round((10 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((10 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 11, maxVoltages[11], Math.Round((11 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((11 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 12, maxVoltages[12], Math.Round((12 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((12 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 13, maxVoltages[13], Math.Round((13 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((13 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 14, maxVoltages[14], Math.Round((14 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((14 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                            BrilaTor.GlobalSettings.CommandStationLogAdd(
                                string.Format("    LC {0}: {1} | {2}% | {3}%", 15, maxVoltages[15], Math.Round((15 / 16.0) * 100, 1, MidpointRounding.ToEven), Math.Round((15 / 16.0) * 100 + ((100.0 / 16.0) * 1), 1, MidpointRounding.ToEven)));
                        }
                    }

                    // "General" is marked Finished before the result is set, so the view is final
                    // by the time awaiting callers resume.
                    progressState.ChangeState("General", PriteDor.Views.PopupPages.Decoder.ProgressState.eStateType.Finished);

                    response.SetResult(true);
                }
                catch (Exception exc)
                {
                    // Any failure, including one from a command-station call, is traced and shown
                    // in the progress view. The result is then set to false rather than faulting
                    // the returned task.
                    PriteDor.Helper.TraceHelper.TraceException(exc);

                    progressState.AddInformation(new PriteDor.Exceptions.ExceptionInformation(exc));
                    response.SetResult(false);
                }
            });
            return response.Task;
        }

        /// <summary>
        /// All 16 variables are created together in one array on first access and cached. Their
        /// third arguments run consecutively from 274 to 289, and their names run from "Nullwert 1"
        /// to "Nullwert 16", in array order. Unlike the single settings, the first two arguments
        /// are 255 and 8.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable[] LoadControlConfigurationConfigurationVariables
        {
            get
            {
                if (loadControlConfigurationConfigurationVariables == null)
                {
                    loadControlConfigurationConfigurationVariables = new BrilaTor.Models.Decoders.ConfigurationVariable[]
                    {
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 274, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 1"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 275, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 2"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 276, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 3"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 277, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 4"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 278, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 5"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 279, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 6"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 280, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 7"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 281, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 8"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 282, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 9"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 283, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 10"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 284, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 11"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 285, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 12"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 286, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 13"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 287, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 14"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 288, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 15"),
                    DecoderInternal.GetConfigurationVariable(
                        255, 8, 289, eConfigurationVariableType.Byte8,
                        "Lastabhängigkeit", "Nullwert 16")
                    };
                }
                return loadControlConfigurationConfigurationVariables;
            }
        }

        /// <summary>
        /// The getter builds a new 16-byte array on every read, with entry i taken from variable i
        /// or its default. Changing the returned array therefore does not change the variables.
        /// </summary>
        public byte[] LoadControlConfiguration
        {
            get
            {
                var bytes = new byte[16];

                bytes[0] = LoadControlConfigurationConfigurationVariables[0].Value ?? LoadControlConfigurationConfigurationVariables[0].DefaultValue;
                bytes[1] = LoadControlConfigurationConfigurationVariables[1].Value ?? LoadControlConfigurationConfigurationVariables[1].DefaultValue;
                bytes[2] = LoadControlConfigurationConfigurationVariables[2].Value ?? LoadControlConfigurationConfigurationVariables[2].DefaultValue;
                bytes[3] = LoadControlConfigurationConfigurationVariables[3].Value ?? LoadControlConfigurationConfigurationVariables[3].DefaultValue;
                bytes[4] = LoadControlConfigurationConfigurationVariables[4].Value ?? LoadControlConfigurationConfigurationVariables[4].DefaultValue;
                bytes[5] = LoadControlConfigurationConfigurationVariables[5].Value ?? LoadControlConfigurationConfigurationVariables[5].DefaultValue;
                bytes[6] = LoadControlConfigurationConfigurationVariables[6].Value ?? LoadControlConfigurationConfigurationVariables[6].DefaultValue;
                bytes[7] = LoadControlConfigurationConfigurationVariables[7].Value ?? LoadControlConfigurationConfigurationVariables[7].DefaultValue;
                bytes[8] = LoadControlConfigurationConfigurationVariables[8].Value ?? LoadControlConfigurationConfigurationVariables[8].DefaultValue;
                bytes[9] = LoadControlConfigurationConfigurationVariables[9].Value ?? LoadControlConfigurationConfigurationVariables[9].DefaultValue;
                bytes[10] = LoadControlConfigurationConfigurationVariables[10].Value ?? LoadControlConfigurationConfigurationVariables[10].DefaultValue;
                bytes[11] = LoadControlConfigurationConfigurationVariables[11].Value ?? LoadControlConfigurationConfigurationVariables[11].DefaultValue;
                bytes[12] = LoadControlConfigurationConfigurationVariables[12].Value ?? LoadControlConfigurationConfigurationVariables[12].DefaultValue;
                bytes[13] = LoadControlConfigurationConfigurationVariables[13].Value ?? LoadControlConfigurationConfigurationVariables[13].DefaultValue;
                bytes[14] = LoadControlConfigurationConfigurationVariables[14].Value ?? LoadControlConfigurationConfigurationVariables[14].DefaultValue;
                bytes[15] = LoadControlConfigurationConfigurationVariables[15].Value ?? LoadControlConfigurationConfigurationVariables[15].DefaultValue;

                return bytes;
            }
            set
            {
                // Input that is null or not exactly 16 bytes long is ignored without an error.
                // Valid input is copied element by element into the matching variables, and no
                // change notification is raised.
                if (value != null && value.Length == 16)
                {
                    LoadControlConfigurationConfigurationVariables[0].Value = value[0];
                    LoadControlConfigurationConfigurationVariables[1].Value = value[1];
                    LoadControlConfigurationConfigurationVariables[2].Value = value[2];
                    LoadControlConfigurationConfigurationVariables[3].Value = value[3];
                    LoadControlConfigurationConfigurationVariables[4].Value = value[4];
                    LoadControlConfigurationConfigurationVariables[5].Value = value[5];
                    LoadControlConfigurationConfigurationVariables[6].Value = value[6];
                    LoadControlConfigurationConfigurationVariables[7].Value = value[7];
                    LoadControlConfigurationConfigurationVariables[8].Value = value[8];
                    LoadControlConfigurationConfigurationVariables[9].Value = value[9];
                    LoadControlConfigurationConfigurationVariables[10].Value = value[10];
                    LoadControlConfigurationConfigurationVariables[11].Value = value[11];
                    LoadControlConfigurationConfigurationVariables[12].Value = value[12];
                    LoadControlConfigurationConfigurationVariables[13].Value = value[13];
                    LoadControlConfigurationConfigurationVariables[14].Value = value[14];
                    LoadControlConfigurationConfigurationVariables[15].Value = value[15];
                }
            }
        }

        public ConfigurationVariable[] LoadControlConfigurationCv
        {
            get
            {
                // The wrappers keep the same order as the cached array, so entry i always refers
                // to the variable with index i.
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[0], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[1], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[2], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[3], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[4], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[5], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[6], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[7], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[8], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[9], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[10], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[11], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[12], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[13], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[14], true),
                    new ConfigurationVariable(LoadControlConfigurationConfigurationVariables[15], true),
                };
            }
        }

		//
		// Functions
		//

        public override IFunctionKey AddFunctionKey(byte number)
        {
            // If a key with this number already exists it is returned, and no duplicate function
            // is added.
            var functionKey = GetFunctionKey(number);
            if (functionKey != null)
                return functionKey;

            // A new function starts with a null third argument and the generic function icon.
            var function = new BrilaTor.Models.Decoders.Function(Decoder, number, null, BrilaTor.Enums.RailCom.eFunctionIcon.Function);
            // The new function joins Decoder.Functions, and the cache is dropped and rebuilt so
            // the returned key is one of the keys that later lookups return.
            Decoder.Functions.Add(function);
            functionKeys = null;
            InitFunctionKeys();

            return GetFunctionKey(number);
        }

        /// <summary>
        /// The cache is built only while functionKeys is null, with one key per entry of
        /// Decoder.Functions in list order. A change to Decoder.Functions is not picked up until
        /// something resets functionKeys.
        /// </summary>
        private void InitFunctionKeys()
        {
            if (functionKeys == null)
            {
                var collection = new List<SmartDecoderXP5_1FunctionKey>();
                foreach (var function in Decoder.Functions)
                {
                    collection.Add(new SmartDecoderXP5_1FunctionKey(this, function));
                }

                functionKeys = collection.ToArray();
            }
        }

        /// <summary>
        /// Returns the cached array itself, not a copy.
        /// </summary>
        public override IFunctionKey[] GetFunctionKeys()
        {
            InitFunctionKeys();
            return functionKeys;
        }

        /// <summary>
        /// The search is linear by Number and returns the first match. It returns null when no
        /// function has that number.
        /// </summary>
        public IFunctionKey GetFunctionKey(byte number)
        {
            InitFunctionKeys();
            for (int i = 0; i < functionKeys.Length; i++)
            {
                if (functionKeys[i].Number == number)
                    return functionKeys[i];
            }

            return null;
        }

        /// <summary>
        /// Swapping keys is always offered for this decoder.
        /// </summary>
        public override bool CanToggleFunctionKey => true;

        /// <summary>
        /// Candidates are every other key by number whose own CanToggleFunctionKey is true. The key
        /// passed in must not be null, because its Number is read for each comparison.
        /// </summary>
        public override IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey)
        {
            var list = new List<IFunctionKey>();

            // This local array shadows the functionKeys field and comes from GetFunctionKeys, so
            // the cache is built before the loop.
            var functionKeys = GetFunctionKeys();
            for (int x = 0; x < functionKeys.Length; x++)
            {
                if (functionKey.Number != functionKeys[x].Number && functionKeys[x].CanToggleFunctionKey)
                {
                    list.Add(functionKeys[x]);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Warnings are returned as message keys. When there are none the method returns null, not
        /// an empty array, so callers must check for null.
        /// </summary>
        public override string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            var list = new List<string>();

            // The direct-current warning needs both flags to differ. For example, one key that is
            // enabled and capable paired with one that is neither triggers it. A capable but
            // disabled key paired with an enabled, capable one does not.
            if (functionKey1.EnabledAtDirectCurrent != functionKey2.EnabledAtDirectCurrent
                && functionKey1.CanEnabledAtDirectCurrent != functionKey2.CanEnabledAtDirectCurrent)
            {
                list.Add("dialog.functionKeySwapWarningDirectCurrent");
            }
            // The type test binds tighter than the inequality, so this warns when exactly one of
            // the two keys implements the RailCom function interface. The mfx check below works
            // the same way.
            if (functionKey1 is IRailcomFunction != functionKey2 is IRailcomFunction)
            {
                list.Add("dialog.functionKeySwapWarningRailcom");
            }
            if (functionKey1 is IMfxFunction != functionKey2 is IMfxFunction)
            {
                list.Add("dialog.functionKeySwapWarningMfx");
            }

            // Warnings from the loco processor are appended after this class's own checks. The
            // returned array is read for its Length without a null check.
            var values = LocoProcessor.GetToggleFunctionKeyWarnings(functionKey1, functionKey2);
            if (values.Length > 0)
            {
                list.AddRange(values);
            }

            if (list.Count == 0)
                return null;

            return list.ToArray();
        }

        /// <summary>
        /// The swap runs on a thread-pool task while the caller blocks until that task's finally
        /// block cancels the local token source. An exception inside the task therefore ends the
        /// work early, but it is not rethrown here: the call returns normally once the token is
        /// cancelled.
        /// </summary>
        public override void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            var cts = new CancellationTokenSource();
            Task.Run(async () =>
            {
                try
                {
                // Swapping works on complex mappings, so a simple mapping is converted first. If
                // the conversion fails, the thrown exception skips every change below.
                if (!IsComplexMappingEnabled)
                {
                    if (!(await ConvertSimpleMappingToComplexMapping()))
                        throw new Exception();
                }

                // Automatic writing is switched off so the many changes below are collected
                // instead of being written one at a time. It is switched back on only when direct
                // writing is enabled.
                Decoder.AutomaticWriteConfigurationVariable = false;
                // Each complex block mapping swaps the two keys itself. Other mapping types are
                // left unchanged.
                foreach (var functionMapping in GetFunctionMappings())
                {
                    if (functionMapping is SmartDecoderXP5_1FunctionMappingComplexBlock)
                        (functionMapping as SmartDecoderXP5_1FunctionMappingComplexBlock).ToggleFunctionKey(functionKey1, functionKey2);
                }

                // The direct-current flags are exchanged only when they differ, because exchanging
                // equal values would change nothing.
                if (functionKey1.EnabledAtDirectCurrent && !functionKey2.EnabledAtDirectCurrent)
                {
                    functionKey1.EnabledAtDirectCurrent = false;
                    functionKey2.EnabledAtDirectCurrent = true;
                }
                else if (!functionKey1.EnabledAtDirectCurrent && functionKey2.EnabledAtDirectCurrent)
                {
                    functionKey1.EnabledAtDirectCurrent = true;
                    functionKey2.EnabledAtDirectCurrent = false;
                }

                // The names are exchanged through a temporary variable.
                var name = functionKey2.Name;
                functionKey2.Name = functionKey1.Name;
                functionKey1.Name = name;

                // RailCom properties are exchanged only when both keys support them. The flag
                // records that IsFunctionMoment has already been exchanged here.
                var hasSetRailcomIcon = false;
                if (functionKey1 is IRailcomFunction && functionKey2 is IRailcomFunction)
                {
                    var fk1 = functionKey1 as IRailcomFunction;
                    var fk2 = functionKey2 as IRailcomFunction;

                    var type = fk2.FunctionRailComType;
                    var isInverse = fk2.IsFunctionInverse;
                    var isMoment = fk2.IsFunctionMoment;
                    var railcomIcon = fk2.FunctionRailComIcon;

                    fk2.FunctionRailComType = fk1.FunctionRailComType;
                    fk2.IsFunctionInverse = fk1.IsFunctionInverse;
                    fk2.IsFunctionMoment = fk1.IsFunctionMoment;
                    fk2.FunctionRailComIcon = fk1.FunctionRailComIcon;

                    fk1.FunctionRailComType = type;
                    fk1.IsFunctionInverse = isInverse;
                    fk1.IsFunctionMoment = isMoment;
                    fk1.FunctionRailComIcon = railcomIcon;

                    hasSetRailcomIcon = true;
                }
                if (functionKey1 is IMfxFunction && functionKey2 is IMfxFunction)
                {
                    var fk1 = functionKey1 as IMfxFunction;
                    var fk2 = functionKey2 as IMfxFunction;

                    var mfxIcon = fk2.FunctionMfxIcon;
                    fk2.FunctionMfxIcon = fk1.FunctionMfxIcon;
                    fk1.FunctionMfxIcon = mfxIcon;

                    // IsFunctionMoment is skipped when the RailCom branch already exchanged it,
                    // because exchanging it a second time would put the original values back.
                    if (!hasSetRailcomIcon)
                    {
                        var isMoment = fk2.IsFunctionMoment;
                        fk2.IsFunctionMoment = fk1.IsFunctionMoment;
                        fk1.IsFunctionMoment = isMoment;
                    }
                }

                // With direct writing enabled, the pending changes are written and automatic
                // writing is turned back on. Otherwise the changes stay pending and automatic
                // writing stays off, while the decoder details below are stored in both cases.
                if (Datastore.IsWriteCvDirectEnabled)
                {
                    await Decoder.WriteChangedConfigurationVariables();
                    Decoder.AutomaticWriteConfigurationVariable = true;
                }
                await Decoder.StoreDecoderDetails();

                // Regenerate Map
                functionKeys = null;
                }
                finally
                {
                    // Automatic writing is restored on failure too, but only when direct writing
                    // is enabled. Cancelling the token source always happens last, so the blocked
                    // caller is always released.
                    if (Datastore.IsWriteCvDirectEnabled)
                        Decoder.AutomaticWriteConfigurationVariable = true;
                    cts.Cancel();
                }
            });

            // The calling thread blocks here until the worker's finally block signals the token's
            // wait handle.
            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });
        }

    }
}
