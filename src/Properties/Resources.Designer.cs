namespace Infra.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Obrazy biblioteki (Properties\Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Infra.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Add
        {
            get { return (Bitmap)ResourceManager.GetObject("Add", resourceCulture); }
        }

        internal static Bitmap CollapsePanel
        {
            get { return (Bitmap)ResourceManager.GetObject("CollapsePanel", resourceCulture); }
        }

        internal static Bitmap ExpandPanel
        {
            get { return (Bitmap)ResourceManager.GetObject("ExpandPanel", resourceCulture); }
        }

        internal static Bitmap Kalkulator_8_10
        {
            get { return (Bitmap)ResourceManager.GetObject("Kalkulator_8_10", resourceCulture); }
        }
    }
}
