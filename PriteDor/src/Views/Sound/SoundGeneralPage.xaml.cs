/*
 * Loads this page's XAML at runtime, then stores the element named "page" in a field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound
{
	public partial class SoundGeneralPage : ContentPage
	{
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<global::PriteDor.Views.Sound.SoundGeneralPage>(this, typeof(global::PriteDor.Views.Sound.SoundGeneralPage));
			// The lookup must follow loading, because the named element exists only after parsing.
			page = this.FindByName<global::Xamarin.Forms.ContentPage>("page");
		}
	}
}
