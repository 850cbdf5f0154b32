// Stand-in for mirabyte.Mobile.TouchControls2.AlphaImage and ContentPosition (mirabyte Touch Controls for .NET CF):
// an image drawn with its alpha channel, and the margins and alignment of an item's text or icon.
using System.Drawing;
using System.IO;

namespace mirabyte.Mobile.TouchControls2
{
    public class AlphaImage
    {
        private readonly Image _image;

        public AlphaImage(Image image) { _image = image; }

        /// <summary>Loads the file (Windows separators allowed, relative to the program folder); a missing file draws nothing.</summary>
        public AlphaImage(string file)
        {
            string path = file.Replace('\\', Path.DirectorySeparatorChar);
            if (!Path.IsPathRooted(path)) path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, path);
            if (File.Exists(path)) _image = Image.FromFile(path);
        }

        public int Width { get { return _image == null ? 0 : _image.Width; } }
        public int Height { get { return _image == null ? 0 : _image.Height; } }

        public void Draw(Graphics g, int x, int y)
        {
            if (_image != null) g.DrawImage(_image, x, y, _image.Width, _image.Height);
        }

        public void Draw(Graphics g, Rectangle rect)
        {
            if (_image != null) g.DrawImage(_image, rect);
        }
    }

    public class ContentPosition
    {
        public ContentPosition(int leftSpace, int rightSpace, int topSpace, int bottomSpace,
            StringAlignment verticalAlignment, StringAlignment horizontalAlignment)
        {
            LeftSpace = leftSpace;
            RightSpace = rightSpace;
            TopSpace = topSpace;
            BottomSpace = bottomSpace;
            VerticalAlignment = verticalAlignment;
            HorizontalAlignment = horizontalAlignment;
        }

        public int LeftSpace { get; set; }
        public int RightSpace { get; set; }
        public int TopSpace { get; set; }
        public int BottomSpace { get; set; }
        public StringAlignment VerticalAlignment { get; set; }
        public StringAlignment HorizontalAlignment { get; set; }
    }
}
