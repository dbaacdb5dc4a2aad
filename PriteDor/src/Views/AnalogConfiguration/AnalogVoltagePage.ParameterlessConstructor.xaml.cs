/*
 * Lets the analog voltage page be created without arguments, building its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AnalogConfiguration
{
    public partial class AnalogVoltagePage : ContentPage
    {
        public AnalogVoltagePage()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
