using System;
using System.Windows.Forms;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls
{
	/// <summary>
	/// Watches the instrument's clock on a remote HMI: when INSTRUMENT_TIME stands still for a whole check period,
	/// the instrument no longer communicates and the communication-lost dialog (AutoCloseForm) opens; the dialog
	/// closes itself once the clock runs again.
	/// </summary>
	public class CommunicationMonitor : IDisposable
	{
		/// <summary>
		/// Each tick compares against the value seen at the previous tick, so the dialog opens 5 to
		/// 10 s after the clock stops.
		/// </summary>
		const int CHECK_PERIOD_MS = 5000;

		private IHmiShell shell;
		private Tags.TagString instrumentTimeTag;
		private string lastInstrumentTime;
		private AutoCloseForm commLostForm;
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, so the form can be created and shown
		/// directly.
		/// </summary>
		private Timer checkTimer = new Timer();

		public CommunicationMonitor(IHmiShell shell)
		{
			this.shell = shell;
			instrumentTimeTag = shell.TagsManager.FindByName<Tags.TagString>("INSTRUMENT_TIME");
			lastInstrumentTime = instrumentTimeTag.Value;
			checkTimer.Interval = CHECK_PERIOD_MS;
			checkTimer.Tick += new EventHandler(checkTimer_Tick);
			checkTimer.Enabled = true;
		}

		private void checkTimer_Tick(object sender, EventArgs e)
		{
			string currentClock = instrumentTimeTag.Value;
			if (currentClock != lastInstrumentTime)
			{
				lastInstrumentTime = currentClock;
				return;
			}
			// Only one dialog at a time. Once it closes, the next stalled tick opens a new one.
			if (commLostForm != null && commLostForm.IsRunning)
			{
				return;
			}
			commLostForm = new AutoCloseForm(shell);
			commLostForm.Show();
		}

		public void Dispose()
		{
			checkTimer.Dispose();
		}
	}
}
