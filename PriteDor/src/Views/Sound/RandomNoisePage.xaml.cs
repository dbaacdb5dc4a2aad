using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RandomNoisePage : ContentPage
	{
		public RandomNoisePage()
		{
			// Builds the XAML layout; the Title binding resolves from whatever data context is set
			// afterwards.
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			// Keep the base call so Xamarin.Forms appearing behaviour still runs.
			base.OnAppearing();
		}
	}
}
