/*
 * Shows brake controls bound to a view model built from the object passed in, and adds a reset
 * toolbar button to a shared toolbar list only while the page is visible. The button runs the view
 * model's reset command, and the view model's IsLoaded flag follows the page's visibility.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Engine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrakeControlPage : ContentPage
    {
		public BrakeControlViewModel ViewModel { get; private set;}

        public BrakeControlPage(object currentObject)
        {
			// The binding context is set before InitializeComponent, so bindings created from the
			// XAML resolve against this view model.
			BindingContext = ViewModel = new BrakeControlViewModel(currentObject);
            InitializeComponent();

			//Default buttons
			{
				ToolbarItem i = new ToolbarItem();
				i.Text = Translation.GetTranslation("toolbar.reset", false);
				i.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", eIconColor.black);
				ToolbarItemReset = i;
			}

			ToolbarItemReset.Clicked += (sender1, e1) => {
                // The page itself is passed as the command parameter.
                ViewModel.ResetCommand.Execute(this);
            };
		}

		public ToolbarItem ToolbarItemReset { get; private set; }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The same item instance is added on each appearance; OnDisappearing removes it, so
			// repeated visits do not stack duplicate buttons.
			ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
			ViewModel.IsLoaded = true;
		}

		protected override void OnDisappearing()
		{
			ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
			ViewModel.IsLoaded = false;
			base.OnDisappearing();
		}
	}
}
