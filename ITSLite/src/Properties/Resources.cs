/*
 * Fetches the banner picture by name from the assembly's embedded resource set, casting whatever
 * GetObject returns to Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace ITSLite.Properties
{
    /// <summary>The program's own pictures (Resources.resx).</summary>
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("ITSLite.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap SolretixBannerv2 { get { return (Bitmap)ResourceManager.GetObject("SolretixBannerv2"); } }
    }
}
