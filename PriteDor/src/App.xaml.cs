/*
 * Boots the application: it connects the shared SQLite database, runs version-gated clean-up of
 * cached data, colours the navigation bar by user interface mode, picks the start page and wires
 * the library's HUD events to popup pages. The constructor must run these steps in order, because
 * the key-value reads and clears need the database and the page setup needs the XAML resources
 * loaded by InitializeComponent. InitializeUpdater then either seeds an unseeded database from
 * bundled offline data or starts the webservice update checks, and the first update notice swaps
 * the main page for the database update page. Window size and state changes feed layout properties
 * and persisted key-values, and the lifecycle overrides write telemetry entries.
 */
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;
using SolderaProductDatabase = BrilaTor.Models.SolderaProductDatabase;
using PriteDor.Enums;
using Datastore = PriteDor.Models.Datastore;
using PriteDor.Views;
using PriteDor.Views.Common;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor
{
	public partial class App : Application
	{
		#region Constructors
		/// <summary>
		/// The order matters: the exception handler is registered first so that failures during
		/// start-up reach it, the database is connected before any KeyValue call, and MainPage is
		/// assigned only after the migrations and the resource styling.
		/// </summary>
		public App ()
		{
			// Resolved once and captured by the exception handler and the exception-log task; when
			// no implementation is registered, the constructor throws after the handler has been
			// attached.
			IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();

			//catch unhandled exception
			AppDomain.CurrentDomain.UnhandledException += (s, e) =>
			{
				// The alert is posted to the UI thread because the event can be raised on any
				// thread; the log write below runs at once on the raising thread without waiting
				// for the alert.
				Device.BeginInvokeOnMainThread(async () =>
				{
					// Uses ToString rather than Message, so the alert shows the full text of the
					// thrown object, including the stack trace for Exception objects.
					await MainPage.DisplayAlert("Unhandled exception occurs", "In the current program an unhandled exception occurred:\n" + 
                        e.ExceptionObject.ToString(), 
                        "OK");
				});
				// Exceptions are logged as message plus stack trace; any other thrown object is
				// logged through its ToString.
				if (platformSpecificCode != null)
                {
					//log exceptions
					if (e.ExceptionObject is Exception)
						platformSpecificCode.WriteToLog((e.ExceptionObject as Exception).Message + "\n" + 
                            (e.ExceptionObject as Exception).StackTrace);
					else
						platformSpecificCode.WriteToLog(e.ExceptionObject.ToString());
				}
			};
			//run database
			if (platformSpecificCode != null)
			{
				//initialize database
				AsyncHelpers.RunSync(async () => await BrilaTor.Models.App.DatabaseConnect(platformSpecificCode.GetSQLiteAsyncConnection()));
				//Enable development loglevel
				if (Datastore.UpdateChannel.Equals("dev"))
				{
					// RunSync blocks the constructor until the async key lookup completes, so the
					// level is set before any later start-up step runs.
					var keyValue = AsyncHelpers.RunSync(async () => await KeyValue.GetKey("smartProgrammer.loglevel"));
					if (keyValue != null)
					{
						int logLevel;
						// Only a value that parses as an int changes the level; a missing key or
						// text such as "abc" leaves LogLevel as it was. In the default unchecked
						// context a negative value wraps in the uint cast, so "-1" becomes
						// 4294967295.
						if (int.TryParse(keyValue.Value, out logLevel))
							BrilaTor.Models.App.LogLevel = (uint)logLevel;
					}
				}
			}
			else
				throw new Exception("Cannot initalisize Database");

			// Must come before the style loop and the page setup, which read this.Resources and
			// Current.Resources as filled from the XAML.
			InitializeComponent();

			//Overwrite navigationbar colors
			foreach (var resource in this.Resources.Values)
			{
				//Navigation bar
				if (resource is Style && (resource as Style).TargetType == typeof(NavigationPage))
				{
					// Only the first Style targeting NavigationPage is handled: the inner break
					// leaves the setter loop at the BarBackgroundColor setter, and the outer break
					// leaves the resource loop after that style whether or not such a setter was
					// found.
					foreach (Setter setter in (resource as Style).Setters)
						if (setter.Property.PropertyName == "BarBackgroundColor")
						{
							// The colour is written into the shared Style setter, so every
							// NavigationPage created afterwards, including the main page built
							// below, starts with the colour of the current mode.
							setter.Value = Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert ? this.Resources["ColorExpert"] : this.Resources["ColorSoldera"];

							// The subscription captures this setter, and each mode change updates
							// both the style for pages created later and the bar of the current
							// main page.
							Datastore.ApplicationUserInterfaceModeChanged += (sender, e) =>
							{
								// Marshalled to the UI thread because the mode change may be
								// raised elsewhere and the bar colour is a UI property.
								Device.BeginInvokeOnMainThread(() =>
								{
									// The cast relies on MainPage being a NavigationPage, which
									// holds for every assignment to MainPage in this class.
									setter.Value = Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert ? this.Resources["ColorExpert"] : this.Resources["ColorSoldera"];
									(MainPage as NavigationPage).BarBackgroundColor = (Color)setter.Value;
								});
							};
							break;
						}
					break;
				}
			}
            //Perform Main Database Init
            if (Datastore.ApplicationFirstRunVersion && platformSpecificCode != null)
			{
                //reset keyValues
                if (Datastore.ApplicationLastRunVersion < new Version(1, 0, 4, 2))
                {
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("AutomaticScenarioLastUpdatedAt"))).Value = string.Empty;
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;
                }
                //Clear decoder models
                if (Datastore.ApplicationLastRunVersion < new Version(1, 0, 4, 3))
                {
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;
                }
                //Clear Soldera Product Infos
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 1, 0))
                {
                    // Each gate in this block compares against the version recorded at the last
                    // run, so the gates are cumulative: an upgrade from an old version passes
                    // every later threshold and runs all their clean-ups in order, clearing the
                    // same table several times.
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                }
                //Clear Soldera Product Infos
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 5, 0))
                {
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                }
                //Clear Soldera Product Infos
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 8, 2))
                {
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                //Clear Soldera Product Infos
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 9, 0))
                {
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                // Clears the decoder model table and blanks its last-updated key in the same step,
                // so the stored rows and the stamp are reset together.
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 11, 0))
                {
                    AsyncHelpers.RunSync(async () => await DecoderModel.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;
                }
                // Same pairing as above, for the product information table and its stamp.
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 11, 4))
                {
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                // Besides the tables, this gate asks a Product built from a fixed list of
                // identifiers to clear its cache.
                if (Datastore.ApplicationLastRunVersion < new Version(1, 1, 11, 7))
                {

                    // RunSync waits for the cache clear to finish before the table clears that
                    // follow start.
                    AsyncHelpers.RunSync(async () =>
                        await new SolderaProductDatabase.Product(new string[]{
                            "56595",
                            "97200",
                            "97202",
                            "97203",
                            "51412",
                            "51413",
                            "56594",
                            "52462",
                            "52463",
                            "56596"}).ClearCache());
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                    AsyncHelpers.RunSync(async () => await DecoderModel.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;

                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 0, 0))
                {
                    AsyncHelpers.RunSync(async () =>
                    await new SolderaProductDatabase.Product(new string[]{
                            "56595",
                            "97200",
                            "97202",
                            "97203",
                            "51412",
                            "51413",
                            "56594",
                            "52462",
                            "52463",
                            "56596"}).ClearCache());
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                    AsyncHelpers.RunSync(async () => await DecoderModel.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;
                    // SoftwareVersion rows and SoftwareVersionLastUpdatedAt are reset as a pair,
                    // like the other tables.
                    AsyncHelpers.RunSync(async () => await SoftwareVersion.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SoftwareVersionLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 1, 0))
                {
                    AsyncHelpers.RunSync(async () => await SoftwareVersion.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SoftwareVersionLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 2, 0))
                {
                    AsyncHelpers.RunSync(async () => await new SolderaProductDatabase.Product(new string[]{
                            "56595"}).ClearCache());
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 2, 4))
                {
                    // Only the caches for the listed identifiers are cleared and the product
                    // information stamp is blanked; unlike the earlier gates, the product
                    // information table itself is not cleared.
                    AsyncHelpers.RunSync(async () =>
                        await new SolderaProductDatabase.Product(new string[]{
                            "36228",
                            "36233",
                            "37231",
                            "37590",
                            "37591",
                            "40501",
                            "46424",
                            "46443",
                            "46444",
                            "46445",
                            "47345",
                            "51342",
                            "51343",
                            "51402",
                            "51403",
                            "51412",
                            "51413",
                            "51674",
                            "51675",
                            "51864",
                            "51865",
                            "52512",
                            "52513",
                            "52604",
                            "52605",
                            "52781",
                            "52782",
                            "52882",
                            "52883",
                            "55916",
                            "55917",
                            "56422",
                            "56429",
                            "56432",
                            "56435",
                            "56437",
                            "56441",
                            "56443",
                            "56444",
                            "56447",
                            "56450",
                            "56454",
                            "56457",
                            "56459",
                            "56471",
                            "56522",
                            "56532",
                            "56537",
                            "56593",
                            "56594",
                            "56595",
                            "56597",
                            "59708",
                            "59709",
                            "97202",
                            "97203" }).ClearCache());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 4, 3))
                {
                    AsyncHelpers.RunSync(async () =>
                        await new SolderaProductDatabase.Product(new string[]{
                            "36228",
                            "36233",
                            "37231",
                            "37590",
                            "37591",
                            "40501",
                            "46424",
                            "46443",
                            "46444",
                            "46445",
                            "47345",
                            "51342",
                            "51343",
                            "51402",
                            "51403",
                            "51412",
                            "51413",
                            "51674",
                            "51675",
                            "51864",
                            "51865",
                            "52512",
                            "52513",
                            "52604",
                            "52605",
                            "52781",
                            "52782",
                            "52882",
                            "52883",
                            "55916",
                            "55917",
                            "56422",
                            "56429",
                            "56432",
                            "56435",
                            "56437",
                            "56441",
                            "56443",
                            "56444",
                            "56447",
                            "56450",
                            "56454",
                            "56457",
                            "56459",
                            "56471",
                            "56522",
                            "56532",
                            "56537",
                            "56593",
                            "56594",
                            "56595",
                            "56597",
                            "59708",
                            "59709",
                            "97202",
                            "97203" }).ClearCache());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 6, 1))
                {
                    AsyncHelpers.RunSync(async () => await SolderaProductInformation.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 6, 5))
                {
                    AsyncHelpers.RunSync(async () => await DecoderModel.Clear());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"))).Value = string.Empty;
                }
                if (Datastore.ApplicationLastRunVersion < new Version(1, 2, 8, 0))
                {
                    // Clears the cache for a single identifier and blanks the product information
                    // stamp, again leaving the table itself untouched.
                    AsyncHelpers.RunSync(async () =>
                        await new SolderaProductDatabase.Product(new string[]{
                            "56602" }).ClearCache());
                    (AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = string.Empty;
                }
                // Reached only inside this block, after every applicable gate has finished
                // synchronously, so it runs only when ApplicationFirstRunVersion is true and
                // platform code exists.
                Datastore.SetApplicationRunVersion();
            }
			
			// On Android and iOS phones both layout orientations start vertical; other devices
			// keep the Horizontal field defaults until OnWindowSizeChanged recomputes them.
			if (Device.RuntimePlatform == Device.Android ||
			    Device.RuntimePlatform == Device.iOS)
			{
				// on a phone there is room for a single column only
				if (Device.Idiom == TargetIdiom.Phone)
				{
					// Set through the properties, whose setters raise no change notification; no
					// page has been created at this point.
					StackLayoutOrientationWithoutLeftMenu = StackOrientation.Vertical;
					StackLayoutOrientationWithLeftMenu = StackOrientation.Vertical;
				}
			}

			//Define MainPage
			Page mainPage = Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert ? new WelcomePage() : new WelcomeCompactPage();
			// ApplicationShowSettings takes priority over the mode, so the settings page opens
			// first in either mode.
			if (Datastore.ApplicationShowSettings)
				mainPage = new SettingsPage();
			MainPage = new NavigationPage(mainPage);
			// The cast needs BackgroundPrimary to be a Color resource; if the key is missing, the
			// dictionary indexer throws KeyNotFoundException.
			MainPage.BackgroundColor = (Color)Current.Resources["BackgroundPrimary"];

			//Disable NavigationBackButton for the first page in android
			if (Device.RuntimePlatform == Device.Android)
			{
				// Sets the HasBackButton attached property on the navigation page that wraps the
				// start page, on Android only.
				NavigationPage.SetHasBackButton(MainPage, false);
			}
			// HUD events are handled only on Android, iOS and UWP; on other platforms, such as
			// WPF, ShowHud and RemoveHud get no handler from this class.
			if (Device.RuntimePlatform == Device.Android ||
				Device.RuntimePlatform == Device.iOS ||
				Device.RuntimePlatform == Device.UWP)
			{
				// popupPage is the single slot for the visible HUD: null means none is shown, and
				// a Disappearing handler on each pushed page clears the slot when that page goes
				// away.
				BrilaTor.Models.App.ShowHud += async (sender, e) =>
				{
					if (popupPage == null)
					{
						// Activity and Progress get their own popup pages; any other HudType falls
						// through to a text popup.
						switch(e.HudType)
						{
							case ShowHudEventArgs.eHudType.Activity:
								popupPage = new ActivityIndicatorPopupPage(e);
								await MainPage.Navigation.PushPopupAsync(popupPage);
								break;
							case ShowHudEventArgs.eHudType.Progress:
								popupPage = new ActivityProgressPopupPage(e);
								await MainPage.Navigation.PushPopupAsync(popupPage);
								break;
							default:
								popupPage = new TextPopupPage(e);
								await MainPage.Navigation.PushPopupAsync(popupPage);
								break;
						}
						// Remembered so the next event can decide between updating this page in
						// place and replacing it.
						popupPageType = e.HudType;
						// Clearing the slot on Disappearing lets the next ShowHud push a fresh
						// page once the HUD is closed by RemoveHud or otherwise.
						popupPage.Disappearing += (sender1, e1)
							=> popupPage = null;
					}
					else
					{
						//same PopupPage
						if (popupPageType == e.HudType)
						{
							// Same type as the open popup: the new event args go to the existing
							// page instead of a new push, for example a second Progress event
							// reaches the ActivityProgressPopupPage that is already open.
							if (popupPage != null)
								switch(e.HudType)
								{
									case ShowHudEventArgs.eHudType.Activity:
										(popupPage as ActivityIndicatorPopupPage).HudEventArgs = e;
										break;
									case ShowHudEventArgs.eHudType.Progress:
										(popupPage as ActivityProgressPopupPage).HudEventArgs = e;
										break;
									default:
										(popupPage as TextPopupPage).HudEventArgs = e;
										break;
								}
						}
						else
						{
							//disappear current popUpPage
							if (popupPage != null)
								await MainPage.Navigation.RemovePopupPageAsync(popupPage);
							//wait briefly for the page disapearing
							await Task.Delay(100);
							
							// Different type: the open popup is removed and, after a 100 ms pause,
							// a page of the new type is pushed and takes over the slot.
							switch(e.HudType)
							{
								case ShowHudEventArgs.eHudType.Activity:
									popupPage = new ActivityIndicatorPopupPage(e);
									await MainPage.Navigation.PushPopupAsync(popupPage);
									break;
								case ShowHudEventArgs.eHudType.Progress:
									popupPage = new ActivityProgressPopupPage(e);
									await MainPage.Navigation.PushPopupAsync(popupPage);
									break;
								default:
									popupPage = new TextPopupPage(e);
									await MainPage.Navigation.PushPopupAsync(popupPage);
									break;
							}
							popupPageType = e.HudType;
							popupPage.Disappearing += (sender1, e1)
								=> popupPage = null;
						}
					}

				};
				// Pops every popup on the stack, not only the HUD, and only while a HUD is
				// tracked; exceptions from the pop are swallowed, so a failed removal does not
				// propagate out of the handler.
				BrilaTor.Models.App.RemoveHud += async (sender, e) =>
				{
					if (popupPage != null)
						try
						{
							await MainPage.Navigation.PopAllPopupAsync();
						}
						catch (Exception)
						{
						}
				}; 
			}

			// On Android each modal pop runs App_ModalPopped.
			if ( Device.RuntimePlatform == Device.Android )
				//to avoid error messages while walking through pages with modal
				ModalPopped += App_ModalPopped;
			//check update
			InitializeUpdater();
			//send exceptionLog
			if (Device.RuntimePlatform == Device.WPF && platformSpecificCode != null)
			{
				// Runs on a thread-pool thread, so the blocking wait below does not freeze the UI
				// thread that must show the question.
				Task.Run(async () =>
				{
					byte[] exceptionBytes = await platformSpecificCode.LoadFile("Exception.log");
					// A missing or empty log file ends the task with nothing sent.
					if (exceptionBytes != null && exceptionBytes.Length > 0)
					{
						// A null setting asks the question; a stored true or false skips it and is
						// used as it stands.
						if (Datastore.IsSendExceptionLog == null)
						{
							// The token source serves only as a signal: its wait handle becomes
							// set when Cancel is called after the user has answered.
							CancellationTokenSource cts = new CancellationTokenSource();
							//ask user if he want to send exception
							Device.BeginInvokeOnMainThread(async () =>
							{
								Datastore.IsSendExceptionLog = await Application.Current.MainPage.DisplayAlert(
									BrilaTor.Translation.Translation.GetTranslation("dialog.sendErrorLogTitle"),
									BrilaTor.Translation.Translation.GetTranslation("dialog.sendErrorLogMessage"),
									BrilaTor.Translation.Translation.GetTranslation("dialog.yes"),
									BrilaTor.Translation.Translation.GetTranslation("dialog.no"));
								cts.Cancel();
							});
							// Blocks this background thread until the dialog on the UI thread has
							// stored the answer, so the check below sees it.
							WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
						}

						// Sends only on an explicit true; false keeps the file in place.
						if (Datastore.IsSendExceptionLog == true)
						{
							// The whole log is sent base64-encoded, and the file is deleted only
							// when Send reports success, so after a failed send the file is still
							// there at the next WPF start and is sent again under the stored
							// consent.
							if (await new SolderaProductDatabase.Feedback("SmartProgrammerApp (" + 
                                platformSpecificCode.GetSoftwareVersion() + ")")
                            {
								Type = "exception",
								Message = Convert.ToBase64String(exceptionBytes),
								Language = CultureInfo.CurrentUICulture.EnglishName,
								Platform = Device.RuntimePlatform.ToString()
							}.Send())
								await platformSpecificCode.DeleteFile("Exception.log");
						}
					}
				}
				);
			}
		}
		#endregion
		
		/// <summary>
		/// Imitates the page lifecycle after a modal is popped: when no modal remains, the top page
		/// of the navigation stack receives Disappearing and then Appearing, so its appearing logic
		/// runs again.
		/// </summary>
		private void App_ModalPopped(object sender, ModalPoppedEventArgs e)
        {
            //Make fake disappearing because they are not fired on modals
			int stackSizeBefore = MainPage.Navigation.NavigationStack.Count;
			if (MainPage.Navigation.ModalStack.Count == 0)
			{
				// stackSizeBefore - 1 is the index of the top page; with three pages on the stack
				// it is index 2.
				Page page = MainPage.Navigation.NavigationStack[stackSizeBefore - 1];
				if (page != null)
				{		
					page.SendDisappearing();
					page.SendAppearing();
				}
			}
		}
		
		#region Public Properties
		/// <summary>
		/// Raises PropertyChanged on every set, even when the value is unchanged; the backing field
		/// starts true.
		/// </summary>
		public bool IsRealExpert
		{
			get
			{
				return this.isRealExpert;
			}
			set
			{
				this.isRealExpert = value;
				OnPropertyChanged("IsRealExpert");
			}
		}
		/// <summary>
		/// Starts as an empty array through its field, not null, and raises PropertyChanged on
		/// every set.
		/// </summary>
		public string[] StartupArguments
		{
			get
			{
				return this.startupArguments;
			}
			set
			{
				this.startupArguments = value;
				OnPropertyChanged("StartupArguments");
			}
		}
		/// <summary>
		/// The wait popup shown while a project file is built; created on first use.
		/// </summary>
		public static SolderaLocoProgrammer.Controls.WaitPopup WaitPopup { get; set; }
		#endregion
		
		#region Updater
		/// <summary>
		/// An async void started from the constructor: it runs synchronously up to its first await,
		/// then the constructor continues, and exceptions thrown here do not reach the constructor.
		/// </summary>
		private async void InitializeUpdater()
		{
			// check the initial App state
			if (await NmraManufacturer.GetNmraManufacturer(162) == null)
			{

				// A null result for manufacturer 162 is treated as an unseeded database, and the
				// bundled offline data is loaded to fill the tables.
				OfflineData offlineData = await OfflineData.Init();

				// If Init returns null, nothing is seeded and BaseDateInit is left unchanged.
				// Otherwise rows are created for each table, and the matching last-updated key
				// takes the date shipped with the data; the software rows get no stamp here.
				if (offlineData != null)
				{
					//Manufacturer
					for (int i = 0; i < offlineData.Manufacturers.Length; i++)
						NmraManufacturer.CreateFromWebserviceManufacturer(offlineData.Manufacturers[i]);
                    (await KeyValue.GetKey("NmraManufacturerLastUpdatedAt")).Value = offlineData.ManufacturersDate;
					//DecoderModel
					for (int i = 0; i < offlineData.DecoderModels.Length; i++)
						DecoderModel.CreateFromWebserviceDecoderModel(offlineData.DecoderModels[i]);
					(await KeyValue.GetKey("DecoderModelLastUpdatedAt")).Value = offlineData.DecoderModelsDate;
					//AutomaticModeScenario
					for (int i = 0; i < offlineData.AutomaticModeScenarios.Length; i++)
						BrilaTor.Models.DataStore.AutomaticScenario.CreateFromWebServiceAutomaticScenario(offlineData.AutomaticModeScenarios[i]);
					(await KeyValue.GetKey("AutomaticScenarioLastUpdatedAt")).Value = offlineData.AutomaticModeScenariosDate;
					//Softwares
					for (int i = 0; i < offlineData.Softwares.Length; i++)
						SoftwareVersion.CreateFromWebserviceSoftware(offlineData.Softwares[i]);

					Datastore.BaseDateInit = true;
				}
				// Returns in both the seeded and the failed case, so no update check starts during
				// this start-up.
				return;
			}
            //Synchronize unsyncronized MfxCalibrations Feedbacks
            FeedbackMfxCalibration.SyncFeedback();
			//is production channel ?
			if (!Datastore.EnableUpdate)
			{
				// With updates disabled, the checks run only while BaseDateInit is still false, in
				// which case updates are switched on and the base data is marked initialised; if
				// BaseDateInit is already true, as after seeding from offline data, the method
				// returns here.
				if (!Datastore.BaseDateInit)
				{
					Datastore.EnableUpdate = true;
					Datastore.BaseDateInit = true;
				}
				else
					return;
			}
			//register update eventhandler
			BrilaTor.Models.DataStore.AutomaticScenario.AutomaticScenarioUpdateAvailable += WebserviceUpdateAvailable;
			// All five update-available events lead to WebserviceUpdateAvailable, whose once-only
			// latch means whichever fires first triggers the page swap.
			BrilaTor.Models.DataStore.DecoderModel.DecoderModelUpdateAvailable += WebserviceUpdateAvailable;
			BrilaTor.Models.DataStore.NmraManufacturer.NmraManufacturerUpdateAvailable += WebserviceUpdateAvailable;
			BrilaTor.Models.DataStore.SolderaProductInformation.SolderaProductInformationUpdateAvailable += WebserviceUpdateAvailable;
			BrilaTor.Models.DataStore.SoftwareVersion.SoftwareVersionUpdateAvailable += WebserviceUpdateAvailable;
			//perform base db operations
			CancellationTokenSource cts = new CancellationTokenSource();
			// The checks share one token source that nothing in this class cancels; the state
			// object is passed only to the notification update.
			ProgressStateInfo state = new ProgressStateInfo();
			// None of these calls is awaited here; their results reach this class through the
			// update-available events subscribed above.
			BrilaTor.Models.DataStore.AutomaticScenario.CheckUpdateAvailable(cts);
			BrilaTor.Models.DataStore.DecoderModel.CheckUpdateAvailable(cts);
			BrilaTor.Models.DataStore.NmraManufacturer.CheckUpdateAvailable(cts);
			BrilaTor.Models.DataStore.Notification.ExecuteUpdate(cts, state);
			BrilaTor.Models.DataStore.SolderaProductInformation.CheckUpdateAvailable(cts);
			BrilaTor.Models.DataStore.SolderaProductInformation.CheckCacheUpdateAvailable(cts);
			BrilaTor.Models.DataStore.SoftwareVersion.CheckUpdateAvailable(cts);
			//update software
			SoftwareVersion_CheckSoftwareVersionUpdated();
		}
		//check update
		void WebserviceUpdateAvailable(object sender, EventArgs e)
		{
			// The latch is set right after posting the swap, outside the UI-thread callback, so
			// later events from other tables are ignored even before the swap has run.
			if (webserviceUpdateAvailableProcessed == false)
			{
				Device.BeginInvokeOnMainThread(() => {
					// The swap is skipped when the current page is already UpdatingDatabasePage;
					// otherwise the whole navigation stack is replaced by a new one rooted at that
					// page.
					if (MainPage is NavigationPage && !((MainPage as NavigationPage).CurrentPage is UpdatingDatabasePage))
						MainPage = new NavigationPage(new UpdatingDatabasePage(true));
				});
				//perform only once
				webserviceUpdateAvailableProcessed = true;
			}
		}
		public async void SoftwareVersion_CheckSoftwareVersionUpdated()
		{
			IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();
			if (platformSpecificCode != null)
			{
				BrilaTor.Models.DataStore.SoftwareVersion softwareVersion = await BrilaTor.Models.DataStore.SoftwareVersion.GetSoftwareVersion(platformSpecificCode.GetSoftwareId());
				if (softwareVersion != null)
				{
					Version current = new Version(platformSpecificCode.GetSoftwareVersion());
					Version available = new Version(softwareVersion.Version);
					if (current.CompareTo(available) < 0)
						WebserviceUpdateAvailable(this, new BrilaTor.EventArgs.WebserviceUpdateEventArgs());
				}
			}
		}
		/// <summary>
		/// Makes the same comparison as the method above, but instead of swapping pages it asks the
		/// user and calls LoadSmartProgrammerAppUpdate only when the install button is chosen.
		/// </summary>
		public async void SoftwareVersion_SoftwareVersionUpdated(object sender, EventArgs e)
		{
			IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();
			if (platformSpecificCode != null)
			{
				BrilaTor.Models.DataStore.SoftwareVersion softwareVersion = await BrilaTor.Models.DataStore.SoftwareVersion.GetSoftwareVersion(platformSpecificCode.GetSoftwareId());
				if (softwareVersion != null)
				{
					Version current = new Version(platformSpecificCode.GetSoftwareVersion());
					Version available = new Version(softwareVersion.Version);
					if (current.CompareTo(available) < 0)
						if (await MainPage.DisplayAlert(
							BrilaTor.Translation.Translation.GetTranslation("dialog.priteDorUpdateTitle"),
							BrilaTor.Translation.Translation.GetTranslation("dialog.priteDorUpdateMessage"),
							BrilaTor.Translation.Translation.GetTranslation("dialog.install"),
							BrilaTor.Translation.Translation.GetTranslation("dialog.cancel")))
							await platformSpecificCode.LoadSmartProgrammerAppUpdate();
				}
			}
		}
		#endregion
		
		#region Private Variables
		/// <summary>
		/// Once-only latch for WebserviceUpdateAvailable; nothing in this class resets it.
		/// </summary>
		private bool webserviceUpdateAvailableProcessed = false;
		private bool isRealExpert = true;
		/// <summary>
		/// The HUD popup currently shown, or null when none is tracked.
		/// </summary>
		private Rg.Plugins.Popup.Pages.PopupPage popupPage;
		/// <summary>
		/// The type of the popup last pushed; compared against the incoming HUD type to decide
		/// between updating the open popup and replacing it.
		/// </summary>
		private ShowHudEventArgs.eHudType popupPageType;
		private string[] startupArguments = new string[0];
		private Thickness mainStackLayoutWithoutLeftMenuMargin = new Thickness(0, 0, 0, 0);
		private Thickness mainStackLayoutWithLeftMenuMargin = new Thickness(0, 0, 0, 0);
		/// <summary>
		/// Horizontal by default, switched to Vertical on phones in the constructor and recomputed
		/// from the window width.
		/// </summary>
		private StackOrientation stackLayoutOrientationWithoutLeftMenu = StackOrientation.Horizontal;
		private StackOrientation stackLayoutOrientationWithLeftMenu = StackOrientation.Horizontal;
		#endregion
		
		#region Shared Objects
		private iCar temporaryCar;
		#endregion
		
		#region Properties Controling The MainGrid Layout
		/// <summary>
		/// The layout setters store the value without raising PropertyChanged; callers must follow
		/// them with OnMainStackLayoutMarginChanged or OnStackLayoutOrientationChanged, as
		/// OnWindowSizeChanged does.
		/// </summary>
		public Thickness MainStackLayoutWithoutLeftMenuMargin
		{
			get
			{
				return this.mainStackLayoutWithoutLeftMenuMargin;
			}
			set
			{
				if (this.mainStackLayoutWithoutLeftMenuMargin != value)
				{
					this.mainStackLayoutWithoutLeftMenuMargin = value;
				}
			}
		}
		public Thickness MainStackLayoutWithLeftMenuMargin
		{
			get
			{
				return this.mainStackLayoutWithLeftMenuMargin;
			}
			set
			{
				if (this.mainStackLayoutWithLeftMenuMargin != value)
				{
					this.mainStackLayoutWithLeftMenuMargin = value;
				}
			}
		}
		public StackOrientation StackLayoutOrientationWithoutLeftMenu
		{
			get
			{
				return this.stackLayoutOrientationWithoutLeftMenu;
			}
			set
			{
				if (this.stackLayoutOrientationWithoutLeftMenu != value)
				{
					this.stackLayoutOrientationWithoutLeftMenu = value;
				}
			}
		}
		public StackOrientation StackLayoutOrientationWithLeftMenu
		{
			get
			{
				return this.stackLayoutOrientationWithLeftMenu;
			}
			set
			{
				if (this.stackLayoutOrientationWithLeftMenu != value)
				{
					this.stackLayoutOrientationWithLeftMenu = value;
				}
			}
		}
		
		/// <summary>
		/// OnProperty Change not fired by No loading Xamarin.XAML file but builded, I don't know why
		/// </summary>
		public void OnStackLayoutOrientationChanged()
		{
			// Raises both notifications even when only one of the values changed.
			OnPropertyChanged("StackLayoutOrientationWithoutLeftMenu");
			OnPropertyChanged("StackLayoutOrientationWithLeftMenu");
		}
		/// <summary>
		/// OnProperty Change not fired by No loading Xamarin.XAML file but builded, I don't know why
		/// </summary>
		public void OnMainStackLayoutMarginChanged()
		{
			OnPropertyChanged("MainStackLayoutWithLeftMenuMargin");
			OnPropertyChanged("MainStackLayoutWithoutLeftMenuMargin");
		}
		
		/// <summary>
		/// Stores the state lower-cased under the window.state key; windowState must not be null,
		/// since ToLower is called on it, and the lowering follows the current culture.
		/// </summary>
		public async void OnWindowStateChanged(string windowState)
		{
			KeyValue windowStateKeyValue = await KeyValue.GetKey("window.state");
			windowStateKeyValue.Value = windowState.ToLower();
		}
		
		/// <summary>
		/// Derives the layout from the reported size in three stages: a platform correction,
		/// orientation thresholds on the corrected width, then margin thresholds on a width that
		/// Android and iOS scale down again. On iOS, a width of 1000 becomes 1100, which gives
		/// Horizontal without the menu and Vertical with it; scaled by 0.6667 to about 733, both
		/// margins become zero.
		/// </summary>
		public async void OnWindowSizeChanged(double width, double height)
		{
			if (Device.RuntimePlatform == Device.WPF)
				{
					// On WPF a fixed 2 is added to the width and 95 to the height before any
					// threshold test.
					width += 2;
					height += 95;
				}
			if (Device.RuntimePlatform == Device.iOS)
				{
					width *= 1.1;
					height *= 1.1;
				}
				
				// Without the left menu the layout turns horizontal at 800, with it only at 1200,
				// so a width of 1000 is horizontal only without the menu.
				if (width < 800)
					StackLayoutOrientationWithoutLeftMenu = StackOrientation.Vertical;
				else
					StackLayoutOrientationWithoutLeftMenu = StackOrientation.Horizontal;
				if (width < 1200)
					StackLayoutOrientationWithLeftMenu = StackOrientation.Vertical;
				else
					StackLayoutOrientationWithLeftMenu = StackOrientation.Horizontal;
				
				// Needed because the orientation setters above raise no notification.
				OnStackLayoutOrientationChanged();
				
				if (Device.RuntimePlatform == Device.Android ||
				    Device.RuntimePlatform == Device.iOS)
				{
					// The margin thresholds use this reduced width on Android and iOS: an Android
					// width of 1500 becomes about 1000, which takes the 75/5 margin without the
					// menu and no margin with it.
					width *= 0.6667;
					height *= 0.6667;
				}
				// Desktop example: a WPF width of 1300 becomes 1302, so the margin without the
				// menu is 150/15, while the one with the menu stays zero because 1302 is not above
				// 1350.
				if (width > 1200)
				{
					MainStackLayoutWithoutLeftMenuMargin = new Thickness(150, 15, 150, 15);
				}
				else if (width > 950)
				{
					MainStackLayoutWithoutLeftMenuMargin = new Thickness(75, 5, 75, 5);
				}
				else
				{
					MainStackLayoutWithoutLeftMenuMargin = new Thickness(0, 0, 0, 0);
				}
				// Each margin step of the menu layout needs 400 more width than the same step
				// without the menu.
				if (width > 1600)
				{
					MainStackLayoutWithLeftMenuMargin = new Thickness(150, 15, 150, 15);
				}
				else if (width > 1350)
				{
					MainStackLayoutWithLeftMenuMargin = new Thickness(75, 5, 75, 5);
				}
				else
				{
					MainStackLayoutWithLeftMenuMargin = new Thickness(0, 0, 0, 0);
				}
				OnMainStackLayoutMarginChanged();
				
				//Do persistence
				KeyValue 
				windowSizeKeyValue = await KeyValue.GetKey("window.size");
					// The persisted pair is the adjusted size, after the WPF or iOS correction
					// and, on Android and iOS, the 0.6667 scaling, formatted as "width;height" in
					// the current culture's number format.
					windowSizeKeyValue.Value = $"{width};{height}";
				
				//log telemetry
				Dictionary<string, string> telemetryData = new Dictionary<string, string>();
				telemetryData.Add("width", width.ToString());
				telemetryData.Add("height", height.ToString());
				// The same adjusted values go into the app.resize telemetry entry.
				BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.resize", telemetryData);
		}
		#endregion
		
		#region Overrides
		/// <summary>
		/// Logs an app.start entry with the platform, the lower-cased mode and the two-letter
		/// language code.
		/// </summary>
		protected override void OnStart ()
		{
			Dictionary<string, string> telemetryData = new Dictionary<string, string>();
			telemetryData.Add("platform", Xamarin.Forms.Device.RuntimePlatform);
			telemetryData.Add("mode", Datastore.ApplicationUserInterfaceMode.ToString().ToLower());
			telemetryData.Add("language", BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName);
			BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.start", telemetryData);
		}
		
		protected override void OnSleep ()
		{
			// Writes telemetry first, then forwards the sleep to the library App with this
			// instance as sender.
			BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.sleep", null);
			BrilaTor.Models.App.OnSleep(this, new EventArgs());
		}


		protected override void OnResume ()
		{
			// Mirrors OnSleep: a telemetry entry, then the library App's resume handler.
			BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.resume", null);
			BrilaTor.Models.App.OnResume(this, new EventArgs());
		}
		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Raises PropertyChanged only when a different object is assigned; != on the interface
		/// type compares references.
		/// </summary>
		public iCar TemporaryCar
		{
			get
			{
				return this.temporaryCar;
			}
			set
			{
				if (this.temporaryCar != value)
				{
					this.temporaryCar = value;
					OnPropertyChanged("TemporaryCar");
				}
			}
		}
		#endregion
	}
}
