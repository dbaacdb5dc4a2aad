using System.Resources;

namespace BrilaTor.Properties
{
    /// <summary>
    /// The library's bundled resources: the OfflineData snapshot (product-service data in JSON),
    /// built from src/Resources/Resources.resx.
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
