/*
 * Shows decoder details bound to a DecoderdetailsViewModel and offers the view model's read, edit,
 * refresh, copy and update commands as toolbar items. The items are built once in the constructor
 * but shown through the collection of the shared ToolbarItemsViewModel instance. OnAppearing
 * clears that collection and adds the items the view model's flags call for, and OnDisappearing
 * removes them again. While the page is visible, a PropertyChanged handler adds or removes the
 * Update and Copy items as their flags change. When the current object is a DrateViaProgrammer,
 * appearing sets its command station to TrackDigitalMain power and disappearing turns the power
 * off.
 */
namespace PriteDor.Views.Throttle {
    using System;
    using Xamarin.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DecoderdetailsPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// The same toolbar item instances are reused on every appear and disappear cycle, so the
        /// Remove calls in OnDisappearing target exactly the objects OnAppearing added.
        /// </summary>
        public global::Xamarin.Forms.ToolbarItem ToolbarItemRead;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemEdit;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemRefresh;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemCopy;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemUpdate;
        
        public PriteDor.ViewModels.Throttle.DecoderdetailsViewModel ViewModel {
            get;
            private set;
        }
        
        /// <summary>
        /// A DecoderdetailsViewModel passed in is reused as is; any other object is wrapped in a
        /// new view model. BindingContext is set before InitializeComponent, so bindings declared
        /// in the XAML see the view model from the start.
        /// </summary>
        public DecoderdetailsPage(object currentObject) {
            if (currentObject is PriteDor.ViewModels.Throttle.DecoderdetailsViewModel VM)
            {
                BindingContext = ViewModel = VM;
            }
            else
            {
                BindingContext = ViewModel = new PriteDor.ViewModels.Throttle.DecoderdetailsViewModel(currentObject);
            }
            
            this.InitializeComponent();
            
            ToolbarItemRead = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.read"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "file_upload"),
            };
            // Shows an activity HUD around the read and removes it as soon as Execute returns.
            ToolbarItemRead.Clicked += (object sender1, EventArgs e1) =>
            {
                BrilaTor.Models.App.OnShowHud(this, new()
                {
                    HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity,
                    Message = BrilaTor.Translation.Translation.GetTranslation("process.readingCV"),
                });
                ViewModel.ReadDecoderDetailsCommand.Execute(null);
                BrilaTor.Models.App.OnRemoveHud(this, new());
            };
            
            ToolbarItemEdit = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.edit"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "edit"),
            };
            ToolbarItemEdit.Clicked += (object sender1, EventArgs e1) =>
            {
                ViewModel.EditDecoderCommand.Execute(null);
            };
            
            ToolbarItemRefresh = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew"),
            };
            // Runs the same ReadDecoderDetailsCommand as Read, but without the HUD. OnAppearing
            // shows Read for decoders managed by the command station and Refresh for all others.
            ToolbarItemRefresh.Clicked += (object sender1, EventArgs e1) =>
            {
                ViewModel.ReadDecoderDetailsCommand.Execute(null);
            };
            
            ToolbarItemCopy = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.copy"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.image, "filter_none"),
            };
            ToolbarItemCopy.Clicked += (object sender1, EventArgs e1) =>
            {
                ViewModel.CopyDecoderDetailCommand.Execute(null);
            };
            
            ToolbarItemUpdate = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.install"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app"),
            };
            ToolbarItemUpdate.Clicked += (object sender1, EventArgs e1) =>
            {
                ViewModel.UpdateDecoderCommand.Execute(null);
            };
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            
            var toolbarViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            
            // Clearing first drops whatever items another page left in the shared collection, so
            // the toolbar shows only this page's items.
            toolbarViewModel.ToolbarItems.Clear();
            
            // A managed decoder with an update and details gets Read, Edit, Update and Copy. An
            // unmanaged decoder with neither flag set gets only Refresh.
            if (ViewModel.IsCommandStationManaged)
            {
                toolbarViewModel.ToolbarItems.Add(ToolbarItemRead);
                toolbarViewModel.ToolbarItems.Add(ToolbarItemEdit);
            }
            else
            {
                toolbarViewModel.ToolbarItems.Add(ToolbarItemRefresh);
            }
            
            if (ViewModel.CurrentObject is PriteDor.Models.Implementions.DrateViaProgrammer drateViaProgrammer)
            {
                // The power mode is stored as a ushort, so the enum value is cast.
                drateViaProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
            }
            
            if (ViewModel.DecoderUpdateAvailable)
            {
                toolbarViewModel.ToolbarItems.Add(ToolbarItemUpdate);
            }
            
            if (ViewModel.HasDecoderDetails)
            {
                toolbarViewModel.ToolbarItems.Add(ToolbarItemCopy);
            }
            
            // The handler is subscribed here and unsubscribed in OnDisappearing, so it runs only
            // while the page is visible. If appear and disappear calls did not alternate, it would
            // be attached twice.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            
            // IsLoaded is set after the toolbar and handler are in place.
            ViewModel.IsLoaded = true;
        }
        
        protected override void OnDisappearing() {
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            
            var toolbarViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            
            // All five items are removed, whichever subset OnAppearing actually added.
            toolbarViewModel.ToolbarItems.Remove(ToolbarItemRead);
            
            toolbarViewModel.ToolbarItems.Remove(ToolbarItemEdit);
            
            toolbarViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
            
            toolbarViewModel.ToolbarItems.Remove(ToolbarItemUpdate);
            
            toolbarViewModel.ToolbarItems.Remove(ToolbarItemCopy);
            
            // Pairs with the TrackDigitalMain setting in OnAppearing, so leaving the page switches
            // the command station's power off.
            if (ViewModel.CurrentObject is PriteDor.Models.Implementions.DrateViaProgrammer)
            {
                ((PriteDor.Models.Implementions.DrateViaProgrammer)ViewModel.CurrentObject).CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
            }
            
            // IsLoaded is cleared before the base handler runs, mirroring its setting at the end
            // of OnAppearing.
            ViewModel.IsLoaded = false;
            
            base.OnDisappearing();
        }

        private void ViewModel_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            var toolbarViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            
            switch (e.PropertyName)
            {
                case nameof(ViewModel.DecoderUpdateAvailable):
                    // Removing before the conditional Add keeps the Update item from appearing
                    // twice when the flag is raised again.
                    toolbarViewModel.ToolbarItems.Remove(ToolbarItemUpdate);
                    if (ViewModel.DecoderUpdateAvailable)
                    {
                        toolbarViewModel.ToolbarItems.Add(ToolbarItemUpdate);
                    }
                    break;
                case nameof(ViewModel.HasDecoderDetails):
                    // The Copy item follows changes of HasDecoderDetails while the page is visible.
                    // OnAppearing adds it when the details are already present.
                    toolbarViewModel.ToolbarItems.Remove(ToolbarItemCopy);
                    if (ViewModel.HasDecoderDetails)
                    {
                        toolbarViewModel.ToolbarItems.Add(ToolbarItemCopy);
                    };
                    break;
            }
        }
        
        private void PickerCars_SelectedIndexChanged(object sender, EventArgs e) {
            // SelectedIndex is -1 when nothing is selected, and it is also checked against the
            // Cars array length. For example, with three cars, index 2 selects Cars[2], while
            // index 3 or -1 leaves SelectedManagedCar unchanged.
            if (((Xamarin.Forms.Picker)sender).SelectedIndex >= 0 && ViewModel.Cars.Length > ((Xamarin.Forms.Picker)sender).SelectedIndex)
            {
                ViewModel.SelectedManagedCar = ViewModel.Cars[((Xamarin.Forms.Picker)sender).SelectedIndex];
            }
        }
    }
}
