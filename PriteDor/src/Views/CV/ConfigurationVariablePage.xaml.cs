/*
 * Wraps the given object in a view model and adds Read and Write toolbar buttons that run its read
 * and write commands. The buttons are built once, but they sit in the
 * ToolbarItemsViewModel.GetInstance() list only between OnAppearing and OnDisappearing. Those two
 * methods also set and clear the view model's IsLoaded flag.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CV;
using ConfigurationVariableViewModel = PriteDor.ViewModels.CV.ConfigurationVariableViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationVariablePage : ContentPage
    {
        public ICar Locomotive { get; private set; }
        public ConfigurationVariableViewModel ViewModel { get; private set; }
        public ToolbarItem ToolbarItemRead;
        public ToolbarItem ToolbarItemWrite;
        public ConfigurationVariablePage(object currentObject)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings see this
            // view model when they are created.
            BindingContext = ViewModel = new ConfigurationVariableViewModel(currentObject);
            InitializeComponent();

            // The back button is hidden only on Android.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }


            ToolbarItemRead = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.read"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.file,
                        "file_upload",
                        eIconColor.white
                    )
            };
            // The command runs with a null parameter.
            ToolbarItemRead.Clicked += (sender1, e1) =>
            {
                ViewModel.ReadCvCommand.Execute(null);
            };

            ToolbarItemWrite = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.write"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(
                        MaterialDesignIcon.MaterialDesignIconCategory.file,
                        "file_download",
                        eIconColor.white
                    )
            };
            ToolbarItemWrite.Clicked += (sender1, e1) =>
            {
                ViewModel.WriteCvCommand.Execute(null);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Adding the buttons here and removing them in OnDisappearing keeps them in the list
            // only while this page is visible.
            var toolbarItemsModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsModel.ToolbarItems.Add(ToolbarItemRead);
            toolbarItemsModel.ToolbarItems.Add(ToolbarItemWrite);

            // Each time the page appears, track power is turned on when the object is a command
            // station; OnDisappearing never turns it off.
            if (ViewModel.CurrentObject is BaseCommandStation)
                ((BaseCommandStation)ViewModel.CurrentObject).TrackPowerState = true;

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            var toolbarItemsModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsModel.ToolbarItems.Remove(ToolbarItemRead);
            toolbarItemsModel.ToolbarItems.Remove(ToolbarItemWrite);

            // This clears the IsLoaded flag that OnAppearing sets.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
