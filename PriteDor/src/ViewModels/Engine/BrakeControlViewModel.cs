/*
 * Binds the brake settings of one decoder object to the screen and runs a live test of the
 * constant braking distance. Most properties check at run time whether CurrentObject implements
 * IABC, IDC, IHLU or IConstantBrakingDistance, then read or write the matching member, or return a
 * fixed default when it does not. Setters write only while IsLoaded is true, then raise change
 * notifications for each shown value the write may affect. Setting IsLoaded to true subscribes to
 * the decoder's PropertyChanged and, for a DrateViaProgrammer command station, to its sensor
 * events; setting it to false removes both and stops a running test. The test runs on its own
 * thread and shares one flag with the halt button and the sensor handler, while the speed and
 * direction controls write the app's TemporaryCar speed directly.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Engine
{
	public class BrakeControlViewModel : BaseViewModel
	{
		/// <summary>
		/// Newest sensor state passed to SensorStateChangedProcess. The worker thread reads it only
		/// after it takes the lock, so when states arrive in a burst only the latest one is
		/// applied.
		/// </summary>
		private bool sensorStateChangedLastState = false;
		/// <summary>
		/// True from the moment a worker thread is started until that thread takes the lock. While
		/// it is true, further sensor events only overwrite sensorStateChangedLastState and start
		/// no second thread.
		/// </summary>
		private bool sensorStateChangedProcessing = false;
		/// <summary>
		/// Hand-made lock between worker threads. It stays held while one thread applies a state
		/// change and then waits 400 ms, so applied changes are at least that far apart.
		/// </summary>
		private bool sensorStateChangedLocked = false;
		/// <summary>
		/// Backing field for IsConstantBrakingDistanceTestExpand. It is kept in this view model
		/// only and is never written to the decoder.
		/// </summary>
		private bool isConstantBrakingDistanceTestExpand = false;

		/// <summary>
		/// Sensors the user can pick as the test trigger. Their order sets the order of
		/// ConstantBrakingDistanceTestTriggerValues after its leading "none" entry. Each enum name
		/// is appended to "label.automatic" to build its translation key.
		/// </summary>
		private eDrateViaProgrammerSensor[] constantBrakingDistanceTestTriggerValues =
		{
			eDrateViaProgrammerSensor.TRACK_L,
			eDrateViaProgrammerSensor.TRACK_M,
			eDrateViaProgrammerSensor.TRACK_PWR,
			eDrateViaProgrammerSensor.TRACK_R,
		};

		/// <summary>
		/// Source of the running test. Each code path here treats a non-null, not yet cancelled
		/// source as "test running". A new source is made on every start; the old one is only
		/// cancelled.
		/// </summary>
		private CancellationTokenSource cancellationTokenConstantBrakingDistanceTest = null;
		/// <summary>
		/// Passed by ref into ConstantBrakingDistanceTest, so the test thread and this view model
		/// use this one field. The halt command and the sensor handler flip it, and every start and
		/// stop sets it to false. ConstantBrakingDistanceTestHaltBackgroundColor is derived from
		/// it.
		/// </summary>
		private bool cancellationTokenConstantBrakingDistanceTestEnabled = false;
		/// <summary>
		/// Cached test direction. It stays null until the Direction getter first reads it from
		/// TemporaryCar, or until the Direction setter stores a value.
		/// </summary>
		private eDirections? direction = null;
		/// <summary>
		/// Cached test speed step. It stays null until first read from TemporaryCar. Every stop
		/// sets it to 0, so the getter then reports 0 without reading the car again.
		/// </summary>
		private byte? constantBrakingDistanceTestSpeed = null;
		/// <summary>
		/// Chosen trigger sensor; null means none. While it is null,
		/// DrateViaProgrammer_SensorStateChanged ignores every sensor event.
		/// </summary>
		private eDrateViaProgrammerSensor? constantBrakingDistanceTestTriggerValue = null;

		/// <summary>
		/// The object whose brake settings are edited. It is typed as object because each feature
		/// group is found by an interface check, not by a fixed class.
		/// </summary>
		public object CurrentObject { get; private set; }

		/// <summary>
		/// Only stores the object, sets the title and builds the commands. No event is subscribed
		/// here; that waits until IsLoaded is set to true, and setting it false removes the
		/// subscriptions again.
		/// </summary>
		public BrakeControlViewModel(object currentObject)
		{
			CurrentObject = currentObject;
			Title = BrilaTor.Translation.Translation.GetTranslation("title.brakeControl");

			ResetCommand = new Command(OnResetCommand);

			ConstantBrakingDistanceTestToggleDirectionCommand = new Command(OnConstantBrakingDistanceTestToggleDirectionCommand);
			ConstantBrakingDistanceTestHaltCommand = new Command(OnConstantBrakingDistanceTestHaltCommand);
			ConstantBrakingDistanceTestStopCommand = new Command(OnConstantBrakingDistanceTestStopCommand);
		}

		/// <summary>
		/// Ties the event subscriptions and the test to the page's loaded state. The getter only
		/// passes the base value through.
		/// </summary>
		public override bool IsLoaded
		{
			get
			{
				return base.IsLoaded;
			}

			set
			{
				// The base value is set first so that the getters re-read by the notifications
				// below already see the new loaded state. IsAbcEnabled, IsDcBrakeEnabled,
				// IsHluEnabled and IsConstantBrakingDistanceEnabled return true while not loaded.
				base.IsLoaded = value;

				// Init parameter and data
				if (CurrentObject is INotifyPropertyChanged)
				{
					// Null when CurrentObject is not a BaseDecoder; the sensor subscription below
					// is then skipped.
					Models.Implementions.BaseDecoder baseDecoder = CurrentObject as Models.Implementions.BaseDecoder;

					if (value == true)
					{
						(CurrentObject as INotifyPropertyChanged).PropertyChanged += CurrentObject_PropertyChanged;

						// These four getters report true until loaded. Raising them now replaces
						// that placeholder with the decoder's real values.
						OnPropertyChanged("IsAbcEnabled");
						OnPropertyChanged("IsConstantBrakingDistanceEnabled");
						OnPropertyChanged("IsDcBrakeEnabled");
						OnPropertyChanged("IsHluEnabled");

						// Only a DrateViaProgrammer command station is hooked for
						// SensorStateChanged here. With any other station the test gets no sensor
						// trigger, but the halt button still works.
						if (baseDecoder != null && baseDecoder.Decoder.Car.CommandStation is DrateViaProgrammer)
						{
							((baseDecoder.Decoder.Car.CommandStation as DrateViaProgrammer) as DrateViaProgrammer).SensorStateChanged += DrateViaProgrammer_SensorStateChanged;
						}
					}
					else
					{
						(CurrentObject as INotifyPropertyChanged).PropertyChanged -= CurrentObject_PropertyChanged;

						// The unsubscription mirrors the subscription above. Without it, the
						// command station's event would keep calling this view model after the
						// page is gone.
						if (baseDecoder != null && baseDecoder.Decoder.Car.CommandStation is DrateViaProgrammer)
						{
							((baseDecoder.Decoder.Car.CommandStation as DrateViaProgrammer) as DrateViaProgrammer).SensorStateChanged -= DrateViaProgrammer_SensorStateChanged;
						}

						// Same stop sequence as closing the test panel. It cancels the test,
						// clears the shared flag, sets the cached speed to 0 and sends speed 0
						// with direction Any, so the locomotive does not keep running after the
						// page closes.
						if (cancellationTokenConstantBrakingDistanceTest != null && cancellationTokenConstantBrakingDistanceTest.IsCancellationRequested == false)
						{
							cancellationTokenConstantBrakingDistanceTest.Cancel();
							cancellationTokenConstantBrakingDistanceTestEnabled = false;
							constantBrakingDistanceTestSpeed = 0;

							// Only a Locomotive has a Speed to set. For any other car, only the
							// cached value and the notification change.
							if (((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
							{
								((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, BrilaTor.Enums.eDirections.Any);
							}

							OnPropertyChanged("ConstantBrakingDistanceTestSpeed");
						}
					}
				}
			}
		}

		/// <summary>
		/// Can be called from the thread that raises the command station event. It goes on only
		/// while a test is running and a trigger sensor is chosen, and only for events from that
		/// sensor.
		/// </summary>
		private void DrateViaProgrammer_SensorStateChanged(object sender, DrateViaProgrammer.DrateViaProgrammerSensorStateChangedEventArgs e)
		{
			if (cancellationTokenConstantBrakingDistanceTest != null && cancellationTokenConstantBrakingDistanceTest.IsCancellationRequested == false && constantBrakingDistanceTestTriggerValue.HasValue)
			{
				// Compares the event's sensor with the nullable field. The HasValue check above
				// rules out the null case.
				if (e.Sensor == constantBrakingDistanceTestTriggerValue)
				{
					SensorStateChangedProcess(e.State);
				}
			}
		}

		/// <summary>
		/// Throttles sensor changes before they reach the shared test flag. Example: true arrives
		/// and is applied, and the lock is held 400 ms. Then false arrives at 100 ms and starts a
		/// second thread that waits for the lock. Then true arrives at 200 ms and only overwrites
		/// the last state. When the lock frees, the waiting thread sees true, which equals the
		/// flag, so the brief false is dropped.
		/// </summary>
		private void SensorStateChangedProcess(bool state)
		{
			// Save last state
			sensorStateChangedLastState = state;

			// If change of sensor state process is running, return
			if (sensorStateChangedProcessing == true)
			{
				// A thread is already queued. It will read the state just saved above, so no
				// second thread is needed.
				return;
			}

			// Set state
			sensorStateChangedProcessing = true;

			// Start in thread
			new Thread(new ThreadStart(async () =>
			{
				// If is locked, wait
				while (sensorStateChangedLocked == true)
				{
					// Polls every 100 ms until the thread holding the lock releases it after its
					// 400 ms wait.
					await Task.Delay(100);
				}

				// Lock
				sensorStateChangedLocked = true;

				// Reset state
				sensorStateChangedProcessing = false;

				// If change
				if (cancellationTokenConstantBrakingDistanceTestEnabled != sensorStateChangedLastState)
				{
					// Invoke
					Device.BeginInvokeOnMainThread(() =>
					{
						// Change
						cancellationTokenConstantBrakingDistanceTestEnabled = sensorStateChangedLastState;
						OnPropertyChanged("ConstantBrakingDistanceTestHaltBackgroundColor");
					});

					// On trigger, wait a little
					await Task.Delay(400);
				}

				// Unlock
				sensorStateChangedLocked = false;
			})).Start();
		}

		/// <summary>
		/// Forwards three decoder property names to the UI, raised on the main thread through
		/// BeginInvokeOnMainThread whatever thread the decoder used. The setters in this class
		/// raise their own notifications.
		/// </summary>
		private void CurrentObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "HasAbcBrakeControlInDirection":
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							// This one decoder property name refreshes both the visibility value
							// and the enabled value of the in-direction option.
							OnPropertyChanged("HasAbcBrakeControlInDirection");
							OnPropertyChanged("IsAbcBrakeControlInDirectionEnabled");
						});
						break;
					}

				case "IsConstantBrakingDistanceEnabled":
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							OnPropertyChanged("IsConstantBrakingDistanceEnabled");
						});
						break;
					}

				case "ConstantBrakingDistanceTestFunctionKey":
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							OnPropertyChanged("ConstantBrakingDistanceTestFunctionKey");
						});
						break;
					}

				// Other decoder property names are ignored here. Values that depend on them
				// refresh only through this class's own setters.
				default:
					{
						break;
					}
			}
		}

		public ICommand ResetCommand { get; }
		/// <summary>
		/// Asks a translated yes/no question on the main thread. On yes, it calls the factory reset
		/// of each group the object both implements and reports as supported, then raises the names
		/// of the reset values. The test settings, such as the function key and the trigger, are
		/// not reset.
		/// </summary>
		private void OnResetCommand()
		{
			// Invoke
			Device.BeginInvokeOnMainThread(async () =>
			{
				// Make user dialog to reset all parameters in direction
				if (await Application.Current.MainPage.DisplayAlert(BrilaTor.Translation.Translation.GetTranslation("dialog.resetSettingsCvTitle"), BrilaTor.Translation.Translation.GetTranslation("dialog.resetSettingsCvQuestion"), BrilaTor.Translation.Translation.GetTranslation("dialog.yes"), BrilaTor.Translation.Translation.GetTranslation("dialog.no")) == true)
				{
					// ABC
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcBrakeControl == true)
					{
						Interfaces.Project.BrakeControl.IABC abc = CurrentObject as Interfaces.Project.BrakeControl.IABC;

						abc.AbcBrakeSpeedFactoryReset();
						abc.AbcBrakeVoltageDifferenceFactoryReset();
						abc.IsAbcEnabledFactoryReset();
						abc.IsAbcLeftTrackPositivFactoryReset();
						abc.IsAbcRightTrackPositivFactoryReset();
						abc.AbcBrakeControlInDirectionFactoryReset();

						OnPropertyChanged("IsAbcEnabled");
						OnPropertyChanged("AbcBrakeVoltageDifference");
						OnPropertyChanged("IsAbcLeftTrackPositiv");
						OnPropertyChanged("IsAbcRightTrackPositiv");
						OnPropertyChanged("AbcBrakeSpeed");
					}

					// DC
					if (CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).HasDcBrakeControl == true)
					{
						Interfaces.Project.BrakeControl.IDC dc = CurrentObject as Interfaces.Project.BrakeControl.IDC;

						dc.IsDcBrakeContrariwiseDirectionFactoryReset();
						dc.IsDcBrakeEnabledFactoryReset();
						dc.IsDcBrakeInDirectionFactoryReset();

						OnPropertyChanged("IsDcBrakeEnabled");
						OnPropertyChanged("IsDcBrakeInDirection");
						OnPropertyChanged("IsDcBrakeContrariwiseDirection");
					}

					// HLU
					if (CurrentObject is Interfaces.Project.BrakeControl.IHLU && (CurrentObject as Interfaces.Project.BrakeControl.IHLU).HasHluBrake == true)
					{
						Interfaces.Project.BrakeControl.IHLU hlu = CurrentObject as Interfaces.Project.BrakeControl.IHLU;
						hlu.IsHluBrakeEnabledFactoryReset();

						OnPropertyChanged("IsHluEnabled");
					}

					// Constant braking distance
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistance == true)
					{
						Interfaces.Project.BrakeControl.IConstantBrakingDistance constantBrakingDistance = CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance;

						constantBrakingDistance.IsConstantBrakingDistanceEnabledFactoryReset();
						constantBrakingDistance.IsConstantBrakingDistanceActivatingSpeed0FactoryReset();
						constantBrakingDistance.IsConstantBrakingDistanceActivatingAbcFactoryReset();
						constantBrakingDistance.IsConstantBrakingDistanceActivatingDcFactoryReset();
						constantBrakingDistance.IsConstantBrakingDistanceActivatingDccFactoryReset();

						constantBrakingDistance.ConstantBrakingDistanceSpeedFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceSpeedThresholdFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceStoppingDistanceFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceAlternativeStoppingDistanceFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceSlowSpeedDistanceFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceMaxSpeedDistanceFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceCalibrationHighSpeedFactoryReset();
						constantBrakingDistance.ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset();

						OnPropertyChanged("IsConstantBrakingDistanceEnabled");
						OnPropertyChanged("IsConstantBrakingDistanceActivatingSpeed0");
						OnPropertyChanged("IsConstantBrakingDistanceActivatingAbc");
						OnPropertyChanged("IsConstantBrakingDistanceActivatingDc");
						OnPropertyChanged("IsConstantBrakingDistanceActivatingDcc");
						OnPropertyChanged("ConstantBrakingDistanceSpeed");
						OnPropertyChanged("ConstantBrakingDistanceSpeedThreshold");
						OnPropertyChanged("ConstantBrakingDistanceStoppingDistance");
						OnPropertyChanged("ConstantBrakingDistanceAlternativeStoppingDistance");
						OnPropertyChanged("ConstantBrakingDistanceSlowSpeedDistance");
						OnPropertyChanged("ConstantBrakingDistanceMaxSpeedDistance");
						OnPropertyChanged("ConstantBrakingDistanceCalibrationHighSpeed");
						OnPropertyChanged("ConstantBrakingDistanceCalibrationSlowSpeed");
					}
				}
			});
		}

		#region ABC

		/// <summary>
		/// Visibility of the whole ABC section. It is true only when the object implements IABC and
		/// reports ABC brake control.
		/// </summary>
		public bool IsAbcVisible
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcBrakeControl == true;
			}
		}

		/// <summary>
		/// Reports true until the page is loaded. The IsLoaded setter raises this name again once
		/// the real value is available.
		/// </summary>
		public bool IsAbcEnabled
		{
			get
			{
				if (IsLoaded == false)
				{
					return true;
				}

				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcEnabled == true;
			}

			// Writes only when loaded, but always raises notifications. A value pushed by a
			// binding before loading is therefore replaced by the getter's result on the next
			// read.
			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcEnabled = value;
					}
				}

				OnPropertyChanged("IsAbcEnabled");
				OnPropertyChanged("IsAbcEnabledCv");

				System.Threading.Tasks.Task.Delay(1500);

				// The track polarity values and the ABC activation option of constant braking
				// distance depend on ABC being enabled. HasConstantBrakingDistanceActivatingAbc
				// reads IsAbcEnabled directly.
				OnPropertyChanged("IsAbcLeftTrackPositiv");
				OnPropertyChanged("IsAbcLeftTrackPositivCv");
				OnPropertyChanged("IsAbcRightTrackPositiv");
				OnPropertyChanged("IsAbcRightTrackPositivCv");
				OnPropertyChanged("HasConstantBrakingDistanceActivatingAbc");
			}
		}

		/// <summary>
		/// Builds a new ConfigurationVariableViewModel on every read. It passes null when the
		/// object is not IABC; most Cv properties here follow this pattern.
		/// </summary>
		public ConfigurationVariableViewModel IsAbcEnabledCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcEnabledCv : null);
			}
		}

		public bool IsAbcLeftTrackPositiv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcLeftTrackPositiv == true;
			}

			// Writing one track polarity refreshes both polarity values, ABC enabled, and the DC
			// brake values shown beside them.
			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcLeftTrackPositiv = value;
					}
				}

				OnPropertyChanged("IsAbcEnabled");
				OnPropertyChanged("IsAbcLeftTrackPositiv");
				OnPropertyChanged("IsAbcRightTrackPositiv");
				OnPropertyChanged("IsDcBrakeEnabled");
				OnPropertyChanged("IsDcBrakeInDirection");
				OnPropertyChanged("IsDcBrakeContrariwiseDirection");
			}
		}

		public ConfigurationVariableViewModel IsAbcLeftTrackPositivCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcLeftTrackPositivCv : null);
			}
		}

		public bool HasAbcTrackSidePositiv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcTrackSidePositiv == true;
			}
		}

		public bool IsAbcRightTrackPositiv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcRightTrackPositiv == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcRightTrackPositiv = value;
					}
				}

				OnPropertyChanged("IsAbcEnabled");
				OnPropertyChanged("IsAbcLeftTrackPositiv");
				OnPropertyChanged("IsAbcRightTrackPositiv");
				OnPropertyChanged("IsDcBrakeEnabled");
				OnPropertyChanged("IsDcBrakeInDirection");
				OnPropertyChanged("IsDcBrakeContrariwiseDirection");
			}
		}

		public ConfigurationVariableViewModel IsAbcRightTrackPositivCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcRightTrackPositivCv : null);
			}
		}

		public bool HasAbcBrakeControlInDirection
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcBrakeControlInDirection == true;
			}
		}

		public bool IsAbcBrakeControlInDirectionEnabled
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcBrakeControlInDirectionEnabled == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcBrakeControlInDirectionEnabled = value;
					}
				}
			}
		}

		public ConfigurationVariableViewModel IsAbcBrakeControlInDirectionEnabledCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcBrakeControlInDirectionEnabledCv : null);
			}
		}

		public bool HasAbcUseAbv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcUseAbv == true;
			}
		}

		/// <summary>
		/// Shows the translated name, built from "eConnectorName." plus the enum name. Returns an
		/// empty string when no connector is set or the object is not IABC.
		/// </summary>
		public string AbcUseAbvValue
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbv != null ? BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorName.{0}", (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbv.ToString())) : string.Empty;
			}

			// Maps the chosen translated text back to an enum value by comparing it with each
			// possibility's translation; the first match wins. Text that matches no possibility
			// leaves the stored value unchanged. HasAbcUseAbv is checked first, so the cast after
			// it only runs on an IABC.
			set
			{
				if (IsLoaded == true && HasAbcUseAbv == true && (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbvPossibility != null)
				{
					foreach (eConnectorLogical value1 in (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbvPossibility)
					{
						if (BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorName.{0}", value1.ToString())).Equals(value))
						{
							// Set parameter
							(CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbv = value1;
							break;
						}
					}
				}

				OnPropertyChanged("AbcUseAbvValue");
			}
		}

		/// <summary>
		/// Lists the translations in the same order as AbcUseAbvPossibility. Returns an empty array
		/// when the object is not IABC or offers no possibilities. The AbcUseAbvValue setter
		/// matches against these same strings.
		/// </summary>
		public string[] AbcUseAbvValues
		{
			get
			{
				List<string> values = new List<string>();

				if (CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbvPossibility != null)
				{
					foreach (eConnectorLogical value1 in (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbvPossibility)
					{
						values.Add(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorName.{0}", value1.ToString())));
					}
				}

				return values.ToArray();
			}
		}

		/// <summary>
		/// Returns null itself when the object is not IABC, whereas most Cv properties here wrap
		/// null in a new ConfigurationVariableViewModel.
		/// </summary>
		public ConfigurationVariableViewModel AbcUseAbvCv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcUseAbvCv) : null;
			}
		}

		public bool HasAbcShuttleTrainControl
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcShuttleTrainControl == true;
			}
		}

		/// <summary>
		/// The Has check comes first and short-circuits, so the cast to IABC runs only when the
		/// object implements it.
		/// </summary>
		public bool AbcShuttleTrainControl
		{
			get
			{
				return HasAbcShuttleTrainControl == true && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcShuttleTrainControlEnabled == true;
			}

			set
			{
				if (IsLoaded == true && HasAbcShuttleTrainControl == true)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcShuttleTrainControlEnabled = value;
				}

				// Refresh UI
				OnPropertyChanged("AbcShuttleTrainControl");
			}
		}

		public ConfigurationVariableViewModel AbcShuttleTrainControlCv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcShuttleTrainControlEnabledCv) : null;
			}
		}

		public bool HasAbcBrakeVoltageDifference
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcBrakeVoltageDifference == true;
			}
		}

		/// <summary>
		/// Shows 8 when the object is not IABC. The setter cuts the value to a byte in the default
		/// unchecked context, so 300 would be stored as 44.
		/// </summary>
		public int AbcBrakeVoltageDifference
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifference : 8;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifference = (byte)value;
					}
				}

				OnPropertyChanged("AbcBrakeVoltageDifference");
			}
		}

		/// <summary>
		/// Display scaling values read from the decoder. When the object is not IABC they default
		/// to 0 for the base voltage and 1 for the multiplier and the maximum.
		/// </summary>
		public double AbcBrakeVoltageDifferenceBaseVoltage
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifferenceBaseVoltage : 0;
			}
		}

		public double AbcBrakeVoltageDifferenceMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifferenceMultiplier : 1;
			}
		}

		public uint AbcBrakeVoltageDifferenceMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifferenceMaximum : 1;
			}
		}

		public ConfigurationVariableViewModel AbcBrakeVoltageDifferenceCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeVoltageDifferenceCv : null);
			}
		}

		public bool HasAbcWaitTimeOnDirectionChange
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcWaitTimeOnDirectionChange == true;
			}
		}

		/// <summary>
		/// Shows 0 when the object is not IABC. The setter stores the value as a byte, so values
		/// above 255 wrap around.
		/// </summary>
		public int AbcWaitTimeOnDirectionChange
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcWaitTimeOnDirectionChange : 0;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcWaitTimeOnDirectionChange = (byte)value;
					}
				}

				OnPropertyChanged("AbcWaitTimeOnDirectionChange");
			}
		}

		public double AbcWaitTimeOnDirectionChangeMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcWaitTimeOnDirectionChangeMultiplier : 1;
			}
		}

		public uint AbcWaitTimeOnDirectionChangeMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcWaitTimeOnDirectionChangeMaximum : 1;
			}
		}

		public ConfigurationVariableViewModel AbcWaitTimeOnDirectionChangeCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcWaitTimeOnDirectionChangeCv : null);
			}
		}

		public bool HasAbcSlowSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcSlowSpeed == true;
			}
		}

		public bool HasAbcDriveSlowAtStopTrack
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcDriveSlowAtStopTrack == true;
			}
		}

		/// <summary>
		/// Both the getter and the setter require HasAbcDriveSlowAtStopTrack, so an unsupported
		/// option reads false and ignores writes but still refreshes.
		/// </summary>
		public bool AbcDriveSlowAtStopTrack
		{
			get
			{
				return HasAbcDriveSlowAtStopTrack == true && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDriveSlowAtStopTrack == true;
			}

			set
			{
				if (IsLoaded == true && HasAbcDriveSlowAtStopTrack == true)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDriveSlowAtStopTrack = value;
				}

				// Refresh UI
				OnPropertyChanged("AbcDriveSlowAtStopTrack");
			}
		}

		public ConfigurationVariableViewModel AbcDriveSlowAtStopTrackCv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDriveSlowAtStopTrackCv) : null;
			}
		}

		/// <summary>
		/// Like the right-side variant, this requires HasAbcSlowSpeed for both read and write. Each
		/// side refreshes only itself, unlike the main ABC polarity setters.
		/// </summary>
		public bool IsAbcSlowSpeedLeftTrackPositiv
		{
			get
			{
				return HasAbcSlowSpeed == true && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedLeftTrackPositiv == true;
			}

			set
			{
				if (IsLoaded == true && HasAbcSlowSpeed == true)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedLeftTrackPositiv = value;
				}

				// Refresh UI
				OnPropertyChanged("IsAbcSlowSpeedLeftTrackPositiv");
			}
		}

		public ConfigurationVariableViewModel IsAbcSlowSpeedLeftTrackPositivCv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedLeftTrackPositivCv) : null;
			}
		}

		public bool IsAbcSlowSpeedRightTrackPositiv
		{
			get
			{
				return HasAbcSlowSpeed == true && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedRightTrackPositiv == true;
			}

			set
			{
				if (IsLoaded == true && HasAbcSlowSpeed == true)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedRightTrackPositiv = value;
				}

				// Refresh UI
				OnPropertyChanged("IsAbcSlowSpeedRightTrackPositiv");
			}
		}

		public ConfigurationVariableViewModel IsAbcSlowSpeedRightTrackPositivCv
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcSlowSpeedRightTrackPositivCv) : null;
			}
		}

		public bool HasAbcBrakeSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcBrakeSpeed == true;
			}
		}

		/// <summary>
		/// Shows 30 when the object is not IABC. The setter cuts the uint to a byte, so 256 would
		/// be stored as 0.
		/// </summary>
		public uint AbcBrakeSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeSpeed : 30u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeSpeed = (byte)value;
					}
				}

				OnPropertyChanged("AbcBrakeSpeed");
			}
		}

		public double AbcBrakeSpeedMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeSpeedMultiplier : 0;
			}
		}

		public uint AbcBrakeSpeedMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeSpeedMaximum : 1;
			}
		}

		public ConfigurationVariableViewModel AbcBrakeSpeedCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).AbcBrakeSpeedCv : null);
			}
		}

		/// <summary>
		/// True when the decoder supports disabling ABC in either direction of travel, so one
		/// section can show both options.
		/// </summary>
		public bool HasAbcDisabledInDirection
		{
			get
			{
				return HasAbcDisabledInDirectionOfTravel || HasAbcDisabledAgainstDirectionOfTravel;
			}
		}

		public bool HasAbcDisabledInDirectionOfTravel
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcDisabledInDirectionOfTravel == true;
			}
		}

		public bool HasAbcDisabledAgainstDirectionOfTravel
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).HasAbcDisabledAgainstDirectionOfTravel == true;
			}
		}

		public bool IsAbcDisabledInDirectionOfTravel
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledInDirectionOfTravel == true;
			}

			// The loaded check and the interface check are combined in one condition. A write to
			// an object that is not IABC only raises the notification.
			set
			{
				if (IsLoaded == true && CurrentObject is Interfaces.Project.BrakeControl.IABC)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledInDirectionOfTravel = value;
				}

				OnPropertyChanged("IsAbcDisabledInDirectionOfTravel");
			}
		}

		public bool IsAbcDisabledAgainstDirectionOfTravel
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IABC && (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledAgainstDirectionOfTravel == true;
			}

			set
			{
				if (IsLoaded == true && CurrentObject is Interfaces.Project.BrakeControl.IABC)
				{
					// Set parameter
					(CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledAgainstDirectionOfTravel = value;
				}

				OnPropertyChanged("IsAbcDisabledAgainstDirectionOfTravel");
			}
		}

		public ConfigurationVariableViewModel IsAbcDisabledInDirectionOfTravelCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledInDirectionOfTravelCv : null);
			}
		}

		public ConfigurationVariableViewModel IsAbcDisabledAgainstDirectionOfTravelCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IABC ? (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcDisabledAgainstDirectionOfTravelCv : null);
			}
		}

		#endregion ABC

		#region HLU

		/// <summary>
		/// Visibility of the HLU section. It is true only when the object implements IHLU and
		/// reports an HLU brake.
		/// </summary>
		public bool IsHluVisible
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IHLU && (CurrentObject as Interfaces.Project.BrakeControl.IHLU).HasHluBrake == true;
			}
		}

		/// <summary>
		/// Reports true until loaded, like the other section switches, and is raised again by the
		/// IsLoaded setter.
		/// </summary>
		public bool IsHluEnabled
		{
			get
			{
				if (IsLoaded == false)
				{
					return true;
				}

				return CurrentObject is Interfaces.Project.BrakeControl.IHLU && (CurrentObject as Interfaces.Project.BrakeControl.IHLU).IsHluBrakeEnabled == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IHLU)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IHLU).IsHluBrakeEnabled = value;
					}
				}

				OnPropertyChanged("IsHluEnabled");
				OnPropertyChanged("IsHluEnabledCv");
			}
		}

		public ConfigurationVariableViewModel IsHluEnabledCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IHLU ? (CurrentObject as Interfaces.Project.BrakeControl.IHLU).IsHluBrakeEnabledCv : null);
			}
		}

		#endregion HLU

		#region DC

		public bool IsDcVisible
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).HasDcBrakeControl == true;
			}
		}

		/// <summary>
		/// Reports true until loaded. Unlike the ABC setters, this setter raises its notifications
		/// only when loaded, so a write before loading refreshes nothing.
		/// </summary>
		public bool IsDcBrakeEnabled
		{
			get
			{
				if (IsLoaded == false)
				{
					return true;
				}

				return CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeEnabled == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IDC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeEnabled = value;
					}

					// Toggling the DC brake refreshes the ABC polarity values, all DC values with
					// their Cv wrappers, and the DC activation option of constant braking
					// distance.
					OnPropertyChanged("IsAbcEnabledCv");
					OnPropertyChanged("IsAbcLeftTrackPositiv");
					OnPropertyChanged("IsAbcLeftTrackPositivCv");
					OnPropertyChanged("IsAbcRightTrackPositiv");
					OnPropertyChanged("IsAbcRightTrackPositivCv");
					OnPropertyChanged("IsDcBrakeEnabled");
					OnPropertyChanged("IsDcBrakeEnabledCv");
					OnPropertyChanged("IsDcBrakeInDirection");
					OnPropertyChanged("IsDcBrakeInDirectionCv");
					OnPropertyChanged("IsDcBrakeContrariwiseDirection");
					OnPropertyChanged("IsDcBrakeContrariwiseDirectionCv");
					OnPropertyChanged("HasConstantBrakingDistanceActivatingDc");
				}
			}
		}

		public ConfigurationVariableViewModel IsDcBrakeEnabledCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IDC ? (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeEnabledCv : null);
			}
		}

		/// <summary>
		/// The setter refreshes the same ABC and DC set as IsDcBrakeEnabled, except the constant
		/// braking distance option.
		/// </summary>
		public bool IsDcBrakeInDirection
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeInDirection == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IDC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeInDirection = value;
					}

					OnPropertyChanged("IsAbcEnabledCv");
					OnPropertyChanged("IsAbcLeftTrackPositiv");
					OnPropertyChanged("IsAbcLeftTrackPositivCv");
					OnPropertyChanged("IsAbcRightTrackPositiv");
					OnPropertyChanged("IsAbcRightTrackPositivCv");
					OnPropertyChanged("IsDcBrakeEnabled");
					OnPropertyChanged("IsDcBrakeEnabledCv");
					OnPropertyChanged("IsDcBrakeInDirection");
					OnPropertyChanged("IsDcBrakeInDirectionCv");
					OnPropertyChanged("IsDcBrakeContrariwiseDirection");
					OnPropertyChanged("IsDcBrakeContrariwiseDirectionCv");
				}
			}
		}

		public ConfigurationVariableViewModel IsDcBrakeInDirectionCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IDC ? (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeInDirectionCv : null);
			}
		}

		public bool HasDcBrakeContrariwiseDirection
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).HasDcBrakeContrariwiseDirection == true;
			}
		}

		/// <summary>
		/// Same write and refresh pattern as IsDcBrakeInDirection. The
		/// HasDcBrakeContrariwiseDirection flag above controls only whether it is shown, not
		/// whether it can be written.
		/// </summary>
		public bool IsDcBrakeContrariwiseDirection
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IDC && (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeContrariwiseDirection == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IDC)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeContrariwiseDirection = value;
					}

					OnPropertyChanged("IsAbcEnabledCv");
					OnPropertyChanged("IsAbcLeftTrackPositiv");
					OnPropertyChanged("IsAbcLeftTrackPositivCv");
					OnPropertyChanged("IsAbcRightTrackPositiv");
					OnPropertyChanged("IsAbcRightTrackPositivCv");
					OnPropertyChanged("IsDcBrakeEnabled");
					OnPropertyChanged("IsDcBrakeEnabledCv");
					OnPropertyChanged("IsDcBrakeInDirection");
					OnPropertyChanged("IsDcBrakeInDirectionCv");
					OnPropertyChanged("IsDcBrakeContrariwiseDirection");
					OnPropertyChanged("IsDcBrakeContrariwiseDirectionCv");
				}
			}
		}

		public ConfigurationVariableViewModel IsDcBrakeContrariwiseDirectionCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IDC ? (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeContrariwiseDirectionCv : null);
			}
		}

		#endregion DC

		#region Constant braking distance

		/// <summary>
		/// Visibility of the constant braking distance section, including the test panel.
		/// </summary>
		public bool IsConstantBrakingDistanceVisible
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistance == true;
			}
		}

		public bool IsConstantBrakingDistanceEnabled
		{
			get
			{
				if (IsLoaded == false)
				{
					return true;
				}

				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceEnabled == true;
			}

			// Enabling or disabling the feature refreshes the speed threshold and the four
			// activation options, since their display depends on this switch.
			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceEnabled = value;
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceEnabled");
				OnPropertyChanged("IsConstantBrakingDistanceEnabledCv");
				OnPropertyChanged("ConstantBrakingDistanceSpeedThreshold");
				OnPropertyChanged("IsConstantBrakingDistanceActivatingSpeed0");
				OnPropertyChanged("IsConstantBrakingDistanceActivatingAbc");
				OnPropertyChanged("IsConstantBrakingDistanceActivatingDc");
				OnPropertyChanged("IsConstantBrakingDistanceActivatingDcc");
			}
		}

		public ConfigurationVariableViewModel IsConstantBrakingDistanceEnabledCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceEnabledCv : null);
			}
		}

		public bool HasConstantBrakingDistanceActivatingSpeed0
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceActivatingSpeed0 == true;
			}
		}

		public bool IsConstantBrakingDistanceActivatingSpeed0
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingSpeed0 == true;
			}

			// The speed-0 option also refreshes HasConstantBrakingDistanceSpeedThreshold, which
			// requires this option to be on.
			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingSpeed0 = value;
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceActivatingSpeed0");
				OnPropertyChanged("HasConstantBrakingDistanceSpeedThreshold");
				OnPropertyChanged("ConstantBrakingDistanceSpeedThreshold");
			}
		}

		public ConfigurationVariableViewModel IsConstantBrakingDistanceActivatingSpeed0Cv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingSpeed0Cv : null);
			}
		}

		/// <summary>
		/// True only when the decoder offers ABC activation and ABC is currently enabled. This is
		/// why the IsAbcEnabled setter raises this name.
		/// </summary>
		public bool HasConstantBrakingDistanceActivatingAbc
		{
			get
			{
				if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
				{
					if ((CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceActivatingAbc == true)
					{
						if (CurrentObject is Interfaces.Project.BrakeControl.IABC)
						{
							return (CurrentObject as Interfaces.Project.BrakeControl.IABC).IsAbcEnabled == true;
						}
					}
				}

				return false;
			}
		}

		public bool IsConstantBrakingDistanceActivatingAbc
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingAbc == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingAbc = value;
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceActivatingAbc");
			}
		}

		public ConfigurationVariableViewModel IsConstantBrakingDistanceActivatingAbcCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingAbcCv : null);
			}
		}

		/// <summary>
		/// Also requires the DC brake to be enabled, read from IDC after the capability check. This
		/// is why the IsDcBrakeEnabled setter raises this name.
		/// </summary>
		public bool HasConstantBrakingDistanceActivatingDc
		{
			get
			{
				if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
				{
					if ((CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceActivatingAbc == true)
					{
						if (CurrentObject is Interfaces.Project.BrakeControl.IDC)
						{
							return (CurrentObject as Interfaces.Project.BrakeControl.IDC).IsDcBrakeEnabled == true;
						}
					}
				}

				return false;
			}
		}

		public bool IsConstantBrakingDistanceActivatingDc
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDc == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDc = value;
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceActivatingDc");
			}
		}

		public ConfigurationVariableViewModel IsConstantBrakingDistanceActivatingDcCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDcCv : null);
			}
		}

		public bool HasConstantBrakingDistanceActivatingDcc
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceActivatingDcc == true;
			}
		}

		public bool IsConstantBrakingDistanceActivatingDcc
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDcc == true;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDcc = value;
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceActivatingDcc");
			}
		}

		public ConfigurationVariableViewModel IsConstantBrakingDistanceActivatingDccCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingDccCv : null);
			}
		}

		/// <summary>
		/// Shows the threshold only when the decoder supports it and the speed-0 activation is on.
		/// With the option off, the threshold stays hidden even on a supporting decoder.
		/// </summary>
		public bool HasConstantBrakingDistanceSpeedThreshold
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceSpeedThreshold == true && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).IsConstantBrakingDistanceActivatingSpeed0 == true;
			}
		}

		/// <summary>
		/// Shows 0 when not supported. The setter cuts the value to a byte, so 260 would be stored
		/// as 4.
		/// </summary>
		public int ConstantBrakingDistanceSpeedThreshold
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedThreshold : 0;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedThreshold = (byte)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceSpeedThreshold");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceSpeedThresholdCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedThresholdCv : null);
			}
		}

		public uint ConstantBrakingDistanceSpeedThresholdMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedThresholdMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceSpeedThresholdMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedThresholdMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceSpeed == true;
			}
		}

		public int ConstantBrakingDistanceSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeed : 0;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeed = (byte)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceSpeed");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceSpeedCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedCv : null);
			}
		}

		public uint ConstantBrakingDistanceSpeedMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceSpeedMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSpeedMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceStoppingDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceStoppingDistance == true;
			}
		}

		/// <summary>
		/// Besides the value, the setter refreshes its Cv wrapper and
		/// ConstantBrakingDistanceStoppingDistanceText, so every view of the distance updates
		/// together.
		/// </summary>
		public int ConstantBrakingDistanceStoppingDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceStoppingDistance : 0;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceStoppingDistance = (byte)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceStoppingDistance");
				OnPropertyChanged("ConstantBrakingDistanceStoppingDistanceCv");
				OnPropertyChanged("ConstantBrakingDistanceStoppingDistanceText");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceStoppingDistanceCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceStoppingDistanceCv : null);
			}
		}

		public uint ConstantBrakingDistanceStoppingDistanceMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceStoppingDistanceMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceStoppingDistanceMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceStoppingDistanceMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceAlternativeStoppingDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceAlternativeStoppingDistance == true;
			}
		}

		/// <summary>
		/// Exposed as uint but stored as a byte, so only the low 8 bits of the value are kept.
		/// </summary>
		public uint ConstantBrakingDistanceAlternativeStoppingDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceAlternativeStoppingDistance : 0u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceAlternativeStoppingDistance = (byte)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceAlternativeStoppingDistance");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceAlternativeStoppingDistanceCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceAlternativeStoppingDistanceCv : null);
			}
		}

		public uint ConstantBrakingDistanceAlternativeStoppingDistanceMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceAlternativeStoppingDistanceMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceSlowSpeedDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceSlowSpeedDistance == true;
			}
		}

		/// <summary>
		/// Stored as a ushort, so values above 65535 wrap; 70000 would become 4464. The max speed
		/// distance and the calibration values below use the same cast.
		/// </summary>
		public uint ConstantBrakingDistanceSlowSpeedDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSlowSpeedDistance : 0u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSlowSpeedDistance = (ushort)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceSlowSpeedDistance");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceSlowSpeedDistanceCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSlowSpeedDistanceCv : null);
			}
		}

		public uint ConstantBrakingDistanceSlowSpeedDistanceMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSlowSpeedDistanceMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceSlowSpeedDistanceMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceSlowSpeedDistanceMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceMaxSpeedDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceMaxSpeedDistance == true;
			}
		}

		public uint ConstantBrakingDistanceMaxSpeedDistance
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistance : 0u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistance = (ushort)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceMaxSpeedDistance");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceMaxSpeedDistanceCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistanceCv : null);
			}
		}

		public uint ConstantBrakingDistanceMaxSpeedDistanceMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistanceMaximum : 1;
			}
		}

		public double ConstantBrakingDistanceMaxSpeedDistanceMultiplier
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistanceMultiplier : 0;
			}
		}

		public bool HasConstantBrakingDistanceCalibrationHighSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceCalibrationHighSpeed == true;
			}
		}

		public uint ConstantBrakingDistanceCalibrationHighSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationHighSpeed : 0u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationHighSpeed = (ushort)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceCalibrationHighSpeed");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceCalibrationHighSpeedCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationHighSpeedCv : null);
			}
		}

		public uint ConstantBrakingDistanceCalibrationHighSpeedMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationHighSpeedMaximum : 1;
			}
		}

		public bool HasConstantBrakingDistanceCalibrationSlowSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceCalibrationSlowSpeed == true;
			}
		}

		public uint ConstantBrakingDistanceCalibrationSlowSpeed
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationSlowSpeed : 0u;
			}

			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationSlowSpeed = (ushort)value;
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceCalibrationSlowSpeed");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceCalibrationSlowSpeedCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationSlowSpeedCv : null);
			}
		}

		public uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceCalibrationSlowSpeedMaximum : 1;
			}
		}

		/// <summary>
		/// Whether the decoder supports the live test. The IsConstantBrakingDistanceTestExpand
		/// setter starts or stops a test only when this is true.
		/// </summary>
		public bool HasConstantBrakingDistanceTest
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance && (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).HasConstantBrakingDistanceTest == true;
			}
		}

		/// <summary>
		/// Opening the panel starts a test and closing it stops one. A value is stored only when
		/// loaded and the test is supported; the notification is always raised, so the UI snaps
		/// back otherwise.
		/// </summary>
		public bool IsConstantBrakingDistanceTestExpand
		{
			get
			{
				return isConstantBrakingDistanceTestExpand;
			}

			set
			{
				if (IsLoaded == true)
				{
					if (HasConstantBrakingDistanceTest == true)
					{
						isConstantBrakingDistanceTestExpand = value;

						if (value == true)
						{
							// Start test
							cancellationTokenConstantBrakingDistanceTest = new CancellationTokenSource();
							cancellationTokenConstantBrakingDistanceTestEnabled = false;
							// Runs on a dedicated thread. Because the lambda passes the field by
							// ref, ConstantBrakingDistanceTest works on this field itself, so
							// later halt and sensor changes reach it.
							new Thread(new ThreadStart(() => { (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTest(ref cancellationTokenConstantBrakingDistanceTestEnabled, cancellationTokenConstantBrakingDistanceTest); })).Start();
						}
						else
						{
							// Stop test
							if (cancellationTokenConstantBrakingDistanceTest != null && cancellationTokenConstantBrakingDistanceTest.IsCancellationRequested == false)
							{
								cancellationTokenConstantBrakingDistanceTest.Cancel();
								cancellationTokenConstantBrakingDistanceTestEnabled = false;
								constantBrakingDistanceTestSpeed = 0;

								if (((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
								{
									((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, BrilaTor.Enums.eDirections.Any);
								}

								OnPropertyChanged("ConstantBrakingDistanceTestSpeed");
							}
						}
					}
				}

				OnPropertyChanged("IsConstantBrakingDistanceTestExpand");
			}
		}

		/// <summary>
		/// ButtonDark while the shared flag is false, LabelInactive while it is true. Every flip of
		/// the flag raises this name.
		/// </summary>
		public Color ConstantBrakingDistanceTestHaltBackgroundColor
		{
			get
			{
				return cancellationTokenConstantBrakingDistanceTestEnabled == false ? (Color)Application.Current.Resources["ButtonDark"] : (Color)Application.Current.Resources["LabelInactive"];
			}
		}

		public ICommand ConstantBrakingDistanceTestHaltCommand { get; }
		/// <summary>
		/// Flips the flag shared with the running test. The sensor handler writes the same field,
		/// and its next change is compared against the flipped value.
		/// </summary>
		private void OnConstantBrakingDistanceTestHaltCommand()
		{
			cancellationTokenConstantBrakingDistanceTestEnabled = !cancellationTokenConstantBrakingDistanceTestEnabled;
			OnPropertyChanged("ConstantBrakingDistanceTestHaltBackgroundColor");
		}

		public uint ConstantBrakingDistanceTestFunctionKey
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTestFunctionKey : 0u;
			}

			// Writes only a changed value, stored as a byte. A running test is cancelled and
			// started again with a new source, so the new key takes effect; when no test is
			// running, only the value is stored.
			set
			{
				if (IsLoaded == true)
				{
					// Set parameter
					if (CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance)
					{
						if ((CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTestFunctionKey != value)
						{
							(CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTestFunctionKey = (byte)value;

							// If test is running, stop and restart it
							if (cancellationTokenConstantBrakingDistanceTest != null && cancellationTokenConstantBrakingDistanceTest.IsCancellationRequested == false)
							{
								if (cancellationTokenConstantBrakingDistanceTest.IsCancellationRequested == false)
								{
									cancellationTokenConstantBrakingDistanceTest.Cancel();
									cancellationTokenConstantBrakingDistanceTestEnabled = false;
									constantBrakingDistanceTestSpeed = 0;

									if (((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
									{
										((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, BrilaTor.Enums.eDirections.Any);
									}

									OnPropertyChanged("ConstantBrakingDistanceTestSpeed");
								}

								// The restart mirrors the start in
								// IsConstantBrakingDistanceTestExpand. Speed was already set to 0
								// above, so the locomotive stands still until the user sets a
								// speed.
								cancellationTokenConstantBrakingDistanceTest = new CancellationTokenSource();
								cancellationTokenConstantBrakingDistanceTestEnabled = false;
								new Thread(new ThreadStart(() => { (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTest(ref cancellationTokenConstantBrakingDistanceTestEnabled, cancellationTokenConstantBrakingDistanceTest); })).Start();
							}
						}
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceTestFunctionKey");
			}
		}

		public ConfigurationVariableViewModel ConstantBrakingDistanceTestFunctionKeyCv
		{
			get
			{
				return new ConfigurationVariableViewModel(CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTestFunctionKeyCv : null);
			}
		}

		public uint ConstantBrakingDistanceTestFunctionKeyMaximum
		{
			get
			{
				return CurrentObject is Interfaces.Project.BrakeControl.IConstantBrakingDistance ? (CurrentObject as Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceTestFunctionKeyMaximum : 1u;
			}
		}

		/// <summary>
		/// Read from TemporaryCar on the first call and cached afterwards. Forward is returned
		/// while no car is present.
		/// </summary>
		public eDirections Direction
		{
			get
			{
				if (direction == null)
				{
					if (((App)Application.Current).TemporaryCar != null)
					{
						direction = ((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed.Direction;
					}
				}

				return direction == null ? eDirections.Forward : (eDirections)direction;
			}

			// Sends the current test speed with the new direction before caching it, so a moving
			// locomotive reverses at its current step. The icon refreshes even when not loaded.
			set
			{
				if (IsLoaded == true)
				{
					if (((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
					{
						((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(ConstantBrakingDistanceTestSpeed, value);
					}
					SetProperty(ref direction, value, nameof(Direction));
				}

				OnPropertyChanged("ConstantBrakingDistanceTestDirectionIcon");
			}
		}

		/// <summary>
		/// A non-forward direction shows chevron_right and forward shows chevron_left, both white,
		/// from the navigation icon set.
		/// </summary>
		public string ConstantBrakingDistanceTestDirectionIcon
		{
			get
			{
				return Direction != eDirections.Forward ? MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right", eIconColor.white) : MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left", eIconColor.white);
			}
		}

		public ICommand ConstantBrakingDistanceTestToggleDirectionCommand { get; private set; }
		/// <summary>
		/// When the "commandStation.stopBeforeDirectionChanging" key equals "true", it sends speed
		/// 0 in the old direction, waits 200 ms, sends speed 0 with Any, and waits 200 ms. It then
		/// flips Direction. The Direction setter sends the stored test speed in the new direction,
		/// so the locomotive starts again at that speed.
		/// </summary>
		private async void OnConstantBrakingDistanceTestToggleDirectionCommand()
		{
			// If stop before direction change is enabled
			if ((await KeyValue.GetKey("commandStation.stopBeforeDirectionChanging")).Value.Equals("true") && ((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
			{
				// Stop locomotive
				((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, Direction);
				await Task.Delay(200);

				// Release stop
				((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, eDirections.Any);
				await Task.Delay(200);
			}

			// Toggle direction
			Direction = Direction == eDirections.Forward ? eDirections.Backward : eDirections.Forward;
		}

		public ICommand ConstantBrakingDistanceTestStopCommand { get; }
		/// <summary>
		/// When the cached speed is already 0, the stop is sent again with direction Any. Otherwise
		/// the speed setter sends 0 in the current direction. A still-null cache compares unequal
		/// to 0 and takes the setter path.
		/// </summary>
		private void OnConstantBrakingDistanceTestStopCommand()
		{
			if (constantBrakingDistanceTestSpeed == 0)
			{
				constantBrakingDistanceTestSpeed = 0;

				if (((App)Application.Current).TemporaryCar is BrilaTor.Models.Cars.Locomotive)
				{
					((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(0, BrilaTor.Enums.eDirections.Any);
				}

				OnPropertyChanged("ConstantBrakingDistanceTestSpeed");
			}
			else
			{
				ConstantBrakingDistanceTestSpeed = 0;
			}
		}

		/// <summary>
		/// Read lazily from TemporaryCar's speed step and reported as 0 while no car is present.
		/// The setter sends the step with the current Direction, caches it, and raises the Speed
		/// and SpeedProgress names.
		/// </summary>
		public byte ConstantBrakingDistanceTestSpeed
		{
			get
			{
				if (constantBrakingDistanceTestSpeed == null)
				{
					if (((App)Application.Current).TemporaryCar != null)
					{
						constantBrakingDistanceTestSpeed = ((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed.Step;
					}
				}

				return constantBrakingDistanceTestSpeed == null ? (byte)0 : (byte)constantBrakingDistanceTestSpeed;
			}

			set
			{
				if (IsLoaded == true)
				{
					if (((App)Application.Current).TemporaryCar != null)
					{
						((BrilaTor.Models.Cars.Locomotive)((App)Application.Current).TemporaryCar).Speed = new BrilaTor.Models.Cars.Speed(value, Direction);
					}

					SetProperty(ref constantBrakingDistanceTestSpeed, value, nameof(ConstantBrakingDistanceTestSpeed));
				}

				OnPropertyChanged("Speed");
				OnPropertyChanged("SpeedProgress");
			}
		}

		/// <summary>
		/// Fixed upper limit for the test speed slider, independent of the decoder.
		/// </summary>
		public int ConstantBrakingDistanceTestSpeedMaximum
		{
			get
			{
				return 126;
			}
		}

		/// <summary>
		/// Index 0 is the translated "none" label, followed by one entry per trigger sensor, so
		/// four sensors give five entries. The trigger setter matches against these strings.
		/// </summary>
		public string[] ConstantBrakingDistanceTestTriggerValues
		{
			get
			{
				// Add all sensor
				List<string> values = new List<string>();
				values.Add(BrilaTor.Translation.Translation.GetTranslation("label.automaticSensorNone"));

				for (int i = 0; i < constantBrakingDistanceTestTriggerValues.Length; i++)
				{
					values.Add(BrilaTor.Translation.Translation.GetTranslation("label.automatic" + constantBrakingDistanceTestTriggerValues[i].ToString()));
				}

				return values.ToArray();
			}
		}

		public string ConstantBrakingDistanceTestTriggerValue
		{
			get
			{
				return constantBrakingDistanceTestTriggerValue == null ? BrilaTor.Translation.Translation.GetTranslation("label.automaticSensorNone") : BrilaTor.Translation.Translation.GetTranslation("label.automatic" + constantBrakingDistanceTestTriggerValue.ToString());
			}

			// Clears the trigger first, then looks for the sensor whose translation equals the
			// chosen text; the first match wins. Text matching no sensor, including the "none"
			// label, leaves null, so sensor events stop affecting the test.
			set
			{
				if (IsLoaded == true)
				{
					// Set value
					constantBrakingDistanceTestTriggerValue = null;

					for (int i = 0; i < constantBrakingDistanceTestTriggerValues.Length; i++)
					{
						if (BrilaTor.Translation.Translation.GetTranslation("label.automatic" + constantBrakingDistanceTestTriggerValues[i].ToString()).Equals(value))
						{
							constantBrakingDistanceTestTriggerValue = constantBrakingDistanceTestTriggerValues[i];
							break;
						}
					}
				}

				OnPropertyChanged("ConstantBrakingDistanceTestTriggerValue");
			}
		}

		#endregion Constant braking distance
	}
}
