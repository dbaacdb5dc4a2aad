/*
 * View model for a welcome page where the user picks a nearby WiFi network, enters a password and
 * writes that client configuration to the programmer, or skips to the main page. Network names
 * from a platform service fill a private collection, which the picker reads back as an array.
 * Picking an index sets WiFiName, and the name, password flag and password together decide
 * CanConnectToWiFi. Connecting stores the configuration twice, restarts discovery and pops the
 * page.
 */
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Translation;

using DrateViaProgrammer = PriteDor.Models.Implementions.DrateViaProgrammer;
using PriteDor.Views;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace PriteDor.ViewModels.CommandStation {
	public class DrateViaProgrammerWelcomeViewModel : BaseViewModel {
		// Binding Properties
		private string wiFiName = string.Empty;
		/// <summary>
		/// Exposed only through an array copy, so any change here must raise WifiNamePickerSource
		/// by hand.
		/// </summary>
		private ObservableCollection<string> wifiNamePickerSource = new ObservableCollection<string>();
		/// <summary>
		/// Starts as true, so a password of at least eight characters is needed unless the user
		/// clears the flag.
		/// </summary>
		private bool wiFiRequiredPassword = true;
		private string wiFiPassword = string.Empty;

		// Properties

		public DrateViaProgrammer SmartProgrammer { get; private set; }

		public DrateViaProgrammerWelcomeViewModel(DrateViaProgrammer smartProgrammer) {
			this.SmartProgrammer = smartProgrammer;

			// Commands
			DectectLocalWifiCommand = new Command(OnDectectLocalWifiCommand);
			SkipCommand = new Command(OnSkipCommand);
			ConnectToWiFiCommand = new Command(OnConnectToWiFiCommand);

			Title = Translation.GetTranslation("title.drateViaProgrammerWelcomePage");
		}

		// Command DectectLocalWifiCommand
		public ICommand DectectLocalWifiCommand { get; private set; }

		private async void OnDectectLocalWifiCommand() {
			// Clearing first keeps a repeated scan from adding the same names twice. If no
			// platform service is registered, the list stays empty and no change is raised.
			this.wifiNamePickerSource.Clear();

			IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();

			if (platformSpecificCode != null) {
				foreach (string deviceName in await platformSpecificCode.GetAvailableNetworkNames()) {
					this.wifiNamePickerSource.Add(deviceName);
				}
				// Needed because the array property is not tied to the collection's own change
				// events.
				OnPropertyChanged(nameof(WifiNamePickerSource));
			}
		}
		// Command Skip
		public ICommand SkipCommand { get; private set; }

		private async void OnSkipCommand() {
			// The top page is captured before the push so it can be removed afterwards, leaving
			// MainPage in its place and keeping back navigation from returning here.
			Page current = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];

			await Application.Current.MainPage.Navigation.PushAsync(new MainPage(this.SmartProgrammer));

			Application.Current.MainPage.Navigation.RemovePage(current);
		}

		// Command ConnectToWiFi
		public ICommand ConnectToWiFiCommand { get; private set; }

		private async void OnConnectToWiFiCommand() {
			if (this.CanConnectToWiFi) {
				App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.drateViaProgrammerStoreWiFi") });

				// The first store writes the client as disabled. Its exceptions are swallowed so
				// the new settings are still written.
				SmartProgrammer.IsWiFiClientEnabled = false;
				try {
					await SmartProgrammer.WiFiStoreConfiguration();
				} catch (Exception) { }

				// Waits two seconds on a pool thread rather than blocking the UI thread.
				await Task.Run(() => {
					Task.Delay(2000).Wait();
				});

				SmartProgrammer.WiFiClientSsid = this.WiFiName;

				SmartProgrammer.IsWiFiClientEnabled = true;

				// With no password required, encryption is turned off and the passphrase is
				// blanked.
				if (this.WiFiRequiredPassword) {
					SmartProgrammer.IsWiFiClientEncryptionEnabled = true;
					SmartProgrammer.WiFiClientEncryptionPassphrase = this.WiFiPassword;
				} else {
					SmartProgrammer.IsWiFiClientEncryptionEnabled = false;
					SmartProgrammer.WiFiClientEncryptionPassphrase = "";
				}

				await SmartProgrammer.WiFiStoreConfiguration();

				// Check is connected over network
				if (SmartProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener) {
					// For a network connection, the HUD is removed at once and the user is asked
					// to reconnect. The other branch first waits two more seconds.
					App.OnRemoveHud(this, new EventArgs());
					Device.BeginInvokeOnMainThread(async () => {
						await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.changesSavedTitle"), Translation.GetTranslation("dialog.drateViaProgrammerReconnectWiFi"), Translation.GetTranslation("dialog.ok"));
					});

					// Stopping and then starting discovery restarts the search for programmers.
					BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
					BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammer();

					await Application.Current.MainPage.Navigation.PopAsync();
				} else {
					// Wait for configuration saving, not nice but work
					await Task.Run(() => {
						Task.Delay(2000).Wait();
					});

					App.OnRemoveHud(this, new EventArgs());

					BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammerStop();
					BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammer();

					Device.BeginInvokeOnMainThread(async () => {
						await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.changesSavedTitle"), Translation.GetTranslation("dialog.drateViaProgrammerCanConnectWiFi"), Translation.GetTranslation("dialog.ok"));
					});

					await Application.Current.MainPage.Navigation.PopAsync();
				}
			}
		}

		public bool CanConnectToWiFi {
			get {
				if (!string.IsNullOrEmpty(this.WiFiName)) {
					// Example: with name "Home" and the flag set, "abc123" (length 6) gives false
					// and "abc12345" gives true. An empty name is always false.
					if (this.WiFiRequiredPassword && WiFiPassword.Length < 8) {
						return false;
					}

					return true;
				}

				return false;
			}
		}

		public string WiFiName {
			get { return wiFiName; }
			set {
				// Until IsLoaded is true, writes from bindings are dropped and the field keeps its
				// value.
				if (IsLoaded) {
					SetProperty(ref wiFiName, value);
					// CanConnectToWiFi is computed, so it has to be raised here by hand.
					OnPropertyChanged(nameof(this.CanConnectToWiFi));
				}
			}
		}

		public string[] WifiNamePickerSource { get { return wifiNamePickerSource.ToArray(); } }

		public int WifiNamePickerSelectedIndex {
			get {
				string[] ararayWifi = WifiNamePickerSource;

				// Returns the first matching index, or -1 when the name is not in the list, for
				// example after a rescan.
				for (int i = 0; i < ararayWifi.Length; i++) {
					if (ararayWifi[i].Equals(WiFiName)) {
						return i;
					}
				}

				return -1;
			}

			set {
				if (IsLoaded) {
					string[] ararayWifi = WifiNamePickerSource;
					// An index of -1 or one past the end leaves WiFiName unchanged.
					if (value > -1 && ararayWifi.Length > value) {
						WiFiName = ararayWifi[value];
					}
				}
			}
		}
		public bool WiFiRequiredPassword {
			get { return wiFiRequiredPassword; }
			set {
				if (IsLoaded) {
					SetProperty(ref wiFiRequiredPassword, value);
					OnPropertyChanged(nameof(this.CanConnectToWiFi));
				}
			}
		}
		public string WiFiPassword {
			get { return wiFiPassword; }
			set {
				if (IsLoaded) {
					SetProperty(ref wiFiPassword, value);
					OnPropertyChanged(nameof(this.CanConnectToWiFi));
				}
			}
		}
	}
}
