/*
 * Shows a page bound to a view model built from a decoder type, and mirrors a shared toolbar item
 * collection into its own toolbar. While the page is shown, its own "next" item is in that shared
 * collection: it is added on appearing and removed on disappearing. Changes to the shared
 * collection rebuild this toolbar only while the page is visible.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Create;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Create 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeginWithEmptyPage : ContentPage
    {
        public ToolbarItem ToolbarItemGoToMainForm;
        public BeginWithoutTemplateViewModel ViewModel { get; private set; }

        public BeginWithEmptyPage(eDecoderModel decoderType)
        {
            BindingContext = ViewModel = new BeginWithoutTemplateViewModel(decoderType);

            InitializeComponent();

            SizeChanged += (object sender, System.EventArgs e) =>
            {
                (App.Current as App).OnWindowSizeChanged(this.Width, this.Height);
            };

            ToolbarItemsViewModel ToolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            // Copies the items present at construction; later changes arrive through the
            // CollectionChanged handler below.
            foreach (ToolbarItem i in ToolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(i);
            }

            ToolbarItemsViewModel.ToolbarItems.CollectionChanged += (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) =>
            {
                if (IsVisible)
                {
                    // Clears and re-adds instead of applying the change, so this toolbar keeps the
                    // shared collection's order.
                    ToolbarItems.Clear();
                    foreach (ToolbarItem i in ToolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(i);
                    }
                }
            };

            ToolbarItemGoToMainForm = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.next"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next")
            };

            ToolbarItemGoToMainForm.Clicked += (object sender1, System.EventArgs e1) =>
            {
                ViewModel.GoToMainFormCommand.Execute(null);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Adding to the shared collection raises CollectionChanged, and the handler above then
            // puts the "next" item on this toolbar.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemGoToMainForm);
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Taking the item out of the shared collection leaves other pages' toolbars without
            // this page's "next" item.
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemGoToMainForm);
            base.OnDisappearing();
        }
    }
}
