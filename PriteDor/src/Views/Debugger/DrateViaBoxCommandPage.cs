using BrilaTor.Enums;
using BrilaTor.Translation;
using System;
using Xamarin.Forms;

namespace PriteDor.Views.Debugger
{
    /// <summary>
    /// The SmartBox menu's "Direkt Befehl": sends one Platform2 command (command word, object id
    /// and options, as Base.SendCommand writes them) to the box and shows the answer as it comes.
    /// </summary>
    public class DrateViaBoxCommandPage : ContentPage
    {
        public Models.Implementions.DrateViaBox CurrentObject { get; private set; }

        private readonly Picker pickerCommand;
        private readonly Entry entryId;
        private readonly Entry entryOptions;
        private readonly Label labelResponse;

        public DrateViaBoxCommandPage(Models.Implementions.DrateViaBox currentObject)
        {
            CurrentObject = currentObject;
            Title = "Direkt Befehl";

            pickerCommand = new Picker { ItemsSource = Enum.GetNames(typeof(eEsuPlatform2Commands)), SelectedIndex = 0 };
            entryId = new Entry { Placeholder = "id", Keyboard = Keyboard.Numeric };
            entryOptions = new Entry { Placeholder = "options" };
            labelResponse = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };

            var buttonSend = new Button { Text = Translation.GetTranslation("dialog.send") };
            buttonSend.Clicked += ButtonSend_Clicked;

            var stackLayout = new StackLayout { Spacing = 15, Padding = new Thickness(15) };
            stackLayout.Children.Add(pickerCommand);
            stackLayout.Children.Add(entryId);
            stackLayout.Children.Add(entryOptions);
            stackLayout.Children.Add(buttonSend);
            stackLayout.Children.Add(labelResponse);
            Content = new ScrollView { Content = stackLayout };
        }

        /// <summary>
        /// Removes the loading HUD the left menu shows, as the other pages do once loaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
        }

        private async void ButtonSend_Clicked(object sender, EventArgs e)
        {
            var command = (eEsuPlatform2Commands)Enum.Parse(typeof(eEsuPlatform2Commands), (string)pickerCommand.SelectedItem);
            string options = string.IsNullOrWhiteSpace(entryOptions.Text) ? null : entryOptions.Text.Trim();

            // SendCommand answers null while the box is not connected.
            var response = CurrentObject.CommandStation.SendCommand(command, entryId.Text?.Trim() ?? string.Empty, options);
            if (response == null)
            {
                labelResponse.Text = string.Empty;
                return;
            }
            try
            {
                labelResponse.Text = (await response).ToString();
            }
            catch (OperationCanceledException)
            {
                // No answer within the 10 s SendCommand waits.
                labelResponse.Text = string.Empty;
            }
        }
    }
}
