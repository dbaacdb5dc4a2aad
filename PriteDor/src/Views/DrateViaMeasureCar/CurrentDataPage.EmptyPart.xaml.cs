using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.DrateViaMeasureCar
{
    public partial class CurrentDataPage : ContentPage
    {
       
    }
}
