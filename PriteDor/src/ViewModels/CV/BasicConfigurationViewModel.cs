/*
 * Drives a settings page for one project object whose abilities are found at run time by testing
 * it against interfaces such as IDcc, IEngineBase, IRailcom, IABC, IDC, IDirectCurrent, IMM, IMfx,
 * ISelectrix, ISounds and IReset. Each bindable property reads or writes that object only when it
 * implements the matching interface, and otherwise returns a fixed default. Most setters ignore
 * input until IsLoaded is true. Three expandable sections (speed setting, speed factor, decoder
 * protocols) decide which rows show, and toggling a section raises change notifications for its
 * rows. Two commands either write changed configuration variables to a decoder in the background
 * behind a progress HUD, or ask the user and reset basic settings and then refresh every binding.
 */
namespace PriteDor.ViewModels.CV
{
	using System.Threading.Tasks;
	using System.Windows.Input;
	using BrilaTor.EventArgs;
	using BrilaTor.Files;
	using BrilaTor.Models;
	using BrilaTor.Models.CommandStations.DrateViaProgrammer;
	using BrilaTor.Translation;
	using PriteDor.Interfaces.Project;
	using PriteDor.Interfaces.Project.BrakeControl;
	using PriteDor.Interfaces.Project.Protocol;
	using PriteDor.Models;
	using PriteDor.Models.Implementions;
	using Xamarin.Forms;
	using DrateViaProgrammer = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

	/// <summary>
	/// All state lives in CurrentObject plus a few UI flags. No property caches model values,
	/// except the two DCC speed-step flags, so each read reflects the object as it is at that
	/// moment.
	/// </summary>
	public class BasicConfigurationViewModel : BaseViewModel
	{
		/// <summary>
		/// Records whether the last CarAddressCv read handed out the long-address CVs. The
		/// CarAddress setter uses it to raise a CarAddressCv change only when an address crosses
		/// between the short and long range. Before the first read it is false.
		/// </summary>
		private bool lastCarAddressCvLong;
		/// <summary>
		/// Expansion flags for the three sections. They start collapsed (false), so every row that
		/// checks them reports hidden after load until the user expands its section.
		/// </summary>
		private bool isSpeedSettingExpanded;
		private bool isSpeedFactorExpanded;
		private bool isDecoderProtocolsExpanded;
		/// <summary>
		/// Lazy caches for the 14/28 speed-step choice. Null means not yet derived from the model.
		/// Once filled, only the two DCC speed-step setters change them; they are not re-read from
		/// the model.
		/// </summary>
		private bool? isDecoderProtocolsDcc14Enabled;
		private bool? isDecoderProtocolsDcc28Enabled;

		/// <summary>
		/// CurrentObject may be of any type. Every member tests it with is/as, so an object that
		/// lacks an interface simply yields that member's default.
		/// </summary>
		public BasicConfigurationViewModel(object currentObject)
		{
			this.CurrentObject = currentObject;
			this.StoreConfigurationCommand = new Command(this.OnStoreConfigurationCommand);
			this.DecoderResetBasicCommand = new Command(this.OnDecoderResetBasicCommand);

			// The page title is looked up by translation key, not hard-coded text.
			this.Title = Translation.GetTranslation("title.basicConfiguration");
		}

		public object CurrentObject { get; private set; }

		/// <summary>
		/// Loading flips the object into basic mode before the flag is set. Extended speed
		/// characteristics are turned off and RailCom is turned on whenever the object supports
		/// them.
		/// </summary>
		public override bool IsLoaded
		{
			get
			{
				return base.IsLoaded;
			}

			set
			{
				// The model writes happen before base.IsLoaded is set. That order matters: they go
				// straight to the object, not through this view model's setters, which would
				// ignore them while unloaded.
				if (value == true)
				{
					if (this.CurrentObject is IEngineBase)
					{
						(this.CurrentObject as IEngineBase).UseExtendedSpeedCharacteristics = false;
					}

					if (this.CurrentObject is Interfaces.Project.Protocol.IRailcom)
					{
						(this.CurrentObject as Interfaces.Project.Protocol.IRailcom).IsRailcomEnabled = true;
					}
				}

				// The flag must be set before the notifications below. The visibility getters
				// return true while unloaded, so bindings re-read them only after this point to
				// get the real values.
				base.IsLoaded = value;

				// Only the rows whose getters depend on IsLoaded are refreshed here. Value
				// properties do not depend on IsLoaded and need no refresh.
				if (value == true)
				{
					this.OnPropertyChanged("HasEngineDirectionToggle");
					this.OnPropertyChanged("HasBrakeAbc");
					this.OnPropertyChanged("HasBrakeDc");
					this.OnPropertyChanged("IsDecoderProtocolsACVisible");
					this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchVisible");
					this.OnPropertyChanged("IsDecoderProtocolsDccVisible");
					this.OnPropertyChanged("IsDecoderProtocolsDCVisible");
					this.OnPropertyChanged("IsDecoderProtocolsMfxVisible");
					this.OnPropertyChanged("IsDecoderProtocolsMMVisible");
					this.OnPropertyChanged("IsDecoderProtocolsRailcomVisible");
					this.OnPropertyChanged("IsDecoderProtocolsSelectrixVisible");
				}
			}
		}

		public ICommand StoreConfigurationCommand { get; private set; }

		/// <summary>
		/// Runs on a thread-pool task so the UI stays responsive during the write. If the task
		/// throws, the OnlyOnFaulted continuation hands it to ShowWriteFailure, which clears the
		/// HUD and shows the error. On success the continuation is skipped.
		/// </summary>
		private void OnStoreConfigurationCommand()
		{
			// The lambda runs off the UI thread, so every HUD call below is marshalled with
			// Device.BeginInvokeOnMainThread.
			Task.Run(async () =>
			{
				// Only a decoder attached to a DrateViaProgrammer is written from here. Any
				// other object leaves the command without effect.
				if ((this.CurrentObject is BaseDecoder) && ((this.CurrentObject as BaseDecoder).Decoder is BrilaTor.Models.Abstracts.iDecoder) && ((this.CurrentObject as BaseDecoder).Decoder.Car.CommandStation is DrateViaProgrammer))
				{
					// The HUD is posted rather than shown directly. The 300 ms delay that follows
					// gives it time to appear before the write starts.
					Device.BeginInvokeOnMainThread(() => { App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.writingCV") }); });
					await Task.Delay(300).ConfigureAwait(true);

					// Only configuration variables the decoder marks as changed are sent. The 1 s
					// pause afterwards lets the programmer begin queuing them before the queue is
					// polled.
					await ((this.CurrentObject as BaseDecoder).Decoder as BrilaTor.Models.Abstracts.iDecoder).WriteChangedConfigurationVariables().ConfigureAwait(true);
					await Task.Delay(1000).ConfigureAwait(true);


					// Polls the programmer's pending-query count every 300 ms. The HUD stays up
					// until the count reaches zero, so it closes only after every queued CV
					// operation has finished.
					while ((((this.CurrentObject as BaseDecoder).Decoder.Car.CommandStation as DrateViaProgrammer).CvQueryStackCount != 0))
					{
						await Task.Delay(300).ConfigureAwait(true);
					}

					// The HUD is removed once the queue is empty. The trailing delay gives the
					// removal time to take effect before the task completes.
					Device.BeginInvokeOnMainThread(() => { App.OnRemoveHud(this, new System.EventArgs()); });
					await Task.Delay(300).ConfigureAwait(true);
				}
			}).ContinueWith(ShowWriteFailure, TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// A write that failed removes its HUD and shows the error.
		/// </summary>
		private void ShowWriteFailure(Task t)
		{
			// The continuation runs on a pool thread, so the HUD removal and alert are posted to
			// the main thread. GetBaseException unwraps the task's AggregateException so the
			// innermost message is shown.
			Device.BeginInvokeOnMainThread(async () =>
			{
				App.OnRemoveHud(this, new System.EventArgs());
				// The alert reuses the page title and shows the raw exception message with a
				// single OK button.
				await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("title.basicConfiguration"), t.Exception.GetBaseException().Message, "OK");
			});
		}

		/// <summary>
		/// Builds a fresh view model on every read. It holds the CVs for whichever address form is
		/// active, followed by the CVs that hold the long-address flag, so the UI shows all CVs
		/// that the address depends on.
		/// </summary>
		public PriteDor.ViewModels.ConfigurationVariableViewModel CarAddressCv
		{
			get
			{
				Interfaces.Project.Protocol.IDcc dcc = this.CurrentObject as Interfaces.Project.Protocol.IDcc;

				if (dcc != null)
				{
					System.Collections.Generic.List<ConfigurationVariable> cv = new System.Collections.Generic.List<ConfigurationVariable>();

					// Choosing the long or short CV set also records the choice in
					// lastCarAddressCvLong. The CarAddress setter relies on that to notice a
					// switch.
					if (dcc.HasLongDccAddress == true)
					{
						this.lastCarAddressCvLong = true;
						cv.AddRange(dcc.LongDccAddressCv);
					}
					else
					{
						this.lastCarAddressCvLong = false;
						cv.AddRange(dcc.ShortDccAddressCv);
					}

					// The flag CVs are added in both cases, because changing the address can also
					// flip the short/long flag.
					cv.AddRange(dcc.HasLongDccAddressCv);

					return new PriteDor.ViewModels.ConfigurationVariableViewModel(cv.ToArray());
				}
				else
				{
					// An object without DCC gets a view model built from null.
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		/// <summary>
		/// Shows the active DCC address as text, picking the short or long address by
		/// HasLongDccAddress.
		/// </summary>
		public string CarAddress
		{
			get
			{
				Interfaces.Project.Protocol.IDcc dcc = this.CurrentObject as Interfaces.Project.Protocol.IDcc;

				if (dcc != null)
				{
					if (dcc.HasLongDccAddress == false)
					{
						return dcc.ShortDccAddress.ToString();
					}
					else
					{
						return dcc.LongDccAddress.ToString();
					}
				}
				else
				{
					// Non-DCC objects show "3" as the address.
					return "3";
				}
			}

			set
			{
				// Input before load, and empty input, are dropped without a change notification.
				if ((this.IsLoaded == false) || (string.IsNullOrEmpty(value) == true))
				{
					return;
				}

				try
				{
					Interfaces.Project.Protocol.IDcc dcc = this.CurrentObject as Interfaces.Project.Protocol.IDcc;

					if (dcc != null)
					{
						// ushort.Parse throws on non-numbers, negatives and values above 65535.
						// The catch below swallows that, leaving the model untouched and raising
						// no notification.
						ushort address = ushort.Parse(value.Trim());

						// Example: "12000" is clamped to 9999 and then stored as a long address.
						if (address > 9999)
						{
							address = 9999;
						}

						// Addresses 0–127 use the one-byte short form. For example, "12" gives
						// HasLongDccAddress false and ShortDccAddress 12, while "200" goes to the
						// long branch.
						if (address < 128)
						{
							dcc.HasLongDccAddress = false;
							dcc.ShortDccAddress = (byte)address;

							// The CV list is refreshed only when the form actually changes from
							// long to short. This avoids rebuilding it on every keystroke.
							if (this.lastCarAddressCvLong == true)
							{
								this.OnPropertyChanged("CarAddressCv");
							}
						}
						else
						{
							dcc.HasLongDccAddress = true;
							dcc.LongDccAddress = address;

							// The reverse case applies here: a switch from short to long makes
							// CarAddressCv rebuild with the long-address CVs.
							if (this.lastCarAddressCvLong == false)
							{
								this.OnPropertyChanged("CarAddressCv");
							}
						}
					}

					// Raised even when the object has no DCC, so the entry falls back to the
					// getter's value.
					this.OnPropertyChanged("CarAddress");
				}
				catch (System.Exception)
				{
				}
			}
		}

		/// <summary>
		/// The name row shows only for objects with RailCom support.
		/// </summary>
		public bool HasCarName
		{
			get
			{
				if (!(this.CurrentObject is Interfaces.Project.Protocol.IRailcom))
				{
					return false;
				}

				return (this.CurrentObject as Interfaces.Project.Protocol.IRailcom).HasRailcom;
			}
		}

		/// <summary>
		/// Always returns a view model built from null, whatever the object.
		/// </summary>
		public PriteDor.ViewModels.ConfigurationVariableViewModel CarNameCv
		{
			get
			{
				return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Reads the RailCom locomotive name. Non-RailCom objects give an empty string.
		/// </summary>
		public string CarName
		{
			get
			{
				Interfaces.Project.Protocol.IRailcom railcom = this.CurrentObject as Interfaces.Project.Protocol.IRailcom;

				if (railcom != null)
				{
					return railcom.RailComLocomotiveName;
				}
				else
				{
					return string.Empty;
				}
			}

			set
			{
				// Empty names are ignored, so a name cannot be cleared through this setter.
				if ((this.IsLoaded == false) || (string.IsNullOrEmpty(value) == true))
				{
					return;
				}

				// Disables the name field while the write is being started. It is re-enabled
				// below, right after the background task has been queued.
				this.IsCarNameEnabled = false;

				try
				{
					Interfaces.Project.Protocol.IRailcom o = this.CurrentObject as Interfaces.Project.Protocol.IRailcom;

					// The name is written only when the object supports RailCom. Otherwise the
					// branch at the end re-raises CarName so the field reverts to the model value.
					if ((o != null) && (o.HasRailcom == true))
					{
						Task.Run(async () =>
						{
							// Uses the same programmer check and HUD/queue-polling sequence as
							// OnStoreConfigurationCommand. Here, though, the name is assigned
							// first so its CVs count among the changed ones.
							if ((this.CurrentObject is BaseDecoder) && ((this.CurrentObject as BaseDecoder).Decoder is BrilaTor.Models.Abstracts.iDecoder) && ((this.CurrentObject as BaseDecoder).Decoder.Car.CommandStation is DrateViaProgrammer))
							{
								Device.BeginInvokeOnMainThread(() => { App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.writingCV") }); });
								await Task.Delay(300).ConfigureAwait(true);

								// The model is updated on the background task. Only the change
								// notification is posted to the main thread.
								o.RailComLocomotiveName = value;
								Device.BeginInvokeOnMainThread(() => { this.OnPropertyChanged("CarName"); });
								await ((this.CurrentObject as BaseDecoder).Decoder as BrilaTor.Models.Abstracts.iDecoder).WriteChangedConfigurationVariables().ConfigureAwait(true);
								await Task.Delay(1000).ConfigureAwait(true);

								while ((((this.CurrentObject as BaseDecoder).Decoder.Car.CommandStation as DrateViaProgrammer).CvQueryStackCount != 0))
								{
									await Task.Delay(300).ConfigureAwait(true);
								}

								Device.BeginInvokeOnMainThread(() => { App.OnRemoveHud(this, new System.EventArgs()); });
								await Task.Delay(300).ConfigureAwait(true);
							}
							else
							{
								// Without a decoder on a programmer, the name changes only in the
								// model and nothing is written to hardware.
								o.RailComLocomotiveName = value;
								Device.BeginInvokeOnMainThread(() => { this.OnPropertyChanged("CarName"); });
							}
						}).ContinueWith(ShowWriteFailure, TaskContinuationOptions.OnlyOnFaulted);
					}
					else
					{
						// Raised so the binding reads back the unchanged name and discards the
						// typed text.
						this.OnPropertyChanged("CarName");
					}
				}
				catch (System.Exception)
				{
				}

				// Runs right after the task is queued, not after it completes.
				this.IsCarNameEnabled = true;
			}
		}

		private bool isCarNameEnabled = true;
		public bool IsCarNameEnabled
		{
			get
			{
				return this.isCarNameEnabled;
			}

			set
			{
				this.SetProperty<bool>(ref this.isCarNameEnabled, value);
			}
		}

		/// <summary>
		/// True only for engine-capable objects that report an engine. The voltage and speed-factor
		/// value getters return 1 when this is false.
		/// </summary>
		public bool HasSpeedSetting
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasEngine;
			}
		}

		/// <summary>
		/// Shows a down arrow while collapsed and a left arrow while expanded.
		/// </summary>
		public string SpeedSettingExpandIcon
		{
			get
			{
				if (this.IsSpeedSettingExpanded == false)
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_down", BrilaTor.Enums.eIconColor.black);
				}
				else
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_left", BrilaTor.Enums.eIconColor.black);
				}
			}
		}

		/// <summary>
		/// Toggling the section also refreshes the icon and the three voltage rows, because their
		/// visibility getters read this flag.
		/// </summary>
		public bool IsSpeedSettingExpanded
		{
			get
			{
				return this.isSpeedSettingExpanded;
			}

			set
			{
				this.SetProperty<bool>(ref this.isSpeedSettingExpanded, value);
				this.OnPropertyChanged("SpeedSettingExpandIcon");
				this.OnPropertyChanged("IsSpeedSettingVoltageMinimumVisible");
				this.OnPropertyChanged("IsSpeedSettingVoltageMediumVisible");
				this.OnPropertyChanged("IsSpeedSettingVoltageMaximumVisible");
			}
		}

		/// <summary>
		/// A row is hidden while its section is collapsed or when the object cannot set that
		/// voltage.
		/// </summary>
		public bool IsSpeedSettingVoltageMinimumVisible
		{
			get
			{
				if (this.IsSpeedSettingExpanded == false)
				{
					return false;
				}

				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasEngineVoltageMinimum;
			}
		}

		/// <summary>
		/// The minimum, medium and maximum voltages are kept strictly increasing. Each setter
		/// pushes its neighbours out of the way, and those neighbour setters can push back in turn.
		/// </summary>
		public ushort EngineVoltageMinimum
		{
			get
			{
				// Returns 1 for objects without speed settings. The neighbour checks in the other
				// voltage setters read this getter too.
				if ((this.HasSpeedSetting == false) || !(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMinimum;
			}

			set
			{
				// Values below 1 are raised to 1, so the minimum never reaches 0.
				if ((this.IsLoaded == true) && (this.CurrentObject is IEngineBase))
				{
					if (value < 1)
					{
						value = 1;
					}

					(this.CurrentObject as IEngineBase).EngineVoltageMinimum = (byte)value;

					// If the new minimum reaches or passes the medium, the medium is pushed up
					// through its own setter, which may in turn push the maximum. The minimum is
					// then re-derived as medium − 1 in case the chain clamped. Example with
					// maximum limit 7 and values 5/6/7: setting minimum 7 asks medium 8, maximum
					// clamps to 7, medium falls to 6, minimum to 5, giving 5/6/7 again.
					if (this.EngineVoltageMedium <= value)
					{
						// This call goes through the medium setter, not the model, so the whole
						// chain and its notifications run.
						this.EngineVoltageMedium = (byte)(value + 1);
						(this.CurrentObject as IEngineBase).EngineVoltageMinimum = (byte)(this.EngineVoltageMedium - 1);
					}
				}

				this.OnPropertyChanged("EngineVoltageMinimum");
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel EngineVoltageMinimumCv
		{
			get
			{
				if ((this.HasSpeedSetting == true) && (this.CurrentObject is IEngineBase))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IEngineBase).EngineVoltageMinimumCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public double EngineVoltageMinimumMultiplier
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMinimumMultiplier;
			}
		}

		public uint EngineVoltageMinimumMaximum
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMinimumMaximum;
			}
		}


		public bool IsSpeedSettingVoltageMediumVisible
		{
			get
			{
				if (this.IsSpeedSettingExpanded == false)
				{
					return false;
				}

				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasEngineVoltageMedium;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel EngineVoltageMediumCv
		{
			get
			{
				if ((this.HasSpeedSetting == true) && (this.CurrentObject is IEngineBase))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IEngineBase).EngineVoltageMediumCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		/// <summary>
		/// The medium voltage sits between minimum and maximum. Its floor of 2 leaves room for a
		/// minimum of 1.
		/// </summary>
		public ushort EngineVoltageMedium
		{
			get
			{
				if ((this.HasSpeedSetting == false) || !(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMedium;
			}

			set
			{
				// Example: a value of 0 or 1 becomes 2 before it is stored.
				if ((this.IsLoaded == true) && (this.CurrentObject is IEngineBase))
				{
					if (value < 2)
					{
						value = 2;
					}

					(this.CurrentObject as IEngineBase).EngineVoltageMedium = (byte)value;

					// A minimum at or above the new medium is lowered to medium − 1 through the
					// minimum setter. That setter's own check then finds the medium still higher
					// and stops.
					if (this.EngineVoltageMinimum >= value)
					{
						this.EngineVoltageMinimum = (ushort)(value - 1);
					}

					// A maximum at or below the new medium is raised to medium + 1. Because the
					// maximum setter may clamp to its limit, the medium is re-derived as maximum −
					// 1 afterwards.
					if (this.EngineVoltageMaximum <= value)
					{
						this.EngineVoltageMaximum = (ushort)(value + 1);
						(this.CurrentObject as IEngineBase).EngineVoltageMedium = (byte)(this.EngineVoltageMaximum - 1);
					}
				}

				this.OnPropertyChanged("EngineVoltageMedium");
			}
		}

		public uint EngineVoltageMediumMaximum
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMediumMaximum;
			}
		}

		public double EngineVoltageMediumMultiplier
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMediumMultiplier;
			}
		}

		public bool IsSpeedSettingVoltageMaximumVisible
		{
			get
			{
				if (this.IsSpeedSettingExpanded == false)
				{
					return false;
				}

				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasEngineVoltageMedium;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel EngineVoltageMaximumCv
		{
			get
			{
				if ((this.HasSpeedSetting == true) && (this.CurrentObject is IEngineBase))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IEngineBase).EngineVoltageMaximumCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		/// <summary>
		/// The maximum voltage is bounded below by 3, leaving room for medium 2 and minimum 1, and
		/// above by EngineVoltageMaximumMaximum.
		/// </summary>
		public ushort EngineVoltageMaximum
		{
			get
			{
				if ((this.HasSpeedSetting == false) || !(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMaximum;
			}

			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is IEngineBase))
				{
					// Example: 1 becomes 3. With a limit of 255, a value of 300 becomes 255 at the
					// next check.
					if (value < 3)
					{
						value = 3;
					}

					// The upper clamp is applied before storing, so the stored maximum never
					// exceeds the object's limit.
					if (value > this.EngineVoltageMaximumMaximum)
					{
						value = (ushort)this.EngineVoltageMaximumMaximum;
					}

					(this.CurrentObject as IEngineBase).EngineVoltageMaximum = (byte)value;

					// A medium at or above the new maximum is lowered to maximum − 1. Its setter
					// then lowers the minimum if needed.
					if (this.EngineVoltageMedium >= value)
					{
						this.EngineVoltageMedium = (ushort)(value - 1);
					}
				}

				this.OnPropertyChanged("EngineVoltageMaximum");
			}
		}

		/// <summary>
		/// The maximum allowed for the maximum voltage, with 1 when there is no engine object.
		/// </summary>
		public uint EngineVoltageMaximumMaximum
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMaximumMaximum;
			}
		}

		public double EngineVoltageMaximumMultiplier
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).EngineVoltageMaximumMultiplier;
			}
		}


		public string SpeedFactorExpandIcon
		{
			get
			{
				if (this.IsSpeedFactorExpanded == false)
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_down", BrilaTor.Enums.eIconColor.black);
				}
				else
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_left", BrilaTor.Enums.eIconColor.black);
				}
			}
		}

		/// <summary>
		/// Besides its own two rows, this section also controls the direction-toggle and brake
		/// rows, so their visibility is refreshed here as well.
		/// </summary>
		public bool IsSpeedFactorExpanded
		{
			get
			{
				return this.isSpeedFactorExpanded;
			}

			set
			{
				this.SetProperty<bool>(ref this.isSpeedFactorExpanded, value);
				this.OnPropertyChanged("SpeedFactorExpandIcon");
				this.OnPropertyChanged("IsSpeedFactorAccelerationVisible");
				this.OnPropertyChanged("IsSpeedFactorDecelerationVisible");
				this.OnPropertyChanged("HasEngineDirectionToggle");
				this.OnPropertyChanged("HasBrakeAbc");
				this.OnPropertyChanged("HasBrakeDc");
			}
		}

		public bool IsSpeedFactorAccelerationVisible
		{
			get
			{
				if (this.IsSpeedFactorExpanded == false)
				{
					return false;
				}

				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasSpeedRateAcceleration;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel SpeedFactorAccelerationCv
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if ((this.HasSpeedSetting == false) || (o == null))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.SpeedRateAccelerationCv);
			}
		}

		/// <summary>
		/// Acceleration rate, shown as at least 1. The getter maps a stored 0 to 1.
		/// </summary>
		public uint SpeedFactorAcceleration
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if ((this.HasSpeedSetting == false) || (o == null))
				{
					return 1;
				}

				// A stored value of 0 is reported as 1, so the UI never shows 0 even though the
				// model may hold it.
				if (o.SpeedRateAcceleration <= 0)
				{
					return 1;
				}

				return o.SpeedRateAcceleration;
			}

			// The value is cast to byte and stored without clamping. The notification fires
			// whether or not the store happened.
			set
			{
				if (this.IsLoaded == true)
				{
					IEngineBase o = this.CurrentObject as IEngineBase;

					if (o != null)
					{
						o.SpeedRateAcceleration = (byte)value;
					}
				}

				this.OnPropertyChanged("SpeedFactorAcceleration");
			}
		}

		public uint SpeedFactorAccelerationMaximum
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if (o == null)
				{
					return 1;
				}

				return o.SpeedRateAccelerationMaximum;
			}
		}

		public double SpeedFactorAccelerationMultiplier
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).SpeedRateAccelerationMultiplier;
			}
		}

		public bool IsSpeedFactorDecelerationVisible
		{
			get
			{
				if (this.IsSpeedFactorExpanded == false)
				{
					return false;
				}

				if (!(this.CurrentObject is IEngineBase))
				{
					return false;
				}

				return (this.CurrentObject as IEngineBase).HasSpeedRateDeceleration;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel SpeedFactorDecelerationCv
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if ((this.HasSpeedSetting == false) || (o == null))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.SpeedRateDecelerationCv);
			}
		}

		public uint SpeedFactorDeceleration
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if ((this.HasSpeedSetting == false) || (o == null))
				{
					return 1;
				}

				if (o.SpeedRateDeceleration <= 0)
				{
					return 1;
				}

				return o.SpeedRateDeceleration;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IEngineBase o = this.CurrentObject as IEngineBase;

					if (o != null)
					{
						o.SpeedRateDeceleration = (byte)value;
					}
				}

				this.OnPropertyChanged("SpeedFactorDeceleration");
			}
		}

		public uint SpeedFactorDecelerationMaximum
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if (o == null)
				{
					return 1;
				}

				return o.SpeedRateDecelerationMaximum;
			}
		}

		public double SpeedFactorDecelerationMultiplier
		{
			get
			{
				if (!(this.CurrentObject is IEngineBase))
				{
					return 1;
				}

				return (this.CurrentObject as IEngineBase).SpeedRateDecelerationMultiplier;
			}
		}

		/// <summary>
		/// Before load this reports true, like the other visibility getters. After load it needs
		/// both the speed-factor section expanded and an engine that can toggle direction.
		/// </summary>
		public bool HasEngineDirectionToggle
		{
			get
			{
				// The IsLoaded setter and the speed-factor expander both raise this property's
				// change, so the pre-load true is replaced once either happens.
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsSpeedFactorExpanded == true)
				{
					IEngineBase o = this.CurrentObject as IEngineBase;

					if (o != null)
					{
						return o.CanEngineDirectionToggled;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel IsEngineDirectionToggledCv
		{
			get
			{
				if ((this.HasSpeedSetting == true) && (this.CurrentObject is IEngineBase))
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IEngineBase).IsEngineDirectionToggledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsEngineDirectionToggled
		{
			get
			{
				IEngineBase o = this.CurrentObject as IEngineBase;

				if ((this.HasSpeedSetting == false) || (o == null))
				{
					return false;
				}

				return o.IsEngineDirectionToggled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IEngineBase o = this.CurrentObject as IEngineBase;

					if (o != null)
					{
						o.IsEngineDirectionToggled = value;
					}
				}

				this.OnPropertyChanged("IsEngineDirectionToggled");
			}
		}

		/// <summary>
		/// ABC brake row visibility follows the same rule as the direction toggle. It is true
		/// before load, and afterwards needs the section expanded and HasAbcBrakeControl.
		/// </summary>
		public bool HasBrakeAbc
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsSpeedFactorExpanded == true)
				{
					IABC o = this.CurrentObject as IABC;

					if (o != null)
					{
						return o.HasAbcBrakeControl;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Reads only IsAbcEnabled, though the setter also changes the track-side flags.
		/// </summary>
		public bool IsBrakeAbcEnabled
		{
			get
			{
				IABC o = this.CurrentObject as IABC;

				if (o == null)
				{
					return false;
				}

				return o.IsAbcEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IABC o = this.CurrentObject as IABC;

					if (o != null)
					{
						o.IsAbcEnabled = value;

						// When the decoder supports per-side polarity, both sides are set to match
						// the main switch. Enabling ABC turns on both sides; disabling turns off
						// both.
						if (o.HasAbcTrackSidePositiv == true)
						{
							o.IsAbcLeftTrackPositiv = value;
							o.IsAbcRightTrackPositiv = value;
						}
					}
				}

				this.OnPropertyChanged("IsBrakeAbcEnabled");
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel IsBrakeAbcEnabledCv
		{
			get
			{
				IABC o = this.CurrentObject as IABC;

				if (o == null)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.IsAbcEnabledCv);
			}
		}

		public bool HasBrakeDc
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsSpeedFactorExpanded == true)
				{
					IDC o = this.CurrentObject as IDC;

					if (o != null)
					{
						return o.HasDcBrakeControl;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// The DC brake switch reflects IsDcBrakeEnabled only. The setter keeps the direction flags
		/// in step.
		/// </summary>
		public bool IsBrakeDcEnabled
		{
			get
			{
				IDC o = this.CurrentObject as IDC;

				if (o == null)
				{
					return false;
				}

				return o.IsDcBrakeEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IDC o = this.CurrentObject as IDC;

					if (o != null)
					{
						o.IsDcBrakeEnabled = value;
						// The in-direction flag always follows the main switch. The contrariwise
						// flag follows it only when the decoder has that option.
						o.IsDcBrakeInDirection = value;

						if (o.HasDcBrakeContrariwiseDirection == true)
						{
							o.IsDcBrakeContrariwiseDirection = value;
						}
					}
				}

				this.OnPropertyChanged("IsBrakeDcEnabled");
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel IsBrakeDcEnabledCv
		{
			get
			{
				IDC o = this.CurrentObject as IDC;

				if (o == null)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.IsDcBrakeEnabledCv);
			}
		}


		public string DecoderProtocolsExpandIcon
		{
			get
			{
				if (this.IsDecoderProtocolsExpanded == false)
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_down", BrilaTor.Enums.eIconColor.black);
				}
				else
				{
					return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "keyboard_arrow_left", BrilaTor.Enums.eIconColor.black);
				}
			}
		}

		/// <summary>
		/// Refreshes the icon and every protocol row, because each row's visibility getter reads
		/// this flag.
		/// </summary>
		public bool IsDecoderProtocolsExpanded
		{
			get
			{
				return this.isDecoderProtocolsExpanded;
			}

			set
			{
				this.SetProperty<bool>(ref this.isDecoderProtocolsExpanded, value);
				this.OnPropertyChanged("DecoderProtocolsExpandIcon");
				this.OnPropertyChanged("IsDecoderProtocolsACVisible");
				this.OnPropertyChanged("IsDecoderProtocolsDCVisible");
				this.OnPropertyChanged("IsDecoderProtocolsDccVisible");
				this.OnPropertyChanged("IsDecoderProtocolsRailcomVisible");
				this.OnPropertyChanged("IsDecoderProtocolsMMVisible");
				this.OnPropertyChanged("IsDecoderProtocolsMfxVisible");
				this.OnPropertyChanged("IsDecoderProtocolsSelectrixVisible");
				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchVisible");
			}
		}


		/// <summary>
		/// Protocol rows are visible before load. After load a row needs the section expanded and
		/// the object to report that protocol.
		/// </summary>
		public bool IsDecoderProtocolsACVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IDirectCurrent o = this.CurrentObject as IDirectCurrent;

					if (o != null)
					{
						return o.HasAlternatingCurrent;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsACCv
		{
			get
			{
				// Unlike the value getters, the CV getters ignore IsLoaded and expansion and
				// depend only on the interface test.
				if (this.CurrentObject is IDirectCurrent)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IDirectCurrent).IsAlternatingCurrentEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsACEnabled
		{
			get
			{
				if (!(this.CurrentObject is IDirectCurrent))
				{
					return false;
				}

				return (this.CurrentObject as IDirectCurrent).IsAlternatingCurrentEnabled;
			}

			// Enabling or disabling AC re-evaluates whether automatic analog switching can stay
			// enabled, and then refreshes both the switch's visibility and its value.
			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is IDirectCurrent))
				{
					(this.CurrentObject as IDirectCurrent).IsAlternatingCurrentEnabled = value;
					// Runs only after a real write, so the switch is recomputed from the new AC
					// state.
					this.CheckDecoderProtocolsAnalogSwitchVisible();
				}

				// These notifications fire even when the write was skipped, so bound controls snap
				// back to the model value.
				this.OnPropertyChanged("IsDecoderProtocolsACEnabled");
				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchVisible");
				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchEnabled");
			}
		}

		public bool IsDecoderProtocolsDCVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IDirectCurrent o = this.CurrentObject as IDirectCurrent;

					if (o != null)
					{
						return o.HasDirectCurrent;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsDCCv
		{
			get
			{
				if (this.CurrentObject is IDirectCurrent)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IDirectCurrent).IsDirectCurrentEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsDCEnabled
		{
			get
			{
				if (!(this.CurrentObject is IDirectCurrent))
				{
					return false;
				}

				return (this.CurrentObject as IDirectCurrent).IsDirectCurrentEnabled;
			}

			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is IDirectCurrent))
				{
					(this.CurrentObject as IDirectCurrent).IsDirectCurrentEnabled = value;
					this.CheckDecoderProtocolsAnalogSwitchVisible();
				}

				this.OnPropertyChanged("IsDecoderProtocolsDCEnabled");
				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchVisible");
				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchEnabled");
			}
		}

		/// <summary>
		/// Turns automatic analog switching on when AC or DC is both visible and enabled, and off
		/// otherwise. Because each visible getter is false while the protocol section is collapsed,
		/// calling this then clears the switch.
		/// </summary>
		private void CheckDecoderProtocolsAnalogSwitchVisible()
		{
			bool v = false;

			if ((this.IsDecoderProtocolsACVisible == true) && (this.IsDecoderProtocolsACEnabled == true))
			{
				v = true;
			}

			if ((this.IsDecoderProtocolsDCVisible == true) && (this.IsDecoderProtocolsDCEnabled == true))
			{
				v = true;
			}

			// Goes through the switch's setter, which writes the model and raises its
			// notification.
			this.IsDecoderProtocolsAnalogSwitchEnabled = v;
		}

		public bool IsDecoderProtocolsDccVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IDcc o = this.CurrentObject as IDcc;

					if (o != null)
					{
						return o.HasDcc;
					}
				}

				return false;
			}
		}

		public bool IsDecoderProtocolsDccEnabled
		{
			get
			{
				IDcc o = this.CurrentObject as IDcc;

				if (o == null)
				{
					return false;
				}

				return o.IsDccEnabled;
			}

			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is IDcc))
				{
					(this.CurrentObject as IDcc).IsDccEnabled = value;
				}

				this.OnPropertyChanged("IsDecoderProtocolsDccEnabled");
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel IsDccEnabledCv
		{
			get
			{
				IDcc o = this.CurrentObject as IDcc;

				if (o == null)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.IsDccEnabledCv);
			}
		}

		/// <summary>
		/// Wraps the same IsDccEnabledCv list that IsDccEnabledCv exposes.
		/// </summary>
		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsDcc14Cv
		{
			get
			{
				IDcc o = this.CurrentObject as IDcc;

				if (o == null)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.IsDccEnabledCv);
			}
		}

		/// <summary>
		/// 14 speed steps counts as selected when DCC is on and 28-step mode is off. The value is
		/// derived once, on first read, and cached.
		/// </summary>
		public bool IsDecoderProtocolsDcc14Enabled
		{
			get
			{
				// Assigning false first means a non-DCC object caches false and never checks
				// again.
				if (this.isDecoderProtocolsDcc14Enabled == null)
				{
					this.isDecoderProtocolsDcc14Enabled = false;
					IDcc o = this.CurrentObject as IDcc;

					if ((o != null) && (o.IsDccEnabled == true) && (o.IsSpeedSteps28Enabled == false))
					{
						this.isDecoderProtocolsDcc14Enabled = true;
					}
				}

				return this.isDecoderProtocolsDcc14Enabled.Value;
			}

			// The 14- and 28-step flags act as a pair where at most one is true. Selecting one
			// clears the other; deselecting either disables DCC entirely.
			set
			{
				// The comparison reads the getter, which fills the cache on first use, so
				// repeating the current value does nothing.
				if ((this.IsLoaded == true) && (value != this.IsDecoderProtocolsDcc14Enabled))
				{
					IDcc o = this.CurrentObject as IDcc;

					if (o != null)
					{
						// Selecting 14 steps turns DCC on and 28-step mode off, and updates both
						// caches to match.
						if (value == true)
						{
							o.IsDccEnabled = true;
							o.IsSpeedSteps28Enabled = false;
							this.isDecoderProtocolsDcc14Enabled = true;
							this.isDecoderProtocolsDcc28Enabled = false;
						}
						else
						{
							// Deselecting turns DCC off but leaves IsSpeedSteps28Enabled as it
							// was, and clears both caches.
							o.IsDccEnabled = false;
							this.isDecoderProtocolsDcc14Enabled = false;
							this.isDecoderProtocolsDcc28Enabled = false;
						}
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsDcc14Enabled");
				this.OnPropertyChanged("IsDecoderProtocolsDcc28Enabled");
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsDcc28Cv
		{
			get
			{
				IDcc o = this.CurrentObject as IDcc;

				if (o == null)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}

				return new PriteDor.ViewModels.ConfigurationVariableViewModel(o.IsSpeedSteps28EnabledCv);
			}
		}

		/// <summary>
		/// The 28-step flag mirrors the 14-step logic: selected when DCC is on and 28-step mode is
		/// on, derived once and cached.
		/// </summary>
		public bool IsDecoderProtocolsDcc28Enabled
		{
			get
			{
				if (this.isDecoderProtocolsDcc28Enabled == null)
				{
					this.isDecoderProtocolsDcc28Enabled = false;
					IDcc o = this.CurrentObject as IDcc;

					if ((o != null) && (o.IsDccEnabled == true) && (o.IsSpeedSteps28Enabled == true))
					{
						this.isDecoderProtocolsDcc28Enabled = true;
					}
				}

				return this.isDecoderProtocolsDcc28Enabled.Value;
			}

			set
			{
				// Both DCC step setters raise both notifications, so the paired switches always
				// redraw together.
				if ((this.IsLoaded == true) && (value != this.IsDecoderProtocolsDcc28Enabled))
				{
					IDcc o = this.CurrentObject as IDcc;

					if (o != null)
					{
						if (value == true)
						{
							o.IsDccEnabled = true;
							o.IsSpeedSteps28Enabled = true;
							this.isDecoderProtocolsDcc14Enabled = false;
							this.isDecoderProtocolsDcc28Enabled = true;
						}
						else
						{
							o.IsDccEnabled = false;
							this.isDecoderProtocolsDcc14Enabled = false;
							this.isDecoderProtocolsDcc28Enabled = false;
						}
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsDcc14Enabled");
				this.OnPropertyChanged("IsDecoderProtocolsDcc28Enabled");
			}
		}

		public bool IsDecoderProtocolsRailcomVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					Interfaces.Project.Protocol.IRailcom o = this.CurrentObject as Interfaces.Project.Protocol.IRailcom;

					if (o != null)
					{
						return o.HasRailcom;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsRailcomCv
		{
			get
			{
				if (this.CurrentObject is Interfaces.Project.Protocol.IRailcom)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as Interfaces.Project.Protocol.IRailcom).IsRailcomEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		/// <summary>
		/// Reads the RailCom enable flag directly. The IsLoaded setter forces this flag on when the
		/// page loads.
		/// </summary>
		public bool IsDecoderProtocolsRailcomEnabled
		{
			get
			{
				Interfaces.Project.Protocol.IRailcom o = this.CurrentObject as Interfaces.Project.Protocol.IRailcom;

				if (o == null)
				{
					return false;
				}

				return o.IsRailcomEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					Interfaces.Project.Protocol.IRailcom o = this.CurrentObject as Interfaces.Project.Protocol.IRailcom;

					if (o != null)
					{
						o.IsRailcomEnabled = value;
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsRailcomEnabled");
			}
		}

		public bool IsDecoderProtocolsMMVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IMM o = this.CurrentObject as IMM;

					if (o != null)
					{
						return o.HasMotorola;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsMMCv
		{
			get
			{
				if (this.CurrentObject is IMM)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IMM).IsMotorolaEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsMMEnabled
		{
			get
			{
				IMM o = this.CurrentObject as IMM;

				if (o == null)
				{
					return false;
				}

				return o.IsMotorolaEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IMM o = this.CurrentObject as IMM;

					if (o != null)
					{
						o.IsMotorolaEnabled = value;
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsMMEnabled");
			}
		}

		public bool IsDecoderProtocolsMfxVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IMfx o = this.CurrentObject as IMfx;

					if (o != null)
					{
						return o.HasMfx;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsMfxCv
		{
			get
			{
				if (this.CurrentObject is IMfx)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IMfx).IsMfxEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsMfxEnabled
		{
			get
			{
				IMfx o = this.CurrentObject as IMfx;

				if (o == null)
				{
					return false;
				}

				return o.IsMfxEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					IMfx o = this.CurrentObject as IMfx;

					if (o != null)
					{
						o.IsMfxEnabled = value;
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsMfxEnabled");
			}
		}

		public bool IsDecoderProtocolsSelectrixVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					ISelectrix o = this.CurrentObject as ISelectrix;

					if (o != null)
					{
						return o.HasSelectrix;
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsSelectrixCv
		{
			get
			{
				if (this.CurrentObject is ISelectrix)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as ISelectrix).IsSelectrixEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsSelectrixEnabled
		{
			get
			{
				ISelectrix o = this.CurrentObject as ISelectrix;

				if (o == null)
				{
					return false;
				}

				return o.IsSelectrixEnabled;
			}

			set
			{
				if (this.IsLoaded == true)
				{
					ISelectrix o = this.CurrentObject as ISelectrix;

					if (o != null)
					{
						o.IsSelectrixEnabled = value;
					}
				}

				this.OnPropertyChanged("IsDecoderProtocolsSelectrixEnabled");
			}
		}

		/// <summary>
		/// The automatic analog switch row appears only after load, with the section expanded, when
		/// the decoder has the switch and AC or DC is both visible and enabled.
		/// </summary>
		public bool IsDecoderProtocolsAnalogSwitchVisible
		{
			get
			{
				if (this.IsLoaded == false)
				{
					return true;
				}

				if (this.IsDecoderProtocolsExpanded == true)
				{
					IDirectCurrent o = this.CurrentObject as IDirectCurrent;

					if ((o != null) && (o.HasDirectCurrentAutomaticSwitch == true))
					{
						// This is the same condition CheckDecoderProtocolsAnalogSwitchVisible uses
						// to set the switch value, so the row is hidden exactly when the switch is
						// forced off.
						return (this.IsDecoderProtocolsACVisible == true && this.IsDecoderProtocolsACEnabled == true) || (this.IsDecoderProtocolsDCVisible == true && this.IsDecoderProtocolsDCEnabled == true);
					}
				}

				return false;
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel DecoderProtocolsAnalogSwitchCv
		{
			get
			{
				if (this.CurrentObject is IDirectCurrent)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel((this.CurrentObject as IDirectCurrent).IsDirectCurrentAutomaticSwitchEnabledCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public bool IsDecoderProtocolsAnalogSwitchEnabled
		{
			get
			{
				if (!(this.CurrentObject is IDirectCurrent))
				{
					return false;
				}

				return (this.CurrentObject as IDirectCurrent).IsDirectCurrentAutomaticSwitchEnabled;
			}

			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is IDirectCurrent))
				{
					(this.CurrentObject as IDirectCurrent).IsDirectCurrentAutomaticSwitchEnabled = value;
				}

				this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchEnabled");
			}
		}


		/// <summary>
		/// The volume row shows only when the sound object has a default volume and volume is not
		/// set by a potentiometer.
		/// </summary>
		public bool HasSoundVolume
		{
			get
			{
				return (this.CurrentObject is ISounds) && (((ISounds)(this.CurrentObject)).HasVolumeDefault == true) && (this.IsVolumeControlByPotentiometer == false);
			}
		}

		public PriteDor.ViewModels.ConfigurationVariableViewModel SoundGlobalVolumeCv
		{
			get
			{
				if (this.CurrentObject is ISounds)
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(((ISounds)(this.CurrentObject)).VolumeDefaultCv);
				}
				else
				{
					return new PriteDor.ViewModels.ConfigurationVariableViewModel(null);
				}
			}
		}

		public uint SoundGlobalVolume
		{
			get
			{
				if (this.CurrentObject is ISounds)
				{
					return ((ISounds)(this.CurrentObject)).VolumeDefault;
				}
				else
				{
					return 0;
				}
			}

			set
			{
				if ((this.IsLoaded == true) && (this.CurrentObject is ISounds))
				{
					((ISounds)(this.CurrentObject)).VolumeDefault = (byte)value;
				}

				this.OnPropertyChanged("SoundGlobalVolume");
			}
		}

		public uint SoundGlobalVolumeMaximum
		{
			get
			{
				if (this.CurrentObject is ISounds)
				{
					return ((ISounds)(this.CurrentObject)).VolumeDefaultMaximum;
				}
				else
				{
					return 1;
				}
			}
		}

		public double SoundGlobalVolumeMultiplier
		{
			get
			{
				if (!(this.CurrentObject is ISounds))
				{
					return 1;
				}

				return (this.CurrentObject as ISounds).VolumeDefaultMultiplier;
			}
		}


		/// <summary>
		/// Objects without the sound volume control interface count as not using a potentiometer.
		/// </summary>
		public bool IsVolumeControlByPotentiometer
		{
			get
			{
				if (this.CurrentObject is Interfaces.Project.Sound.ISoundVolumeControl)
				{
					return (this.CurrentObject as Interfaces.Project.Sound.ISoundVolumeControl).IsVolumeControlByPotentiometer;
				}
				else
				{
					return false;
				}
			}
		}


		/// <summary>
		/// The reset button shows only for objects that can reset their basic settings.
		/// </summary>
		public bool IsDecoderResetVisible
		{
			get
			{
				Interfaces.Project.IReset o = this.CurrentObject as Interfaces.Project.IReset;

				return (o != null) && (o.CanResetBasicSettings == true);
			}
		}

		public ICommand DecoderResetBasicCommand { get; private set; }

		/// <summary>
		/// Declared async void because it is a command handler. Exceptions from ResetBasicSettings
		/// are not observed by any caller.
		/// </summary>
		private async void OnDecoderResetBasicCommand()
		{
			// Bridges the confirmation dialog, which has to run on the main thread, back to this
			// method. The method awaits the user's yes or no.
			TaskCompletionSource<bool> dialogResult = new TaskCompletionSource<bool>();

			// Every branch calls SetResult exactly once, so the await below always resumes once
			// the dialog closes.
			Device.BeginInvokeOnMainThread(async () => 
			{
				if (this.CurrentObject is BaseDecoder)
				{
					// Decoders that write CVs automatically get the standard question. All others
					// get the direct-write wording. Non-decoder objects fall through to the
					// standard question.
					if ((this.CurrentObject as BaseDecoder).Decoder.AutomaticWriteConfigurationVariable == true)
					{
						dialogResult.SetResult(await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetBasicCvTitle"), Translation.GetTranslation("dialog.resetBasicCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")).ConfigureAwait(false));
					}
					else
					{
						dialogResult.SetResult(await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetBasicCvTitle"), Translation.GetTranslation("dialog.resetBasicCvDirectQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")).ConfigureAwait(false));
					}
				}
				else
				{
					dialogResult.SetResult(await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetBasicCvTitle"), Translation.GetTranslation("dialog.resetBasicCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")).ConfigureAwait(false));
				}
			});

			// Answering no ends the command with nothing changed.
			if (await dialogResult.Task)
			{
				// The reset runs only for objects with the reset interface, even though the dialog
				// is shown for every object.
				if (this.CurrentObject is Interfaces.Project.IReset)
				{
					await (this.CurrentObject as Interfaces.Project.IReset).ResetBasicSettings();

					// After the reset, change notifications are raised for the page's bound
					// properties, so every row, value and CV list re-reads the object.
					this.OnPropertyChanged("CarAddress");
					this.OnPropertyChanged("CarAddressCv");
					this.OnPropertyChanged("CarName");
					this.OnPropertyChanged("CarNameCv");
					this.OnPropertyChanged("DecoderProtocolsACCv");
					this.OnPropertyChanged("DecoderProtocolsAnalogSwitchCv");
					this.OnPropertyChanged("DecoderProtocolsCv");
					this.OnPropertyChanged("DecoderProtocolsDcc14Cv");
					this.OnPropertyChanged("DecoderProtocolsDcc28Cv");
					this.OnPropertyChanged("DecoderProtocolsDCCv");
					this.OnPropertyChanged("DecoderProtocolsExpandCommand");
					this.OnPropertyChanged("DecoderProtocolsExpandIcon");
					this.OnPropertyChanged("DecoderProtocolsMfxCv");
					this.OnPropertyChanged("DecoderProtocolsMMCv");
					this.OnPropertyChanged("DecoderProtocolsRailcomCv");
					this.OnPropertyChanged("DecoderProtocolsSelectrixCv");
					this.OnPropertyChanged("DecoderResetBasicCv");
					this.OnPropertyChanged("EngineVoltageMaximum");
					this.OnPropertyChanged("EngineVoltageMaximum");
					this.OnPropertyChanged("EngineVoltageMaximumCv");
					this.OnPropertyChanged("EngineVoltageMaximumMaximum");
					this.OnPropertyChanged("EngineVoltageMedium");
					this.OnPropertyChanged("EngineVoltageMedium");
					this.OnPropertyChanged("EngineVoltageMediumCv");
					this.OnPropertyChanged("EngineVoltageMediumMaximum");
					this.OnPropertyChanged("EngineVoltageMinimum");
					this.OnPropertyChanged("EngineVoltageMinimum");
					this.OnPropertyChanged("EngineVoltageMinimumCv");
					this.OnPropertyChanged("EngineVoltageMinimumMaximum");
					this.OnPropertyChanged("HasEngineDirectionToggle");
					this.OnPropertyChanged("HasSoundVolume");
					this.OnPropertyChanged("IsDecoderProtocolsACEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsACVisible");
					this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsAnalogSwitchVisible");
					this.OnPropertyChanged("IsDecoderProtocolsDcc14Enabled");
					this.OnPropertyChanged("IsDecoderProtocolsDcc28Enabled");
					this.OnPropertyChanged("IsDecoderProtocolsDccVisible");
					this.OnPropertyChanged("IsDecoderProtocolsDCEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsDCVisible");
					this.OnPropertyChanged("IsDecoderProtocolsExpanded");
					this.OnPropertyChanged("IsDecoderProtocolsMfxEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsMfxVisible");
					this.OnPropertyChanged("IsDecoderProtocolsMMEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsMMVisible");
					this.OnPropertyChanged("IsDecoderProtocolsRailcomEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsRailcomVisible");
					this.OnPropertyChanged("IsDecoderProtocolsSelectrixEnabled");
					this.OnPropertyChanged("IsDecoderProtocolsSelectrixVisible");
					this.OnPropertyChanged("IsDecoderResetVisible");
					this.OnPropertyChanged("IsEngineDirectionToggled");
					this.OnPropertyChanged("IsEngineDirectionToggledCv");
					this.OnPropertyChanged("IsSpeedFactorAccelerationVisible");
					this.OnPropertyChanged("IsSpeedFactorDecelerationVisible");
					this.OnPropertyChanged("IsSpeedSettingVoltageMaximumVisible");
					this.OnPropertyChanged("IsSpeedSettingVoltageMediumVisible");
					this.OnPropertyChanged("IsSpeedSettingVoltageMinimumVisible");
					this.OnPropertyChanged("SoundGlobalVolume");
					this.OnPropertyChanged("SoundGlobalVolume");
					this.OnPropertyChanged("SoundGlobalVolumeCv");
					this.OnPropertyChanged("SoundGlobalVolumeMaximum");
					this.OnPropertyChanged("SpeedFactorAcceleration");
					this.OnPropertyChanged("SpeedFactorAcceleration");
					this.OnPropertyChanged("SpeedFactorAccelerationCv");
					this.OnPropertyChanged("SpeedFactorAccelerationMaximum");
					this.OnPropertyChanged("SpeedFactorDeceleration");
					this.OnPropertyChanged("SpeedFactorDeceleration");
					this.OnPropertyChanged("SpeedFactorDecelerationCv");
					this.OnPropertyChanged("SpeedFactorDecelerationMaximum");
					this.OnPropertyChanged("SpeedFactorExpandCommand");
					this.OnPropertyChanged("SpeedFactorExpandIcon");
					this.OnPropertyChanged("SpeedSettingExpandCommand");
					this.OnPropertyChanged("SpeedSettingExpandIcon");
				}
			}
		}
	}
}
