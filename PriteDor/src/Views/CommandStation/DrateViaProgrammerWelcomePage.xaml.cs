/*
 * Builds a setup page for the given programmer, binds it to a view model created from that
 * programmer, and keeps the page's toolbar in step with a shared, app-wide toolbar item
 * collection. The constructor copies the shared items once, builds Skip, Refresh and Next items
 * that run view-model commands, and recolours the Next icon when CanConnectToWiFi changes.
 * OnAppearing subscribes to the shared collection, adds the three items, starts Wi-Fi detection
 * and marks the view model loaded. OnDisappearing removes the items and then unsubscribes, so the
 * two overrides must stay paired.
 */
using PriteDor.Models.Implementions;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CommandStation;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CommandStation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrateViaProgrammerWelcomePage : ContentPage
    {
        #region Public Properties



        #region ViewModel

        public DrateViaProgrammerWelcomeViewModel ViewModel { get; private set; }

        #endregion

        #endregion

        #region Constructors

        public DrateViaProgrammerWelcomePage(DrateViaProgrammer smartProgrammer)
        {
            #region ViewModel

            // The binding context is set before InitializeComponent, so bindings created from the
            // XAML resolve against this view model on first load.
            this.BindingContext = ViewModel = new DrateViaProgrammerWelcomeViewModel(smartProgrammer);

            #endregion ViewModel

            InitializeComponent();

            // Subscribe the Toolbar Items View Model
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The change handler is not subscribed until OnAppearing, so this one-off copy fills
            // the toolbar at construction time.
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(item);
            }
            // Any change to the shared collection clears this toolbar and rebuilds it in full, but
            // only while the page is visible. The delegate is kept in a field so OnDisappearing
            // can remove the same instance.
            toolbarItemsChangedHandler = (sender, e) =>
              {
                  if (this.IsVisible == true)
                  {
                      this.ToolbarItems.Clear();
                      foreach (var item in toolbarItemsViewModel.ToolbarItems)
                      {
                          this.ToolbarItems.Add(item);
                      }
                  }
              };

            ToolbarItemRefresh = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew"),
            };
            ToolbarItemRefresh.Clicked += (sender1, e1) =>
            {
                this.ViewModel.DectectLocalWifiCommand.Execute(this);
            };

            ToolbarItemSkip = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.skip"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.av, "fast_forward"),
            };
            ToolbarItemSkip.Clicked += (sender1, e1) =>
            {
                this.ViewModel.SkipCommand.Execute(this);
            };

            // The black icon is the same one the handler below sets when CanConnectToWiFi is
            // false; when it becomes true the icon is reset without a colour argument.
            ToolbarItemConnect = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.next"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", BrilaTor.Enums.eIconColor.black),
            };
            ToolbarItemConnect.Clicked += (sender1, e1) =>
            {
                this.ViewModel.ConnectToWiFiCommand.Execute(this);
            };

            ViewModel.PropertyChanged += (sender, e) =>
              {
                  if (e.PropertyName == nameof(ViewModel.CanConnectToWiFi))
                  {
                      if (ViewModel.CanConnectToWiFi == true)
                      {
                          ToolbarItemConnect.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next");
                      }
                      else
                      {
                          ToolbarItemConnect.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", BrilaTor.Enums.eIconColor.black);
                      }
                  }
              };
        }

        #endregion Constructors

        #region Public Properties

        // Toolbar Items
        public ToolbarItem ToolbarItemConnect { get; private set; }
        public ToolbarItem ToolbarItemRefresh { get; private set; }
        public ToolbarItem ToolbarItemSkip { get; private set; }

        /// <summary>
        /// Shared by the constructor, OnAppearing and OnDisappearing; a new lambda here would not
        /// unsubscribe the original one.
        /// </summary>
        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        #endregion Public Properties

        #region OnAppearing & OnDisappearing

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Add Toolbar Items
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            // Subscribing before the three Adds means each Add raises the handler, so the toolbar
            // is rebuilt three times and ends up holding the shared items plus Skip, Refresh and
            // Next.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;

            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemSkip);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemConnect);

            // Initialisation of ViewModel
            ViewModel.DectectLocalWifiCommand.Execute(this);

            // ViewModel is Loaded
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Remove Toolbar Items
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            // The handler is still attached here, so each removal rebuilds the toolbar again,
            // though only while IsVisible is still true.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemSkip);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemConnect);

            // Unsubscribing after the removals stops later changes made by other pages from
            // rebuilding this page's toolbar.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

            base.OnDisappearing();
        }

        #endregion
    }
}
