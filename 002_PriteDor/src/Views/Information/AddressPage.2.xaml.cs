using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressPage : ContentPage
    {
    }
}
