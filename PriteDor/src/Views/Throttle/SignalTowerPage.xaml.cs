/*
 * Shows a command station's accessories as tappable tiles in a wrap layout, and puts power and add
 * buttons on a shared toolbar while the page is visible. The constructor creates the view model
 * and the toolbar items, and keeps the power icon in step with the view model's power state.
 * OnAppearing registers the toolbar items, rebuilds every tile from ViewModel.Accessories and
 * subscribes to collection changes; OnDisappearing undoes each of these steps. Tiles are then
 * added or removed one at a time as the collection changes, and a tap on a tile either selects the
 * accessory in edit mode or toggles it.
 */
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using PriteDor.ViewModels.Throttle;
using PriteDor.Views.ManagedObjects;
using System;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Throttle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignalTowerPage : ContentPage
    {
        public SignalTowerViewModel ViewModel;
        public bool IsEditMode = false;
        public ToolbarItem ToolbarItemAddAccessory { get; private set; }
        public ToolbarItem ToolbarItemTrackPowerState { get; private set; }
        public SignalTowerPage(object currentObject, bool isEditMode = false)
        {
            // The view model becomes the BindingContext before InitializeComponent, so bindings
            // declared in XAML resolve against it as soon as they are created.
            BindingContext = ViewModel = new SignalTowerViewModel(currentObject);
            IsEditMode = isEditMode;
            InitializeComponent();

            // The icon is swapped on the main thread because the property change may be raised off
            // the UI thread. It is skipped when no power item was created.
            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.TrackPowerState))
                {
                    if (ToolbarItemTrackPowerState != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ToolbarItemTrackPowerState.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, $"{(ViewModel.TrackPowerState ? "flash_on" : "flash_off")}");
                        });
                    }
                }
            };

            // The power item is only built when the station reports HasTrackPowerState; otherwise
            // the property stays null, and the null checks in the handler above and in OnAppearing
            // depend on that.
            if ((ViewModel.CurrentObject as ICommandStation).HasTrackPowerState == true)
            {
                ToolbarItemTrackPowerState = new ToolbarItem
                {
                    Text = Translation.GetTranslation("toolbar.power"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, $"{(ViewModel.TrackPowerState ? "flash_on" : "flash_off")}")
                };
                ToolbarItemTrackPowerState.Clicked += (sender1, e1) =>
                {
                    // Clicking only runs the view model's toggle command. The icon then changes
                    // through the PropertyChanged handler above, once TrackPowerState is updated.
                    ViewModel.ToogleTrackPowerState.Execute(null);
                };
            }
            ToolbarItemAddAccessory = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.add"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, $"add")
            };
            // The page itself is passed as the command parameter.
            ToolbarItemAddAccessory.Clicked += async (sender1, e1) =>
            {
                // navigate to accesory page, pass currentobject, for icon click selection
                ViewModel.AddAccessoryCommand.Execute(this);
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Toolbar items live in one shared ToolbarItemsViewModel instance, so this page adds
            // its items on appearing and takes them out again on disappearing.
            ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();
            if (ToolbarItemTrackPowerState != null)
            {
                viewModel.ToolbarItems.Add(ToolbarItemTrackPowerState);
            }
            viewModel.ToolbarItems.Add(ToolbarItemAddAccessory);
            ViewModel.IsLoaded = true;
            // The page can appear more than once, so old tiles are cleared first; without this
            // every return to the page would duplicate all tiles.
            WrapLayoutAccessories.Children.Clear();
            foreach (SignalTowerViewModel.AccessoryButtonViewModel button in ViewModel.Accessories)
            {
                AddAccessoryButton(button);
            }
            // Subscribing only after the full rebuild keeps an accessory from getting two tiles.
            // OnDisappearing unsubscribes, so a hidden page stops updating its layout.
            ViewModel.Accessories.CollectionChanged += Accessories_CollectionChanged;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();
            viewModel.ToolbarItems.Remove(ToolbarItemAddAccessory);
            viewModel.ToolbarItems.Remove(ToolbarItemTrackPowerState);
            // IsLoaded mirrors visibility: true from OnAppearing until here.
            ViewModel.IsLoaded = false;
            ViewModel.Accessories.CollectionChanged -= Accessories_CollectionChanged;
            base.OnDisappearing();
        }
        private void Accessories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Layout children are only changed on the main thread, because the collection may
            // change from another thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // creates new items for automatic added accessories
                if (e.NewItems != null)
                {
                    foreach (SignalTowerViewModel.AccessoryButtonViewModel button in e.NewItems)
                    {
                        AddAccessoryButton(button);
                    }
                }
                // removes accessory from view
                if (e.OldItems != null)
                {
                    foreach (SignalTowerViewModel.AccessoryButtonViewModel button in e.OldItems)
                    {
                        for (int i = 0; i < WrapLayoutAccessories.Children.Count; i++)
                        {
                            // Removal matches by BindingContext: each tile's outer StackLayout
                            // carries the same accessory as the one set on
                            // its Frame. Only the first tile holding that exact instance is
                            // removed per old item.
                            if (WrapLayoutAccessories.Children[i].BindingContext == button)
                            {
                                WrapLayoutAccessories.Children.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            });
        }
        private void AddAccessoryButton(SignalTowerViewModel.AccessoryButtonViewModel accessory)
        {

            // create new ui element
            Image image = new Image
            {
                BindingContext = accessory,
                HorizontalOptions = LayoutOptions.Center
            };
            // Both bindings resolve against the accessory set as BindingContext. The image and the
            // spinner share the same cell, and their visibility is bound to IsNotSwitching and
            // IsSwitching, so only one of them shows while a switch is in progress.
            image.SetBinding(Image.SourceProperty, "Symbol");
            image.SetBinding(VisualElement.IsVisibleProperty, "IsNotSwitching");
            

            ActivityIndicator activityIndicator = new ActivityIndicator
            {
                BindingContext = accessory,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.Red,
                IsRunning = true,
                HeightRequest = 60,
                WidthRequest = 60
            };
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSwitching");

            // create a grid with two rows to display an image above a lable
            Grid grid = new Grid();
            // Row 0 is 70 high and holds the image, the spinner and the edit icon on top of each
            // other. Row 1 sizes to the label. The single column is 90 wide.
            grid.RowDefinitions.Add(new RowDefinition { Height = 70 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 90 });
            grid.Children.Add(image, 0, 0);
            grid.Children.Add(activityIndicator, 0, 0);
            // The label text is copied from Name once, not bound, so a later rename does not show
            // until the tiles are rebuilt.
            grid.Children.Add(new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = (Color)Application.Current.Resources["LabelActive"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = accessory.Name
            }, 0, 1);


            // The negative top and right margins of 7 push the edit icon past the cell's top-right
            // corner, so it overlaps the frame's edge.
            Image edit = new Image
            {
                Margin = new Thickness(0, -7, -7, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 20,
                HeightRequest = 20,
                Source = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, $"edit")
            };
            TapGestureRecognizer tapedit = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tapedit.Tapped += async (sender, e) =>
            {
                // navigate to accessory edit page
                AccessoryItemPage accessoryPage = new AccessoryItemPage(new AccessoryListViewModel.AccessoryItem(accessory.Accessory));
                // With no modal page open, the edit page goes onto the main navigation stack.
                // Otherwise it is wrapped in a NavigationPage and pushed modally, so it appears
                // above the open modal.
                if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                {
                    await (Application.Current as App).MainPage.Navigation.PushAsync(accessoryPage);
                }
                else
                {
                    await (Application.Current as App).MainPage.Navigation.PushModalAsync(new NavigationPage(accessoryPage));
                }
            };
            edit.GestureRecognizers.Add(tapedit);
            grid.Children.Add(edit, 0, 0);

            TapGestureRecognizer tap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tap.Tapped += (sender, e) =>
            {
                // IsEditMode is read when the tile is tapped, not when it is built, so changing
                // the field later affects tiles that already exist.
                if (IsEditMode)
                {
                    ViewModel.CurrentAccessory = accessory;
                }
                else
                {
                    // toggle state of accessory
                    accessory.ToggleStateCommand.Execute(null);
                }
            };
            // The frame, the outer StackLayout, the image and the spinner all carry the same
            // accessory as BindingContext. Removal in Accessories_CollectionChanged compares
            // against the StackLayout's BindingContext.
            Frame frame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["ButtonDark"],
                BorderColor = (Color)Application.Current.Resources["BackgroundPrimary"],
                Content = grid,
                BindingContext = accessory
            };
            frame.GestureRecognizers.Add(tap);

            StackLayout stackLayout = new StackLayout
            {
                Margin = (Thickness)10,
                BindingContext = accessory
            };
            stackLayout.Children.Add(frame);

            // Each tile is appended to the end, so accessories added later appear after the
            // existing ones.
            WrapLayoutAccessories.Children.Add(stackLayout);
        }
    }
}
