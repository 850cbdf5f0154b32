/*
 * Input pad opened with a typed starting value, plus the hide, close and cancel members it
 * inherits.
 */
namespace Cylavel.HMI.Controls.Editors {
	internal interface IInputPad<T> : IInputControl {
		void ShowInputPad(T value);
	}
}
