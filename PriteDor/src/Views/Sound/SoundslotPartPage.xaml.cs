/*
 * A Xamarin.Forms page that loads its compiled XAML layout and adds nothing when shown.
 */
using BrilaTor;
using BrilaTor.Translation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PriteDor.Views.Sound;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SoundslotPartPage : ContentPage
{
    

    public SoundslotPartPage()
	{
		// Builds the controls defined in XAML; named elements stay null until this runs.
		InitializeComponent();
	}


    protected override void OnAppearing()
    {
        base.OnAppearing();
        

    }




}
