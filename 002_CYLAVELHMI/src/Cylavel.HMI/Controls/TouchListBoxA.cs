using System;
using Cylavel.Common;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls
{
	public class TouchListBoxA : TouchListBox
	{
		public TouchListBoxA()
			: base()
		{ }

		public event EventHandler<EventArgs> ScrollDecelEnd;

		/// <summary>
		/// Every scrolling event from the base class also raises ScrollDecelEnd, after the base
		/// handling has run.
		/// </summary>
		protected override void scrollingevent(object o, EventArgs e)
		{
			base.scrollingevent(o, e);
			OnScrollDecelEnd(EventArgs.Empty);
		}

		protected virtual void OnScrollDecelEnd(EventArgs e)
		{
			if (ScrollDecelEnd != null)
			{
				// because this might come from a thread, lets marshal it to the Control thread
				try
				{ this.BeginInvoke(ScrollDecelEnd, this, e); }
				catch (Exception)
				{ }
			}

		}

		/// <summary>
		/// This only selects when nothing is selected yet and the index is inside the visible
		/// range. Otherwise the selection is left as it was.
		/// </summary>
		public void selectIfInView(int selection)
		{
			//select it in case it is already in the view!
			if (SelectedIndex == -1
				&& FirstViewableItemIndex <= selection
				&& LastViewableItemIndex >= selection)
			{
				SelectedIndex = selection;
			}
		}

		/// <summary>
		/// Clamps the index to the list. An empty list gives -1. With 5 items, 7 becomes 4 and -3
		/// becomes 0.
		/// </summary>
		public int setIndexInRange(int index)
		{
			if (Items.Count <= 0) index = -1;
			else if (index < 0) index = 0;
			else if (index >= Items.Count) index = Items.Count - 1;
			SelectedIndex = index;
			return index;
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// The finally block lets the base mouse-up run even if restarting the timeout throws.
			try
			{
				// When a item in a meunlist is selected. We want have to take this as
				// user activity.
				HmiForm.Shell.Access.RestartTimeout();
			}
			finally
			{
				base.OnMouseUp(e);
			}
		}
	}
}
