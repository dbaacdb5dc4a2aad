using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels.Engine;
using PriteDor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedSettingsPage : ContentPage
    {
        public SpeedSettingViewModel ViewModel { get; private set; }

        public SpeedSettingsPage(object currentObject)
        {
            // The view model is assigned to the binding context before InitializeComponent, so the
            // XAML bindings find it as soon as they are created.
            BindingContext = ViewModel = new SpeedSettingViewModel(currentObject);
            InitializeComponent();

            ToolbarItem i = new ToolbarItem();
            i.Text = Translation.GetTranslation("toolbar.reset", isEditorencoded: false);
            i.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", eIconColor.white);
            ToolbarItemReset = i;

            // The reset item is built once per page instance, and its click runs the view model's
            // reset command with the page itself as the parameter.
            ToolbarItemReset.Clicked += (sender1, e1) =>
            {
                ViewModel.ResetCommand.Execute(this);
            };
        }

        public ToolbarItem ToolbarItemReset { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The item goes into the shared toolbar collection held by the singleton rather than
            // the page's own toolbar, and IsLoaded is set only after it is added.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Each appearance adds the item again, so it is removed here to keep one item per
            // visible page in the shared collection.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
            base.OnDisappearing();
        }
    }
}
