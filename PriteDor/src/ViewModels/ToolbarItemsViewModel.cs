using System.Collections.ObjectModel;
using BrilaTor.Translation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// The single toolbar state is meant to be shared through GetInstance, although the public
    /// constructor still lets callers create separate instances.
    /// </summary>
    public class ToolbarItemsViewModel : BaseViewModel
    {
        /// <summary>
        /// The static instance of this class.
        /// </summary>
        private static ToolbarItemsViewModel instance = null;

        private string toolbarItemTrackPowerStateText = string.Empty;
        private FileImageSource toolbarItemTrackPowerStateIcon;

        /// <summary>
        /// Returns the current instance of this class.
        /// </summary>
        public static ToolbarItemsViewModel GetInstance()
        {
            // Lazy creation without locking; two threads calling GetInstance at the same time
            // could each create an instance.
            if (instance == null)
            {
                instance = new ToolbarItemsViewModel();
            }

            return instance;
        }

        public ObservableCollection<ToolbarItem> ToolbarItems { get; private set; } = new ObservableCollection<ToolbarItem>();

        public string ToolbarItemTrackPowerStateText
        {
            get
            {
                return toolbarItemTrackPowerStateText;
            }

            private set
            {
                SetProperty(ref toolbarItemTrackPowerStateText, value);
            }
        }

        public string ToolbarItemTrackPowerStateIcon
        {
            get
            {
                // The getter returns the FileImageSource as a string through Xamarin.Forms'
                // implicit conversion, and the setter converts it back, so the property can be
                // bound as a string.
                return toolbarItemTrackPowerStateIcon;
            }

            private set
            {
                SetProperty(ref toolbarItemTrackPowerStateIcon, (FileImageSource)value);
            }
        }

        /// <summary>
        /// Configuration save state command
        /// </summary>
        public Command ToolbarItemConfigurationSaveStateCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolbarItemsViewModel()
        {
        }

        /// <summary>
        /// A toolbar list of one page's own, starting with the items the page already has.
        /// </summary>
        public ToolbarItemsViewModel(Page page)
        {
            foreach (ToolbarItem toolbarItem in page.ToolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }
        }
    }
}
