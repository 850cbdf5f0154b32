/*
 * Draws one row of a touch list box: a background, a main text line, an optional sub-text line and
 * an optional left icon. Every appearance property stores its value and calls the base Update(),
 * so changing any of them refreshes the row. OnPaint picks a background image or color from the
 * selected state and the row parity (even or odd Index). It then calls drawText, and calls
 * drawIcon last so the icon lands on top of the text. Dispose frees the fonts the item holds and
 * clears its image references.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls {
    public class IOTouchItem : TouchListItem {
        /// <summary>
        /// Only LEFT is tested by drawIcon; any other value, including RIGHT, makes it align the
        /// icon to the right edge instead.
        /// </summary>
        private const int LEFT = 0;
        private const int RIGHT = 1;
        private const int NORMAL = 2;
        private const int SUB = 3;
        
        /// <summary>
        /// The colors without a suffix are used for even Index rows and the "2" colors for odd
        /// rows; the selected pair follows the same split.
        /// </summary>
        private Color backgroundColor = Color.White;
        private Color backgroundColorSelected = Color.Maroon;
        private Color backgroundColor2 = Color.LightGray;
        private Color backgroundColorSelected2 = Color.Maroon;
        private Color textFontColor = Color.Black;
        private Color textFontColorSelected = Color.White;
        private Color subTextFontColor = Color.DarkGray;
        private Color subTextFontColorSelected = Color.White;

        /// <summary>
        /// When a background image is null, drawBackground falls back to the matching color.
        /// </summary>
        private AlphaImage leftIcon = null;
        private AlphaImage backgroundImage = null;
        private AlphaImage backgroundImageSelected = null;
        private AlphaImage backgroundImage2 = null;
        private AlphaImage backgroundImageSelected2 = null;
        
        private string text = string.Empty;
        private string subText = string.Empty;
        private bool showSubText = false;
        private bool trimText = false;

        /// <summary>
        /// Each state has its own Font object; Dispose disposes whichever four fonts are held at
        /// that moment, including ones assigned through the setters.
        /// </summary>
        private Font textFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
        private Font textFontSelected = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
        private Font subTextFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
        private Font subTextFontSelected = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);

        private bool showLeftIcon = false;
        private bool showRightIcon = false;

        /// <summary>
        /// Supplies the side, top and bottom spacing and the vertical alignment that drawIcon reads
        /// for the left icon.
        /// </summary>
        private ContentPosition leftIconPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
        private ContentPosition rightIconPosition = new ContentPosition(0, 8, 0, 0, StringAlignment.Center, StringAlignment.Far);
        /// <summary>
        /// Its horizontal and vertical alignment become the StringFormat alignment in drawText, and
        /// its spacing insets the text rectangle from the row bounds.
        /// </summary>
        private ContentPosition textPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);

        /// <summary>
        /// Attaches the item to its owning list box through the base TouchListBox property.
        /// </summary>
        public IOTouchItem(TouchListBox TouchListBox) {
            this.TouchListBox = TouchListBox;
        }

        /// <summary>
        /// Like every setter below, assigning stores the value and calls Update() at once, so
        /// setting several properties in a row triggers one Update() per assignment.
        /// </summary>
        public AlphaImage BackgroundImage {
            get { return this.backgroundImage; }
            set { this.backgroundImage = value; Update(); }
        }

        public AlphaImage BackgroundSelected {
            get { return this.backgroundImageSelected; }
            set { this.backgroundImageSelected = value; Update(); }
        }
        
        public AlphaImage BackgroundImage2 {
            get { return this.backgroundImage2; }
            set { this.backgroundImage2 = value; Update(); }
        }

        public AlphaImage BackgroundSelected2 {
            get { return this.backgroundImageSelected2; }
            set { this.backgroundImageSelected2 = value; Update(); }
        }

        public Color BackgroundColor {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; Update(); }
        }

        public Color BackgroundColorSelected {
            get { return this.backgroundColorSelected; }
            set { this.backgroundColorSelected = value; Update(); }
        }

        public Color BackgroundColor2 {
            get { return this.backgroundColor2; }
            set { this.backgroundColor2 = value; Update(); }
        }

        public Color BackgroundColorSelected2 {
            get { return this.backgroundColorSelected2; }
            set { this.backgroundColorSelected2 = value; Update(); }
        }

        public string Text {
            get { return text; }
            set { text = value; Update(); }
        }

        public string SubText {
            get { return subText; }
            set { subText = value; Update(); }
        }

        public Color TextFontColor {
            get { return this.textFontColor; }
            set { this.textFontColor = value; Update(); }
        }

        public Color TextFontColorSelected {
            get { return this.textFontColorSelected; }
            set { this.textFontColorSelected = value; Update(); }
        }

        public Color SubTextFontColor {
            get { return this.subTextFontColor; }
            set { this.subTextFontColor = value; Update(); }
        }

        public Color SubTextFontColorSelected {
            get { return this.subTextFontColorSelected; }
            set { this.subTextFontColorSelected = value; Update(); }
        }

        public Font TextFont {
            get { return textFont; }
            set { textFont = value; Update(); }
        }

        public Font SubTextFont {
            get { return subTextFont; }
            set { subTextFont = value; Update(); }
        }

        public Font TextFontSelected {
            get { return this.textFontSelected; }
            set { this.textFontSelected = value; Update(); }
        }

        public Font SubTextFontSelected {
            get { return this.subTextFontSelected; }
            set { this.subTextFontSelected = value; Update(); }
        }

        public ContentPosition TextPosition {
            get { return this.textPosition; }
            set { this.textPosition = value; Update(); }
        }

        public bool ShowSubText {
            get { return this.showSubText; }
            set { this.showSubText = value; Update(); }
        }
        
        public bool TrimText {
            get { return this.trimText; }
            set { this.trimText = value; Update(); }
        }

        public AlphaImage LeftIcon {
            get { return this.leftIcon; }
            set { this.leftIcon = value; Update(); }
        }

        public bool ShowLeftIcon {
            get { return this.showLeftIcon; }
            set { this.showLeftIcon = value; Update(); }
        }

        public ContentPosition LeftIconPosition {
            get { return this.leftIconPosition; }
            set { this.leftIconPosition = value; Update(); }
        }

        /// <summary>
        /// Parity example: Index 3 gives 3 % 2 == 1, so an unselected row uses backgroundImage2 or
        /// backgroundColor2, while Index 4 uses backgroundImage or backgroundColor.
        /// </summary>
        public override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle clip = e.ClipRectangle;

            /* Draw the background based on whether or not the item is selected */
            if (Selected == true) {
                if (Index % 2 == 1) {
                    drawBackground(g, clip, this.backgroundImageSelected2, this.backgroundColorSelected2);
                } else {
                    drawBackground(g, clip, this.backgroundImageSelected, this.backgroundColorSelected);
                }
                drawText(g, clip);
            }
            else {
                if (Index % 2 == 1) {
                    drawBackground(g, clip, this.backgroundImage2, this.backgroundColor2);
                }
                else {
                    drawBackground(g, clip, this.backgroundImage, this.backgroundColor);
                }
                drawText(g, clip);
            }
            // Drawn last so the icon sits over the background and text; drawIcon itself returns
            // early when no icon is set or ShowLeftIcon is false.
            drawIcon(g, clip, this.leftIcon, LEFT, this.leftIconPosition, this.showLeftIcon);
        }


        /// <summary>
        /// A non-null image wins over the color: it is drawn at the origin of the Graphics rather
        /// than filling the clip rectangle, and the color is ignored.
        /// </summary>
        private void drawBackground(Graphics g, Rectangle clientRectangle, AlphaImage backgroundImg, Color backgroundClr) {
            if (backgroundImg == null) {
                g.FillRectangle(new SolidBrush(backgroundClr), clientRectangle);
            }
            else {
                backgroundImg.Draw(g, 0, 0);
            }
        }

        /// <summary>
        /// Horizontal placement comes from the side, and vertical placement comes from the
        /// position's alignment; if the alignment matches none of the three tested values, Y stays
        /// 0.
        /// </summary>
        private void drawIcon(Graphics g, Rectangle clientRectangle, AlphaImage icon, int leftOrRight, ContentPosition position, bool showIcon) {
            if (icon == null || showIcon == false) {
                return;
            }
            Rectangle iconRectangle = new Rectangle();
            if (leftOrRight == LEFT) {
                iconRectangle.X = clientRectangle.X + position.LeftSpace;
                iconRectangle.Width = icon.Width;
                iconRectangle.Height = icon.Height;
            }
            else {
                iconRectangle.Width = icon.Width;
                iconRectangle.Height = icon.Height;
                // Right-side example: clip Right 240, RightSpace 8 and a 32-pixel-wide icon give X
                // = 240 - 8 - 32 = 200.
                iconRectangle.X = (clientRectangle.Right - position.RightSpace) - iconRectangle.Width;
            }

            if (position.VerticalAlignment == StringAlignment.Center) {
                // Centering example: clip Y 10 and Height 40 with a 16-pixel icon give Y = 10 + 20
                // - 8 = 22; both halves use integer division.
                iconRectangle.Y = clientRectangle.Y + (clientRectangle.Height / 2) - (iconRectangle.Height / 2);
            }
            else if (position.VerticalAlignment == StringAlignment.Near) {
                iconRectangle.Y = clientRectangle.Y + position.TopSpace;
            }
            else if (position.VerticalAlignment == StringAlignment.Far) {
                iconRectangle.Y = clientRectangle.Bottom - position.BottomSpace - iconRectangle.Height;
            }

            icon.Draw(g, iconRectangle);
        }

        /// <summary>
        /// Chooses brushes and fonts by Selected state and builds a text rectangle inset by
        /// textPosition, optionally trimmed to its width. It then draws the main text alone, or the
        /// main text plus subText placed according to the vertical alignment.
        /// </summary>
        private void drawText(Graphics g, Rectangle clientRectangle) {
            StringFormat fmt = new StringFormat();
            fmt.Alignment = this.textPosition.HorizontalAlignment;
            fmt.LineAlignment = this.textPosition.VerticalAlignment;

            Brush normalText;
            Brush subNormalText;
            Font nFont;
            Font sFont;
            if (Selected) {
                normalText = new SolidBrush(this.textFontColorSelected);
                subNormalText = new SolidBrush(this.subTextFontColorSelected);
                nFont = textFontSelected;
                sFont = subTextFontSelected;
            } else {
                normalText = new SolidBrush(this.textFontColor);
                subNormalText = new SolidBrush(this.subTextFontColor);
                nFont = textFont;
                sFont = subTextFont;
            }

            RectangleF textRect = new RectangleF();
            textRect.X = clientRectangle.X + this.textPosition.LeftSpace;
            // Width example: clip X 0 and Right 200 with LeftSpace 8 and RightSpace 0 give X 8 and
            // Width 200 - 0 - 8 = 192.
            textRect.Width = clientRectangle.Right - this.textPosition.RightSpace - textRect.X;
            int top = clientRectangle.Y + this.textPosition.TopSpace;
            // Despite its name, bottom holds a height: the row height less the top and bottom
            // spacing. Both top and bottom are kept so the Center case can restore the rectangle
            // before placing the sub line.
            int bottom = clientRectangle.Height - this.textPosition.TopSpace - this.textPosition.BottomSpace;
            textRect.Y = top;
            textRect.Height = bottom;

            string normalString = text;
            if (trimText) {
                // Trimming uses the main font and the rectangle width; subText is trimmed
                // separately with its own font in each sub-text case.
                normalString = NativeMethods.TrimString(g, normalString, nFont, textRect.Width);
            }

            // Sub-text layout covers only the Center, Far and Near cases, and both strings share
            // the same StringFormat.
            if (showSubText == true) {
                SizeF size;
                int height;
                switch (this.textPosition.VerticalAlignment) {
                    case StringAlignment.Center:
                        size = g.MeasureString(normalString, nFont);
                        height = (int)size.Height;
                        // Moving the top up by d = 2 + h/2 while growing the height by d shifts
                        // the centered line up by d/2; for a 14-pixel main line d is 9, so it
                        // centers 4.5 pixels above the row middle.
                        textRect.Y -= (2 + height / 2);
                        textRect.Height += (2 + height / 2);
                        g.DrawString(normalString, nFont, normalText, textRect, fmt);
                        normalString = subText;
                        if (trimText) {
                            normalString = NativeMethods.TrimString(g, normalString, sFont, textRect.Width);
                        }

                        size = g.MeasureString(normalString, sFont);
                        height = (int)size.Height;
                        // The rectangle is reset to the original top and height, then shifted down
                        // and grown by the sub-text's own 2 + h/2, which centers the sub line
                        // below the middle by half that amount.
                        textRect.Y = top;
                        textRect.Y += 2 + height / 2;
                        textRect.Height = bottom;
                        textRect.Height += 2 + height / 2;
                        g.DrawString(normalString, sFont, subNormalText, textRect, fmt);
                        break;
                    case StringAlignment.Far:
                        size = g.MeasureString(normalString, nFont);
                        height = (int)size.Height;
                        g.DrawString(normalString, nFont, normalText, textRect, fmt);
                        normalString = subText;
                        if (trimText) {
                            normalString = NativeMethods.TrimString(g, normalString, sFont, textRect.Width);
                        }
                        // Shrinking the height by the main line's height plus 2 keeps the same
                        // top, so the far-aligned sub text ends just above the main text rather
                        // than below it.
                        textRect.Height -= (2 + height);
                        g.DrawString(normalString, sFont, subNormalText, textRect, fmt);
                        break;
                    case StringAlignment.Near:
                        height = (int)g.MeasureString(normalString, nFont).Height;
                        g.DrawString(normalString, nFont, normalText, textRect, fmt);
                        normalString = subText;
                        if (trimText) {
                            normalString = NativeMethods.TrimString(g, normalString, sFont, textRect.Width);
                        }
                        // In the Near case the sub line starts 2 pixels below the measured main
                        // line, and the height shrinks by the same amount so the bottom edge stays
                        // put.
                        textRect.Y += height + 2;
                        textRect.Height -= (height + 2);
                        g.DrawString(normalString, sFont, subNormalText, textRect, fmt);
                        break;
                }
            }
            else {
                g.DrawString(normalString, nFont, normalText, textRect, fmt);
            }
        }
        
        /// <summary>
        /// Base disposal runs first and the fonts are disposed next. The images are then cleared
        /// through the public properties, so each of those five assignments also calls Update().
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            if (textFont != null) textFont.Dispose();
            if (TextFontSelected != null) TextFontSelected.Dispose();
            if (subTextFont != null) subTextFont.Dispose();
            if (subTextFontSelected != null) subTextFontSelected.Dispose();

            LeftIcon = null;
            BackgroundImage = null;
            BackgroundImage2 = null;
            BackgroundSelected = null;
            BackgroundSelected2 = null;
        }    
    }
}
