/*
 * Routes the feedback page's send button click to the view model's send-feedback command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common.Information
{
    public partial class FeedbackPage : ContentPage
    {
        private void SendButton_Clicked(object sender1, EventArgs e1)
        {
            // The command is executed with a null parameter, so it receives nothing from the
            // click.
            this.ViewModel.SendFeedbackCommand.Execute(null);
        }
    }
}
