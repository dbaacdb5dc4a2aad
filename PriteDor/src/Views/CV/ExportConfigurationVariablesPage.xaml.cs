using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CV;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportConfigurationVariablesPage : ContentPage
    {
        #region fields
        #endregion

        #region properties
        /// <summary>
        /// View model for the current page.
        /// </summary>
        public ExportConfigurationVariablesViewModel ViewModel { get; private set; }

        /// <summary>
        /// Created once in the constructor and reused, so Remove matches the item added in
        /// OnAppearing.
        /// </summary>
        public ToolbarItem ExportToolbarItem { get; private set; }
        #endregion

        #region constructors
        /// <summary>
        /// Creates the page.
        /// </summary>
        /// <param name="configurationVariablesInterface">The configuration variables interface is needed to access the target configuration variables by the view model.</param>
        public ExportConfigurationVariablesPage(IConfigurationVariables configurationVariablesInterface)
        {
            // The view model is created and set as BindingContext before InitializeComponent, so
            // the XAML bindings (Title, MainMargin) resolve against it as soon as the page is
            // built.
            BindingContext = ViewModel = new ExportConfigurationVariablesViewModel(configurationVariablesInterface);

            InitializeComponent();

            // Only Android hides the back button; other platforms keep it.
            if (Device.RuntimePlatform == Device.Android)
            {
                // Hide the back buttons.
                NavigationPage.SetHasBackButton(this, false);
            }

            // Setup the toolbar items.
            ToolbarItem exportToolbarItem = new ToolbarItem();
            exportToolbarItem.Text = Translation.GetTranslation("toolbar.export", false);
            exportToolbarItem.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, "file_upload", eIconColor.white);
            ExportToolbarItem = exportToolbarItem;
            ExportToolbarItem.Clicked += (sender1, e1) =>
            {
                // The command is run with a null parameter; the button carries no data of its own.
                ViewModel.ExportCommand.Execute(null);
            };
        }
        #endregion

        #region init
        #endregion

        #region methods
        #endregion

        #region event handling
        /// <summary>
        /// Is called when the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The toolbar is shared across pages, so this page adds its export button only while
            // visible; OnDisappearing removes the same instance, keeping appear/disappear pairs
            // balanced.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ExportToolbarItem);

            ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// Is called when the page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            // The view model is marked not loaded before the button is removed, the reverse of
            // OnAppearing.
            ViewModel.IsLoaded = false;

            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ExportToolbarItem);

            base.OnDisappearing();
        }
        #endregion
    }
}
