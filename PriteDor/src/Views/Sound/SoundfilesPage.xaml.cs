/*
 * Shows the sound files for the object passed in, bound to a view model built in the constructor.
 * Each time the page appears it loads files only if the list is still empty, and it marks the view
 * model loaded. A row's play button turns red while its file plays.
 */
using PriteDor.ViewModels.Sound;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SoundfilesPage : ContentPage
	{
		public SoundfilesViewModel ViewModel { get; private set; }
		public SoundfilesPage(object currentObject)
		{
			ViewModel = new SoundfilesViewModel(currentObject);
			// The view model is the binding context before the XAML loads.
			BindingContext = ViewModel;
			InitializeComponent();

            Appearing += (sender, e) =>
            {
                if (ViewModel.Files.Count == 0)
				{
					ViewModel.LoadFilesCommand.Execute(null);
				}
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModel.IsLoaded = true;
        }

		private void ListViewFiles_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
		}

		private async void ButtonPlay_Clicked(object sender, ClickedEventArgs e)
		{
			// The original colour is kept so it can be restored once playback finishes.
			var color = (sender as Button).BackgroundColor;
			(sender as Button).BackgroundColor = Color.Red;
			// The button's binding context is its row's sound file; playback cannot be cancelled.
			await ((sender as Button).BindingContext as Interfaces.Project.Sound.ISoundfile).Play(CancellationToken.None);
			(sender as Button).BackgroundColor = color;
		}
	}
}
