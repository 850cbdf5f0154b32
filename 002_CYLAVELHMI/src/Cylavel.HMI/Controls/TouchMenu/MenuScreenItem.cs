/*
 * Shows one menu screen as a list row: its label as the text, its status message as the sub-text
 * and its status icon on the right. The row stays current because the constructor subscribes to
 * the screen's OnScreenStatusChanged and Dispose unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.HMI.Menu;

namespace Cylavel.HMI.Controls.TouchMenu
{
	/*
	 * A menu-screen-item displays the label of its screen,
	 * the status message of the screen as sub-text and
	 * the status icon of the screen.
	 */
	internal class MenuScreenItem : TouchMenuItem
	{
		public MenuScreenItem(TouchListBox box, HmiMenuScreen screen) : base(box)
		{ 
			_menu = screen;
			Text = _menu.Label;
			ShowLeftIcon = false;
			// The current status is applied before subscribing. An icon load failure here throws
			// ApplicationException out of the constructor, while later failures are caught and
			// logged by screenStatusChanged.
			updateStatusMessage(_menu.Screen.StatusMessage, _menu.Screen.StatusIcon);
			_menu.Screen.OnScreenStatusChanged += screenStatusChanged;
		}
		private HmiMenuScreen _menu;
		public override HmiMenuItem MenuItem { get { return _menu; } }

		public override void Dispose()
		{
			try
			{
				_menu.Screen.OnScreenStatusChanged -= screenStatusChanged;
			}
			finally
			{
				base.Dispose();
			}
		}

		private void updateStatusMessage(string message, HmiIcon.Type icon)
		{
			// A null or empty message hides the sub-text, and HmiIcon.Type.None hides the right
			// icon.
			if (String.IsNullOrEmpty(message))
			{
				SubText = string.Empty;
				ShowSubText = false;
			}
			else
			{
				SubText = message;
				ShowSubText = true;
			}

			if (icon == HmiIcon.Type.None)
			{
				RightIcon = null;
				ShowRightIcon = false;
			}
			else
			{
				try
				{
					RightIcon = Shell.GetAlphaIcon(icon);
					ShowRightIcon = true;
				}
				catch (Exception e)
				{
					throw new ApplicationException(string.Format("loading icon: {0}", e.Message));
				}
			}
			Update();

		}

		private void screenStatusChanged(object sender, HmiScreen.StatusChangedEventArgs args)
		{
			try
			{
				updateStatusMessage(args.Message, args.Icon);
			}
			catch (Exception e)
			{
				Shell.Log.Error(string.Format("Failed updating menu-screen: {0}", e.Message));
			}
		}


	}
}
