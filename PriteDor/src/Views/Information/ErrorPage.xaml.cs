/*
 * Displays an error log through a view model built from the injected IErrorLog. A clear button
 * joins the shared singleton toolbar collection when the page appears and leaves it on
 * disappearing, and pressing it runs the view model's clear command on a thread-pool task.
 */
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels.Information;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErrorPage : ContentPage
	{
		#region ViewModel/Toolbar

		public ErrorLogViewModel ViewModel { get; }

		public ToolbarItem ToolbarItemResetErrorLog;

		#endregion ViewModel/Toolbar

		#region Constructor

		public ErrorPage(IErrorLog errorLog)
		{
			// View Model
			BindingContext = ViewModel = new ErrorLogViewModel(errorLog);

			InitializeComponent ();
			// The back button is hidden only on Android.
			if (Device.RuntimePlatform == Device.Android)
				NavigationPage.SetHasBackButton(this, false);

			// Toolbar
			ToolbarItemResetErrorLog = new ToolbarItem { Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.clear", false), IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "delete_forever", BrilaTor.Enums.eIconColor.white) };
			ToolbarItemResetErrorLog.Clicked += (sender1, e1) => {
				new Command(async () => {
					// The clear command runs off the UI thread, and the true argument is ignored
					// by the parameterless action.
					await Task.Run(() => {
						ViewModel.ClearErrorLogCommand.Execute(null);
					});
				}).Execute(true);
			};
		}

		#endregion Constructor

		#region Tasks

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Toolbar
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemResetErrorLog);

			// ViewModel
			ViewModel.IsLoaded = true;
		}

		/// <summary>
		/// Removes the same instance OnAppearing added, so the shared toolbar does not keep this
		/// button after leaving.
		/// </summary>
		protected override void OnDisappearing()
		{
			// Toolbar
			ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemResetErrorLog);

			base.OnDisappearing();
		}

		#endregion Tasks
	}
}
