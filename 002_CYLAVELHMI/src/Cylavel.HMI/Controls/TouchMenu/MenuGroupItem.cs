using mirabyte.Mobile.TouchControls2;
using Cylavel.HMI.Menu;

namespace Cylavel.HMI.Controls.TouchMenu
{
	/*
	 * A menu-group-item just displays the text of
	 * the group ... nothing mor, nothing less.
	 */
	internal class MenuGroupItem : TouchMenuItem
	{
		/// <summary>
		/// The label is copied into Text once, so later changes to it are not shown. group must not
		/// be null.
		/// </summary>
		public MenuGroupItem(TouchListBox box, HmiMenuGroup group) : base(box)
		{ 
			_group = group;
			Text = _group.Label;
		}
		private HmiMenuGroup _group;
		public override HmiMenuItem MenuItem { get { return _group; } }

	}
}
