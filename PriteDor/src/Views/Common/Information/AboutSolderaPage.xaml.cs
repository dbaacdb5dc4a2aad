/*
 * Shows an information page with the app's software version, the update channel and the stored
 * update versions, and lets the user clear cached firmware and project data. The page creates its
 * nested view model as its binding context and builds four toolbar items once in its constructor.
 * It adds those items to a shared toolbar collection when it appears and removes them when it
 * disappears. The two clear commands ask for confirmation, wipe the local data-store tables and
 * reset their last-update keys, then raise property changes so the shown version texts refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Translation;

using PriteDor.ViewModels;
using PriteDor.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using BrilaTor.Interfaces;

namespace PriteDor.Views.Common.Information
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutSolderaPage : ContentPage
	{
        /// <summary>
        /// View model for this page only; it exposes the version text, the two clear commands and
        /// read-only update values taken from the shared data store.
        /// </summary>
        public class AboutSolderaViewModel : BaseViewModel
        {
            /// <summary>
            /// Cache for the version text; an empty value means it has not been fetched yet, or
            /// fetching gave nothing.
            /// </summary>
            string version = string.Empty;

            /// <summary>
            /// Commands are created once here, so bindings made in InitializeComponent find
            /// non-null commands.
            /// </summary>
            public AboutSolderaViewModel()
            {
                Title = Translation.GetTranslation("title.aboutSoldera");

                ClearFirmwaresCommand = new Command(OnClearFirmwaresCommand);
                ClearProjectsCommand = new Command(OnClearProjectsCommand);
            }

            public string Version
            {
                get
                {
                    // The version is fetched lazily from the platform service on first read and
                    // then kept; if no service is registered or it returns empty, the next read
                    // asks again, and the getter returns an empty string meanwhile.
                    if (string.IsNullOrEmpty(version))
                    {
                        IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();
                        if (platformSpecificCode != null)
                            version = platformSpecificCode.GetSoftwareVersion();
                    }

                    return version;
                }
            }

            public ICommand ClearFirmwaresCommand { get; }
            /// <summary>
            /// Runs only after the user confirms; it clears the decoder model table and the
            /// software version table and blanks both matching last-update keys.
            /// </summary>
            async void OnClearFirmwaresCommand()
            {
                if (await Application.Current.MainPage.DisplayAlert("Lokalen Firmware Cache leeren", "Soll der lokale Stand der Firmware Information gelöscht werden und beim nächsten Programmstart erneut geladen werden?", "Ja", "Nein"))
                {
                    //Decoder löschen
                    BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.DecoderModel.Clear());

                    #region UpdatedAt leeren
                    //Last Update setzen
                    BrilaTor.Models.DataStore.KeyValue DecoderModelLastUpdatedAt = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("DecoderModelLastUpdatedAt"));
                    // The key object is changed in memory here; this method does not save it
                    // afterwards.
                    DecoderModelLastUpdatedAt.Value = string.Empty;
                    #endregion

                    #region Firmware Stand leeren
                    //SoftwareVersion löschen
                    BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.SoftwareVersion.Clear());

                    //Last Update setzen
                    BrilaTor.Models.DataStore.KeyValue SoftwareVersionLastUpdatedAt = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("SoftwareVersionLastUpdatedAt"));
                    SoftwareVersionLastUpdatedAt.Value = string.Empty;
                    #endregion

                    // Tells bindings to read UpdateVersionFirmware again, which shows "-" once the
                    // stored value is null.
                    OnPropertyChanged("UpdateVersionFirmware");
                }


            }

            public ICommand ClearProjectsCommand { get; }
            /// <summary>
            /// Clears the decoder table, each product's own cache, the product information table
            /// and its last-update key, behind an activity HUD that is removed at the end.
            /// </summary>
            async void OnClearProjectsCommand()
            {
                if (await Application.Current.MainPage.DisplayAlert("Lokale Projekt Informationen löschen", "Soll der lokale Stand der verfügbaren Projekte gelöscht werden und beim nächsten Programmstart erneut geladen werden?", "Ja", "Nein"))
                {
                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.erase") });
                    // A short pause after showing the HUD, before the clearing work starts.
                    await BrilaTor.Helpers.AsyncHelpers.Delay(300);

                    //Decoder löschen
                    BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.Decoder.Clear());

                    //Produkt Cache löschen
                    BrilaTor.Models.DataStore.SolderaProductInformation[] lstSolderaProductInformations = await BrilaTor.Models.DataStore.SolderaProductInformation.GetProductInformations();
                    // The product numbers come from the stored product information, so each
                    // product's cache must be cleared before that table is emptied; otherwise no
                    // numbers would be left to find the caches.
                    foreach (BrilaTor.Models.DataStore.SolderaProductInformation item in lstSolderaProductInformations)
                    {
                        BrilaTor.Models.SolderaProductDatabase.Product product = new BrilaTor.Models.SolderaProductDatabase.Product(item.Number);
                        await product.ClearCache();
                    }

                    #region Produkt Stand leeren
                    //ProduktInformations löschen
                    BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.SolderaProductInformation.Clear());

                    //Last Update setzen
                    BrilaTor.Models.DataStore.KeyValue SolderaProduktInformationLastUpdatedAt = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"));
                    SolderaProduktInformationLastUpdatedAt.Value = string.Empty;
                    #endregion

                    // Removes the HUD shown at the start; an exception in the steps above would
                    // skip this call and leave the HUD showing.
                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                    OnPropertyChanged("UpdateVersionProduktInformation");
                }
            }

            /// <summary>
            /// True only when the stored update channel is exactly "dev" (ordinal, case-sensitive
            /// string comparison).
            /// </summary>
            public bool IsUpdateDevChannel { get { return Models.Datastore.UpdateChannel.Equals("dev"); } }
            /// <summary>
            /// These getters return "-" when the stored value is null, so the page never shows an
            /// empty field.
            /// </summary>
            public string UpdateVersionAutomaticScenario { get { return Models.Datastore.UpdateVersionAutomaticScenario?.ToString() ?? "-"; } }
            public string UpdateVersionFirmware { get { return Models.Datastore.UpdateVersionFirmware?.ToString() ?? "-"; } }
            public string UpdateVersionProduktInformation { get { return Models.Datastore.UpdateVersionProduktInformation?.ToString() ?? "-"; } }
        }

        public AboutSolderaViewModel ViewModel { get; private set; }
        #region Toolbaritem
        /// <summary>
        /// Created once per page and reused, so OnAppearing and OnDisappearing add and remove the
        /// same instances.
        /// </summary>
        ToolbarItem
            ToolbarItemWebsite,
            ToolbarItemMailToSoldera,
            ToolbarItemCallSoldera,
            ToolbarUpdater;
        #endregion

        public AboutSolderaPage()
        {
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against the view model from the start.
            BindingContext = ViewModel = new AboutSolderaViewModel();
            InitializeComponent();
            // On Android the navigation back button is hidden for this page; other platforms keep
            // it.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasBackButton(this, false);

            #region Toolbaritem
            ToolbarItemWebsite = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.website"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.social, "public")
            };
            // First tries Xamarin.Essentials Launcher; Device.OpenUri runs only if that call
            // throws, and any exception from either is swallowed so a failed open does nothing.
            ToolbarItemWebsite.Clicked += async (sender1, e1) =>
            {
                bool isOpen = false;

                try
                {
                    await Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("https://www.shop.example/index.php?vw_type=5&vw_name=detail&vw_id=102"));
                    isOpen = true;
                }
                catch (Exception)
                { }

                if (!isOpen)
                {
                    try
                    {
                        Device.OpenUri(new Uri("https://www.shop.example/index.php?vw_type=5&vw_name=detail&vw_id=102"));
                        isOpen = true;
                    }
                    catch (Exception)
                    { }
                }
            };

            ToolbarItemMailToSoldera = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.send"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "mail")
            };
            // Same two-step open as the website item, here with a mailto URI.
            ToolbarItemMailToSoldera.Clicked += async (sender1, e1) =>
            {
                bool isOpen = false;

                try
                {
                    await Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("mailto:hotline@company.example"));
                    isOpen = true;
                }
                catch (Exception)
                { }

                if (!isOpen)
                {
                    try
                    {
                        Device.OpenUri(new Uri("mailto:hotline@company.example"));
                        isOpen = true;
                    }
                    catch (Exception)
                    { }
                }
            };

            ToolbarItemCallSoldera = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.call"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.communication, "phone")
            };
            // Same two-step open again, with a tel URI for the dialer.
            ToolbarItemCallSoldera.Clicked += async (sender1, e1) =>
            {
                bool isOpen = false;

                try
                {
                    await Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("tel:00490000000000"));
                    isOpen = true;
                }
                catch (Exception)
                { }

                if (!isOpen)
                {
                    try
                    {
                        Device.OpenUri(new Uri("tel:00490000000000"));
                        isOpen = true;
                    }
                    catch (Exception)
                    { }
                }
            };

            ToolbarUpdater = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app")
            };
            ToolbarUpdater.Clicked += async (sender1, e1) =>
            {
                UpdatingDatabasePage updatingDatabasePage = new UpdatingDatabasePage(true);
                // If a modal page is already open, the updating page is pushed modally inside its
                // own NavigationPage so it shows above that modal; otherwise it is pushed on the
                // main navigation stack.
                if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(updatingDatabasePage));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(updatingDatabasePage);
                }
                // The updating page starts the update when it appears.
            };
            #endregion
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Marks the view model as loaded before the toolbar items are added.
            ViewModel.IsLoaded = true;

            #region Toolbaritem
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The toolbar collection is a shared instance, so items added here stay visible until
            // OnDisappearing removes them; their order here is the order they are added.
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarUpdater);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWebsite);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemCallSoldera);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemMailToSoldera);
            #endregion
        }

        protected override void OnDisappearing()
        {
            #region Toolbaritem
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removes the exact instances added in OnAppearing, leaving other pages' items in the
            // shared collection.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarUpdater);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWebsite);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemCallSoldera);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemMailToSoldera);
            #endregion

            // Cleared before the base call.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
