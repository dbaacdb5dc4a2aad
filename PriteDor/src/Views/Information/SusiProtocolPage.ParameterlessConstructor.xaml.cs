/*
 * Gives the page a parameterless constructor that loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SusiProtocolPage : ContentPage
    {

        public SusiProtocolPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
