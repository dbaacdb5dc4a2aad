namespace PriteDor.Views.Equipment { 
	public partial class ConnectorPage {
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Xamarin.Forms.ContentPage page;
		void __InitComponentRuntime() {
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(PriteDor.Views.Equipment.ConnectorPage));
			page = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ContentPage> (this, "page");
		}
	}
}
