using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    public partial class AddressPage : ContentPage
    {
    }
}
