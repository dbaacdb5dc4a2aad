/*
 * Runs the feedback screen: the constructor binds a new FeedbackViewModel and builds a send
 * toolbar button that runs the view model's send command. Each time the page appears it adds that
 * button to the shared toolbar list from ToolbarItemsViewModel and marks the view model loaded and
 * idle. On disappearing it takes the button out again and clears the loaded flag.
 */
using System.Net.Mail;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Translation;
using PriteDor.ViewModels.Common;
using PriteDor.Views.Common.Information;
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.ViewModels;

namespace PriteDor.Views.Common.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : ContentPage
    {
        /* 
         * Diese Klasse verwaltet die Ansicht der Rückmeldungsseite.
         */

        public FeedbackViewModel ViewModel { get; private set; }

        /// <summary>
        /// Built once in the constructor so the item removed in OnDisappearing is the same instance
        /// OnAppearing added.
        /// </summary>
        ToolbarItem ToolbarItemSendFeedback;

        #region Methods
        public FeedbackPage()
        {
            // Setze Datenbindung
            BindingContext = ViewModel = new FeedbackViewModel();

            InitializeComponent();

            // Wenn Android deaktivieren Sie die Standard-Zurück-Schaltfläche
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            ToolbarItemSendFeedback = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.send", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.content, "send", eIconColor.black),
            };
            ToolbarItemSendFeedback.Clicked += (sender1, e1) =>
            {
                // The send command is run with a null parameter.
                ViewModel.SendFeedbackCommand.Execute(null);
            };
        }

        protected override void OnAppearing()
        {
            // Base
            base.OnAppearing();

            // Every appearance adds the item again, so the matching removal keeps it from piling
            // up.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemSendFeedback);

            // Einstellen als geladen
            ViewModel.IsLoaded = true;
            ViewModel.IsBusy = false;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemSendFeedback);

            // Einstellen als ungeladen
            ViewModel.IsLoaded = false;

            // Base
            base.OnDisappearing();
        }
        #endregion

    }
}
