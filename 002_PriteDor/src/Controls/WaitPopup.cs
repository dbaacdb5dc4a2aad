using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace SolderaLocoProgrammer.Controls
{
    /// <summary>
    /// A popup with a busy indicator and one line of text that stays up while a long job runs
    /// (the project file being built); IsVisible tells whether it is shown.
    /// </summary>
    public class WaitPopup : PopupPage
    {
        private readonly Label labelText;

        public WaitPopup()
        {
            CloseWhenBackgroundIsClicked = false;
            IsVisible = false;

            labelText = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            var stackLayout = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Spacing = 15 };
            stackLayout.Children.Add(new ActivityIndicator { IsRunning = true, Color = Color.White });
            stackLayout.Children.Add(labelText);
            Content = stackLayout;
        }

        public async void Show(string text)
        {
            labelText.Text = text;
            IsVisible = true;
            await Application.Current.MainPage.Navigation.PushPopupAsync(this);
        }

        public async void Hide()
        {
            IsVisible = false;
            await Application.Current.MainPage.Navigation.RemovePopupPageAsync(this);
        }
    }
}
