/*
 * Holds generated Android resource identifiers for XML resources, kept as constants in nested
 * classes that can't be instantiated. The static constructor calls
 * ResourceIdManager.UpdateIdValues when Xml is first initialized. Reads of the const fields are
 * compiled in as literals and don't trigger that constructor.
 */
namespace PriteDor.Droid
{
    public partial class Resource
    {
        public partial class Styleable
        {
            private Styleable()
            {
            }
        }

        public class Xml
        {
            public const int device_filter = 2131755008;
            public const int image_share_filepaths = 2131755009;
            public const int standalone_badge = 2131755010;
            public const int standalone_badge_gravity_bottom_end = 2131755011;
            public const int standalone_badge_gravity_bottom_start = 2131755012;
            public const int standalone_badge_gravity_top_start = 2131755013;
            public const int standalone_badge_offset = 2131755014;
            public const int xamarin_essentials_fileprovider_file_paths = 2131755015;

            static Xml()
            {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Xml()
            {
            }
        }
    }
}
