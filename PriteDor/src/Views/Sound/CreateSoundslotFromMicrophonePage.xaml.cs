/*
 * Hosts the view model for recording a project's sound slot from the microphone and mirrors a
 * shared, app-wide toolbar collection into this page's toolbar. The constructor builds the view
 * model, copies the shared toolbar items and subscribes a handler that rebuilds the page toolbar
 * when that collection changes. OnAppearing re-subscribes and sets the view model's IsLoaded flag.
 * OnDisappearing takes this page's own items out of the shared collection and unsubscribes. Window
 * size changes are passed on to the App.
 */
using PriteDor.Controls;
using PriteDor.Interfaces;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Sound;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteDor.Interfaces.Project;
using BrilaTor.Files;
using BrilaTor.Translation;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Views.Sound
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateSoundslotFromMicrophonePage : ContentPage
    {
		public ToolbarItem ToolbarItemPlay;
		public ToolbarItem ToolbarItemImport;

		public CreateSoundslotFromMicrophoneViewModel ViewModel { get; private set; } = null;

		private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public CreateSoundslotFromMicrophonePage(IProject iProject, ISoundslot soundslot)
        {
			var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();//Shared instance to use the same toolbar on each page

			// The binding context is set before InitializeComponent, so bindings in the XAML
			// resolve against this view model when the page loads.
			BindingContext = ViewModel = new CreateSoundslotFromMicrophoneViewModel(iProject, soundslot);

            InitializeComponent();

            //Refresh window size
            SizeChanged += (sender, e) =>
            {
                ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(Width, Height);
            };
            //Add items
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
                base.ToolbarItems.Add(item);
            //Add new items
            toolbarItemsChangedHandler = (sender, e) =>
            {
                // Clearing and re-adding every item keeps the page toolbar in the same order as
                // the shared collection after any change.
                if (this.IsVisible)
                {
                    base.ToolbarItems.Clear();
                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                        base.ToolbarItems.Add(item);
                }
            };
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
			//Classic buttons used
			ToolbarItemImport = new ToolbarItem()
			{
				Text = Translation.GetTranslation("toolbar.next", false),
				IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "archive", eIconColor.white)
			};
			// A click runs the view model's import command with no parameter.
			this.ToolbarItemImport.Clicked += (sender1, e1) =>
			{
				ViewModel.SoundImportCommand.Execute(null);
			};
		}

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var toolbarItems = ToolbarItemsViewModel.GetInstance().ToolbarItems;
            // Removing before adding leaves exactly one subscription, since the constructor
            // already subscribed and a double handler would rebuild the toolbar twice per change.
            toolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            toolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            this.ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();//Shared instance to use the same toolbar on each page
            // The handler is still attached here, so each removal can rebuild this page's toolbar
            // while it is visible.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPlay);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemImport);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            base.OnDisappearing();
        }
    }
}
