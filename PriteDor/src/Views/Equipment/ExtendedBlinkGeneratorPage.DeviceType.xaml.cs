/*
 * Configures the page for a device type and mode by building and binding a new view model,
 * mirroring its toolbar items onto the page, and routing the switch and reset button to view model
 * commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExtendedBlinkGenerator = BrilaTor.Equipment.ExtendedBlinkGenerator;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Equipment;

namespace PriteDor.Views.Equipment
{
    public partial class ExtendedBlinkGeneratorPage : ContentPage
    {
        /// <summary>
        ///  Handles the toolbar items
        /// </summary>
        public void SetDeviceType(ExtendedBlinkGenerator.ExtendedBlinkGeneratorDevice deviceType, ExtendedBlinkGenerator.ExtendedBlinkGeneratorMode mode)
        {
            ViewModel = new ExtendedBlinkGeneratorViewModel(deviceType, mode);
            BindingContext = ViewModel;

            var toolbarItemsViewModel = new ToolbarItemsViewModel(ViewModel.ToolbarItems, ToolbarItemsViewModel.ToolbarTypes.EquipmentManualControlNoData);

            toolbarItemsViewModel.ToolbarItems.CollectionChanged += (sender, e) =>
            {
                // Changes made while the page is hidden are not copied, so the toolbar catches up
                // only on the next change.
                if (IsVisible)
                {
                    // Clearing first keeps the page toolbar an exact copy of the collection,
                    // without duplicates.
                    ToolbarItems.Clear();

                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(item);
                    }
                }
            };

            // Handles the toggle switch
            btwMoveOn.Toggled += (sender1, e1) =>
            {
                // The page itself is passed as the command parameter.
                ViewModel.ChangeDeviceCommand.Execute(this);
            };

            // Handles the button reset
            btwReset.Clicked += (sender1, e1) =>
            {
                ViewModel.ResetCommand.Execute(this);
            };
        }
    }
}
