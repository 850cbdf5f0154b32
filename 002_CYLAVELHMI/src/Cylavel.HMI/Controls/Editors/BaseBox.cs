using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Editors {
	/// <summary>
	/// Base of the editor boxes that show lists: the font their list items use.
	/// </summary>
	public class BaseBox : UserControl {
		/// <summary>
		/// Read from the current shell skin on every access, so skin changes reach items built
		/// later.
		/// </summary>
		protected FontFamily ListFontFamily {
			get { return HmiSkinner.Shell.Skin.HmiFontFamily; }
		}

		protected float ListFontSize {
			get { return HmiSkinner.Shell.Skin.ListFontSize; }
		}
	}
}
