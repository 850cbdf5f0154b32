// Stand-in for mirabyte.Mobile.TouchControls2.TouchListItem, TouchListSimpleItem and TouchListDefaultItem
// (mirabyte Touch Controls for .NET CF): the rows of a TouchListBox. Each row paints itself into the
// rectangle (0, 0, width, Height) that the list hands it; Update() repaints, as do the setters of the texts and the icon.
using System.Drawing;
using System.Windows.Forms;

namespace mirabyte.Mobile.TouchControls2
{
    public class TouchListItem
    {
        public delegate void ItemClick(object sender, ItemEventArgs e);
        public event ItemClick OnItemClick;

        public TouchListItem()
        {
            Height = 40;
            IsSelectable = true;
        }

        public TouchListBox TouchListBox { get; set; }
        public object Tag { get; set; }
        public int Height { get; set; }
        public bool IsSelectable { get; set; }

        public int Index { get { return TouchListBox == null ? -1 : TouchListBox.Items.IndexOf(this); } }

        public bool Selected { get { int i = Index; return i >= 0 && i == TouchListBox.SelectedIndex; } }

        /// <summary>Repaints the list that shows this item.</summary>
        public void Update()
        {
            if (TouchListBox != null) TouchListBox.Redraw();
        }

        public virtual void OnPaint(PaintEventArgs e) { }

        public virtual void Dispose()
        {
            Tag = null;
            OnItemClick = null;
        }

        internal void RaiseItemClick(ItemEventArgs e)
        {
            if (OnItemClick != null) OnItemClick(this, e);
        }
    }

    /// <summary>A row with one line of text on a plain background.</summary>
    public class TouchListSimpleItem : TouchListItem
    {
        public TouchListSimpleItem(TouchListBox touchListBox)
        {
            TouchListBox = touchListBox;
            Text = string.Empty;
            BackgroundColor = Color.White;
            BackgroundColorSelected = Color.Maroon;
            TextFontColor = Color.Black;
            TextFontColorSelected = Color.White;
            TextFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
            TextFontSelected = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
            TextPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
        }

        private string _text;
        public string Text { get { return _text; } set { _text = value; Update(); } }
        public Color BackgroundColor { get; set; }
        public Color BackgroundColorSelected { get; set; }
        public Color TextFontColor { get; set; }
        public Color TextFontColorSelected { get; set; }
        public Font TextFont { get; set; }
        public Font TextFontSelected { get; set; }
        public ContentPosition TextPosition { get; set; }

        public override void OnPaint(PaintEventArgs e)
        {
            bool sel = Selected;
            using (var brush = new SolidBrush(sel ? BackgroundColorSelected : BackgroundColor))
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            DrawLines(e.Graphics, e.ClipRectangle, false, Text, sel ? TextFontSelected : TextFont,
                sel ? TextFontColorSelected : TextFontColor, null, null, Color.Empty);
        }

        /// <summary>Draws the text, and the sub-text under it when given, placed in the area by TextPosition.</summary>
        internal void DrawLines(Graphics g, Rectangle area, bool trim, string text, Font font, Color color,
            string subText, Font subFont, Color subColor)
        {
            ContentPosition p = TextPosition;
            var rect = new RectangleF(area.X + p.LeftSpace, area.Y + p.TopSpace,
                area.Width - p.LeftSpace - p.RightSpace, area.Height - p.TopSpace - p.BottomSpace);
            float h1 = font.GetHeight(g), h2 = subText == null ? 0 : subFont.GetHeight(g);
            float y = p.VerticalAlignment == StringAlignment.Near ? rect.Y
                : p.VerticalAlignment == StringAlignment.Far ? rect.Bottom - h1 - h2 : rect.Y + (rect.Height - h1 - h2) / 2;
            using (var format = new StringFormat(StringFormatFlags.NoWrap))
            using (var brush = new SolidBrush(color))
            {
                format.Alignment = p.HorizontalAlignment;
                format.Trimming = trim ? StringTrimming.EllipsisCharacter : StringTrimming.None;
                g.DrawString(text, font, brush, new RectangleF(rect.X, y, rect.Width, h1), format);
                if (subText != null)
                    using (var subBrush = new SolidBrush(subColor))
                        g.DrawString(subText, subFont, subBrush, new RectangleF(rect.X, y + h1, rect.Width, h2), format);
            }
        }
    }

    /// <summary>A row with text, optional sub-text, left and right icons, and alternating (…2) colours and images.</summary>
    public class TouchListDefaultItem : TouchListSimpleItem
    {
        public TouchListDefaultItem(TouchListBox touchListBox)
            : base(touchListBox)
        {
            SubText = string.Empty;
            BackgroundColor2 = Color.LightGray;
            BackgroundColorSelected2 = Color.Maroon;
            SubTextFontColor = Color.DarkGray;
            SubTextFontColorSelected = Color.White;
            SubTextFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
            SubTextFontSelected = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
            LeftIconPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
        }

        private string _subText;
        public string SubText { get { return _subText; } set { _subText = value; Update(); } }
        public bool ShowSubText { get; set; }
        public bool TrimText { get; set; }
        public bool ShowLeftIcon { get; set; }
        public Color BackgroundColor2 { get; set; }
        public Color BackgroundColorSelected2 { get; set; }
        public Color SubTextFontColor { get; set; }
        public Color SubTextFontColorSelected { get; set; }
        public Font SubTextFont { get; set; }
        public Font SubTextFontSelected { get; set; }
        private AlphaImage _leftIcon;
        public AlphaImage LeftIcon { get { return _leftIcon; } set { _leftIcon = value; Update(); } }
        public AlphaImage RightIcon { get; set; }
        public AlphaImage BackgroundImage { get; set; }
        public AlphaImage BackgroundImage2 { get; set; }
        public AlphaImage BackgroundSelected { get; set; }
        public AlphaImage BackgroundSelected2 { get; set; }
        public ContentPosition LeftIconPosition { get; set; }

        /// <summary>Releases what TouchListItem holds, for subclasses that free the rest themselves.</summary>
        public void BaseDispose() { base.Dispose(); }

        public override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.ClipRectangle;
            bool sel = Selected, alt = Index % 2 == 1;
            using (var brush = new SolidBrush(sel ? (alt ? BackgroundColorSelected2 : BackgroundColorSelected)
                                                  : (alt ? BackgroundColor2 : BackgroundColor)))
                g.FillRectangle(brush, r);
            AlphaImage back = sel ? (alt ? BackgroundSelected2 : BackgroundSelected) : (alt ? BackgroundImage2 : BackgroundImage);
            if (back != null) back.Draw(g, r);
            Rectangle area = r;
            if (ShowLeftIcon && LeftIcon != null)
            {
                int x = r.X + LeftIconPosition.LeftSpace;
                LeftIcon.Draw(g, x, r.Y + (r.Height - LeftIcon.Height) / 2);
                area = Rectangle.FromLTRB(x + LeftIcon.Width, r.Y, r.Right, r.Bottom);
            }
            if (RightIcon != null)
            {
                int x = r.Right - 8 - RightIcon.Width;
                RightIcon.Draw(g, x, r.Y + (r.Height - RightIcon.Height) / 2);
                area = Rectangle.FromLTRB(area.X, r.Y, x, r.Bottom);
            }
            DrawLines(g, area, TrimText, Text, sel ? TextFontSelected : TextFont, sel ? TextFontColorSelected : TextFontColor,
                ShowSubText ? SubText : null, sel ? SubTextFontSelected : SubTextFont, sel ? SubTextFontColorSelected : SubTextFontColor);
        }
    }
}
