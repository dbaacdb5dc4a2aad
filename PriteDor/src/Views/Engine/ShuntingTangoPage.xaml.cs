/*
 * Page for an IShuntingTango object, bound to a view model built from it, with a reset button
 * shown in a shared toolbar collection only while the page is visible. Clicking the button runs
 * the view model's reset command with the page as parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Files;
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.ViewModels.Engine;

namespace PriteDor.Views.Engine
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShuntingTangoPage : ContentPage
	{
		public ShuntingTangoViewModel ViewModel { get; private set; }

		public ShuntingTangoPage(IShuntingTango currentObject)
		{
			// The view model is set as binding context before the XAML loads, so its bindings find
			// it when created.
			BindingContext = ViewModel = new ShuntingTangoViewModel(currentObject);

			InitializeComponent();

			ToolbarItemReset = new ToolbarItem()
			{
				Text = Translation.GetTranslation("toolbar.reset", false),
				IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "replay", eIconColor.black)
			};

			ToolbarItemReset.Clicked += (sender1, e1) =>
			{
				ViewModel.ResetCommand.Execute(this);
			};
		}

		public ToolbarItem ToolbarItemReset { get; private set; }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The toolbar collection is a shared instance, so the button is added on each
			// appearance.
			ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
			ViewModel.IsLoaded = true;
		}

		protected override void OnDisappearing()
		{
			// Removing the button here keeps it off the shared toolbar once another page is shown.
			ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
			base.OnDisappearing();
		}
	}
}
