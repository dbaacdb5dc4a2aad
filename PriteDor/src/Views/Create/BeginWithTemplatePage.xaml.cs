/*
 * Shows a list of templates from BeginWithTemplateViewModel and turns toolbar taps into that view
 * model's commands. Toolbar items are never added to the page directly: they go into the shared
 * ToolbarItemsViewModel list, and a CollectionChanged handler copies that list into this page's
 * ToolbarItems. The constructor creates every item and watches the view model so that the current
 * selection decides whether the play, locomotive, file and edit items are shown. OnAppearing adds
 * the refresh, no-template and filter items and starts a product load, and OnDisappearing removes
 * all of this page's items again. Projects_ItemSelected keeps SelectedItem and its highlight in
 * step with the list.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using PriteDor.ViewModels;

namespace PriteDor.Views.Create {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BeginWithTemplatePage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Toolbar items built in code by the constructor, not declared in XAML; each Clicked
        /// handler runs one view model command with a null parameter.
        /// </summary>
        public global::Xamarin.Forms.ToolbarItem ToolbarItemRefesh;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarCreateWithoutTemplate;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemNextLocomotive;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemNextFile;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemNextEdit;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemPlaySample;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemFilterSound;
        
        public global::Xamarin.Forms.ToolbarItem ToolbarItemFilterScale;
        
        /// <summary>
        /// Created only on Android and iOS, so it stays null on other platforms and callers must
        /// check it.
        /// </summary>
        public global::Xamarin.Forms.ToolbarItem ToolbarItemFilterScaleText;
        
        /// <summary>
        /// The same object is set as the page's BindingContext, so XAML bindings and code share one
        /// view model.
        /// </summary>
        public PriteDor.ViewModels.Create.BeginWithTemplateViewModel ViewModel { get; private set; }
        
        /// <summary>
        /// Kept in a field so the exact delegate can be detached with -= and attached again later;
        /// a new lambda with the same body would not match and could not be removed.
        /// </summary>
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;
        
        /// <summary>
        /// Opened without a decoder model (the compact start page): the templates of every model.
        /// </summary>
        public BeginWithTemplatePage() : this(BrilaTor.Enums.eDecoderModel.Unknown) {
        }
        
        /// <summary>
        /// BindingContext is set before InitializeComponent so bindings created from the XAML
        /// resolve against the view model straight away.
        /// </summary>
        public BeginWithTemplatePage(BrilaTor.Enums.eDecoderModel decoderType) {
            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = null;
            
            this.BindingContext = ViewModel = new PriteDor.ViewModels.Create.BeginWithTemplateViewModel(decoderType);
            this.InitializeComponent();
            
            // Only the navigation bar's back arrow is hidden; a hardware back press still reaches
            // OnBackButtonPressed below.
            if ((global::Xamarin.Forms.Device.RuntimePlatform == "Android")) {
                global::Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }
            
            // Each size change of the page is passed to the App, as OnSizeAllocated also does.
            this.SizeChanged += ((object sender, global::System.EventArgs e) => {
                ((App)global::Xamarin.Forms.Application.Current).OnWindowSizeChanged(this.Width, this.Height);
            });
            
            // Create Toolbar items
            toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            
            // Copies what the shared list holds now, because the handler below reacts only to
            // later changes.
            foreach(ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(toolbarItem);
            }
            
            // The toolbar list is a shared singleton, so every page subscribes; only the visible
            // page mirrors changes into its own ToolbarItems. The handler is removed in
            // OnDisappearing and added again in OnAppearing.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler = (sender, e) => {
                // Rebuilds the whole page list instead of applying e's added or removed items, so
                // the page always matches the shared list in content and order.
                if(this.IsVisible) {
                    // Sync already existing ToolbarItems
                    this.ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(toolbarItem);
                    }
                }
            };
            
            // The refresh and no-template items are added in OnAppearing and removed in
            // OnDisappearing.
            this.ToolbarItemRefesh = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", BrilaTor.Enums.eIconColor.black)
            };
            this.ToolbarItemRefesh.Clicked += (sender1, e1) => {
                this.ViewModel.LoadProductsCommand.Execute(null);
            };
            
            this.ToolbarCreateWithoutTemplate = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.noTemplate"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.content, "insert_drive_file", BrilaTor.Enums.eIconColor.black)
            };
            this.ToolbarCreateWithoutTemplate.Clicked += (sender1, e1) => {
                this.ViewModel.ContinueWithoutTemplateCommand.Execute(null);
            };
            
            this.ToolbarItemNextLocomotive = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.saveLoco"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.maps, "train", BrilaTor.Enums.eIconColor.black)
            };
            this.ToolbarItemNextLocomotive.Clicked += (sender1, e1) => {
                this.ViewModel.StoreTemplateCommand.Execute(null);
            };
            
            this.ToolbarItemNextFile = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.saveFile"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.file, "save", BrilaTor.Enums.eIconColor.black)
            };
            this.ToolbarItemNextFile.Clicked += (sender1, e1) => {
                this.ViewModel.SaveTemplateCommand.Execute(null);
            };
            
            this.ToolbarItemNextEdit = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.edit"),
                IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.editor, "edit", BrilaTor.Enums.eIconColor.black)
            };
            this.ToolbarItemNextEdit.Clicked += (sender1, e1) => {
                this.ViewModel.EditTemplateCommand.Execute(null);
            };
            
            // The icon is read once here; later changes arrive through the PlayPreviewIcon case of
            // the PropertyChanged handler.
            this.ToolbarItemPlaySample = new ToolbarItem()
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.play"),
                IconImageSource = this.ViewModel.PlayPreviewIcon
            };
            this.ToolbarItemPlaySample.Clicked += (sender1, e1) => {
                this.ViewModel.PlayPreviewCommand.Execute(null);
            };
            
            // The filter items get their text and icon from bindings, so they follow
            // FilterSoundText/FilterSoundIcon as the view model changes them; base.BindingContext
            // is the view model assigned at the top of the constructor.
            this.ToolbarItemFilterSound = new ToolbarItem()
            {
                BindingContext = base.BindingContext
            };
            this.ToolbarItemFilterSound.SetBinding(MenuItem.TextProperty, nameof(ViewModel.FilterSoundText));
            this.ToolbarItemFilterSound.SetBinding(MenuItem.IconImageSourceProperty, nameof(ViewModel.FilterSoundIcon));
            this.ToolbarItemFilterSound.Clicked += (sender1, e1) => {
                this.ViewModel.SetFilterSoundCommand.Execute(null);
            };
            
            this.ToolbarItemFilterScale = new ToolbarItem()
            {
                BindingContext = base.BindingContext
            };
            this.ToolbarItemFilterScale.SetBinding(MenuItem.TextProperty, nameof(ViewModel.FilterScaleText));
            this.ToolbarItemFilterScale.SetBinding(MenuItem.IconImageSourceProperty, nameof(ViewModel.FilterScaleIcon));
            this.ToolbarItemFilterScale.Clicked += (sender1, e1) => {
                this.ViewModel.SetFilterScaleCommand.Execute(null);
            };
            
            // Android does not show the ToolbarItemFilterScale text, so we need to create a seperate one
            if ((global::Xamarin.Forms.Device.RuntimePlatform == "Android") 
                        || (global::Xamarin.Forms.Device.RuntimePlatform == "iOS")) 
            {
                // Binds only the text, with no icon.
                this.ToolbarItemFilterScaleText = new ToolbarItem()
                {
                    BindingContext = base.BindingContext
                };
                this.ToolbarItemFilterScaleText.SetBinding(MenuItem.TextProperty, nameof(ViewModel.FilterScaleText));
                this.ToolbarItemFilterScaleText.Clicked += (sender1, e1) => {
                    this.ViewModel.SetFilterScaleCommand.Execute(null);
                };
            }
            
            // Reacts to only two properties; every other property change is ignored.
            this.ViewModel.PropertyChanged += (sender, e) => {
                switch (e.PropertyName)
                {
                    case nameof(ViewModel.SelectedItem):
                        // Toolbar changes are posted to the main thread because PropertyChanged
                        // may be raised off the UI thread, for example while the load started with
                        // Task.Run in OnAppearing runs.
                        Device.BeginInvokeOnMainThread(()=>{
                            // All four selection items are removed first, so repeated selections
                            // never add duplicates; removing an item that is not in the list does
                            // nothing. Example: selecting a template with preview shown appends
                            // Play, Locomotive, File and Edit in that order; clearing the
                            // selection leaves none of them.
                            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextLocomotive);
                            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextFile);
                            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextEdit);
                            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemPlaySample);
                            
                            if(this.ViewModel.SelectedItem != null) {
                                if(this.ViewModel.IsPlayPreviewVisible) {
                                    toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemPlaySample);
                                }
                                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemNextLocomotive);
                                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemNextFile);
                                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemNextEdit);
                            }
                        });
                        break;
                    case nameof(ViewModel.PlayPreviewIcon):
                        Device.BeginInvokeOnMainThread(()=>{
                            this.ToolbarItemPlaySample.IconImageSource = this.ViewModel.PlayPreviewIcon;
                        });
                        break;
                }
            };
        }
        
        /// <summary>
        /// Runs after the base layout and reports the new size to the App.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            ((App)global::Xamarin.Forms.Application.Current).OnWindowSizeChanged(width, height);
        }
        
        protected override void OnAppearing() 
        {
            base.OnAppearing();
            
            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            // Detaching before attaching leaves exactly one subscription even if OnAppearing runs
            // twice without an OnDisappearing in between; -= of a handler that is not attached is
            // a no-op.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            // Refresh, no-template and the filters are added on every appearance and removed in
            // OnDisappearing, keeping the shared toolbar free of this page's items while another page shows.
            toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemRefesh);
            toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarCreateWithoutTemplate);
            toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemFilterSound);
            toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemFilterScale);
            // The text-only scale item exists only on Android and iOS.
            if(this.ToolbarItemFilterScaleText != null) {
                toolbarItemsViewModel.ToolbarItems.Add(this.ToolbarItemFilterScaleText);
            }
            
            // Load new Items
            this.ViewModel.IsLoaded = true;
            // IsLoaded is set before the load is queued; the load runs on the thread pool, so
            // OnAppearing returns without waiting for it.
            Task.Run(()=> {
                this.ViewModel.LoadProductsCommand.Execute(null);
            });
        }
        
        protected override void OnDisappearing()
        {
            PriteDor.ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance();
            // Removes all nine items, the selection items included, so another page sees none of
            // them. The selection items come back only on the next SelectedItem change, not on the
            // next appearance. Removing the null scale-text item on other platforms finds nothing
            // and does nothing.
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemRefesh);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarCreateWithoutTemplate);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextLocomotive);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextFile);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemNextEdit);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemPlaySample);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemFilterSound);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemFilterScale);
            toolbarItemsViewModel.ToolbarItems.Remove(this.ToolbarItemFilterScaleText);
            // Detached only after the removals, so while IsVisible is true this page's own
            // ToolbarItems are rebuilt without the removed items too.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            // Reset here and set to true again in OnAppearing.
            this.ViewModel.IsLoaded = false;
            
            base.OnDisappearing();
        }
        
        /// <summary>
        /// Handles list selection: the previous item loses its highlight, SelectedItem is cleared,
        /// and only a ProductViewModel becomes the new selection. Example: picking A then B leaves
        /// A transparent and B set to RGB(84, 84, 84); a null or other kind of item leaves nothing
        /// selected.
        /// </summary>
        private void Projects_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            
            if(this.ViewModel.SelectedItem != null)
            {
                this.ViewModel.SelectedItem.BackgroundColor = Xamarin.Forms.Color.Transparent;
            }
                
            // Clearing before assigning means any other kind of item, or null, ends with no
            // selection rather than keeping the old one.
            this.ViewModel.SelectedItem = null;
            if (e.SelectedItem is ViewModels.Create.BeginWithTemplateViewModel.ProductViewModel)
            {
                this.ViewModel.SelectedItem = e.SelectedItem as ViewModels.Create.BeginWithTemplateViewModel.ProductViewModel;
                this.ViewModel.SelectedItem.BackgroundColor = Xamarin.Forms.Color.FromRgb(84, 84, 84);
            }
        }
        
        /// <summary>
        /// The view model is disposed before the base call, and the base result is returned so the
        /// default back behaviour is kept.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.ViewModel.Dispose();
            return base.OnBackButtonPressed();
        }
    }
}
