/*
 * Shows sound templates for a soundslot and keeps the page toolbar in sync with the shared
 * collection in ToolbarItemsViewModel. The page copies that collection into its own ToolbarItems
 * and rebuilds it whenever the collection changes while the page is visible. Picking a template
 * puts the Play and Import items into the shared collection, and that change flows back into the
 * page toolbar. OnAppearing subscribes, resyncs and starts loading products, and OnDisappearing
 * takes the page's items out and unsubscribes.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Sound;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateSoundslotFromTemplatePage : ContentPage
    {
        public CreateSoundslotFromTemplateViewModel ViewModel { get; private set; }
        public ToolbarItem ToolbarItemPlay, ToolbarItemImport;
        /// <summary>
        /// Created in the constructor and attached only between OnAppearing and OnDisappearing, so
        /// the page stops reacting to the shared collection while it is off screen.
        /// </summary>
        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public CreateSoundslotFromTemplatePage(IProject iProject, ISoundslot soundslot)
        {
            BindingContext = ViewModel = new CreateSoundslotFromTemplateViewModel(iProject, soundslot);
            InitializeComponent();

            SizeChanged += (sender, e) =>
            {
                ((App)Application.Current).OnWindowSizeChanged(Width, Height);
            };

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            foreach (ToolbarItem item in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(item);
            }
            // Rebuilds the whole toolbar from the shared list on any change, whatever the event
            // arguments say, which keeps their order identical.
            toolbarItemsChangedHandler = (object sender, NotifyCollectionChangedEventArgs e) =>
            {
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (ToolbarItem item in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(item);
                    }
                }
            };

            // Kept out of the shared collection until a template is selected, so Play and Import
            // only appear once there is something to act on.
            ToolbarItemImport = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.next"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "archive", eIconColor.white)
            };
            ToolbarItemImport.Clicked += (sender1, e1) =>
            {
                ViewModel.SoundImportCommand.Execute(null);
            };

            ToolbarItemPlay = new ToolbarItem()
            {
                Text = Translation.GetTranslation("toolbar.play"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "play_circle_outline", eIconColor.white)
            };
            ToolbarItemPlay.Clicked += (sender1, e1) =>
            {
                ViewModel.SoundPlayCommand.Execute(null);
            };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            ((App)Application.Current).OnWindowSizeChanged(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Detaching first means repeated appearances attach the handler only once, because
            // removing a handler that is not attached does nothing.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            // Called by hand with Reset so the toolbar picks up changes that happened while the
            // page was detached.
            toolbarItemsChangedHandler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            // Fire-and-forget, so IsLoaded becomes true straight away, before the products finish
            // loading.
            _ = Task.Run(async () => { await ViewModel.LoadProducts(); });
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removes this page's items from the shared collection so they do not appear on other
            // pages that read it.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPlay);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemImport);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            base.OnDisappearing();
        }

        private void ListViewTemplates_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Ignores null or foreign items, for example when the selection is cleared.
            if (e.SelectedItem is not CreateSoundslotFromTemplateViewModel.TemplateViewModel templateViewModel)
            {
                return;
            }

            ViewModel.SelectedTemplate = templateViewModel;

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removing before adding keeps a single copy of each item when another template is
            // chosen. Each call raises CollectionChanged, so the page toolbar ends with Play and
            // then Import at the end.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPlay);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemImport);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemPlay);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemImport);
        }
    }
}
