/*
 * A page built on a view model made from the object it is given. It shows a reset toolbar button
 * in a shared toolbar collection only while the page is visible. OnAppearing adds the button and
 * marks the view model loaded, and OnDisappearing removes the button again.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Engine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MotorControlTheoryPage : ContentPage
    {
        #region DEFINE VIEWMODEL
        public MotorControlTheoryViewModel ViewModel { get; private set; }
        #endregion

        #region CONSTRUCTORS
        public MotorControlTheoryPage(object currentObject)
        {
            // The view model is set as the binding context before InitializeComponent, so XAML
            // bindings resolve against it as the markup loads.
            BindingContext = ViewModel = new MotorControlTheoryViewModel(currentObject);
            InitializeComponent();

            ToolbarItem i = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.reset", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "replay", eIconColor.white)
            };

            this.ToolbarItemReset = i;

            ToolbarItemReset.Clicked += (sender1, e1) =>
            {
                // The page itself is passed as the reset command's parameter.
                this.ViewModel.ResetCommand.Execute(this);
            };
        }

        public ToolbarItem ToolbarItemReset { get; private set; }
        #endregion

        #region OVERRIDE METHODS
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The toolbar collection is a shared singleton, so adding here and removing in
            // OnDisappearing keeps the button out of other pages' toolbars.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);
            base.OnDisappearing();
        }
        #endregion
    }
}
