/*
 * Colour set for drawing a widget: border, background, title, text and highlight, with disabled
 * variants.
 */
using System.Drawing;

namespace Cylavel.HMI {
	public interface IHmiWidgetSkin {
		Color Border { get; }
		Color Background { get; }
		Color DisabledBackground { get; }
		Color Title { get; }
		Color Text { get; }
		Color DisabledText { get; }
		Color Highlight { get; }
	}
}
