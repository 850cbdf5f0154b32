/*
 * Paints a menu row inside a TouchListBox: a background, a main text with an optional sub-text
 * placed around it, and an optional right icon. Appearance lives in private fields behind
 * properties whose setters each call Update. OnPaint reads these fields on every paint and picks
 * the selected or unselected colors, fonts and image from base.Selected. Subclasses supply
 * MenuItem and set these properties. The item owns its four fonts, which Dispose releases before
 * it clears the images.
 */
using System.Windows.Forms;
using System.Drawing;
using mirabyte.Mobile.TouchControls2;
using Cylavel.HMI.Menu;

namespace Cylavel.HMI.Controls.TouchMenu
{
	/*
	 * A menu-item differs from the default implementation insofar, 
	 * that the menu-item can display a rightIcon and a message-text.
	 * Also the text for both can be trimmed DIN-path-alike.
	 * 
	 * NOTE: this is not an HmiTouchListItem!
	 */
	abstract internal class TouchMenuItem : TouchListItem, IHmiTouchListItem
	{
		/// <summary>
		/// Reads HmiForm.Shell on every access instead of keeping a copy.
		/// </summary>
		static public IHmiShell Shell { get { return HmiForm.Shell; } }

		/// <summary>
		/// drawIcon compares its side argument only with LEFT, so any other value, RIGHT included,
		/// places the icon against the right edge.
		/// </summary>
		private const int LEFT = 0, RIGHT = 1, NORMAL = 2, SUB = 3;

		private Color backgroundColor = Color.White;
		private Color backgroundColorSelected = Color.Maroon;
		private Color backgroundColor2 = Color.LightGray;
		private Color backgroundColorSelected2 = Color.Maroon;
		private Color textFontColor = Color.Black;
		private Color textFontColorSelected = Color.White;
		private Color subTextFontColor = Color.DarkGray;
		private Color subTextFontColorSelected = Color.White;
		private string text = string.Empty;
		private string subText = string.Empty;
		/// <summary>
		/// Each item creates its own four fonts. Dispose disposes whatever Font the font fields
		/// hold at that moment, so a Font passed to a font setter becomes owned by this item and
		/// must not be shared with another item.
		/// </summary>
		private Font textFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
		private Font textFontSelected = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
		private Font subTextFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
		private Font subTextFontSelected = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
		private AlphaImage rightIcon;
		private AlphaImage backgroundImage;
		private AlphaImage backgroundImageSelected;
		private AlphaImage backgroundImage2;
		private AlphaImage backgroundImageSelected2;
		/// <summary>
		/// These positions hold the padding and alignment read by drawIcon and drawText. The
		/// vertical alignment of textPosition also decides how drawText stacks the sub-text.
		/// </summary>
		private ContentPosition leftIconPosition =
			new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
		private ContentPosition rightIconPosition =
			new ContentPosition(0, 8, 0, 0, StringAlignment.Center, StringAlignment.Far);
		private ContentPosition textPosition =
			new ContentPosition(8, 0, 0, 0, StringAlignment.Center, StringAlignment.Near);
		private bool showLeftIcon = false;
		private bool showRightIcon = false;
		private bool showSubText = false;
		private bool trimText = false;

		#region abstract methods provided by our subclasses
		/*
		 * Methods provided by teh subclasses
		 */
		/// <summary>
		/// Subclasses MUST provide the menuItem that is associated with
		/// them
		/// </summary>
		public abstract Cylavel.HMI.Menu.HmiMenuItem MenuItem { get;  }
		#endregion

		//
		// ctor
		//
		public TouchMenuItem(TouchListBox TouchListBox)
			: base()
		{
			// The base constructor takes no list box, so the owning box is assigned afterwards.
			base.TouchListBox = TouchListBox;
		}

		#region Visual aspects and properties 
		/*
		 * Task of some kind define visuals
		 */
		public AlphaImage BackgroundImage
		{
			get { return backgroundImage; }
			// Every setter in this region stores the value and then calls Update, so setting
			// several properties in a row causes one Update per property.
			set
			{
				backgroundImage = value;
				this.Update();
			}
		}

		public AlphaImage BackgroundSelected
		{
			get { return backgroundImageSelected; }
			set
			{
				backgroundImageSelected = value;
				this.Update();
			}
		}

		public AlphaImage BackgroundImage2
		{
			get { return backgroundImage2; }
			set
			{
				backgroundImage2 = value;
				this.Update();
			}
		}

		public AlphaImage BackgroundSelected2
		{
			get { return backgroundImageSelected2; }
			set
			{
				backgroundImageSelected2 = value;
				this.Update();
			}
		}

		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set
			{
				backgroundColor = value;
				this.Update();
			}
		}

		public Color BackgroundColorSelected
		{
			get { return backgroundColorSelected; }
			set
			{
				backgroundColorSelected = value;
				this.Update();
			}
		}

		public Color BackgroundColor2
		{
			get { return backgroundColor2; }
			set
			{
				backgroundColor2 = value;
				this.Update();
			}
		}

		public Color BackgroundColorSelected2
		{
			get { return backgroundColorSelected2; }
			set
			{
				backgroundColorSelected2 = value;
				this.Update();
			}
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				this.Update();
			}
		}

		public string SubText
		{
			get { return subText; }
			set
			{
				subText = value;
				this.Update();
			}
		}

		public Color TextFontColor
		{
			get { return textFontColor; }
			set
			{
				textFontColor = value;
				this.Update();
			}
		}

		public Color TextFontColorSelected
		{
			get { return textFontColorSelected; }
			set
			{
				textFontColorSelected = value;
				this.Update();
			}
		}

		public Color SubTextFontColor
		{
			get { return subTextFontColor; }
			set
			{
				subTextFontColor = value;
				this.Update();
			}
		}

		public Color SubTextFontColorSelected
		{
			get { return subTextFontColorSelected; }
			set
			{
				subTextFontColorSelected = value;
				this.Update();
			}
		}

		public Font TextFont
		{
			get { return textFont; }
			set
			{
				textFont = value;
				this.Update();
			}
		}

		public Font SubTextFont
		{
			get { return subTextFont; }
			set
			{
				subTextFont = value;
				this.Update();
			}
		}

		public Font TextFontSelected
		{
			get { return textFontSelected; }
			set
			{
				textFontSelected = value;
				this.Update();
			}
		}

		public Font SubTextFontSelected
		{
			get { return subTextFontSelected; }
			set
			{
				subTextFontSelected = value;
				this.Update();
			}
		}

		public ContentPosition TextPosition
		{
			get { return textPosition; }
			set
			{
				textPosition = value;
				this.Update();
			}
		}

		public bool ShowSubText
		{
			get { return showSubText; }
			set
			{
				showSubText = value;
				this.Update();
			}
		}

		public bool TrimText
		{
			get { return trimText; }
			set
			{
				trimText = value;
				this.Update();
			}
		}

		public AlphaImage RightIcon
		{
			get { return rightIcon; }
			set
			{
				rightIcon = value;
				this.Update();
			}
		}

		public bool ShowLeftIcon
		{
			get { return showLeftIcon; }
			set
			{
				showLeftIcon = value;
				this.Update();
			}
		}

		public bool ShowRightIcon
		{
			get { return showRightIcon; }
			set
			{
				showRightIcon = value;
				this.Update();
			}
		}

		public ContentPosition LeftIconPosition
		{
			get { return leftIconPosition; }
			set
			{
				leftIconPosition = value;
				this.Update();
			}
		}

		public ContentPosition RightIconPosition
		{
			get { return rightIconPosition; }
			set
			{
				rightIconPosition = value;
				this.Update();
			}
		}

		public override void OnPaint(PaintEventArgs e)
		{

			// Get the Graphics and the ClipRectangle
			Graphics g = e.Graphics;
			Rectangle clientRectangle = e.ClipRectangle;
			//change colors... paint the slec
			if (base.Selected)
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
				// After the text, the right icon is painted last, so it lies on top of background
				// and text unless drawIcon returns early.
				drawText(g, clientRectangle);
			}
			//always show the scroll-icon--this does not change
			drawIcon(g, clientRectangle, rightIcon, RIGHT, rightIconPosition, showRightIcon);
		}

		/// <summary>
		/// With no image, this fills the clip rectangle with the color. An image is drawn at the
		/// graphics origin (0,0) instead of the clip rectangle's corner, and the color is then
		/// ignored.
		/// </summary>
		private void drawBackground(Graphics g, Rectangle clientRectangle, AlphaImage backgroundImg, Color backgroundClr)
		{
			if (backgroundImg == null)
			{
				g.FillRectangle(new SolidBrush(backgroundClr), clientRectangle);
			}
			else
			{
				backgroundImg.Draw(g, 0, 0);
			}
		}

		private void drawIcon(Graphics g, Rectangle clientRectangle, AlphaImage icon,
			int leftOrRight, ContentPosition position, bool showIcon)
		{
			// Nothing is drawn when the icon is null or hidden, so ShowRightIcon set to true with
			// a null RightIcon paints nothing.
			if (icon == null || (!showIcon))
			{
				return;
			}
			Rectangle iconRect = new Rectangle();
			if (leftOrRight == LEFT)
			{
				iconRect.X = clientRectangle.X + position.LeftSpace;
				iconRect.Width = icon.Width;
				iconRect.Height = icon.Height;
			}
			else
			{
				// On the right side, the icon's right edge sits RightSpace pixels inside the
				// rectangle's right edge. With X 0, Right 240, RightSpace 8 and a 32 pixel icon, X
				// = 240 - 8 - 32 = 200.
				iconRect.Width = icon.Width;
				iconRect.Height = icon.Height;
				iconRect.X = (clientRectangle.Right - (int)position.RightSpace - iconRect.Width);
			}
			// Center uses integer halves: with Y 0, height 40 and a 32 pixel icon, Y = 0 + 20 - 16
			// = 4. Near and Far offset from the top or bottom edge by TopSpace or BottomSpace.
			if (position.VerticalAlignment == StringAlignment.Center)
			{
				iconRect.Y = (clientRectangle.Y + (clientRectangle.Height / 2) - (iconRect.Height / 2));
			}
			else if (position.VerticalAlignment == StringAlignment.Near)
			{
				iconRect.Y = (clientRectangle.Y + position.TopSpace);
			}
			else if (position.VerticalAlignment == StringAlignment.Far)
			{
				iconRect.Y = (clientRectangle.Bottom - (int)position.BottomSpace - iconRect.Height);
			}
			icon.Draw(g, iconRect);
		}

		/// <summary>
		/// Lays out the text inside the clip rectangle shrunk by textPosition's four spaces and
		/// picks brushes and fonts by selection. It optionally trims each string to the rectangle
		/// width and, when sub-text is shown, places both strings by textPosition's vertical
		/// alignment.
		/// </summary>
		private void drawText(Graphics g, Rectangle clientRectangle)
		{
			StringFormat format = new StringFormat();
			format.Alignment = textPosition.HorizontalAlignment;
			format.LineAlignment = textPosition.VerticalAlignment;
			Brush drawBrush, drawSubBrush;
			Font textToUse, subTextToUse;
			RectangleF drawRect = new RectangleF();
			drawRect.X = clientRectangle.X + textPosition.LeftSpace;
			// Width runs from the padded left edge to RightSpace before the right edge. With X 0,
			// LeftSpace 8, Right 240 and RightSpace 8, Width = 240 - 8 - 8 = 224.
			drawRect.Width = clientRectangle.Right - textPosition.RightSpace - drawRect.X;
			// yPosn and areaHeight keep the padded top and height, so the Center case can restore
			// them before placing the sub-text.
			int yPosn = clientRectangle.Y + textPosition.TopSpace;
			int areaHeight = clientRectangle.Height - textPosition.TopSpace - textPosition.BottomSpace;
			drawRect.Y = yPosn;
			drawRect.Height = areaHeight;

			if (Selected)
			{
				drawBrush = new SolidBrush(textFontColorSelected);
				drawSubBrush = new SolidBrush(subTextFontColorSelected);
				textToUse = textFontSelected;
				subTextToUse = subTextFontSelected;
			}
			else
			{
				drawBrush = new SolidBrush(textFontColor);
				drawSubBrush = new SolidBrush(subTextFontColor);
				textToUse = textFont;
				subTextToUse = subTextFont;
			}
			string toShow = text;
			if (trimText)
			{
				toShow = NativeMethods.TrimString(g, text, textToUse, drawRect.Width);
			}
			if (showSubText)
			{
				int yOffset;

				switch (textPosition.VerticalAlignment)
				{
					// Center moves the main rectangle up by 2 + half the text height and grows it
					// by the same amount. It then moves the sub-text rectangle down from the
					// padded top by 2 + half the sub-text height. With yPosn 0, areaHeight 40 and
					// both heights 13, the shift is 2 + 6 = 8: the main rectangle gets Y -8 and
					// height 48, centered at 16, and the sub rectangle gets Y 8 and height 48,
					// centered at 32.
					case StringAlignment.Center:
						SizeF charSize = g.MeasureString(toShow, textToUse);
						yOffset = (int)charSize.Height;
						drawRect.Y -= (2 + yOffset / 2);
						drawRect.Height += (2 + yOffset / 2);
						g.DrawString(toShow, textToUse, drawBrush, drawRect, format);
						toShow = subText;
						if (trimText)
						{
							toShow = NativeMethods.TrimString(g, toShow, subTextToUse, drawRect.Width);
						}
						charSize = g.MeasureString(toShow, subTextToUse);
						yOffset = (int)charSize.Height;
						drawRect.Y = yPosn;
						drawRect.Y += (2 + yOffset / 2);
						drawRect.Height = areaHeight;
						drawRect.Height += (2 + yOffset / 2);
						g.DrawString(toShow, subTextToUse, drawSubBrush, drawRect, format);
						break;
					// Far draws the main text bottom-aligned first, then shortens the rectangle by
					// its height plus 2, so the bottom-aligned sub-text lands just above the main
					// text.
					case StringAlignment.Far: // means bottom
						SizeF textSize = g.MeasureString(toShow, textToUse);
						yOffset = (int)textSize.Height;
						g.DrawString(toShow, textToUse, drawBrush, drawRect, format);
						toShow = subText;
						if (trimText)
						{
							toShow = NativeMethods.TrimString(g, toShow, subTextToUse, drawRect.Width);
						}
						drawRect.Height -= (2 + yOffset);
						g.DrawString(toShow, subTextToUse, drawSubBrush, drawRect, format);
						break;
					// Near draws the main text top-aligned, then moves the top down and shrinks
					// the height by the main text height plus 2, so the sub-text follows directly
					// below.
					case StringAlignment.Near: // means top
						yOffset = (int)g.MeasureString(toShow, textToUse).Height;
						g.DrawString(toShow, textToUse, drawBrush, drawRect, format);
						toShow = subText;
						if (trimText)
						{
							toShow = NativeMethods.TrimString(g, toShow, subTextToUse, drawRect.Width);
						}
						drawRect.Y += (yOffset + 2);
						drawRect.Height -= (yOffset + 2);
						g.DrawString(toShow, subTextToUse, drawSubBrush, drawRect, format);
						break;
				}
			}
			else
			{
				// Without sub-text, only the main string is drawn, aligned by textPosition in the
				// padded rectangle.
				g.DrawString(toShow, textToUse, drawBrush, drawRect, format);
			}
		}

		public override void Dispose()
		{
			// The base item is disposed before this class releases its own fonts and images.
			base.Dispose();
			//fonts
			if (textFont != null)
			{
				textFont.Dispose();
			}
			if (TextFontSelected != null)
			{
				TextFontSelected.Dispose();
			}
			if (subTextFont != null)
			{
				subTextFont.Dispose();
			}
			if (subTextFontSelected != null)
			{
				subTextFontSelected.Dispose();
			}
			//icons and those images
			RightIcon = null;
			// Clearing the images goes through the property setters, so each assignment also calls
			// Update.
			BackgroundImage = null;
			BackgroundImage2 = null;
			BackgroundSelected = null;
			BackgroundSelected2 = null;
		}
		#endregion
	}
}
