/*
 * Hosts a page built around one current object wrapped in a view model, and merges the page's own
 * toolbar buttons into a shared toolbar collection. The constructor copies that shared collection
 * into the page toolbar. When the object is a project or decoder that exposes a save or store
 * state, it also creates extra buttons whose icons follow state-change events. OnAppearing
 * subscribes to the shared collection and adds those buttons; OnDisappearing removes them and
 * unsubscribes. Back presses with pending changes go to a background prompt that asks, acts, then
 * pops the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainCompactPage : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// Created only when the current object is an IProject with HasFileSaveState; otherwise it
        /// stays null, which OnAppearing checks before adding it.
        /// </summary>
        public global::Xamarin.Forms.ToolbarItem ToolbarItemSave;
        /// <summary>
        /// Created only when the current object is an IDecoder with HasStoreChangesState; otherwise
        /// it stays null.
        /// </summary>
        public global::Xamarin.Forms.ToolbarItem ToolbarItemWrite;
        public PriteDor.ViewModels.MainCompactViewModel ViewModel { get; private set; }
        /// <summary>
        /// Rebuilds this page's toolbar from the shared collection; it is kept in a field so the
        /// same delegate instance can be unsubscribed and resubscribed.
        /// </summary>
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler toolbarItemsChanged;

        public MainCompactPage(Object currentObject)
		{
            // The view model becomes the binding context before InitializeComponent, so bindings
            // declared in XAML see it when the page is built.
            BindingContext = ViewModel = new PriteDor.ViewModels.MainCompactViewModel(currentObject);

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                NavigationPage.SetHasBackButton(this, false);

            

            InitializeComponent();

            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();

            // This is the initial copy of the shared items; later changes arrive through
            // toolbarItemsChanged once OnAppearing subscribes it.
            foreach (Xamarin.Forms.ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                ToolbarItems.Add(toolbarItem);

            toolbarItemsChanged = (sender, e) =>
            {
                // Only a visible page rebuilds its toolbar. Clearing first keeps items from being
                // duplicated when the shared collection grows or shrinks.
                if (IsVisible)
                {
                    ToolbarItems.Clear();

                    foreach (Xamarin.Forms.ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems) {
                        ToolbarItems.Add(toolbarItem);
                    }
                }
            };


            // The pattern match checks both the type and HasFileSaveState, so an IProject without
            // that flag gets no save button.
            if (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IProject project && project.HasFileSaveState)
            {
                ToolbarItemSave = new Xamarin.Forms.ToolbarItem
                {
                    Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.saveFile"),
                    IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.content, "save", BrilaTor.Enums.eIconColor.black)
                };

                ToolbarItemSave.Clicked += (sender1, e1) =>
                {
                    (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IProject).OnFileSaveCommand();
                };

                (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IProject).FileSaveStateChanged += (sender, e) =>
                {
                    // The icon is white when FileSaveState is true and black otherwise.
                    ToolbarItemSave.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.content, "save", (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IProject).FileSaveState == true ? BrilaTor.Enums.eIconColor.white : BrilaTor.Enums.eIconColor.black);
                };
            }

            if (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IDecoder decoder && decoder.HasStoreChangesState)
            {
                ToolbarItemWrite = new Xamarin.Forms.ToolbarItem
                {
                    Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.saveLoco"),
                    IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.maps, "train", BrilaTor.Enums.eIconColor.black)
                };

                ToolbarItemWrite.Clicked += (sender1, e1) =>
                {
                    (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IDecoder).OnStoreChangesCommand();
                };

                (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IDecoder).StoreChangesStateChanged += (sender, e) =>
                {
                    // The icon follows the same colour rule, driven by StoreChangesState.
                    ToolbarItemWrite.IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "file_download", (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IDecoder).StoreChangesState == true ? BrilaTor.Enums.eIconColor.white : BrilaTor.Enums.eIconColor.black);
                };
            }
        }

        

        protected override bool OnBackButtonPressed()
        {
            // An IProject with FileSaveState false intercepts the back press, and returning true
            // cancels default navigation. The prompt runs on a background task because
            // OnBackButtonPressedTask blocks while waiting for a dialog that is posted to the main
            // thread.
            if(
                (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IProject project &&
                project.HasFileSaveState &&
                project.FileSaveState == false)
            )
            {
                Task.Run(() =>
                {
                    OnBackButtonPressedTask();
                });

                return true;
            }

            // A decoder with StoreChangesState false is intercepted the same way; when an object
            // is both kinds, the project check above returns first.
            if (
                (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IDecoder decoder &&
                decoder.HasStoreChangesState &&
                decoder.StoreChangesState == false)
            )
            {
                Task.Run(() =>
                {
                    OnBackButtonPressedTask();
                });

                return true;
            }



            // With fewer than three pages on the stack, for example a root page plus this one
            // giving a count of 2, the connection is closed before navigating back. A
            // BaseDecoder's command station is switched to power off before it disconnects.
            if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count < 3)
            {
                if (ViewModel.CurrentObject is PriteDor.Interfaces.CommandStation.ICommandStation)
                    (ViewModel.CurrentObject as PriteDor.Interfaces.CommandStation.ICommandStation).Disconnect();

                if (ViewModel.CurrentObject is PriteDor.Models.Implementions.BaseDecoder)
                {
                    (ViewModel.CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                    (ViewModel.CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.Disconnect();
                }
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Runs off the main thread. For each pending state it shows a dialog on the main thread,
        /// blocks until the dialog finishes, and saves or stores only when the user confirms. It
        /// then sets the state to true so the checks above no longer match, and finally pops the
        /// page on the main thread.
        /// </summary>
        async private void OnBackButtonPressedTask()
        {
            if(
                (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IProject project &&
                project.HasFileSaveState &&
                project.FileSaveState == false)
            )
            {
                // The main-thread callback writes response, and this method reads it after the
                // wait; cts acts only as a one-shot signal whose token wait handle is set by
                // Cancel.
                bool response = false;
                var cts = new System.Threading.CancellationTokenSource();
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    response = await DisplayAlert
                    (
                        BrilaTor.Translation.Translation.GetTranslation("dialog.projectSaveTitle"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.projectSaveQuestion"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.save"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.cancel")
                    );

                    await Task.Delay(150);//Janky
                    // Cancel is reached only after response has been assigned, so the waiting
                    // thread reads the user's answer.
                    cts.Cancel();
                });
                // Blocks this background thread until the callback cancels cts; there is no
                // timeout, so an unanswered dialog keeps the thread waiting.
                System.Threading.WaitHandle.WaitAny(new[] {cts.Token.WaitHandle});

                // The save runs only on the confirm button, but FileSaveState is set to true
                // either way, so cancelling still lets the page close.
                if (response)
                    await (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IProject).OnFileSaveCommand();

                (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IProject).FileSaveState = true;
            }

            if (
                (ViewModel.CurrentObject is PriteDor.Interfaces.Project.IDecoder decoder &&
                decoder.HasStoreChangesState &&
                decoder.StoreChangesState == false)
            )
            {
                // Uses the same signal-and-wait handshake as the project prompt, this time for
                // storing decoder changes.
                bool response = false;
                var cts = new System.Threading.CancellationTokenSource();
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    response = await DisplayAlert
                    (
                        BrilaTor.Translation.Translation.GetTranslation("dialog.projectStoreTitle"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.projectStoreQuestion"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.write"),
                        BrilaTor.Translation.Translation.GetTranslation("dialog.cancel")
                    );

                    await Task.Delay(150);//Janky
                    cts.Cancel();
                });
                System.Threading.WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });

                // Write triggers OnStoreChangesCommand; either answer sets StoreChangesState to
                // true before leaving.
                if (response)
                    await (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IDecoder).OnStoreChangesCommand();

                (ViewModel.CurrentObject as PriteDor.Interfaces.Project.IDecoder).StoreChangesState = true;
            }

            // Navigation runs on the main thread. OnRemoveHud is raised first, then the app's main
            // page pops its top page.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();

            // Removing before adding keeps a single subscription across repeated appearances. The
            // direct call then syncs the toolbar at once, passing null event args, which the
            // handler does not read.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChanged;
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChanged;
            toolbarItemsChanged(toolbarItemsViewModel.ToolbarItems, null);

            // Adding this page's buttons to the shared collection fires the handler, which puts
            // them into this page's toolbar.
            if (ToolbarItemWrite != null)
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWrite);

            if (ToolbarItemSave != null)
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemSave);

            ViewModel.IsLoaded = true;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            PriteDor.App app = Xamarin.Forms.Application.Current as PriteDor.App;
            // Every size allocation of this page is reported to the application instance.
            app.OnWindowSizeChanged(width, height);
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();

            // Remove with a null button, or one not in the collection, returns false and leaves
            // the collection unchanged. These removals happen while still subscribed, so the
            // handler still runs for them.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemSave);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWrite);

            // Unsubscribing after the removals keeps this page from reacting to shared toolbar
            // changes made by the next page.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChanged;

            base.OnDisappearing();
        }
    }
}
