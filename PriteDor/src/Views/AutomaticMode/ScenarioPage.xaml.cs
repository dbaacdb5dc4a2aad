/*
 * Builds and manages the toolbar buttons for a scenario page in automatic mode. The constructor
 * creates a load button and, only when the current object reports HasAutomaticModeIsRunning, a
 * start/stop button whose label and icon follow the view model's IsRunning value. The page's
 * toolbar items are not set directly; instead they are pushed into the shared
 * ToolbarItemsViewModel singleton when the page appears and taken out when it disappears. A
 * PropertyChanged subscription keeps the start/stop button in step with IsRunning, however
 * IsRunning changes.
 */
using PriteDor.ViewModels;
using PriteDor.ViewModels.AutomaticMode;
using PriteDor.Interfaces.CommandStation;
using System.Threading.Tasks;
using BrilaTor.Translation;
using BrilaTor.Files;
using BrilaTor.Enums;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.AutomaticMode
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScenarioPage : ContentPage
    {
        public ScenarioPageViewModel ViewModel { get; private set; }

        public ScenarioPage(IAutomaticMode currentObject)
        {
            // The view model is assigned before InitializeComponent so that XAML bindings resolve
            // against it as soon as the page's elements are built.
            BindingContext = ViewModel = new ScenarioPageViewModel(currentObject);
            InitializeComponent();

            ToolbarItem toolbarItemLoadScenario = new ToolbarItem();
            toolbarItemLoadScenario.Text = Translation.GetTranslation("toolbar.load");
            toolbarItemLoadScenario.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app", eIconColor.white);
            ToolbarItemLoadScenario = toolbarItemLoadScenario;
            // The page itself is passed as the command parameter, so the load command receives the
            // page that raised it.
            ToolbarItemLoadScenario.Clicked += (sender1, e1) => { ViewModel.LoadScenarioCommand.Execute(this); };
            // Without this capability ToolbarItemStatus stays null, which is why later code checks
            // it for null before using it.
            if(ViewModel.CurrentObject.HasAutomaticModeIsRunning)
            {
                if(ViewModel.IsRunning)
                {
                    ToolbarItem toolbarItemStatus = new ToolbarItem();
                    toolbarItemStatus.Text = Translation.GetTranslation("toolbar.stop");
                    toolbarItemStatus.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "stop", eIconColor.white);
                    ToolbarItemStatus = toolbarItemStatus;
                }
                else
                {
                    ToolbarItem toolbarItemStatus = new ToolbarItem();
                    toolbarItemStatus.Text = Translation.GetTranslation("toolbar.start");
                    toolbarItemStatus.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "play_arrow", eIconColor.white);
                    ToolbarItemStatus = toolbarItemStatus;
                }

                // Runs the toggle on a thread-pool thread, so the setter and any PropertyChanged
                // it raises may run off the UI thread. The toolbar handler below then changes the
                // item's text and icon on the UI thread.
                ToolbarItemStatus.Clicked += async (sender1, e1) => { await Task.Run(() => { return ViewModel.IsRunning = !ViewModel.IsRunning; }); };
            }
            

            // The property name is matched as a literal string, so renaming IsRunning in the view
            // model would silently stop these updates. The UI work is marshalled to the main
            // thread because the toggle above may raise the event from a thread-pool thread.
            ViewModel.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName == "IsRunning")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                    // This guards the case where no status button was created, which happens when
                    // the object lacks automatic-mode state.
                    if(ToolbarItemStatus != null)
                    {
                        if (ViewModel.IsRunning)
                        {
                            ToolbarItemStatus.Text = Translation.GetTranslation("toolbar.stop");
                            ToolbarItemStatus.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "stop", eIconColor.white);
                        }
                        else
                        {
                            ToolbarItemStatus.Text = Translation.GetTranslation("toolbar.start");
                            ToolbarItemStatus.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "play_arrow", eIconColor.white);
                        }
                    }
                    });
                }
            };
        }

        public ToolbarItem ToolbarItemLoadScenario { get; private set; }

        public ToolbarItem ToolbarItemStatus { get; private set; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The toolbar list belongs to a singleton shared by pages, so each page adds its own
            // buttons here and must take them out again in OnDisappearing.
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemLoadScenario);
            if(ToolbarItemStatus != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemStatus);
            }
            // IsLoaded is set only after the buttons are in the shared list.
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // The same instances that OnAppearing added are removed here, so that this page's
            // buttons do not stay on the shared toolbar after the page is left.
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemLoadScenario);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemStatus);

            base.OnDisappearing();
        }

    }

}
