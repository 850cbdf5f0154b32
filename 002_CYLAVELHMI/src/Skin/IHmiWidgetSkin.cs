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

	public enum SkinType {
		Regular = 0,
		Light = 1,
		Dark = 2,
		Highlight = 3,
		Editable = 4,
		Shell = 5,
		Sub = 6,
	}
}
