/*
 * Editor for one TagDatalog trigger category, given a tag through Update, whose Validate returns a
 * list of strings.
 */
using System.Collections.Generic;
using System.Drawing;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens {
	internal interface ILogTriggerEditor : IHmiControl {
		void Update(TagDatalog tag);
		IList<string> Validate();

		Color BackColor { get; set; }
		Color ForeColor { get; set; }

		TagDatalog.CategoryType TriggerType { get; }

	}
}
