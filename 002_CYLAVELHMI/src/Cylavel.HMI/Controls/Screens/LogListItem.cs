/*
 * Draws one row of a touch list box for a log entry: a background, one or two lines of text, and
 * an optional icon against the right margin. Each public property setter stores its value and
 * calls the base item's Update. OnPaint paints in a fixed order, background, text, then the right
 * icon, all inside the paint event's clip rectangle. The selected state switches the background,
 * fonts and text colours to their Selected variants. The item owns the fonts held in its fields
 * and disposes them in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Layout is not cached; every paint derives positions from the current field values.
    /// </summary>
    public class LogListItem : TouchListItem
    {

        #region property

        /// <summary>
        /// OnPaint passes the first pair to drawBackground, which uses the colour only when the
        /// matching background image is null.
        /// </summary>
        private Color m_BackgroundColor        = Color.White;
        private Color m_BackgroundColorSelected = Color.Maroon;
        private Color m_BackgroundColor2       = Color.LightGray;
        private Color m_BackgroundColorSelected2= Color.Maroon;

        /// <summary>
        /// drawText makes a brush from the selected or unselected colour pair, according to
        /// base.Selected.
        /// </summary>
        private Color m_TextFontColor          = Color.Black;
        private Color m_TextFontColorSelected  = Color.White;
        private Color m_SubTextFontColor       = Color.DarkGray;
        private Color m_SubTextFontColorSelected= Color.White;

        /// <summary>
        /// These start as empty strings rather than null, so an item painted before Text or SubText
        /// is set still has a string to measure and draw.
        /// </summary>
        private string m_Text                   = string.Empty;
        private string m_SubText                = string.Empty;
        /// <summary>
        /// Four distinct 8-point sans-serif fonts are created, one per text role and state. Dispose
        /// disposes whatever Font sits in these fields, including fonts assigned through the
        /// properties.
        /// </summary>
        private Font m_TextFont                = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
        private Font m_TextFontSelected        = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
        private Font m_SubTextFont             = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
        private Font m_SubTextFontSelected     = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);

        private ContentPosition m_leftIconPosition     = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
        /// <summary>
        /// The right icon is positioned from RightSpace, TopSpace, BottomSpace and
        /// VerticalAlignment. The text position supplies all four margins plus both alignments.
        /// </summary>
        private ContentPosition m_rightIconPosition    = new ContentPosition(0, 8, 0, 0, StringAlignment.Center, StringAlignment.Far);
        private ContentPosition m_textPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
        private AlphaImage m_rightIcon;
        
        private AlphaImage m_BackgroundImage;
        private AlphaImage m_BackgroundImageSelected;
        private AlphaImage m_BackgroundImage2;
        private AlphaImage m_BackgroundImageSelected2;

        /// <summary>
        /// All of these switches default to false. ShowRightIcon gates the icon drawn in OnPaint,
        /// ShowSubText selects the two-line layout, and TrimText passes each line through
        /// NativeMethods.TrimString with the text rectangle's width.
        /// </summary>
        private bool m_ShowLeftIcon;
        private bool m_ShowRightIcon;
        private bool m_ShowSubText;
        private bool m_TrimText;

        /// <summary>
        /// drawIcon anchors to the left margin only when it receives LEFT; any other value, RIGHT
        /// here, anchors to the right margin.
        /// </summary>
        private const int LEFT = 0;
        private const int RIGHT = 1;
        private const int NORMAL = 2;
        private const int SUB = 3;
        
        #endregion

        #region constructor

        /// <summary>
        /// The parameter has the same name as the base property, so this.TouchListBox is the
        /// property and the bare name on the right is the argument.
        /// </summary>
        public LogListItem(TouchListBox TouchListBox)
        {
            this.TouchListBox = TouchListBox;
        }

        #endregion

        #region methods

        /// <summary>
        /// The selected and unselected images are the ones OnPaint hands to drawBackground; when
        /// one of them is null, the matching colour is used instead.
        /// </summary>
        public AlphaImage BackgroundImage
        {
            get
            {
                return this.m_BackgroundImage;
            }
            set
            {
                this.m_BackgroundImage = value;
                this.Update();
            }
        }

        public AlphaImage BackgroundSelected
        {
            get
            {
                return this.m_BackgroundImageSelected;
            }
            set
            {
                this.m_BackgroundImageSelected = value;
                this.Update();
            }
        }

        public AlphaImage BackgroundImage2
        {
            get
            {
                return this.m_BackgroundImage2;
            }
            set
            {
                this.m_BackgroundImage2 = value;
                this.Update();
            }
        }

        public AlphaImage BackgroundSelected2
        {
            get
            {
                return this.m_BackgroundImageSelected2;
            }
            set
            {
                this.m_BackgroundImageSelected2 = value;
                this.Update();
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                m_BackgroundColor = value;
                this.Update();
            }
        }

        public Color BackgroundColorSelected
        {
            get
            {
                return m_BackgroundColorSelected;
            }
            set
            {
                m_BackgroundColorSelected = value;
                this.Update();
            }
        }

        public Color BackgroundColor2
        {
            get
            {
                return m_BackgroundColor2;
            }
            set
            {
                m_BackgroundColor2 = value;
                this.Update();
            }
        }

        public Color BackgroundColorSelected2
        {
            get
            {
                return m_BackgroundColorSelected2;
            }
            set
            {
                m_BackgroundColorSelected2 = value;
                this.Update();
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
                this.Update();
            }
        }

        public string SubText
        {
            get
            {
                return m_SubText;
            }
            set
            {
                m_SubText = value;
                this.Update();
            }
        }

        public Color TextFontColor
        {
            get
            {
                return m_TextFontColor;
            }
            set
            {
                m_TextFontColor = value;
                this.Update();
            }
        }

        public Color TextFontColorSelected
        {
            get
            {
                return m_TextFontColorSelected;
            }
            set
            {
                m_TextFontColorSelected = value;
                this.Update();
            }
        }

        public Color SubTextFontColor
        {
            get
            {
                return m_SubTextFontColor;
            }
            set
            {
                m_SubTextFontColor = value;
                this.Update();
            }
        }

        public Color SubTextFontColorSelected
        {
            get
            {
                return m_SubTextFontColorSelected;
            }
            set
            {
                m_SubTextFontColorSelected = value;
                this.Update();
            }
        }

        /// <summary>
        /// The item takes ownership of an assigned font, since Dispose disposes the instance held
        /// here. Sharing one Font across items that are disposed separately leaves it disposed
        /// after the first.
        /// </summary>
        public Font TextFont
        {
            get
            {
                return m_TextFont;
            }
            set
            {
                m_TextFont = value;
                this.Update();
            }
        }

        public Font SubTextFont
        {
            get
            {
                return m_SubTextFont;
            }
            set
            {
                m_SubTextFont = value;
                this.Update();
            }
        }

        public Font TextFontSelected
        {
            get
            {
                return m_TextFontSelected;
            }
            set
            {
                m_TextFontSelected = value;
                this.Update();
            }
        }

        public Font SubTextFontSelected
        {
            get
            {
                return m_SubTextFontSelected;
            }
            set
            {
                m_SubTextFontSelected = value;
                this.Update();
            }
        }

        /// <summary>
        /// The whole object is replaced on assignment. drawText reads its margins and both
        /// alignments again on every paint.
        /// </summary>
        public ContentPosition TextPosition
        {
            get
            {
                return m_textPosition;
            }
            set
            {
                m_textPosition = value;
                this.Update();
            }
        }

        /// <summary>
        /// When this is true, drawText places SubText relative to Text according to
        /// TextPosition.VerticalAlignment. When it is false, only Text is drawn.
        /// </summary>
        public bool ShowSubText
        {
            get
            {
                return m_ShowSubText;
            }
            set
            {
                m_ShowSubText = value;
                this.Update();
            }
        }

        /// <summary>
        /// Each line is trimmed against the text rectangle's width, which is the client width minus
        /// the left and right margins.
        /// </summary>
        public bool TrimText
        {
            get
            {
                return m_TrimText;
            }
            set
            {
                m_TrimText = value;
                this.Update();
            }
        }

        /// <summary>
        /// When this is null, drawIcon returns without drawing, whatever ShowRightIcon says.
        /// </summary>
        public AlphaImage RightIcon
        {
            get
            {
                return m_rightIcon;
            }
            set
            {
                m_rightIcon = value;
                this.Update();
            }
        }

        public bool ShowLeftIcon
        {
            get
            {
                return m_ShowLeftIcon;
            }
            set
            {
                m_ShowLeftIcon = value;
                this.Update();
            }
        }

        /// <summary>
        /// ShowRightIcon must be true and RightIcon non-null for the icon to appear in OnPaint.
        /// </summary>
        public bool ShowRightIcon
        {
            get
            {
                return m_ShowRightIcon;
            }
            set
            {
                this.m_ShowRightIcon = value;
                this.Update();
            }
        }

        public ContentPosition LeftIconPosition
        {
            get
            {
                return m_leftIconPosition;
            }
            set
            {
                m_leftIconPosition = value;
                this.Update();
            }
        }

        public ContentPosition RightIconPosition
        {
            get
            {
                return m_rightIconPosition;
            }
            set
            {
                m_rightIconPosition = value;
                this.Update();
            }
        }

        /// <summary>
        /// The clip rectangle serves as the row's bounds. Background, text and icon are painted in
        /// that order, so the icon covers any text beneath it.
        /// </summary>
        public override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle clientRectangle = e.ClipRectangle;
            // 配景
            if (this.Selected)
            {
                if ((this.Index % 2) == 1)
                {
                    drawBackground(g, clientRectangle, m_BackgroundImageSelected, m_BackgroundColorSelected);
                }
                else
                {
                    drawBackground(g, clientRectangle, m_BackgroundImageSelected, m_BackgroundColorSelected);
                }

                drawText(g, clientRectangle);
            }
            else
            {
                if ((this.Index % 2) == 1)
                {
                    drawBackground(g, clientRectangle, m_BackgroundImage, m_BackgroundColor);
                }
                else
                {
                    drawBackground(g, clientRectangle, m_BackgroundImage, m_BackgroundColor);
                }

                drawText(g, clientRectangle);
            }

            // The icon is always drawn on the RIGHT side with RightIconPosition. Its default
            // RightSpace of 8 places a 16-pixel icon in a 200-pixel row at X 176.
            drawIcon(g, clientRectangle, m_rightIcon, RIGHT, m_rightIconPosition, m_ShowRightIcon);
        }

        /// <summary>
        /// A null image means a solid fill of clientRectangle with the colour. Otherwise the image
        /// is drawn at the graphics origin (0, 0), not at clientRectangle's corner, and the colour
        /// is ignored.
        /// </summary>
        private void drawBackground(Graphics g, Rectangle clientRectangle, AlphaImage backgroundImg, Color backgroundClr)
        {
            if (backgroundImg == null)
            {
                // GDI
                g.FillRectangle(new SolidBrush(backgroundClr), clientRectangle);
                return;
            }

            // GDI+
            backgroundImg.Draw(g, 0, 0);
        }

        /// <summary>
        /// The icon keeps its own size. It is placed horizontally against the chosen side's margin
        /// and vertically by the position's alignment. Example: for a 200x40 row at (0,0), a 16x16
        /// icon, RIGHT with RightSpace 8 and Center alignment gives X = 200 - 8 - 16 = 176 and Y =
        /// 20 - 8 = 12.
        /// </summary>
        private void drawIcon(Graphics g, Rectangle clientRectangle, AlphaImage icon, int leftOrRight, ContentPosition position, bool showIcon)
        {
            if (icon == null || !showIcon)
                return;

            Rectangle rect = new Rectangle();

            if (leftOrRight == LEFT)
            {
                rect.X = clientRectangle.X + position.LeftSpace;
                rect.Width = icon.Width;
                rect.Height = icon.Height;
            }
            else
            {
                rect.Width = icon.Width;
                rect.Height = icon.Height;
                rect.X = clientRectangle.Right - position.RightSpace - rect.Width;

            }

            // Near, Center and Far each have a branch, so rect.Y is always set. Center halves both
            // heights with integer division.
            if (position.VerticalAlignment == StringAlignment.Center)
                rect.Y = clientRectangle.Y + (clientRectangle.Height / 2) - (rect.Height / 2);
            else if (position.VerticalAlignment == StringAlignment.Near)
                rect.Y = clientRectangle.Y + position.TopSpace;
            else if (position.VerticalAlignment == StringAlignment.Far)
                rect.Y = clientRectangle.Bottom - position.BottomSpace - rect.Height;


            icon.Draw(g, rect);
        }

        /// <summary>
        /// Builds the text rectangle inside the TextPosition margins, then picks the fonts and
        /// brushes for the selected state. Each line is optionally trimmed to the width, and one or
        /// two lines are drawn. Example: a (0,0,200,40) client rectangle with LeftSpace 8 and the
        /// other margins 0 gives a text rect of (8, 0, 192, 40).
        /// </summary>
        private void drawText(Graphics g, Rectangle clientRectangle)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = m_textPosition.HorizontalAlignment;
            stringFormat.LineAlignment = m_textPosition.VerticalAlignment;

            Brush textBrush, subTextBrush;
            Font textFont_, subTextFont_;

            RectangleF rect = new RectangleF();
            rect.X = clientRectangle.X + m_textPosition.LeftSpace;
            rect.Width = clientRectangle.Right - m_textPosition.RightSpace - rect.X;
            // height1 and height2 hold the unshifted top and height. The Center case shifts rect
            // for the main line and then rebuilds the sub line's rectangle from these two values.
            int height1 = clientRectangle.Y + m_textPosition.TopSpace;
            int height2 = clientRectangle.Height - m_textPosition.TopSpace - m_textPosition.BottomSpace;
            rect.Y = height1;
            rect.Height = height2;

            // Selection picks both the brushes and the fonts here, so selected rows can use a
            // different size or style.
            if (base.Selected == true)
            {
                textBrush = new SolidBrush(m_TextFontColorSelected);
                subTextBrush = new SolidBrush(m_SubTextFontColorSelected);

                textFont_ = this.m_TextFontSelected;
                subTextFont_ = this.m_SubTextFontSelected;
            }
            else
            {
                textBrush = new SolidBrush(m_TextFontColor);
                subTextBrush = new SolidBrush(m_SubTextFontColor);

                textFont_ = this.m_TextFont;
                subTextFont_ = this.m_SubTextFont;
            }

            // The main line is trimmed against the full rect.Width with its own font, before any
            // case below alters the rectangle.
            string tmpText = m_Text;

            // trim
            if (m_TrimText)
                tmpText = NativeMethods.TrimString(g, tmpText, textFont_, rect.Width);

            if (m_ShowSubText == true)
            {
                switch (m_textPosition.VerticalAlignment)
                {
                    // For the main line, the top moves up by 2 + h/2 and the height grows by the
                    // same amount, so the bottom stays put and the centred line rises. In a
                    // 40-pixel rectangle with a 13-pixel line, the shift is 8, which gives Y -8,
                    // height 48 and a centre at 16.
                    case StringAlignment.Center:

                        // main text
                        SizeF sizef = g.MeasureString(tmpText, textFont_);
                        int height = (int)sizef.Height;
                        rect.Y -= (2 + height / 2);
                        rect.Height += (2 + (height) / 2);
                        g.DrawString(tmpText, textFont_, textBrush, rect, stringFormat);
                        // sub text
                        tmpText = m_SubText;

                        // The sub line is trimmed with its own font but against the same width as
                        // the main line.
                        if (m_TrimText)
                            tmpText = NativeMethods.TrimString(g, tmpText, subTextFont_, rect.Width);

                        SizeF sizef2 = g.MeasureString(tmpText, subTextFont_);
                        height = (int)sizef2.Height;
                        // The sub line restarts from the saved values, moving down by 2 + half its
                        // own height and growing by the same amount. A 13-pixel sub line gets Y 8,
                        // height 48 and a centre at 32.
                        rect.Y = height1;
                        rect.Y += (2 + height / 2);
                        rect.Height = height2;
                        rect.Height += 2 + height / 2;
                        g.DrawString(tmpText, subTextFont_, subTextBrush, rect, stringFormat);
                        break;

                    // The main line is drawn bottom-aligned in the full rectangle. The sub line's
                    // rectangle then loses 2 + the main line's height, so the sub line lands
                    // bottom-aligned just above it. With height 40 and a 13-pixel main line, the
                    // sub line has 25 pixels.
                    case StringAlignment.Far:

                        // main text
                        SizeF sizef3 = g.MeasureString(tmpText, textFont_);
                        int height2_ = (int)sizef3.Height;
                        g.DrawString(tmpText, textFont_, textBrush, rect, stringFormat);

                        // sub text
                        tmpText = m_SubText;

                        if (m_TrimText)
                            tmpText = NativeMethods.TrimString(g, tmpText, subTextFont_, rect.Width);

                        rect.Height -= (2 + height2_);
                        g.DrawString(tmpText, subTextFont_, subTextBrush, rect, stringFormat);

                        break;

                    // The main line sits at the top of the rectangle. The sub line's rectangle
                    // starts 2 pixels below the main line and shrinks by the same amount, so a
                    // 13-pixel main line puts the sub line at Y 15 with height 25.
                    case StringAlignment.Near:

                        int height_ = (int)g.MeasureString(tmpText, textFont_).Height;
                        g.DrawString(tmpText, textFont_, textBrush, rect, stringFormat);

                        tmpText = m_SubText;

                        if (m_TrimText)
                            tmpText = NativeMethods.TrimString(g, tmpText, subTextFont_, rect.Width);

                        rect.Y += (height_ + 2);
                        rect.Height -= (height_ + 2);
                        g.DrawString(tmpText, subTextFont_, subTextBrush, rect, stringFormat);
                        break;
                }
            }
            else
            {
                g.DrawString(tmpText, textFont_, textBrush, rect, stringFormat);
            }
        }

        /// <summary>
        /// The base Dispose runs first. Then the four fonts held in the fields are disposed, the
        /// selected text font through its property. Finally the icon and background images are
        /// cleared through their setters, which call Update; the images are set to null, not
        /// disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (this.m_TextFont != null)
                this.m_TextFont.Dispose();

            if (this.TextFontSelected != null)
                this.TextFontSelected.Dispose();

            if (this.m_SubTextFont != null)
                this.m_SubTextFont.Dispose();


            if (this.m_SubTextFontSelected != null)
                this.m_SubTextFontSelected.Dispose();

            this.RightIcon = null;
            this.BackgroundImage = null;
            this.BackgroundImage2 = null;
            this.BackgroundSelected = null;
            this.BackgroundSelected2 = null;
        }
        #endregion
    }
}
