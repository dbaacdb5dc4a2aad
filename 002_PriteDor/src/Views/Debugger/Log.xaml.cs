using PriteDor.Layouts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Debugger
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Log : ContentPage
    {
        public Log()
        {
            // Builds the controls declared in Log.xaml; bindings for Title and Entries come from
            // BindingContext.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
