/*
 * Shows a page bound to an analog protocols view model built from a direct current object and a
 * display filter, which defaults to All. While the page is visible, its reset toolbar item sits in
 * a shared toolbar collection and the view model's IsLoaded flag is true. Leaving the page undoes
 * both.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AnalogConfiguration
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AnalogProtocolsPage : global::Xamarin.Forms.ContentPage
	{
		public global::PriteDor.ViewModels.AnalogConfiguration.AnalogProtocolsViewModel ViewModel { get; }

		public AnalogProtocolsPage(PriteDor.Interfaces.Project.Protocol.IDirectCurrent currentObject, PriteDor.ViewModels.AnalogConfiguration.AnalogProtocolsViewModel.eShowParameter eShowParameter = PriteDor.ViewModels.AnalogConfiguration.AnalogProtocolsViewModel.eShowParameter.All)
		{
			// The binding context is set before InitializeComponent, so bindings created while the
			// XAML loads already find the view model.
			BindingContext = ViewModel = new ViewModels.AnalogConfiguration.AnalogProtocolsViewModel(currentObject, eShowParameter);
			InitializeComponent();

			ToolbarItemReset = new ToolbarItem()
			{
				Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.reset", false),
                IconImageSource = (ImageSource)BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", BrilaTor.Enums.eIconColor.white)
			};
			// Tapping reset runs the view model's ResetButtonClicked command.
			ToolbarItemReset.Command = ViewModel.ResetButtonClicked;
		}

		public ToolbarItem ToolbarItemReset { get; private set; }

        protected override void OnAppearing()
        {
			base.OnAppearing();

			// Add toolbar item
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);

			// Set only after the toolbar item is added; OnDisappearing clears it again.
			ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// Undoes OnAppearing in reverse order, so the shared collection does not keep this page's
        /// item after it leaves.
        /// </summary>
        protected override void OnDisappearing()
        {
			// Disable property view updates
			ViewModel.IsLoaded = false;


			// Remove toolbar item
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);

			base.OnDisappearing();
		}
    }
}
