/*
 * Builds the start page as groups of tappable tiles: fixed tiles for starting a new decoder
 * project, one tile per command station and smart measure car, and an open-project tile followed
 * by the recently used project files. Every tile comes from CreateFrame, and its tap handler
 * pushes the matching page. OnAppearing fills the project and station panels and subscribes to the
 * view model's three collections, and OnDisappearing detaches those handlers and clears the same
 * panels, so the two must stay paired. The page's three toolbar items are added to and removed
 * from a shared toolbar list in that same pair of calls. A handler set in the constructor copies
 * that list into this page's toolbar while the page is visible.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Enums;
using BrilaTor.Resources;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.NetworkDeviceConnector;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.EventArgs;
using PriteDor.Views.Create;
using PriteDor.Views.Debugger;
using PriteDor.Views.CommandStation;
using PriteDor.Views.Common.Information;
using SolderaMeasureCar = BrilaTor.Models.Cars.SolderaMeasureCar;

namespace PriteDor.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Created in the constructor and also used as the BindingContext. The page reads IsLoaded,
        /// the three collections and the notification icon and text from it.
        /// </summary>
        public ViewModels.WelcomeViewModel ViewModel { get; private set; }

        /// <summary>
        /// These three items belong to this page. OnAppearing adds them to the shared toolbar list
        /// and OnDisappearing removes them by reference, so the same instances must be kept for the
        /// page's lifetime.
        /// </summary>
        readonly ToolbarItem ToolbarItemSettings;
        readonly ToolbarItem ToolbarItemNotification;
        readonly ToolbarItem ToolbarItemInformation;
        public WelcomePage()
        {
            // The BindingContext is assigned before InitializeComponent, so bindings created by
            // the markup find the view model already in place.
            BindingContext = ViewModel = new ViewModels.WelcomeViewModel();
            InitializeComponent();
            // Copies the shared list once now. The handler below keeps the page's toolbar in step
            // with later changes.
            ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }
            // Any change to the shared list clears this page's toolbar and refills it in the
            // list's order. This happens only while the page is visible, so a hidden page keeps
            // the items it last showed.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += (sender, e) => 
            {
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(toolbarItem);
                    }
                }
            };
            // Starts with a translated text and a white outline icon. Both can later be replaced
            // from the view model through the PropertyChanged handler at the end of the
            // constructor.
            ToolbarItemNotification = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.notification"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.maps, "notifications_none", eIconColor.white)
            };
            // The push runs inside an async Command, so the Clicked handler itself stays
            // synchronous. The lambda ignores the argument passed to Execute.
            ToolbarItemNotification.Clicked += (sender1, e1) =>
            {
                new Command(async () => {
                    await Navigation.PushAsync(new Views.Common.NotificationPage());
                }).Execute(true);
            };
            ToolbarItemSettings = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.settings"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "settings", eIconColor.white)
            };
            ToolbarItemSettings.Clicked += (sender1, e1) =>
            {
                new Command(async () =>
                {
                    await Navigation.PushAsync(new Views.Common.SettingsPage());
                }).Execute(true);
            };
            // Same pattern as the two items above. This item opens the information master-detail
            // page.
            ToolbarItemInformation = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.information"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "info", eIconColor.white)
            };
            ToolbarItemInformation.Clicked += (sender1, e1) =>
            {
                new Command(async () =>
                {
                    await Navigation.PushAsync(new InfoMasterDetailPage());
                }).Execute(true);
            };
            // Only the notification item follows the view model, and any other property name is
            // ignored. The assignment is posted to the main thread, so it works whichever thread
            // raises PropertyChanged.
            ViewModel.PropertyChanged += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(()=> 
                {
                    switch (e.PropertyName)
                    {
                        case nameof(ViewModels.WelcomeViewModel.ToolbarItemNotificationIcon):
                            {
                                ToolbarItemNotification.IconImageSource = ViewModel.ToolbarItemNotificationIcon;
                                break;
                            }
                        case nameof(ViewModels.WelcomeViewModel.ToolbarItemNotificationText):
                            {
                                ToolbarItemNotification.Text = ViewModel.ToolbarItemNotificationText;
                                break;
                            }
                    }
               });
            };
        }

        /// <summary>
        /// Undoes OnAppearing step by step. The detached handlers stop a hidden page from adding
        /// tiles, the emptied panels let the next OnAppearing rebuild them without duplicates, and
        /// the toolbar items leave the shared list, which in turn refreshes any visible page's
        /// toolbar.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Cleared first, before anything is torn down. OnAppearing sets it only after
            // everything is in place.
            ViewModel.IsLoaded = false;
            ViewModel.CommandStations.CollectionChanged -= CommandStations_CollectionChanged;
            ViewModel.SmartMeasureCars.CollectionChanged -= SmartMeasureCars_CollectionChanged;
            ViewModel.RecentlyUsedFiles.CollectionChanged -= RecentlyUsedFiles_CollectionChanged;
            // Without this, each return to the page would add a second tile for every station and
            // car, because OnAppearing adds them all again.
            WrapLayoutCreateProject.Children.Clear();
            CommandStations.Children.Clear();
            var toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemSettings);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNotification);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemInformation);
            base.OnDisappearing();
        }

        /// <summary>
        /// Rebuilds the four new-project tiles. Clearing first keeps the count at four however
        /// often it runs.
        /// </summary>
        void InitializeCreateProjectComponent() 
        {
            WrapLayoutCreateProject.Children.Clear();
            // Each image stream factory creates a new MemoryStream over the resource bytes on
            // every call, because ImageSource.FromStream may call it more than once. Only the NMRA
            // DCC entry opens BeginWithEmptyPage. The Soldera models start from a template.
            WrapLayoutCreateProject.Children.Add(CreateFrame(Translation.GetTranslation("button.drateViaDecoder4_1S"), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonDecoderSolderaSound); }), async (sender, e) => {await Navigation.PushAsync(new BeginWithTemplatePage(eDecoderModel.DrateViaDecoder4_1S));}));
            // Both Soldera entries use the same icon resource. Each tile passes its own decoder
            // model to the page it pushes.
            WrapLayoutCreateProject.Children.Add(CreateFrame(Translation.GetTranslation("button.drateViaDecoder4_1"), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonDecoderSoldera); }), async (sender, e) => { await Navigation.PushAsync(new BeginWithTemplatePage(eDecoderModel.DrateViaDecoder));}));
            WrapLayoutCreateProject.Children.Add(CreateFrame(Translation.GetTranslation("button.solderaFunctionDecoder"), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonDecoderSoldera); }), async (sender, e) => { await Navigation.PushAsync(new BeginWithTemplatePage(eDecoderModel.SolderaFunctionDecoder8_5_9)); }));
            WrapLayoutCreateProject.Children.Add(CreateFrame(Translation.GetTranslation("button.nmraDccDecoder"), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonDecoderDefault); }), async (sender, e) => { await Navigation.PushAsync(new BeginWithEmptyPage(eDecoderModel.NMRADCC)); }));
        }

        /// <summary>
        /// Builds one tile: a framed vertical stack holding a centred image 75 units high above a
        /// bold, centred 16-point caption. With WidthRequest 215 and a margin of 5 on every side,
        /// each tile takes 225 units of width in its layout.
        /// </summary>
        Frame CreateFrame(string caption, ImageSource image, EventHandler tapEvent) 
        {
            Frame frame = new Frame
            {
                BorderColor = Color.DimGray,
                BackgroundColor = Color.WhiteSmoke,
                WidthRequest = 215,
                Margin = 5
            };
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // A null tapEvent adds no handler, so the tile is shown but does nothing when tapped.
            // AddCommandStationButton passes null for network connector clients.
            tapGestureRecognizer.Tapped += tapEvent;
            frame.GestureRecognizers.Add(tapGestureRecognizer);
            frame.Content = new StackLayout 
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 25,
                Children = 
                {
                    new Image
                    {
                        Source = image,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 75
                    },
                    new Label
                    {
                        Text = caption,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            };
            return frame;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance rebuilds the project tiles and adds a tile for every station already
            // present, since OnDisappearing emptied both panels.
            InitializeCreateProjectComponent();
            foreach (iCommandStation commandStation in ViewModel.CommandStations)
            {
                AddCommandStationButton(commandStation);
            }
            // Builds an Add event carrying a snapshot of all current cars. This lets the existing
            // cars be tiled by the same code that handles later additions.
            SmartMeasureCars_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new ArrayList(ViewModel.SmartMeasureCars)));
            // Handlers are attached only after the initial fill. OnDisappearing detaches these
            // same three.
            ViewModel.CommandStations.CollectionChanged += CommandStations_CollectionChanged;
            ViewModel.SmartMeasureCars.CollectionChanged += SmartMeasureCars_CollectionChanged;
            ViewModel.RecentlyUsedFiles.CollectionChanged += RecentlyUsedFiles_CollectionChanged;
            var toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemSettings);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNotification);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemInformation);
            // Set last, after the panels and toolbar are ready.
            ViewModel.IsLoaded = true;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Each size allocation forwards the page's new size to the running application. The
            // cast requires Application.Current to be this program's App.
            base.OnSizeAllocated(width, height);
            ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(width, height);
        }

        /// <summary>
        /// Adds a tile for each new station. Removals and resets bring no new items here, so they
        /// change nothing on the page. An exception while adding silently stops the remaining items
        /// of that event.
        /// </summary>
        private void CommandStations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                try
                {
                    foreach (iCommandStation commandStation in e.NewItems)
                    {
                        AddCommandStationButton(commandStation);
                    }
                }
                catch (Exception)
                {}
            }
        }
        /// <summary>
        /// Network connector clients get a tile with their own Name and Picture and no tap action.
        /// Every other station gets an image looked up by its runtime type name and a tap handler
        /// that connects according to its type. Tiles are added on the main thread, because this
        /// also runs from collection events.
        /// </summary>
        void AddCommandStationButton(iCommandStation commandStation)
        {
            if (commandStation is NetworkDeviceConnectorClient)
            {
                // Picture is read each time the image source asks for a stream, not once when the
                // tile is made.
                Device.BeginInvokeOnMainThread(() => { CommandStations.Children.Add(CreateFrame((commandStation as NetworkDeviceConnectorClient).Name, ImageSource.FromStream(() => { return (commandStation as NetworkDeviceConnectorClient).Picture; }), null)); });
            }
            else
            {
                ImageSource image = null;
                // Walks the resource set for the current UI culture, created if needed and falling
                // back to parent cultures, to find a key equal to the class name. For example, a
                // station of class EsuECoS2 uses the entry keyed EsuECoS2. With no match, image
                // stays null and the tile has no picture.
                var resourceSet = CommandStationsResource.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true);
                IDictionaryEnumerator dictionaryEnumerator = resourceSet.GetEnumerator();
                while (dictionaryEnumerator.MoveNext())
                {
                    if (((string)dictionaryEnumerator.Key).Equals(commandStation.GetType().Name))
                    {
                        // The lambda captures the enumerator itself. Because the loop breaks right
                        // after, the enumerator stays on the matched entry whenever the stream is
                        // requested later.
                        image = ImageSource.FromStream(() => { return new MemoryStream((byte[])dictionaryEnumerator.Value); });
                        break;
                    }
                }
                Device.BeginInvokeOnMainThread(() => { CommandStations.Children.Add(CreateFrame(commandStation.Name, image, async (sender1, e1) =>
                {
                    // The HUD is shown before the connection attempt. On the paths shown here,
                    // the outdated-firmware branch and an ESU station that does not answer remove
                    // it again; a MainPage removes it once loaded.
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.commandStationConnecting") });
                    // Waits 500 ms on a thread-pool thread, leaving the UI thread free to draw the
                    // HUD before the connection work starts.
                    await Task.Run(()=>
                    {
                       Task.Delay(500).Wait();
                    });
                    // The four type checks are tried in order. A station of none of these types
                    // pushes no page.
                    if (commandStation is BrilaTor.Models.CommandStations.Esu.DrateViaBox)
                    {
                        await OpenEsuStation(new Models.Implementions.DrateViaBox(commandStation as BrilaTor.Models.CommandStations.Esu.DrateViaBox));
                    }
                    else
                    {
                        if (commandStation is BrilaTor.Models.CommandStations.Esu.EsuECoS2)
                        {
                            await OpenEsuStation(new Models.Implementions.EsuECoS2(commandStation as BrilaTor.Models.CommandStations.Esu.EsuECoS2));
                        }
                        else
                        {
                            if (commandStation is BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard)
                            {
                                // Connected as the programmer below is: the board's page reads and writes through the link.
                                var solderaProgrammerBoard = new Models.Implementions.SolderaProgrammerBoard(commandStation as BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard);
                                await solderaProgrammerBoard.Connect();
                                await Navigation.PushAsync(new MainPage(solderaProgrammerBoard));
                            }
                            else
                            {
                                if (commandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                {
                                    var drateViaProgrammer = new Models.Implementions.DrateViaProgrammer(commandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer);
                                    await drateViaProgrammer.Connect();
                                    // IsConnected decides between the version check and the
                                    // no-connection alert at the end.
                                    if(drateViaProgrammer.IsConnected)
                                    {
                                        // Fetches the published version for the programmer's
                                        // software id. If that result is null, or no
                                        // platform-specific code service is registered, the
                                        // comparison is skipped and the normal page choice
                                        // follows.
                                        var softwareVersion = await SoftwareVersion.GetSoftwareVersion(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerSoftwareId);
                                        if(DependencyService.Get<IPlatformSpecificCode>() != null && softwareVersion != null)
                                        {
                                            // For example, programmer firmware 1.4 against a
                                            // published 1.5 compares below zero and offers the
                                            // update. Equal or newer firmware goes on to the
                                            // normal page choice.
                                            Version currentVersion = drateViaProgrammer.CommandStation.Firmware.Programmer;
                                            Version vaildVersion = new Version(softwareVersion.Version);
                                            if(currentVersion.CompareTo(vaildVersion) < 0)
                                            {
                                                // The HUD is removed and a further 200 ms passes
                                                // before the update question is shown.
                                                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                                await Task.Run(() =>
                                                {
                                                    Task.Delay(200).Wait();
                                                });
                                                // Install pushes MainPage and then a MasterPage
                                                // opened on an update menu entry whose destination
                                                // is FirmwarePage with the programmer as its
                                                // parameter. Going back from the update therefore
                                                // lands on the programmer's MainPage.
                                                if(await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.drateViaProgrammerUpdateTitle"), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage"), Translation.GetTranslation("dialog.install"), Translation.GetTranslation("dialog.skip")))
                                                {
                                                    await Navigation.PushAsync(new MainPage(drateViaProgrammer));
                                                    await Navigation.PushAsync(new MasterPage(new PriteDor.ViewModels.MasterViewModel(drateViaProgrammer, "debugger", new Models.LeftMenuItem() { Title = Translation.GetTranslation("menu.update"), Destination = typeof(FirmwarePage), Parameters = new object[] { drateViaProgrammer } } )));
                                                }
                                                else
                                                {
                                                    // Skipping leads to the same choice as an up-to-date
                                                    // programmer: the welcome page on a first
                                                    // connection, otherwise MainPage.
                                                    if (drateViaProgrammer.IsFirstConnection)
                                                    {
                                                        await Navigation.PushAsync(new DrateViaProgrammerWelcomePage(drateViaProgrammer));
                                                    }
                                                    else
                                                    {
                                                        await Navigation.PushAsync(new MainPage(drateViaProgrammer));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (drateViaProgrammer.IsFirstConnection)
                                                {
                                                    await Navigation.PushAsync(new DrateViaProgrammerWelcomePage(drateViaProgrammer));
                                                }
                                                else
                                                {
                                                    await Navigation.PushAsync(new MainPage(drateViaProgrammer));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Reached when no version comparison was possible. The
                                            // choice is the same as after a passed check.
                                            if (drateViaProgrammer.IsFirstConnection)
                                            {
                                                await Navigation.PushAsync(new DrateViaProgrammerWelcomePage(drateViaProgrammer));
                                            }
                                            else
                                            {
                                                await Navigation.PushAsync(new MainPage(drateViaProgrammer));
                                            }
                                        }
                                        drateViaProgrammer = null;
                                    }
                                    else
                                    {
                                        // A programmer that fails to connect gets only this alert,
                                        // and no page is pushed.
                                        await DisplayAlert(Translation.GetTranslation("dialog.commandStationNoConnectionTitle"), Translation.GetTranslation("dialog.commandStationNoConnectionMessage"), Translation.GetTranslation("dialog.ok"));
                                    }
                                }
                            }
                        }
                    }
                })); });
            }
        }

        /// <summary>
        /// A station of the ESU platform is connected before its MainPage opens, as the programmer
        /// is (its MainPage removes the connecting HUD); one that does not answer gets the same
        /// no-connection alert, the HUD removed first.
        /// </summary>
        async Task OpenEsuStation(Models.Implementions.EsuPlatform2Base station)
        {
            // The result of Connect selects the branch. The same station instance that was
            // connected is the one handed to MainPage.
            if (await station.Connect())
                await Navigation.PushAsync(new MainPage(station));
            else
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                await DisplayAlert(Translation.GetTranslation("dialog.commandStationNoConnectionTitle"), Translation.GetTranslation("dialog.commandStationNoConnectionMessage"), Translation.GetTranslation("dialog.ok"));
            }
        }

        /// <summary>
        /// Adds a tile per new car to the same panel as the command stations. Tapping a tile wraps
        /// the car in a DrateViaMeasureCar and opens MainPage. The try only covers posting the
        /// work, so an exception inside the posted loop is not caught here.
        /// </summary>
        private void SmartMeasureCars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // e.NewItems is read when the posted action runs. Each item must be a
                        // SmartMeasureCar, or the cast in the foreach throws.
                        foreach (SolderaMeasureCar.SmartMeasureCar smartMeasureCar in e.NewItems)
                        {
                            // The caption is the car connection's name. Every car tile shares the
                            // same measure-car icon.
                            CommandStations.Children.Add(CreateFrame(smartMeasureCar.Connection.Name, ImageSource.FromStream(() => { return new System.IO.MemoryStream(CommandStationsResource.DrateViaMeasureCar); }), async (sender1, e1) =>
                            {
                                await Navigation.PushAsync(new MainPage(new Models.Implementions.DrateViaMeasureCar(smartMeasureCar)));
                            }));
                        }
                    });
                }
                catch (Exception)
                { }
            }
        }
        /// <summary>
        /// Any change to the collection rebuilds this panel: the "open project" tile, then a tile
        /// for each recently used file that opens it.
        /// </summary>
        private void RecentlyUsedFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The whole panel is cleared and then rebuilt from ViewModel.RecentlyUsedFiles
                    // rather than from e, so removals and reorders are reflected as well as
                    // additions.
                    RecentlyUsedFiles.Children.Clear();
                    RecentlyUsedFiles.Children.Add(CreateFrame(Translation.GetTranslation("button.openProject"), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonOpen); }), async (sender1, e1) =>
                    {
                       try
                       {
                            // A missing file-access service, a cancelled pick giving a null
                            // stream, or a load returning null each end the tap without
                            // navigating. Any exception is swallowed by the catch below.
                            var fileAccess = DependencyService.Get<IFileAccess>();
                            if (fileAccess != null)
                            {
                                var stream = await fileAccess.OpenFileAndGetStream(FilePickerOptions.ProjectFileOpen);
                                if (stream != null)
                                {
                                    // The picked stream is disposed right after loading, before
                                    // the page is created from the loaded file.
                                    var file = LocomotiveProgrammingFile.LoadFromSteam(stream);
                                    stream.Dispose();
                                    if (file != null)
                                    {
                                        await Navigation.PushAsync(new MainPage(new PriteDor.Models.Implementions.ProjectFile(file)));
                                    }
                                }
                            }
                       }
                       catch (Exception)
                       { }
                    }));
                    // Tiles follow the list's order and are captioned with the file name without
                    // folder or extension. For example, a path ending in Projects/Loco7.prj shows
                    // Loco7.
                    foreach (string path in ViewModel.RecentlyUsedFiles)
                    {
                        RecentlyUsedFiles.Children.Add(CreateFrame(Path.GetFileNameWithoutExtension(path), ImageSource.FromStream(() => { return new System.IO.MemoryStream(AppMenuIconsResource.ButtonDecoderDefault); }), async (sender1, e1) =>
                        {
                            try
                            {
                                // The path is opened only when the tile is tapped, so a file moved
                                // or deleted since then throws, and the catch leaves the tap with
                                // no effect. The using block closes the stream in every case.
                                using (var stream = File.OpenRead(path))
                                {
                                    var file = LocomotiveProgrammingFile.LoadFromSteam(stream);
                                    if (file != null)
                                    {
                                        await Navigation.PushAsync(new MainPage(new PriteDor.Models.Implementions.ProjectFile(file)));
                                    }
                                }
                            }
                            catch (Exception)
                            { }
                        }));
                    }
                });
            }
            catch (Exception)
            { }
        }
    }
}
