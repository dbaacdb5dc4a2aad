/*
 * Page that receives its view model through the constructor, uses it as the binding context, and
 * sets the view model's IsLoaded flag while the page is on screen.
 */
using PriteDor.ViewModels.FunctionMapping;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionMapping
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectFunctionKeysPage : ContentPage
	{
		public SelectFunctionKeysViewModel ViewModel { get; }

		public SelectFunctionKeysPage(SelectFunctionKeysViewModel viewModel)
		{
			// The binding context is assigned before InitializeComponent, so XAML bindings have
			// the view model from the start.
			BindingContext = ViewModel = viewModel;
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Set to true on appearing and back to false on disappearing.
			ViewModel.IsLoaded = true;
		}

		protected override void OnDisappearing()
		{
			ViewModel.IsLoaded = false;
			base.OnDisappearing();
		}
	}
}
