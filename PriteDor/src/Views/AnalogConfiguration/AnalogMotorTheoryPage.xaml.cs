/*
 * Shows a motor theory page for an analog object, bound to a view model built from that object,
 * and adds a reset toolbar item to a shared toolbar collection only while the page is visible.
 * Appearing adds the item and sets IsLoaded, and disappearing clears IsLoaded and removes the same
 * item.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.ViewModels;
using PriteDor.ViewModels.AnalogConfiguration;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrilaTor.Files;
using BrilaTor.Enums;


namespace PriteDor.Views.AnalogConfiguration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalogMotorTheoryPage : ContentPage
    {
        public AnalogMotorTheoryViewModel ViewModel { get; private set; } = null;

        public AnalogMotorTheoryPage(IAnalog currentObject)
        {
            // Set before InitializeComponent so XAML elements get the view model as their binding
            // context when they are created.
            BindingContext = ViewModel = new AnalogMotorTheoryViewModel(currentObject);

            InitializeComponent();

            ToolbarItemReset = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.reset", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "replay", eIconColor.black),
                Command = ViewModel.ResetButtonClicked
            };
        }

        public ToolbarItem ToolbarItemReset { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnDisappearing removes this same instance, so the reference must not change between
            // the two calls.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
            base.OnDisappearing();
        }
    }
}
