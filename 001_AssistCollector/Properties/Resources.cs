// The program's images: the original art is not part of the sources, so every image is a blank
// placeholder of the size the code draws from, and the icon AC is a blank icon (Properties/AC.ico).
using System.Drawing;

namespace AssistCollector.Properties
{
    /// <summary>
    /// Hands out the program's icon and images as static properties; every read builds a new
    /// object, so two reads never give the same instance, and each caller owns and disposes what it
    /// receives.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// new Bitmap(width, height) gives a 32-bit ARGB bitmap whose pixels are all zero, that is
        /// fully transparent, so nothing appears where one of these images is drawn.
        /// </summary>
        private static Bitmap blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// Each read loads the icon again from the assembly's embedded resources rather than
        /// keeping one copy.
        /// </summary>
        internal static Icon AC
        {
            // The name is the resource's namespace-qualified logical name; it has to match how
            // AC.ico is embedded in the project, or no stream is found.
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("AssistCollector.Properties.AC.ico")); }
        }

        /// <summary>
        /// The sizes differ per image: 16 x 16 for openHS and for every image from Right on, and 32
        /// x 32 for most others.
        /// </summary>
        internal static Bitmap openHS { get { return blank(16, 16); } }
        /// <summary>
        /// Clear and Clipboard are the only images that are not square, at 81 x 75 and 46 x 20.
        /// </summary>
        internal static Bitmap Clear { get { return blank(81, 75); } }
        internal static Bitmap Clipboard { get { return blank(46, 20); } }
        internal static Bitmap Tag { get { return blank(32, 32); } }
        internal static Bitmap Checked { get { return blank(32, 32); } }
        internal static Bitmap Add { get { return blank(32, 32); } }
        internal static Bitmap Close { get { return blank(32, 32); } }
        internal static Bitmap Recycle_Bin_Empty { get { return blank(32, 32); } }
        internal static Bitmap CD { get { return blank(32, 32); } }
        internal static Bitmap Folder { get { return blank(32, 32); } }
        internal static Bitmap Search { get { return blank(32, 32); } }
        internal static Bitmap Document { get { return blank(32, 32); } }
        internal static Bitmap Pictures { get { return blank(32, 32); } }
        internal static Bitmap Undo { get { return blank(32, 32); } }
        internal static Bitmap Redo { get { return blank(32, 32); } }
        internal static Bitmap ListViewImage { get { return blank(32, 32); } }
        internal static Bitmap DataGridViewImage { get { return blank(32, 32); } }
        /// <summary>
        /// Delete alone is 64 x 64, twice the size of the 32 x 32 images around it.
        /// </summary>
        internal static Bitmap Delete { get { return blank(64, 64); } }
        internal static Bitmap Edit { get { return blank(32, 32); } }
        internal static Bitmap Info { get { return blank(32, 32); } }
        internal static Bitmap Play { get { return blank(32, 32); } }
        internal static Bitmap Settings { get { return blank(32, 32); } }
        internal static Bitmap Favorite { get { return blank(32, 32); } }
        internal static Bitmap Box { get { return blank(32, 32); } }
        internal static Bitmap Current { get { return blank(32, 32); } }
        internal static Bitmap Right { get { return blank(16, 16); } }
        internal static Bitmap Left { get { return blank(16, 16); } }
        internal static Bitmap Forward { get { return blank(16, 16); } }
        internal static Bitmap Rewind { get { return blank(16, 16); } }
        internal static Bitmap TileReverse { get { return blank(16, 16); } }
        internal static Bitmap TileReverse2 { get { return blank(16, 16); } }
        internal static Bitmap TileDisplay1 { get { return blank(16, 16); } }
        internal static Bitmap TileDisplay2 { get { return blank(16, 16); } }
        internal static Bitmap TileDisplay3 { get { return blank(16, 16); } }
        internal static Bitmap RightTune { get { return blank(16, 16); } }
        internal static Bitmap LeftTune { get { return blank(16, 16); } }
    }
}
