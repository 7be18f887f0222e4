// The office's images (blank placeholders in src/Resources), as the resource builder would give them.
namespace ZenriLor.Properties {
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("ZenriLor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static System.Drawing.Bitmap button2 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("button2", resourceCulture); }
        }

        public static System.Drawing.Bitmap button3 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("button3", resourceCulture); }
        }

        public static System.Drawing.Bitmap Card {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Card", resourceCulture); }
        }

        public static System.Drawing.Bitmap MenuBar {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("MenuBar", resourceCulture); }
        }
    }
}
