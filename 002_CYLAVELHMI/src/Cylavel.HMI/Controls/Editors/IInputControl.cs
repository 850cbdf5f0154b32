/*
 * Contract for an input pad that hides and raises close or cancel events.
 */
using System;

namespace Cylavel.HMI.Controls.Editors {
	internal interface IInputControl {
		void HideInputPad();

		event EventHandler OnClose;
		event EventHandler OnCancel;
	}
}
