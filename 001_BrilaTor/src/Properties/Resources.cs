using System.Resources;

namespace BrilaTor.Properties
{
    /// <summary>
    /// The library's bundled resources. The OfflineData snapshot (product-service data in JSON) is
    /// not part of the sources, so reading it throws MissingManifestResourceException until a
    /// "BrilaTor.Properties.Resources" resource with an "OfflineData" entry is added.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("BrilaTor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static byte[] OfflineData
        {
            get
            {
                return (byte[])ResourceManager.GetObject("OfflineData");
            }
        }
    }
}
