/*
 * Editable text value that validates candidate strings and signals text changes.
 */
using System;

namespace Cylavel.HMI.Controls.Editors {
	internal interface IInputValue {
		bool ValidateValue(string value);

		string Text { get; set; }
		bool IsValid { get; }

		event EventHandler OnTextChanged;
	}
}
