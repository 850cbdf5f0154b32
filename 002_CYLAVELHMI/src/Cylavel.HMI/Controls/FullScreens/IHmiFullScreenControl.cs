/*
 * Full-screen control that can be shown, hidden and raised, and that reports closing.
 */
using System;

namespace Cylavel.HMI.Controls.FullScreens {
	public interface IHmiFullScreenControl {
		void Hide();
		void Show();
		void BringToFront();

		event EventHandler OnClose;
	}
}
