/*
 * A throttle page that lists cars from a ThrottleCarsViewModel built from the object passed in,
 * and drives the car the user taps. Tapping a car frame sets CurrentCar. That fires
 * CurrentCarChanged, which refills the function buttons, and PropertyChanged, which resets the
 * speed slider and shows or hides the Edit toolbar item. Toolbar items are created once in the
 * constructor. They are added to the shared ToolbarItemsViewModel instance on appearing and
 * removed on disappearing, and ViewModel.IsLoaded tracks which of the two happened last. The track
 * power item exists only for command stations that report a track power state.
 */
using PriteDor.ViewModels;
using PriteDor.ViewModels.Throttle;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Translation;
using BrilaTor.Files;
using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using System;

namespace PriteDor.Views.Throttle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThrottleCarsPage : ContentPage
    {
        #region Attributs

        /// <summary>
        /// Stays null when the command station has no track power state, so each use of it here
        /// checks for null first.
        /// </summary>
        public ToolbarItem ToolbarItemTrackPowerState;
        public ToolbarItem ToolbarItemEdit;
        public ToolbarItem ToolbarItemAddLocomotive;
        public ThrottleCarsViewModel ViewModel { get; private set; }
        /// <summary>
        /// OnAppearing runs on every display, and it calls Cars_Init each time. This flag keeps the
        /// CollectionChanged handler from being attached more than once.
        /// </summary>
        private bool carsCollectionChangedSubscribed;

        #endregion

        #region Constructors

        public ThrottleCarsPage(object currentObject)
        {
            // The binding context is assigned before InitializeComponent, so the elements built
            // from XAML start out bound to the view model.
            BindingContext = ViewModel = new ThrottleCarsViewModel(currentObject);
            InitializeComponent();

            // The new car's own FunctionButtonControl instances are put into the wrap layout,
            // replacing the previous car's. When CurrentCar is null the layout is left empty.
            ViewModel.CurrentCarChanged += (sender, e) =>
            {
                WrapLayoutFunctions.Children.Clear();

                if (ViewModel.CurrentCar != null)
                {
                    SliderCurrentCarSpeed.BindingContext = ViewModel.CurrentCar;

                    foreach (Controls.FunctionButtonControl functionButtonControl in ViewModel.CurrentCar.Functions)
                    {
                        WrapLayoutFunctions.Children.Add(functionButtonControl);
                    }
                }
            };

            ViewModel.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(ViewModel.CurrentCar):
                        {
                            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
                            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemEdit);

                            // The Edit item is re-added only while a car is selected and the
                            // page is shown.
                            if (ViewModel.CurrentCar != null && ViewModel.IsLoaded)
                            {
                                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemEdit);
                            }

                            // Detaching the context means the values written below go to the
                            // slider alone, not through any binding to a car, until the new car is
                            // attached again.
                            SliderCurrentCarSpeed.BindingContext = null;
                            SliderCurrentCarSpeed.BatchBegin();
                            SliderCurrentCarSpeed.Value = SliderCurrentCarSpeed.Minimum;
                            // When CurrentCar is cleared the slider stays at its minimum.
                            if (ViewModel.CurrentCar != null)
                            {
                                // Maximum is set before Value because a Slider clamps Value to its
                                // range. For example, with an old Maximum of 28, writing a speed
                                // of 100 first would leave 28 even though the new maximum is 126.
                                SliderCurrentCarSpeed.Maximum = ViewModel.CurrentCar.SpeedMaximum;
                                SliderCurrentCarSpeed.Value = ViewModel.CurrentCar.Speed;
                            }
                            SliderCurrentCarSpeed.BatchCommit();
                            SliderCurrentCarSpeed.BindingContext = ViewModel.CurrentCar;
                        }
                        break;

                    case nameof(ViewModel.TrackPowerState):
                        {
                            if (ToolbarItemTrackPowerState != null)
                            {
                                // The icon is changed on the main thread, whichever thread raised
                                // the notification.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ToolbarItemTrackPowerState.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, ViewModel.TrackPowerState ? "flash_on" : "flash_off", eIconColor.white);
                                });
                            }
                        }
                        break;
                }
            };

            ToolbarItemEdit = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.edit")
                ,
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "edit", eIconColor.white),
            };

            ToolbarItemEdit = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.edit"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "edit", eIconColor.white)
            };

            // The page itself is passed as the command parameter.
            ToolbarItemEdit.Clicked += (sender1, e1) =>
            {
                ViewModel.EditCurrentCarDecoderCommand.Execute(this);
            };

            // The power item is built only when the command station reports HasTrackPowerState.
            // Otherwise the field stays null and OnAppearing skips it.
            if ((ViewModel.CurrentObject as ICommandStation).HasTrackPowerState)
            {
                ToolbarItemTrackPowerState = new ToolbarItem()
                {
                    Text = Translation.GetTranslation("toolbar.power"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, ViewModel.TrackPowerState ? "flash_on" : "flash_off", eIconColor.white)
                };

                ToolbarItemTrackPowerState.Clicked += (sender1, e1) =>
                {
                    // Each click runs the view model's toggle command. The icon is updated later
                    // by the TrackPowerState branch of the PropertyChanged handler, not here.
                    ViewModel.ToogleTrackPowerState.Execute(null);
                };
            }

            ToolbarItemAddLocomotive = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.add"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "add", eIconColor.white)
            };

            ToolbarItemAddLocomotive.Clicked += async (sender1, e1) =>
            {
                // As with Edit, the page is passed as the command parameter.
                ViewModel.AddLocomotiveCommand.Execute(this);
            };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the items in the order power, add, then edit. Edit is added only if a car is
        /// already selected.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            if (ToolbarItemTrackPowerState != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemTrackPowerState);
            }

            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemAddLocomotive);

            if (ViewModel.HasCurrentCar)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemEdit);
            }

            // Once IsLoaded is true, later CurrentCar changes re-add the Edit item through the
            // PropertyChanged handler.
            ViewModel.IsLoaded = true;
            Cars_Init();
        }
        
        /// <summary>
        /// Removes this page's items from the shared toolbar collection so they do not remain when
        /// the page is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemEdit);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemAddLocomotive);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemTrackPowerState);
            // Once IsLoaded is false, the PropertyChanged handler stops re-adding Edit while the
            // page is hidden.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Rebuilds the car buttons from ViewModel.Cars on every call.
        /// </summary>
        private void Cars_Init()
        {
            StackLayoutCars.Children.Clear();

            foreach(ThrottleCarsViewModel.CarButtonViewModel carButtonViewModel in ViewModel.Cars)
            {
                AddCarButton(carButtonViewModel);
            }

            // The CollectionChanged handler is subscribed only on the first call.
            if (carsCollectionChangedSubscribed)
            {
                return;
            }

            carsCollectionChangedSubscribed = true;

            // Any collection change rebuilds the whole list from the current contents, rather than
            // applying only the added or removed items.
            ViewModel.Cars.CollectionChanged += (sender, e) =>
            {
                StackLayoutCars.Children.Clear();

                foreach (ThrottleCarsViewModel.CarButtonViewModel carButtonViewModel in ViewModel.Cars)
                {
                    AddCarButton(carButtonViewModel);
                }
            };
        }

        /// <summary>
        /// Builds one tappable frame for a car and appends it to StackLayoutCars. The image and
        /// name are copied once. The progress bar and direction arrow are bound by property name
        /// and keep following the car.
        /// </summary>
        private void AddCarButton (ThrottleCarsViewModel.CarButtonViewModel car)
        {
            ProgressBar progressBar = new ProgressBar
            {
            };

            // The binding path is resolved against the frame's BindingContext, which is set to the
            // car below.
            progressBar.SetBinding(ProgressBar.ProgressProperty, nameof(car.SpeedProgress));

            Image imageArrowDark = new Image
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            imageArrowDark.SetBinding(Image.SourceProperty, nameof(car.DirectionDark));

            Grid gridProgressBar = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Column 0 has a fixed width of 15 for the direction arrow. Column 1 is a star column
            // that takes the remaining width for the progress bar.
            gridProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });
            gridProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            gridProgressBar.Children.Add(imageArrowDark, 0, 0);
            gridProgressBar.Children.Add(progressBar, 1, 0);
            
            StackLayout stackLayoutCar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                Children =
                {
                    new Image
                        {
                            Source = car.Image,
                            HorizontalOptions = LayoutOptions.Center,
                            HeightRequest = 30
                        },

                        gridProgressBar,

                        new Label
                        {
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 16,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = car.Name
                        }
                }
            };

            TapGestureRecognizer tapGestureRecognizerFunction = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // Selecting a car here triggers both handlers set up in the constructor.
            tapGestureRecognizerFunction.Tapped += (sender, e) =>
            {
                ViewModel.CurrentCar = car;
            };

            Frame frame = new Frame
            {
                BorderColor = Color.DimGray,
                BackgroundColor = Color.WhiteSmoke,
                WidthRequest = 215,
                Margin = 5,
                BindingContext = car,
                Content = stackLayoutCar,
            };

            frame.GestureRecognizers.Add(tapGestureRecognizerFunction);
            StackLayoutCars.Children.Add(frame);
        }

        #endregion
    }
}
