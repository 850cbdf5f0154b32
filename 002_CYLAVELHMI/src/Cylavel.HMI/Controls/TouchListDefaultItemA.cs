using System;
using Cylavel.Common;
using Cylavel.Tags;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls
{
	/// <summary>
	/// Our take on a touchlist item :) 
	/// </summary>
	public class TouchListDefaultItemA : TouchListDefaultItem
	{
		public event System.EventHandler<TagEventArgs> OnTagValueChange;

		/// <summary>
		/// This property is hidden because the one from TouchListItem does not update our items for us
		/// </summary>
		public new object Tag
		{
			get { return base.Tag; }
			// Detaching from the old ITag first means reassigning the same tag leaves exactly one
			// subscription. Only ITag values get subscribed.
			set 
			{ 
				// detach if necessary
				if (base.Tag is ITag)
				{
					try { (base.Tag as ITag).OnTagValueChange -= tag_OnTagValueChange; }
					catch { }
				}

				// set the property
				base.Tag = value;

				// and attach event if possible
				if (base.Tag is ITag)
				{
					(base.Tag as ITag).OnTagValueChange += tag_OnTagValueChange;
				}
			}
		}

		public TouchListDefaultItemA(TouchListBoxA TouchListBox)
			: base(TouchListBox)
		{ }

		private void tag_OnTagValueChange(object sender, TagEventArgs e)
		{
			// Re-raises tag changes with this item as the sender.
			EventsHelper.FireEvent(OnTagValueChange, this, e);
		}

		/// <summary>
		/// Unsubscribing first stops the tag from calling into an item that is being torn down.
		/// </summary>
		public override void Dispose()
		{
			// remove event handlers
			if (base.Tag is ITag)
			{
				try { (base.Tag as ITag).OnTagValueChange -= tag_OnTagValueChange; }
				catch { }
			}

			// call base classes baseDispose (since we do not want to dispoase the table and other classes (cloned) use the table!)
			// we cannot just set the Tag to null since this will invoke our newly defined tag property setter and thus 
			// set the base.tag to our Table.
			base.BaseDispose();

			//other cleanup
			//fonts

			if(base.TextFont != null)
				base.TextFont.Dispose();
			// These fonts are disposed here, so they must not be used by other items afterwards.
			if(base.TextFontSelected != null)
				base.TextFontSelected.Dispose();
			if(base.SubTextFont != null)
				base.SubTextFont.Dispose();
			if(base.SubTextFontSelected != null)
				base.SubTextFontSelected.Dispose();

			//icons and those images
			base.LeftIcon = null;
			// Images are only released, not disposed, so they may be shared between items.
			base.RightIcon = null;
			base.BackgroundImage = null;
			base.BackgroundImage2 = null;
			base.BackgroundSelected = null;
			base.BackgroundSelected2 = null;
		}
	}
}
