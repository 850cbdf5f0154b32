using System.Collections.Generic;
using System.IO;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// Icons of the HMI, read from the Icons folder as name.png.
    /// </summary>
    public static class HmiIcon
    {
        /// <summary>Status icons of a screen.</summary>
        public enum Type
        {
            None,
            Warning,
        }

        public static class Registry
        {
            private static Dictionary<string, AlphaImage> _images = new Dictionary<string, AlphaImage>();

            /// <summary>The image Icons/name.png (a missing file draws nothing).</summary>
            public static AlphaImage GetAlphaImage(string name)
            {
                AlphaImage image;
                if (!_images.TryGetValue(name, out image))
                {
                    image = new AlphaImage(Path.Combine("Icons", name + ".png"));
                    _images[name] = image;
                }
                return image;
            }

            public static AlphaImage GetAlphaIcon(HmiIcon.Type icon)
            {
                return GetAlphaImage(icon.ToString().ToLower());
            }
        }
    }
}
