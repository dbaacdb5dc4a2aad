/*
 * Builds a view model from the object passed in and uses it as the page's binding context. It also
 * creates a reset toolbar item that runs the view model's reset command. The item is added to a
 * shared toolbar collection while the page is shown and removed when the page goes away.
 */
using PriteDor.ViewModels;
using PriteDor.ViewModels.Engine;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedFactorPage : ContentPage
    {
        public SpeedFactorViewModel ViewModel { get; private set; }
        public SpeedFactorPage(object currentObject)
        {
            // One instance serves both as the binding context and as the target of the reset
            // handler below.
            BindingContext = ViewModel = new SpeedFactorViewModel(currentObject);

            this.InitializeComponent();

            ToolbarItemReset = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.reset"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", BrilaTor.Enums.eIconColor.white)
            };
            ToolbarItemReset.Clicked += (sender1, e1) =>
            {
                // The page itself is passed as the command parameter.
                ViewModel.ResetCommand.Execute(this);
            };
        }

        public ToolbarItem ToolbarItemReset { get; private set; }

        // When the page appears
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The item goes into a shared singleton collection, so the matching removal in
            // OnDisappearing is needed to keep it off other pages.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
            // Set loaded
            ViewModel.IsLoaded = true;
        }

        // When the page disappears
        protected override void OnDisappearing()
        {
            // Remove toolbar items
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
            base.OnDisappearing();
        }

    }
}
