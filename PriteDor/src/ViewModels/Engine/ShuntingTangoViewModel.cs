/*
 * Binds the shunting tango settings of an IShuntingTango object to a Xamarin.Forms view. Every
 * setting follows one pattern: a visibility flag from the object's Has* member, an int value that
 * writes through to the object only while IsLoaded is true, a read-only maximum and multiplier,
 * and a ConfigurationVariableViewModel wrapper. Values are never cached here; each getter reads
 * CurrentObject, so raising a change notification is enough to refresh the view. The reset command
 * confirms with the user, restores each setting's factory value, then notifies the bound
 * properties.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.BrakeControl;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Engine {
	public class ShuntingTangoViewModel : BaseViewModel {
		
		/// <summary>
		/// Assigned only in the constructor; all reads and writes below go straight through it.
		/// </summary>
		public IShuntingTango CurrentObject { get; private set; }

		public ShuntingTangoViewModel(IShuntingTango currentObject) {
			CurrentObject = currentObject;
			Title = Translation.GetTranslation("title.shuntingTango", false);

			ResetCommand = new Command(OnResetCommand);
		}

		public ICommand ResetCommand { get; }
		/// <summary>
		/// The command returns at once; the dialog and any reset run later on the main thread,
		/// after the user answers.
		/// </summary>
		void OnResetCommand() {
			Device.BeginInvokeOnMainThread(async () => {
				bool result = await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetSettingsCvTitle", false), Translation.GetTranslation("dialog.resetSettingsCvQuestion", false), Translation.GetTranslation("dialog.yes", false), Translation.GetTranslation("dialog.no", false));
				// Only a "yes" answer resets; "no" leaves every value unchanged.
				if (result == true) {

					CurrentObject.IsShuntingTangoEnabledFactoryReset();
					CurrentObject.ShuntingTangoSpeedFactoryReset();
					CurrentObject.ShuntingTangoTimePullFactoryReset();
					CurrentObject.ShuntingTangoTimePushFactoryReset();
					CurrentObject.ShuntingTangoTimePullConnectFactoryReset();
					CurrentObject.ShuntingTangoTimePullDisconnectFactoryReset();

					// Raised directly rather than through the setters, so the factory values are
					// re-read by the view without being written back or gated by IsLoaded.
					OnPropertyChanged(nameof(IsShuntingTangoEnabled));
					OnPropertyChanged(nameof(ShuntingTangoSpeed));
					OnPropertyChanged(nameof(ShuntingTangoTimePush));
					OnPropertyChanged(nameof(ShuntingTangoTimePull));
					OnPropertyChanged(nameof(ShuntingTangoTimePullConnect));
					OnPropertyChanged(nameof(ShuntingTangoTimePullDisconnect));
				}
			});
		}



		public bool IsShuntingTangoEnabled {
			get {
				return CurrentObject.IsShuntingTangoEnabled;
			}
			set {
				// Before IsLoaded is true an incoming value is dropped, but the notification still
				// fires, so the view re-reads and shows the object's own value.
				if (IsLoaded == true) {
					CurrentObject.IsShuntingTangoEnabled = value;
				}
				OnPropertyChanged(nameof(IsShuntingTangoEnabled));

				// Enabling or disabling also refreshes the dependent entries;
				// "ShuntingTangoSpeedText" is a plain string, so a rename of that binding is not
				// checked by the compiler.
				OnPropertyChanged(nameof(IsShuntingTangoEnabledCv));
				OnPropertyChanged(nameof(ShuntingTangoSpeed));
				OnPropertyChanged("ShuntingTangoSpeedText");
				OnPropertyChanged(nameof(ShuntingTangoSpeedCv));
			}
		}

		public ConfigurationVariableViewModel IsShuntingTangoEnabledCv {
			get {
				// A new wrapper is built on every read, so each notification for this name hands
				// the view a fresh instance.
				return new ConfigurationVariableViewModel(CurrentObject.IsShuntingTangoEnabledCv, false);
			}
		}



		public bool IsShuntingTangoSpeedVisible {
			get {
				// With no object the speed row reports hidden instead of failing.
				if(CurrentObject == null) {
					return false;
				}
				return CurrentObject.HasShuntingTangoSpeed;
			}
		}

		public int ShuntingTangoSpeed {
			get {
				// Reads as 0 when there is no object.
				return CurrentObject?.ShuntingTangoSpeed ?? 0;
			}
			set {
				if (IsLoaded == true) {
					if (CurrentObject != null) {
						// The cast keeps only the low 8 bits; in the default unchecked context 300
						// is stored as 44.
						CurrentObject.ShuntingTangoSpeed = (byte)value;
					}
				}
				OnPropertyChanged(nameof(ShuntingTangoSpeed));
			}
		}

		/// <summary>
		/// 0 when there is no object.
		/// </summary>
		public double ShuntingTangoSpeedMultiplier {
			get {
				return CurrentObject?.ShuntingTangoSpeedMultiplier ?? 0;
			}
		}

		/// <summary>
		/// Upper bound as the object reports it.
		/// </summary>
		public uint ShuntingTangoSpeedMaximum {
			get {
				return CurrentObject.ShuntingTangoSpeedMaximum;
			}
		}

		public ConfigurationVariableViewModel ShuntingTangoSpeedCv {
			get {
				return new ConfigurationVariableViewModel(CurrentObject.ShuntingTangoSpeedCv, false);
			}
		}




		public bool IsShuntingTangoTimePushVisible {
			get {
				if(CurrentObject == null) {
					return false;
				}
				return CurrentObject.HasShuntingTangoTimePush;
			}
		}

		/// <summary>
		/// Same gated write-through and byte cast as ShuntingTangoSpeed.
		/// </summary>
		public int ShuntingTangoTimePush {
			get {
				return CurrentObject?.ShuntingTangoTimePush ?? 0;
			}
			set {
				if (IsLoaded == true) {
					if(CurrentObject != null) {
						CurrentObject.ShuntingTangoTimePush = (byte)value;
					}
				}
				OnPropertyChanged(nameof(ShuntingTangoTimePush));
			}
		}
		/// <summary>
		/// Upper bound for the push time as the object reports it.
		/// </summary>
		public uint ShuntingTangoTimePushMaximum {
			get {
				return CurrentObject.ShuntingTangoTimePushMaximum;
			}
		}

		public double ShuntingTangoTimePushMultiplier {
			get {
				return CurrentObject?.ShuntingTangoTimePushMultiplier ?? 0;
			}
		}

		public ConfigurationVariableViewModel ShuntingTangoTimePushCv {
			get {
				return new ConfigurationVariableViewModel(CurrentObject.ShuntingTangoTimePushCv, false);
			}
		}





		/// <summary>
		/// Hidden when there is no object or the object lacks this setting.
		/// </summary>
		public bool IsShuntingTangoTimePullVisible {
			get {
				if(CurrentObject == null) {
					return false;
				}
				return CurrentObject.HasShuntingTangoTimePull;
			}
		}

		/// <summary>
		/// Same gated write-through and byte cast as ShuntingTangoSpeed.
		/// </summary>
		public int ShuntingTangoTimePull {
			get {
				return CurrentObject?.ShuntingTangoTimePull ?? 0;
			}
			set {
				if (IsLoaded == true) {
					if(CurrentObject != null) {
						CurrentObject.ShuntingTangoTimePull = (byte)value;
					}
				}
				OnPropertyChanged(nameof(ShuntingTangoTimePull));
			}
		}

		public uint ShuntingTangoTimePullMaximum {
			get {
				return CurrentObject.ShuntingTangoTimePullMaximum;
			}
		}

		public double ShuntingTangoTimePullMultiplier {
			get {
				return CurrentObject?.ShuntingTangoTimePullMultiplier ?? 0;
			}
		}

		public ConfigurationVariableViewModel ShuntingTangoTimePullCv {
			get {
				return new ConfigurationVariableViewModel(CurrentObject.ShuntingTangoTimePullCv, false);
			}
		}





		public bool IsShuntingTangoTimePullConnectVisible {
			get {
				if(CurrentObject == null) {
					return false;
				}
				return CurrentObject.HasShuntingTangoTimePullConnect;
			}
		}

		/// <summary>
		/// Same gated write-through and byte cast as ShuntingTangoSpeed.
		/// </summary>
		public int ShuntingTangoTimePullConnect {
			get {
				return CurrentObject?.ShuntingTangoTimePullConnect ?? 0;
			}
			set {
				if (IsLoaded == true) {
					if(CurrentObject != null) {
						CurrentObject.ShuntingTangoTimePullConnect = (byte)value;
					}
				}
				OnPropertyChanged(nameof(ShuntingTangoTimePullConnect));
			}
		}

		public uint ShuntingTangoTimePullConnectMaximum {
			get {
				return CurrentObject.ShuntingTangoTimePullConnectMaximum;
			}
		}

		public double ShuntingTangoTimePullConnectMultiplier {
			get {
				return CurrentObject?.ShuntingTangoTimePullConnectMultiplier ?? 0;
			}
		}

		public ConfigurationVariableViewModel ShuntingTangoTimePullConnectCv {
			get {
				return new ConfigurationVariableViewModel(CurrentObject.ShuntingTangoTimePullConnectCv, false);
			}
		}




		public bool IsShuntingTangoTimePullDisconnectVisible {
			get {
				if(CurrentObject == null) {
					return false;
				}
				return CurrentObject.HasShuntingTangoTimePullDisconnect;
			}
		}

		/// <summary>
		/// Same gated write-through and byte cast as ShuntingTangoSpeed.
		/// </summary>
		public int ShuntingTangoTimePullDisconnect {
			get {
				return CurrentObject?.ShuntingTangoTimePullDisconnect ?? 0;
			}
			set {
				if (IsLoaded == true) {
					if(CurrentObject != null) {
						CurrentObject.ShuntingTangoTimePullDisconnect = (byte)value;
					}
				}
				OnPropertyChanged(nameof(ShuntingTangoTimePullDisconnect));
			}
		}

		public uint ShuntingTangoTimePullDisconnectMaximum {
			get {
				return CurrentObject.ShuntingTangoTimePullDisconnectMaximum;
			}
		}

		public double ShuntingTangoTimePullDisconnectMultiplier {
			get {
				return CurrentObject?.ShuntingTangoTimePullDisconnectMultiplier ?? 0;
			}
		}

		/// <summary>
		/// Like the other Cv properties, a new wrapper per read.
		/// </summary>
		public ConfigurationVariableViewModel ShuntingTangoTimePullDisconnectCv {
			get {
				return new ConfigurationVariableViewModel(CurrentObject.ShuntingTangoTimePullDisconnectCv, false);
			}
		}
	}
}
