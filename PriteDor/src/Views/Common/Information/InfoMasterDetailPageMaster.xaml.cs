/*
 * Builds the menu side of an information master-detail screen. The page creates a nested view
 * model that holds the translated menu entries and the title, and it exposes the XAML list view
 * through a public field. Each entry points either to a page type or to a web link. One extra
 * entry is appended only in expert interface mode. All titles are resolved from translation keys
 * once, when the view model is constructed.
 */
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoMasterDetailPageMaster : ContentPage
    {
        /// <summary>
        /// Assigned in the constructor to the list view declared in XAML, so it stays null until
        /// construction finishes.
        /// </summary>
        public ListView ListView;

        public InfoMasterDetailPageMaster()
        {
            InitializeComponent();

            // Hide (Android-) back button
            if (Device.RuntimePlatform == Device.Android)
            {
                // Only Android hides the back button; other platforms keep the navigation default.
                NavigationPage.SetHasBackButton(this, false);
            }

            // Each page instance gets its own view model, so translations and the interface mode
            // are read once per page.
            BindingContext = new InfoMasterDetailPageMasterViewModel();
            // This must follow InitializeComponent, which is what sets MenuItemsListView.
            ListView = MenuItemsListView;
        }

        public class InfoMasterDetailPageMasterViewModel : INotifyPropertyChanged
        {
            public ObservableCollection<InfoMasterDetailPageMenuItem> MenuItems { get; set; }

            string title = string.Empty;

            public InfoMasterDetailPageMasterViewModel()
            {
                // Eight fixed entries, kept in display order. Only the first is flagged active,
                // and each sets either TargetType or TargetLink, never both.
                MenuItems = new ObservableCollection<InfoMasterDetailPageMenuItem>(new[]
                {
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.aboutSoldera"), TargetType = typeof(AboutSolderaPage), IsActive = true },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.instruction"), TargetType = typeof(InstructionPage) },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.instructionButtons"), TargetType = typeof(InstructionButtonsPage) },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.privacyNotice"), TargetLink = "https://www.modelrail.example/DE/index.php/de/datenschutz.html" },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.feedback"), TargetType = typeof(FeedbackPage) },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.website"), TargetLink = "https://www.modelrail.example" },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.webshop"), TargetLink = "https://shop.modelrail.example" },
                    new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.license"), TargetType = typeof(LicensePage) }
                });

                // In expert mode a Tools entry is appended as the ninth item. Changing the mode
                // later does not alter a menu that already exists.
                if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    MenuItems.Add(new InfoMasterDetailPageMenuItem { Title = Translation.GetTranslation("menu.tools"), TargetType = typeof(ToolsPage) });
                }

                Title = Translation.GetTranslation("toolbar.information");
            }

            public string Title
            {
                get => title;
                // Every assignment raises PropertyChanged, even if the value is unchanged;
                // CallerMemberName fills in "Title".
                set { title = value; OnPropertyChanged(); }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // With no subscribers there is nothing to notify.
                if (PropertyChanged == null)
                    return;

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
