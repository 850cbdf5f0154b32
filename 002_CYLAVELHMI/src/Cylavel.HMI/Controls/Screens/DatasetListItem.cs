/*
 * Draws one row of a touch list box as a background, one or two lines of text and an optional
 * checkbox icon on the left. Each appearance property stores its value and then calls the
 * inherited Update. OnPaint takes the row's look from the base class's Selected flag, while the
 * checkbox icon follows the separate IsSelected value. Painting runs background, then text, then
 * icon, so the icon ends up on top of the text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls.Screens
{
	public class DatasetListItem : TouchListItem
	{
		private const int LEFT = 0;
		private const int RIGHT = 1;
		private const int NORMAL = 2;
		private const int SUB = 3;
		
		/// <summary>
		/// Separate from the inherited Selected flag: this value only picks the checked or
		/// unchecked icon, while Selected picks colours, fonts and background.
		/// </summary>
		private bool isSelected = false;
		private AlphaImage checkedIcon;
		private AlphaImage uncheckedIcon;
		private AlphaImage backgroundImage = null;
		private AlphaImage backgroundImageSelected = null;
		private AlphaImage backgroundImage2 = null;
		private AlphaImage backgroundImageSelected2 = null;
		private Color backgroundColor = Color.White;
		private Color backgroundColorSelected = Color.Maroon;
		private Color backgroundColor2 = Color.LightGray;
		private Color backgroundColorSelected2 = Color.Maroon;
		private Color textFontColor = Color.Black;
		private Color textFontColorSelected = Color.White;
		private Color subTextFontColor = Color.DarkGray;
		private Color subTextFontColorSelected = Color.White;
		private bool showIcon = false;
		private bool showSubText = false;
		private bool trimText = false;
		private string text = String.Empty;
		private string subText = String.Empty;
		private Font textFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
		private Font textFontSelected = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
		private Font subTextFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
		private Font subTextFontSelected = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
		private ContentPosition checkboxIconPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
		private ContentPosition textPosition = new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
		
		/// <summary>
		/// Keeps the owning list box in the inherited TouchListBox property.
		/// </summary>
		public DatasetListItem(TouchListBox TouchListBox)
		{
			this.TouchListBox = TouchListBox;
		}
		
		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; Update(); }
		}
		public AlphaImage BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; Update(); }
		}
		
		public AlphaImage BackgroundSelected
		{
			get { return backgroundImageSelected; }
			set { backgroundImageSelected = value; Update(); }
		}
		
		public AlphaImage BackgroundImage2
		{
			get { return backgroundImage2; }
			set { backgroundImage2 = value; Update(); }
		}

		public AlphaImage BackgroundSelected2
		{
			get { return backgroundImageSelected2; }
			set { backgroundImageSelected2 = value; Update(); }
		}
		
		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; Update(); }
		}
		
		public Color BackgroundColorSelected
		{
			get { return backgroundColorSelected; }
			set { backgroundColorSelected = value; Update(); }
		}
		
		public Color BackgroundColor2
		{
			get { return backgroundColor2; }
			set { backgroundColor2 = value; Update(); }
		}
		
		public Color BackgroundColorSelected2
		{
			get { return backgroundColorSelected2; }
			set { backgroundColorSelected2 = value; Update(); }
		}
		
		public string Text
		{
			get { return text; }
			set { text = value; Update(); }
		}
		
		public string SubText
		{
			get { return subText; }
			set { subText = value; Update(); }
		}
		
		public Color TextFontColor
		{
			get { return textFontColor; }
			set { textFontColor = value; Update(); }
		}
		
		public Color TextFontColorSelected
		{
			get { return textFontColorSelected; }
			set { textFontColorSelected = value; Update(); }
		}
		
		public Color SubTextFontColor
		{
			get { return subTextFontColor; }
			set { subTextFontColor = value; Update(); }
		}
		
		public Color SubTextFontColorSelected
		{
			get { return subTextFontColorSelected; }
			set { subTextFontColorSelected = value; Update(); }
		}
		
		public Font TextFont
		{
			get { return textFont; }
			set { textFont = value; Update(); }
		}
		
		public Font SubTextFont
		{
			get { return subTextFont; }
			set { subTextFont = value; Update(); }
		}
		
		public Font TextFontSelected
		{
			get { return textFontSelected; }
			set { textFontSelected = value; Update(); }
		}
		
		public Font SubTextFontSelected
		{
			get { return subTextFontSelected; }
			set { subTextFontSelected = value; Update(); }
		}
		
		public ContentPosition TextPosition
		{
			get { return textPosition; }
			set { textPosition = value; Update(); }
		}
		
		public bool ShowSubText
		{
			get { return showSubText; }
			set { showSubText = value; Update(); }
		}
		
		public bool TrimText
		{
			get { return trimText; }
			set { trimText = value; Update(); }
		}
		
		public AlphaImage CheckedIcon
		{
			get { return checkedIcon; }
			set { checkedIcon = value; Update(); }
		}
		
		public AlphaImage UncheckedIcon
		{
			get { return uncheckedIcon; }
			set { uncheckedIcon = value; Update(); }
		}
		
		public bool ShowIcon
		{
			get { return showIcon; }
			set { showIcon = value; Update(); }
		}
		
		public ContentPosition CheckboxIconPosition
		{
			get { return checkboxIconPosition; }
			set { checkboxIconPosition = value; Update(); }
		}
		
		/// <summary>
		/// The clip rectangle from the event serves as the row's bounds for the background, the
		/// text and the icon.
		/// </summary>
		public override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle clientRectangle = e.ClipRectangle;
				
			if (this.Selected)
			{
				if (Index % 2 == 1)
				{
					drawBackground(g, clientRectangle, backgroundImageSelected, backgroundColorSelected);
				}
				else
				{
					drawBackground(g, clientRectangle, backgroundImageSelected, backgroundColorSelected);
				}
				drawText(g, clientRectangle);
			}
			else
			{
				if (Index % 2 == 1)
				{
					drawBackground(g, clientRectangle, backgroundImage, backgroundColor);
				}
				else
				{
					drawBackground(g, clientRectangle, backgroundImage, backgroundColor);
				}
				drawText(g, clientRectangle);
			}

			// Uses IsSelected, not Selected, so a row can show a ticked box while drawn in its
			// unselected colours, or the reverse.
			AlphaImage checkboxIcon = isSelected ? CheckedIcon : UncheckedIcon;
			drawIcon(g, clientRectangle, checkboxIcon, LEFT, checkboxIconPosition, showIcon);
		}
		
		// Draw a background one 
		private void drawBackground(Graphics g, Rectangle clientRectangle, AlphaImage backgroundImg, Color backgroundClr)
		{
			// Without an image the whole rectangle is filled with the given colour; an image is
			// drawn at its own size from the origin, not stretched to the rectangle.
			if(backgroundImg == null)
			{
				g.FillRectangle(new SolidBrush(backgroundClr), clientRectangle);
			}
			else
			{
				backgroundImg.Draw(g, 0, 0);
			}
		}
		
		/// <summary>
		/// Places the icon by the margins in the position and returns without drawing when the icon
		/// is null or hidden. On the right the edge is measured inward, e.g. Right 240, RightSpace
		/// 8 and width 16 give X 216.
		/// </summary>
		private void drawIcon(Graphics g, Rectangle clientRectangle, AlphaImage icon, int leftOrRight, ContentPosition position, bool showIcon)
		{
			if(icon == null || !showIcon)
				return;
			
			Rectangle iconPosition = new Rectangle();
			

			if(leftOrRight == LEFT)
			{
				iconPosition.X = clientRectangle.X + position.LeftSpace;
				iconPosition.Width = icon.Width;
				iconPosition.Height = icon.Height;
			}
			else
			{
				iconPosition.Width = icon.Width;
				iconPosition.Height = icon.Height;
				iconPosition.X = clientRectangle.Right - position.RightSpace - iconPosition.Width;
			}
			
			// Centre uses integer halves, e.g. Y 0, height 40 and icon height 16 give 20 - 8 = 12.
			// An alignment matching none of the three branches leaves Y at 0.
			if (position.VerticalAlignment == StringAlignment.Center)
			{
				iconPosition.Y = clientRectangle.Y + clientRectangle.Height / 2 - iconPosition.Height / 2;
			}
			else if (position.VerticalAlignment == StringAlignment.Near)
			{
				iconPosition.Y = clientRectangle.Y + position.TopSpace;
			}
			else if (position.VerticalAlignment == StringAlignment.Far)
			{
				iconPosition.Y = clientRectangle.Bottom - position.BottomSpace - iconPosition.Height;
			}
			
			// The icon is drawn at its own width and height, so it is never scaled.
			icon.Draw(g, iconPosition);
		}
		
		private void drawText(Graphics g, Rectangle clientRectangle)
		{
		
			// The text's horizontal and vertical alignment both come from the text position, and
			// so does the rectangle built below.
			StringFormat format = new StringFormat();
			format.Alignment = textPosition.HorizontalAlignment;
			format.LineAlignment = textPosition.VerticalAlignment;
			
			Brush textBrush, subTextBrush;
			Font textfont, subTextfont;
			RectangleF rect = new RectangleF();
			// The rectangle is the row inset by the four margins, e.g. X 0, Right 240, LeftSpace 8
			// and RightSpace 4 give X 8 and Width 228.
			rect.X = clientRectangle.X + textPosition.LeftSpace;
			
			rect.Width = clientRectangle.Right - textPosition.RightSpace - rect.X;
			
			// y and height are kept apart from rect so the centred case can reset the rectangle
			// before placing the sub text.
			int y = clientRectangle.Y + textPosition.TopSpace;
			int height = clientRectangle.Height - textPosition.TopSpace - textPosition.BottomSpace;
			rect.Y = y;
			rect.Height = height;
			
			if(this.Selected)
			{
				textBrush = new SolidBrush(TextFontColorSelected);
				subTextBrush = new SolidBrush(SubTextFontColorSelected);
				textfont = TextFontSelected;
				subTextfont = SubTextFontSelected;
			}
			else
			{
				textBrush = new SolidBrush(TextFontColor);
				subTextBrush = new SolidBrush(SubTextFontColor);
				textfont = TextFont;
				subTextfont = SubTextFont;
			}
			
			String itemText = text;
			// Trimming fits the main line to the rectangle's width through TrimString before any
			// measuring or drawing.
			if(TrimText)
				itemText = NativeMethods.TrimString(g, itemText, textfont, rect.Width);
			
			if(ShowSubText)
			{
				
				int height1;
				// Each alignment case draws the main line first, then moves or shrinks the
				// rectangle so the sub text lands beside it.
				switch(textPosition.VerticalAlignment)
				{
					// Both rectangles grow by 2 plus half the measured height and shift the
					// opposite way. With y 0, height 40 and main height 14, the main rect is Y -9,
					// height 49, centred at 15.5. With sub height 12, the sub rect is Y 8, height
					// 48, centred at 32.
					case StringAlignment.Center:
						SizeF textSize = g.MeasureString(itemText, textfont);
						height1 = (int)textSize.Height;
						rect.Y -= 2 + height1 / 2;
						rect.Height += 2 + height1 / 2;
						g.DrawString(itemText, textfont, textBrush, rect, format);
						itemText = subText;
						// Checks the field behind TrimText; the sub text is trimmed with its own
						// font against the same width.
						if(trimText)
							itemText = NativeMethods.TrimString(g, itemText, subTextfont, rect.Width);
						SizeF subTextSize = g.MeasureString(itemText, subTextfont);
						height1 = (int)subTextSize.Height;
						// The earlier step changed rect, so it is reset to the saved y and height
						// before the sub text offset is added.
						rect.Y = y;
						rect.Y += 2 + height1 / 2;
						rect.Height = height;
						rect.Height += 2 + height1 / 2;
						g.DrawString(itemText, subTextfont, subTextBrush, rect, format);
						break;
					// The main line sits at the bottom. Cutting the bottom by 2 plus its height
					// makes the sub text bottom-align above it, e.g. height 40 and main height 14
					// end the sub text at 24.
					case StringAlignment.Far:
						SizeF textSize2 = g.MeasureString(itemText, textfont);
						int textHeight = (int)textSize2.Height;
						g.DrawString(itemText, textfont, textBrush, rect, format);
						itemText = subText;
						if(trimText)
							itemText = NativeMethods.TrimString(g, itemText, subTextfont, rect.Width);
						rect.Height -= 2 + textHeight;
						g.DrawString(itemText, subTextfont, subTextBrush, rect, format);
						break;
					// The main line sits at the top. Moving the top down by its height plus 2 and
					// shrinking the height by the same amount keeps the bottom edge, so the sub
					// text starts just below.
					case StringAlignment.Near:
						int textHeight1 = (int)g.MeasureString(itemText, textfont).Height;
						g.DrawString(itemText, textfont, textBrush, rect, format);
						itemText = subText;
						if(trimText)
							itemText = NativeMethods.TrimString(g, itemText, subTextfont, rect.Width);
						rect.Y += textHeight1 + 2;
						rect.Height -= textHeight1 + 2;
						g.DrawString(itemText, subTextfont, subTextBrush, rect, format);
						break;
				}
			}
			else
			{
				// With ShowSubText off the sub text is never drawn, and only the possibly trimmed
				// main line uses the full rectangle.
				g.DrawString(itemText, textfont, textBrush, rect, format);
			}
		}
		
		/// <summary>
		/// Disposes whatever fonts the four font fields hold, including ones assigned from outside
		/// through the properties. Images are only dropped as references, and each of those setters
		/// calls Update again.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			if(textFont != null)
				textFont.Dispose();
			if(TextFontSelected != null)
				TextFontSelected.Dispose();
			if(subTextFont != null)
				subTextFont.Dispose();
			if(subTextFontSelected != null)
				subTextFontSelected.Dispose();

			CheckedIcon = UncheckedIcon = null;
			BackgroundImage = null;
			BackgroundImage2 = null;
			BackgroundSelected =  null;
			BackgroundSelected2 =  null;
		}
	}
}
