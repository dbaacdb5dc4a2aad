/*
 * Lets the user write a project to a decoder through a view model, and keeps this page's toolbar
 * in step with a shared, app-wide toolbar collection. The constructor creates the view model,
 * copies the shared items and mirrors later changes. It also builds refresh, next and install
 * items whose clicks run view model commands. It watches CanUpdateDecoder and CanWriteToDecoder to
 * show the install item or recolour the next item. OnAppearing adds this page's items to the
 * shared collection and sets IsLoaded; OnDisappearing clears IsLoaded and removes them.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CommandStation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CommandStation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WriteProjectToDecoderPage : ContentPage
    {
        public WriteProjectToDecoderViewModel ViewModel { get; private set; }

        public WriteProjectToDecoderPage(IProject project, Models.Implementions.DrateViaProgrammer drateViaProgrammer)
        {
            // The view model is created before InitializeComponent, so it is already the binding
            // context when the XAML elements are built, and the handlers below can use ViewModel.
            BindingContext = ViewModel = new WriteProjectToDecoderViewModel(ref project, drateViaProgrammer);
            InitializeComponent();
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                ToolbarItems.Add(toolbarItem);
            // Only a visible page rebuilds its toolbar; a hidden page keeps its last copy. Each
            // change clears and re-adds every shared item, so the order here always follows the
            // shared collection.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs e)
            {
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                        ToolbarItems.Add(toolbarItem);
                }
            };
            // These three items are created once per page and reused on every appearance, so the
            // Add and Remove calls in OnAppearing and OnDisappearing act on the same instances.
            ToolbarItemRefresh = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", eIconColor.black),
            };
            ToolbarItemRefresh.Clicked += delegate (object sender1, EventArgs e1)
            {
                ViewModel.RereadDecoderCommand.Execute(this);
            };
            // The next item starts grey. The handler below turns it black only when the view model
            // reports CanWriteToDecoder as true.
            ToolbarItemWrite = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.next"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.grey),
            };
            ToolbarItemWrite.Clicked += delegate (object sender1, EventArgs e1)
            {
                ViewModel.CopyProjectCommand.Execute(this);
            };
            ToolbarItemUpdate = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.install"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app", eIconColor.black),
            };
            ToolbarItemUpdate.Clicked += delegate (object sender1, EventArgs e1)
            {
                ViewModel.UpdateDecoderCommand.Execute(this);
            };
            // Property names are matched as string literals, so they must match the names the view
            // model raises exactly.
            ViewModel.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
             {
                 switch (e.PropertyName)
                 {
                     case "CanUpdateDecoder":
                         if (ViewModel.CanUpdateDecoder)
                             toolbarItemsViewModel.ToolbarItems.Insert(0, ToolbarItemUpdate);
                         else
                             toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemUpdate);
                         break;
                     case "CanWriteToDecoder":
                         if (ViewModel.CanWriteToDecoder)
                             ToolbarItemWrite.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.black);
                         else
                             ToolbarItemWrite.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.grey);
                         break;
                 }
             };
        }

        public ToolbarItem ToolbarItemRefresh { get; private set; }
        public ToolbarItem ToolbarItemWrite { get; private set; }
        public ToolbarItem ToolbarItemUpdate { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWrite);
            // The Contains check stops a second copy when the property handler has already
            // inserted the install item.
            if (ViewModel.CanUpdateDecoder && !toolbarItemsViewModel.ToolbarItems.Contains(ToolbarItemUpdate))
                toolbarItemsViewModel.ToolbarItems.Insert(0, ToolbarItemUpdate);
            // IsLoaded is set only after the page's items are in the shared collection.
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // IsLoaded is cleared before the toolbar is changed. The install item is removed
            // whether or not it was shown.
            ViewModel.IsLoaded = false;
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefresh);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWrite);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemUpdate);
            base.OnDisappearing();
        }

        void SmartProgrammers_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selections that are not a DrateViaProgrammer, including null, leave the current
            // programmer unchanged.
            if (e.SelectedItem is Models.Implementions.DrateViaProgrammer)
                ViewModel.SmartProgrammer = e.SelectedItem as Models.Implementions.DrateViaProgrammer;
        }
    }
}
