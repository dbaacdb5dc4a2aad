/*
 * Builds a decoder reset page whose view model wraps the given reset object, and creates toolbar
 * items that run the view model's reset and factory-settings commands. The items live on the page
 * but are shown through the shared ToolbarItemsViewModel collection: they are added when the page
 * appears and removed when it disappears. The reset icon is white when IsOptionChecked is true and
 * grey when it is false, and a PropertyChanged subscription keeps it in step with that flag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Information;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecoderResetPage : ContentPage
    {
        public DecoderResetViewModel ViewModel { get; private set; }

        public DecoderResetPage(IReset resetObject)
        {
            // The binding context is set before InitializeComponent, so bindings created while the
            // XAML loads already resolve against the view model.
            BindingContext = ViewModel = new DecoderResetViewModel(resetObject);
            
            InitializeComponent();

            // No back button on Android
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            // Toolbar items
            ToolbarItem TIReset = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.reset", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "replay", ViewModel.IsOptionChecked ? BrilaTor.Enums.eIconColor.white : BrilaTor.Enums.eIconColor.grey)
            };
            // The icon's starting colour comes from IsOptionChecked at construction; later changes
            // are applied by the PropertyChanged handler below.
            ToolbarItemExecuteReset = TIReset;
            ToolbarItemExecuteReset.Clicked += (sender1, e1) =>
            {
                ViewModel.ExecuteResetCommand.Execute(null);
            };

            // Option "Set directly as factory setting" only if the active settings can be copied to the factory settings
            if (ViewModel.ResetObject.CanCopyActiveSettingsToFactorySettings)
            {
                // When the reset object cannot copy active settings to factory settings, this item
                // is never created and its property stays null, which OnAppearing checks for.
                ToolbarItem TISetDirectly = new ToolbarItem()
                {
                    Text = Translation.GetTranslation("toolbar.set", false),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "system_update", BrilaTor.Enums.eIconColor.white)
                };
                ToolbarItemOverwriteFactorySettings = TISetDirectly;
                ToolbarItemOverwriteFactorySettings.Clicked += (sender1, e1) =>
                {
                    ViewModel.OverwriteFactorySettingsCommand.Execute(null);
                };
            }

            // Subscribe to "PropertyChanged" event
            ViewModel.PropertyChanged += (sender, e) =>
            {
                // "IsOptionChecked"
                if (e.PropertyName.Equals(nameof(DecoderResetViewModel.IsOptionChecked)))
                {
                    // The icon change is posted to the main thread, so the toolbar is updated on
                    // the UI thread whichever thread raised the change.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Color of the execute option (Checked / unchecked)
                        if (ViewModel.IsOptionChecked)
                        {
                            ToolbarItemExecuteReset.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "replay", BrilaTor.Enums.eIconColor.white);
                        }
                        else
                        {
                            ToolbarItemExecuteReset.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "replay", BrilaTor.Enums.eIconColor.grey);
                        }
                    });
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Add toolbar items
            ToolbarItemsViewModel itemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The null check skips the factory-settings item when it was not created. When it
            // exists, it is added before the reset item.
            if (ToolbarItemOverwriteFactorySettings != null)
                itemsViewModel.ToolbarItems.Add(ToolbarItemOverwriteFactorySettings);
            itemsViewModel.ToolbarItems.Add(ToolbarItemExecuteReset);

            // IsLoaded becomes true only after the toolbar items are in the shared collection.
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // IsLoaded is cleared before the items are removed, which reverses the order used in
            // OnAppearing.
            ViewModel.IsLoaded = false;

            // Remove toolbar items
            ToolbarItemsViewModel itemsViewModel = ToolbarItemsViewModel.GetInstance();
            itemsViewModel.ToolbarItems.Remove(ToolbarItemExecuteReset);
            itemsViewModel.ToolbarItems.Remove(ToolbarItemOverwriteFactorySettings);

            base.OnDisappearing();
        }

        /// <summary>
        /// Kept as properties so the same instances can be added to and removed from the shared
        /// collection each time the page appears or disappears.
        /// </summary>
        public ToolbarItem ToolbarItemExecuteReset { get; private set; }
        public ToolbarItem ToolbarItemOverwriteFactorySettings { get; private set; }
    }
}
