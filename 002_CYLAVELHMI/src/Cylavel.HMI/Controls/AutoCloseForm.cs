/*
 * Shows a topmost dialog while communication with the instrument is lost, and closes it once the
 * instrument clock moves again. On Load it records the current INSTRUMENT_TIME value as a
 * baseline, appends a line to a log file in the temp folder, and starts a one-second thread-pool
 * timer. Each tick compares the tag with the baseline; the first tick that sees a change stops the
 * timer and closes the form on the UI thread. However the form closes, the Closing handler logs
 * the time and calls Application.Exit if the clock still has not moved.
 */
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls
{
	public class AutoCloseForm : Form
	{
		/// <summary>
		/// The log file is LOG_FILENAME inside this folder, appended to by WriteToDebugFile.
		/// </summary>
		static readonly string LOG_FOLDER = Configuration.TempFolder;
		const string LOG_FILENAME = @"NVR_Log.txt";

		/// <summary>
		/// Baseline clock value captured on Load, compared with the live tag on every tick and
		/// again on closing.
		/// </summary>
		private string initialInstrumentTime;
		private System.Threading.Timer checkTimer;
		/// <summary>
		/// Set by the first tick that sees a clock change, so any later tick does nothing.
		/// </summary>
		private bool closingInitiated;
		private Tags.TagString instrumentTimeTag;
		private IHmiShell shell;
		private bool isRunning;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblMessageText;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// True from Load until the Closing handler has run once.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				return isRunning;
			}
		}
		public AutoCloseForm(IHmiShell shell)
		{
			this.InitializeComponent();
			this.shell = shell;
			instrumentTimeTag = shell.TagsManager.FindByName<Tags.TagString>("INSTRUMENT_TIME");
			isRunning = false;
		}

		private void AutoCloseForm_Load(object sender, System.EventArgs e)
		{
			isRunning = true;
			Text = Common.Localizer.GetRequiredString("CommunicationLostTitle");
			lblMessageText.Text = Common.Localizer.GetRequiredString("CommunicationLostMessageLine1") + System.Environment.NewLine + Common.Localizer.GetRequiredString("CommunicationLostMessageLine2");
			initialInstrumentTime = instrumentTimeTag.Value;
			closingInitiated = false;
			try
			{
				if (!Directory.Exists(LOG_FOLDER))
				{
					Directory.CreateDirectory(LOG_FOLDER);
				}
				//Write Current InstrumentTime to File
				WriteToDebugFile(string.Format("Communication Error at {0}", initialInstrumentTime));
			}
			catch (System.Exception)
			{
				//swallow any exceptions. Just still proceed with normal functionalities of form 
			}

			// The first tick comes 1000 ms after Load and then every 1000 ms, on a thread-pool
			// thread rather than the UI thread, which is why CloseForm marshals.
			checkTimer = new System.Threading.Timer(closeFormIfClockHasUpdated, null, 1000, 1000);
		}

		private bool clockHasUpdated()
		{
			string currentClock = instrumentTimeTag.Value;

			// Surrounding whitespace is ignored, so "12:00:01 " and "12:00:01" count as unchanged;
			// each call that finds a change writes a log line.
			bool clockUpdated = string.Compare(initialInstrumentTime.Trim(), currentClock.Trim()) != 0;
			if (clockUpdated)
			{
				WriteToDebugFile(string.Format("Clock started updating again at {0}. Initiating auto-closing form", currentClock));
			}
			return clockUpdated;
		}

		private void closeFormIfClockHasUpdated(object stateInfo)
		{
			if (clockHasUpdated() && !closingInitiated)
			{
				//Stop checking timer thread
				closingInitiated = true;
				// Further callbacks are stopped before the timer is disposed and the field
				// cleared.
				checkTimer.Change(Timeout.Infinite, Timeout.Infinite);
				checkTimer.Dispose();
				checkTimer = null;

				//Close Form. 
				this.CloseForm();
			}
		}
		private void CloseForm()
		{
			// Re-enters itself through Invoke so Close always runs on the thread that owns the
			// form.
			if (this.InvokeRequired)
			{
				this.Invoke(new Common.MethodInvoker(() =>
				{
					this.CloseForm();
				}));
				return;
			}
			this.Close();
		}

		private void AutoCloseForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A Closing raised off the UI thread is replayed on it, with the same arguments.
			if (this.InvokeRequired)
			{
				this.Invoke(new Common.MethodInvoker(() =>
				{
					AutoCloseForm_Closing(sender, e);
				}));
				return;
			}
			if (!isRunning)
			{
				return; // Mono's Application.Exit raises Closing again on this form: the closing has run already
			}

			isRunning = false;
	
			WriteToDebugFile(string.Format(@"Form closed at {0}", System.DateTime.Now.ToString()));
			// If the clock has moved, only this dialog closes; if not (for example the user
			// pressed OK while the link is still down), the whole application exits.
			if (!clockHasUpdated())
			{
				//If the clock was indeed set in sleep mode, then Application.Exit.
				Application.Exit();
			}
		}
		/// <summary>
		/// Opens the file in append mode for each message and closes it again; any I/O error is
		/// ignored so logging can never stop the form.
		/// </summary>
		private void WriteToDebugFile(string message)
		{
			try
			{
				string fullpath = Path.Combine(LOG_FOLDER, LOG_FILENAME);

				using (StreamWriter writer = new StreamWriter(fullpath, true))
				{
					writer.WriteLine(message);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only closes the form; the Closing handler decides whether the application also exits.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblMessageText = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessageText
			// 
			this.lblMessageText.Font = new Font("Tahoma", 14F, FontStyle.Regular);
			this.lblMessageText.Location = new Point(13, 13);
			this.lblMessageText.Name = "lblMessageText";
			this.lblMessageText.Size = new Size(457, 101);
			this.lblMessageText.Text = "The instrument is no longer communicating to NVR. Please verify that the instrument is still up and running, close all windows and relaunch the instrument.";
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(359, 131);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(101, 43);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// AutoCloseForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(482, 192);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblMessageText);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoCloseForm";
			this.Text = "Communication Lost";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.AutoCloseForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AutoCloseForm_Closing);
			this.ResumeLayout(false);
		}
	}
}
