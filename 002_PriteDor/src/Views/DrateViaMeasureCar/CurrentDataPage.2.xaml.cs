using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.DrateViaMeasureCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentDataPage : ContentPage
    {
       
    }
}
