using System.Drawing;

namespace zenlelix.Properties
{
    /// <summary>
    /// Placeholder for the toolbar art that the designers use: each image is a blank 16x16 bitmap.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap save1 => new Bitmap(16, 16);
        internal static Bitmap _new => new Bitmap(16, 16);
        internal static Bitmap store => new Bitmap(16, 16);
        internal static Bitmap update2 => new Bitmap(16, 16);
    }
}
