/*
 * Handles the reset button's click by handing it to the view model's reset command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    public partial class MotorControlTheoryPage : ContentPage
    {

        void ResetButton_Clicked(object sender1, System.EventArgs e1)
        {
            // The page itself is passed as the command parameter.
            ViewModel.ResetCommand.Execute(this);
        }
    }
}
