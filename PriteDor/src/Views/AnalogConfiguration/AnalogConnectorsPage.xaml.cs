using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AnalogConfiguration
{
	/// <summary>
	/// The connectors that can be switched on in analog (direct-current) operation, one switch each,
	/// with a reset of all of them in the toolbar; as AnalogFunctionKeysPage does for the function keys.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnalogConnectorsPage : ContentPage
	{
		public ViewModels.AnalogConfiguration.AnalogConnectorsViewModel ViewModel { get; private set; }

		public AnalogConnectorsPage(IConnectors currentObject)
		{
			BindingContext = ViewModel = new ViewModels.AnalogConfiguration.AnalogConnectorsViewModel(currentObject);
			InitializeComponent();

			ToolbarItemReset = new ToolbarItem
			{
				Text = Translation.GetTranslation("toolbar.reset", false),
				IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay"),
				Command = ViewModel.ResetButtonClicked
			};
		}

		public ToolbarItem ToolbarItemReset { get; private set; }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
			ViewModel.IsLoaded = true;
		}

		protected override void OnDisappearing()
		{
			ViewModel.IsLoaded = false;
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
			base.OnDisappearing();
		}
	}
}
