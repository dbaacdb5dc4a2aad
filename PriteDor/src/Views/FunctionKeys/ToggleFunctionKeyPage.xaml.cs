/*
 * Shows a function key's toggle alternatives, lets the user pick one and swap to it, or open the
 * detail editor. The constructor sets the view model as binding context and builds two toolbar
 * items: the swap item runs the view model's toggle command, and the edit item pushes a
 * FunctionDetailPage. Both items go into the shared ToolbarItemsViewModel instance rather than
 * this page's own toolbar. Appearing adds the edit item in expert mode only, a list selection adds
 * the swap item, and disappearing removes both.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.ViewModels;
using PriteDor.ViewModels.FunctionKeys;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionKeys
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToggleFunctionKeyPage : ContentPage
    {
        public ToolbarItem ToolbarItemNext { get; private set; }
        public ToolbarItem ToolbarItemEdit { get; private set; }
        public FunctionDetailViewModel ViewModel { get; private set; }
        public ToggleFunctionKeyPage(IFunctionKeys functionGeneral, IFunctionKey function)
        {
            // The binding context is set before InitializeComponent, so XAML bindings find the
            // view model as soon as they are created.
            this.BindingContext = this.ViewModel = new FunctionDetailViewModel(functionGeneral, function);

            InitializeComponent();

            var tbiNext = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.swap", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(
                    MaterialDesignIcon.MaterialDesignIconCategory.av,
                    "shuffle",
                    eIconColor.white)
            };
            // The swap item is not added to the toolbar here; it only shows up after a list
            // selection.
            this.ToolbarItemNext = tbiNext;

            (this.ToolbarItemNext as MenuItem).Clicked += (sender1, e1) => this.ViewModel.ToggleFunctionKeyCommand.Execute(null);

            var tbiEdit = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.edit", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(
                    MaterialDesignIcon.MaterialDesignIconCategory.image,
                    "edit",
                    eIconColor.white)
            };
            // Editing passes the view model's Manager and Function, not the constructor arguments.
            this.ToolbarItemEdit = tbiEdit;

            (this.ToolbarItemEdit as MenuItem).Clicked += async (sender1, e1) => await this.Navigation.PushAsync(new FunctionDetailPage(this.ViewModel.Manager, this.ViewModel.Function));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            
            if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
            {
                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemEdit);
            }

            // IsLoaded is true only between appearing and disappearing.
            this.ViewModel.IsLoaded = true;
        }
        protected override void OnDisappearing()
        {            
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Both items are removed, including a swap item left by an earlier selection, so
            // neither stays in the shared toolbar after this page closes.
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemEdit);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNext);

            this.ViewModel.IsLoaded = false;

            base.OnDisappearing();            
        }
        private void ListViewPossibleFunctionKeys_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Always prepare the base view, e.g. to hide the ToolbarItem "Next"
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Clearing the selection first means a null or non-toggle selection leaves no
            // selection and no swap item.
            this.ViewModel.ToggleFunctionKeysSelectedItem = null;
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNext);

            if (e.SelectedItem is FunctionDetailViewModel.ToggleFunctionKeyItem selectedItem)
            {
                foreach (object item in this.ViewModel.ToggleFunctionKeys)
                {
                    // Only the chosen entry ends up active: picking the second of three entries
                    // sets the flags to false, true, false.
                    if (item is FunctionDetailViewModel.ToggleFunctionKeyItem toggleItem) toggleItem.IsActive = item == e.SelectedItem;
                }

                this.ViewModel.ToggleFunctionKeysSelectedItem = e.SelectedItem as FunctionDetailViewModel.ToggleFunctionKeyItem;
                // Because the item was removed above, repeated selections still leave exactly one
                // swap item.
                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemNext);
            }
        }
    }
}
