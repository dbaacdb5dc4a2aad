/*
 * Shows a function-key configuration page whose view model, built from the given object, is also
 * its binding context and backs a reset toolbar button. While the page is visible, that button
 * sits in a shared toolbar list and the view model's IsLoaded flag is true; both are undone when
 * the page disappears.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AnalogConfiguration
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnalogFunctionKeysPage : ContentPage
	{
		public ViewModels.AnalogConfiguration.AnalogFunctionKeysViewModel ViewModel { get; private set; }

		public AnalogFunctionKeysPage(IFunctionKeys currentObject)
		{
			// The binding context is set before InitializeComponent so the XAML bindings already
			// have the view model when they are created.
			BindingContext = ViewModel = new ViewModels.AnalogConfiguration.AnalogFunctionKeysViewModel(currentObject);	
			InitializeComponent();

			ToolbarItemReset = new ToolbarItem
			{
				Text = Translation.GetTranslation("toolbar.reset", false),
				IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay"),
			};
			ToolbarItemReset.Command = ViewModel.ResetButtonClicked;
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
			// Removing the button here keeps it out of the shared toolbar list once this page is
			// no longer shown.
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
			base.OnDisappearing();
		}
	}
}
