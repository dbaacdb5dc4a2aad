#pragma warning disable 1591
namespace PriteDor.Droid
{
    public partial class Resource
    {
        /// <summary>
        /// Ids of the layouts under Resources/layout (Tabbar.axml and Toolbar.axml), which MainActivity hands to
        /// Xamarin.Forms.
        /// </summary>
        public partial class Layout
        {
            public const int Tabbar = 2131427456;
            public const int Toolbar = 2131427457;

            static Layout()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout()
            {
            }
        }
    }
}
#pragma warning restore 1591
