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
            BindingContext = new ViewModels.Debugger.LogViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// As the left menu opens it for an object with a log: the page shows the app's event log.
        /// </summary>
        public Log(Interfaces.CommandStation.ILog currentObject) : this()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
