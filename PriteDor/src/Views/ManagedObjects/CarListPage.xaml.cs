/*
 * Shows the cars of an IManagedCars object through a CarListViewModel built from it. Two toolbar
 * items are created once in the constructor, added to the shared toolbar view model each time the
 * page appears, and removed when it disappears. Appearing also runs the load command. Selecting a
 * list item opens a CarItemPage for that item.
 */
using Xamarin.Forms;

namespace PriteDor.Views.ManagedObjects
{
[Xamarin.Forms.Xaml.XamlCompilation (Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class CarListPage : global::Xamarin.Forms.ContentPage
{
	
	PriteDor.ViewModels.ManagedObjects.CarListViewModel ViewModel;
	
	global::Xamarin.Forms.ToolbarItem ToolbarItemAddLocomotive;
	global::Xamarin.Forms.ToolbarItem ToolbarItemClearLocomotives;
	
	public CarListPage (PriteDor.Interfaces.CommandStation.IManagedCars currentObject)
	{
		// The field and BindingContext hold the same instance, so the toolbar handlers and
		// lifecycle methods act on the object the XAML binds to.
		BindingContext = ViewModel = new PriteDor.ViewModels.ManagedObjects.CarListViewModel (currentObject);
		InitializeComponent ();
		
		ToolbarItemAddLocomotive = new ToolbarItem {
		        Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.add", false) ,
		        IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.content, "add", BrilaTor.Enums.eIconColor.white),
		    };
		// Execute(null) passes no parameter and does not check CanExecute first.
		ToolbarItemAddLocomotive.Clicked += (sender1, e1) =>
		 {
		     ViewModel.AddLocomotiveCommand.Execute (null);
		 };
		
		ToolbarItemClearLocomotives = new ToolbarItem {
		        Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.clear", false) ,
		        IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "delete_forever", BrilaTor.Enums.eIconColor.white),
		    };
		ToolbarItemClearLocomotives.Clicked += (sender1, e1) =>
		 {
		     ViewModel.ClearLocomotivesCommand.Execute (null);
		 };
	}
	
	protected override void OnAppearing ()
	{
		base.OnAppearing ();
		
		// The toolbar collection is a shared instance, so both items must be removed in
		// OnDisappearing or they stay visible on other pages.
		var toolbarItemVM = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance ();
		toolbarItemVM.ToolbarItems.Add (ToolbarItemAddLocomotive);
		toolbarItemVM.ToolbarItems.Add (ToolbarItemClearLocomotives);
		
		// The items are reloaded every time the page appears, not only on first display.
		ViewModel.LoadItemsCommand.Execute (null);
		ViewModel.IsLoaded = true;
	}
	
	protected override void OnDisappearing ()
	{
		ViewModel.IsLoaded = false;
		
		var toolbarItemVM = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance ();
		toolbarItemVM.ToolbarItems.Remove (ToolbarItemAddLocomotive);
		toolbarItemVM.ToolbarItems.Remove (ToolbarItemClearLocomotives);
		
		base.OnDisappearing ();
	}
	
	async void ListViewCars_ItemSelected (object sender, SelectedItemChangedEventArgs e)
	{
		var tappedItem = (e.SelectedItem as PriteDor.ViewModels.ManagedObjects.CarListViewModel.CarItem);
		if (tappedItem == null)
			return;
		
		// Clearing the selection after navigation raises ItemSelected again with a null item,
		// which the check above ignores. It also lets the same car be selected again.
		await Navigation.PushAsync (new CarItemPage (tappedItem));
		
		(sender as ListView).SelectedItem = null;
	}
}
}
