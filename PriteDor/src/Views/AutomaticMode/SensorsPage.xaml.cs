/*
 * Shows an equipment object's sensors through a SensorsViewModel and, while the page is visible,
 * puts a track-power button in the shared ToolbarItemsViewModel toolbar. The constructor creates
 * that button only when the object reports HasTrackPowerState. It also swaps the button's icon
 * whenever TrackPowerState changes.
 */
using BrilaTor.Enums;
using PriteDor.ViewModels;
using PriteDor.ViewModels.AutomaticMode;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteDor.Controls;
using BrilaTor.Files;
using BrilaTor.Translation;

namespace PriteDor.Views.AutomaticMode
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorsPage : ContentPage
    {
        public SensorsViewModel ViewModel { get; private set; }
        

        public SensorsPage(Interfaces.Project.IEquipmentSensors currentObject)
        {
            // The view model is set as binding context before InitializeComponent, so the XAML
            // bindings resolve against it.
            BindingContext = ViewModel = new SensorsViewModel(currentObject);
            InitializeComponent();

            ViewModel.PropertyChanged += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var x = ToolbarItemsViewModel.GetInstance();

                    // The icon is changed on the main thread whatever thread raised the change.
                    // Nothing happens while no power button was created.
                    if (e.PropertyName == "TrackPowerState" && ToolbarItemTrackPowerState != null)
                        Device.BeginInvokeOnMainThread(() => { (ToolbarItemTrackPowerState).IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.device, ViewModel.TrackPowerState ? "flash_on" : "flash_off", eIconColor.white); });
                });
            };

            if((ViewModel.CurrentObject as Interfaces.CommandStation.ICommandStation).HasTrackPowerState)
            {
                this.ToolbarItemTrackPowerState = new ToolbarItem() { Text = Translation.GetTranslation(("toolbar.power")), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.device, ViewModel.TrackPowerState ? "flash_on" : "flash_off", eIconColor.white) };

                // The click only runs the toggle command; the icon follows when the view model
                // reports the new TrackPowerState.
                this.ToolbarItemTrackPowerState.Clicked += (sender1, e1) => { ViewModel.ToogleTrackPowerState.Execute(null); };
            }
        }

        public ToolbarItem ToolbarItemTrackPowerState { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            // The same instance is added here and removed in OnDisappearing, so the shared toolbar
            // holds it only while this page is shown.
            if (ToolbarItemTrackPowerState != null)
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemTrackPowerState);

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            if (ToolbarItemTrackPowerState != null)
                toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemTrackPowerState);

            // Marks the page as no longer shown, mirroring OnAppearing.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
