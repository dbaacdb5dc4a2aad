namespace PriteDor.Views.CV {
    
    
    public partial class BasicConfigurationPage : global::Xamarin.Forms.ContentPage {

        private void StoreConfigurationClicked(object sender, System.EventArgs e) {
            this.ViewModel.StoreConfigurationCommand.Execute(true);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(BasicConfigurationPage));
            page = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "page");
        }

		private sealed class ToolbarItemsSync
		{
			public PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel;
			public BasicConfigurationPage ownerPage;
			internal void OnToolbarItemsChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
			{
				if(this.ownerPage.IsVisible) {
					this.ownerPage.ToolbarItems.Clear ();
					foreach (var ti in this.toolbarItemsViewModel.ToolbarItems) {
						this.ownerPage.ToolbarItems.Add (ti);
					}
				}
			}
		}
    }
}
