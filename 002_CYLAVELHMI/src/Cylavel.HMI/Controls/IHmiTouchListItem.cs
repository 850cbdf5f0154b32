/*
 * Fonts and colours a touch list item uses, with separate normal and selected settings for text,
 * subtext and background.
 */
using System.Drawing;

namespace Cylavel.HMI.Controls {
	public interface IHmiTouchListItem {
		Font TextFont { get; set; }
		Font SubTextFont { get; set; }
		Font TextFontSelected { get; set; }
		Font SubTextFontSelected { get; set; }

		Color TextFontColor { get; set; }
		Color TextFontColorSelected { get; set; }
		Color SubTextFontColorSelected { get; set; }
		Color BackgroundColor { get; set; }
		Color BackgroundColorSelected { get; set; }
	}
}
