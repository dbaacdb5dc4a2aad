/*
 * Shows analog voltage settings for the given engine object through AnalogVoltageViewModel, which
 * is both the binding context and the source of the reset command. While the page is visible, its
 * reset item sits in the shared toolbar collection and IsLoaded on the view model is true.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;

using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.AnalogConfiguration;

namespace PriteDor.Views.AnalogConfiguration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalogVoltagePage : ContentPage
    {

        public AnalogVoltageViewModel ViewModel { get; private set; }

        public AnalogVoltagePage(IEngineDirectCurrent currentObject)
        {
            // The binding context is set before InitializeComponent, so XAML bindings already have
            // the view model when they are created.
            BindingContext = ViewModel = new AnalogVoltageViewModel(currentObject);
            InitializeComponent();


            // Built once, so OnDisappearing can remove this same instance from the shared
            // collection.
            ToolbarItemReset = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.reset", eSpeak: false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", eIconColor.black),
                Command = ViewModel.ResetButtonClicked
            };
        }

        public ToolbarItem ToolbarItemReset { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
            ViewModel.IsLoaded = true;
        }
        protected override void OnDisappearing()
        {
            // IsLoaded is cleared before the toolbar item is removed, the reverse of OnAppearing.
            ViewModel.IsLoaded = false;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
            base.OnDisappearing();
        }
    }
}
