/*
 * Shows the details of one function mapping and lets the user delete it from a toolbar. The
 * constructor builds the viewmodel from the owning object and the mapping, and wires a delete
 * toolbar item to the viewmodel's delete command. When the page appears, the item is added to the
 * toolbar list returned by ToolbarItemsViewModel.GetInstance(), but only if the mapping can be
 * removed. When the page disappears, the item is removed from that list again.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.FunctionMapping;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionMapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MappingDetailPage : ContentPage
    {
        /// <summary>
        /// <para>Returns the viewmodel of the page</para>
        /// </summary>
        public MappingDetailViewModel ViewModel { get; private set; }

        /// <summary>
        /// <para>Toolbar item for deleting</para>
        /// </summary>
        public ToolbarItem ToolbarItemDelete;

        /// <summary>
        /// <para>Initializes a new instance of the MappingDetailPage class.</para>
        /// </summary>
        /// <param name="currentObject">The object the mapping belongs to</param>
        /// <param name="model">The mapping</param>
        public MappingDetailPage(object currentObject, IFunctionMapping model)
        {
            // The binding context is set before InitializeComponent so that bindings declared in
            // XAML resolve against this viewmodel when the component is built.
            BindingContext = ViewModel = new MappingDetailViewModel(currentObject, model);

            InitializeComponent();

            //Create toolbar item
            ToolbarItemDelete = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.delete", false),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "delete", eIconColor.red)
            };
            ToolbarItemDelete.Clicked += (sender1, e1) =>
            {
                Command command = new Command(async () =>
                {
                    // The delete command runs on a thread-pool task, not on the thread that raised
                    // Clicked.
                    await Task.Run(() => ViewModel.DeleteMappingCommand.Execute(null));
                });
                // The argument true is not used, since the lambda takes no parameter.
                command.Execute(true);
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The delete item is offered only while the viewmodel reports that the mapping can be
            // removed.
            if (ViewModel.CanRemove)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemDelete);
            }

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            //Remove toolbar item
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removal runs whether or not the item was added, so this page's delete item does not
            // stay on the toolbar after the page is gone.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDelete);
            base.OnDisappearing();
        }
    }
}
