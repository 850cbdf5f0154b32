/*
 * Shows a screen that watches for a USB drive, asks TableUpload to search it for an update table
 * for the configured instrument family and model, and lets the operator install that table. USB
 * change events and TableUpload completion events move one state field, allowedOperation, through
 * scanning, found, blocked, absent, installing and finished. Each handler then calls
 * updateControls, which rebuilds the status labels and the Upload button from that state, the
 * stored file path and the last result. OnInitialize must run before any of this, because it
 * subscribes the handlers and reads the family and model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Library;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	public class USBTableUploadScreen : HmiUSBScreen
	{
		/// <summary>
		/// States of the screen; only UploadAllowed lets the button start an install, and Finished
		/// is read together with OperationResult to pick success or failure text.
		/// </summary>
		enum Operation: int
		{
			None,
			Scanning,
			Present,
			UploadAllowed,
			UploadDisAllowed,
			Installing,
			Finished
		}

		/// <summary>
		/// Last result from TableUpload, set by both the search and the install handlers;
		/// updateControls only inspects it in the Finished state.
		/// </summary>
		private TableUpload.Result OperationResult;
		/// <summary>
		/// Full path of the table found on the drive; it is passed unchanged to the install and
		/// shown shortened in the small status label.
		/// </summary>
		private String tableFile;
		private String tableVersion;

		private Operation allowedOperation = Operation.None;
		private String instFam;
		private String instModel;

		private IContainer components;
		private HmiRoundPanel pnlTabelVersions;
		private TagModifyWidget tagModifyWidget1;
		private HmiLabel lblTableVersions;
		private HmiRoundPanel pnlStatus;
		private HmiLabel lbStatus;
		private HmiButton btUploadTable;
		private HmiLabel lbStatusVal;
		private HmiLabel lbStatusValSmall;

		public USBTableUploadScreen(String title)
		 : base(title)
		{
			InitializeComponent();
			applySkin();

			// Help
			HelpTitle = Localizer.GetRequiredString("UsbUtilityHelpTitle");
			HelpText = Localizer.GetRequiredString("UsbUtilityHelp");
		}

		override public void OnInitialize()
		{
			// Calls from another thread re-run this method through Invoke, so control properties
			// are only touched on the UI thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnInitialize));
				return;
			}

			try
			{
				// Family and model are read once here and reused for every later search and
				// install.
				instFam = Configuration.Instance.InstrumentFamily;
				instModel = Configuration.Instance.InstrumentModel;

				base.OnInitialize();
				OnUSBChange += OnUsbActivity;
				TableUpload.OnLatestTableFindComplete += this.OnTableUpdate_Found;
				TableUpload.OnTableUpdateComplete += this.OnTableUpdate_Finished;
				OperationResult = default(TableUpload.Result);
				allowedOperation = Operation.None;

				btUploadTable.Text = Localizer.GetRequiredString("Upload");
				lblTableVersions.Text = String.Format("{0}:", Localizer.GetRequiredString("TableVersions"), ":");
				lbStatusValSmall.Text = Localizer.GetRequiredString("Idle");
				// The button stays disabled until a search reports a table that may be uploaded.
				btUploadTable.Enabled = false;
				tagModifyWidget1.OnInitialize();

				lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
				lbStatus.Visible = true;

				this.Invalidate();
			}
			catch (Exception e)
			{
				Shell.Log.Error(String.Format("Failed to initialize USB Table Upload screen [{0}]: {1}", this.Title, e.Message));
			}
			finally
			{
				base.OnInitialize();
			}
		}
		override public void OnGotFocus()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnGotFocus));
				return;
			}

			updateControls();

			base.OnGotFocus();
		}

		override public void OnLostFocus()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnLostFocus));
				return;
			}

			base.OnLostFocus();
		}

		private void applySkin()
		{
			if (Shell == null)
				return;

			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(applySkin));
				return;
			}

			HmiSkinner.Apply(this);
			HmiSkinner.Apply(pnlTabelVersions, SkinType.Light);
			HmiSkinner.Apply(pnlStatus, SkinType.Light);

			HmiSkinner.Apply(lbStatus, SkinType.Light);
			HmiSkinner.Apply(lbStatusVal, SkinType.Light);
			HmiSkinner.Apply(btUploadTable, SkinType.Light);
		}

		private void updateControls()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(updateControls));
				return;
			}

			// Reset the controls
			lbStatusValSmall.Visible = false;
			btUploadTable.Enabled = false;

			// Extract the file name without its path, extension and "_enc" suffix
			string strTableFile = "";
			// For a path ending in "...\T1_enc.tapitbl" with '\' as separator, the result is "T1";
			// a value with no separator leaves the name empty.
			if (tableFile != null && tableFile.Contains(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				strTableFile = tableFile.Substring(tableFile.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
			}
			strTableFile = strTableFile.Replace(".tapitbl", "");
			strTableFile = strTableFile.Replace("_enc", "");

			// Without a drive, the state is ignored and only the insert prompt shows; the None
			// state has no case, so lbStatusVal keeps its previous text.
			if (usbPresent)
			{
				switch (allowedOperation)
				{
					case Operation.UploadAllowed:
						lbStatusVal.Text = Localizer.GetRequiredString("UpdateTableFound");
						lbStatusValSmall.Visible = true;
						lbStatusValSmall.Text = strTableFile;
						btUploadTable.Enabled = true;
						break;

					case Operation.UploadDisAllowed:
						lbStatusValSmall.Visible = true;
						lbStatusVal.Text = Localizer.GetRequiredString("InvalidUpdateTableFound");
						lbStatusValSmall.Text = strTableFile;
						break;

					case Operation.Scanning:
						lbStatusVal.Text = Localizer.GetRequiredString("ScanningForUpdateTable") + "...";
						break;

					case Operation.Present:
						lbStatusVal.Text = Localizer.GetRequiredString("NoUpdateTableFound");
						break;

					case Operation.Installing:
						lbStatusValSmall.Visible = true;
						lbStatusVal.Text = Localizer.GetRequiredString("InstallingUpdateTable") + "...";
						lbStatusValSmall.Text = strTableFile;
						break;

					case Operation.Finished:
						if (OperationResult == TableUpload.Result.FileUpdateSucceeded)
						{
							lbStatusValSmall.Visible = true;
							lbStatusVal.Text = Localizer.GetRequiredString("InstalledUpdateTableSuccess");
							lbStatusValSmall.Text = strTableFile;
						}
						else
						{
							lbStatusValSmall.Visible = true;
							lbStatusVal.Text = Localizer.GetRequiredString("InstallUpdateTableFail");
							lbStatusValSmall.Text = strTableFile;
						}
						break;
				}
			}
			else
			{
				lbStatusVal.Text = Localizer.GetRequiredString("UsbInsertDrive");
			}
		}

		private void btUploadTable_Click(object sender, EventArgs e)
		{
			if (allowedOperation == Operation.UploadAllowed)
			{
				// The state leaves UploadAllowed before the call, so further clicks are ignored;
				// completion is reported later through OnTableUpdate_Finished.
				btUploadTable.Enabled = false;
				allowedOperation = Operation.Installing;
				TableUpload.PerformTableUpdateFromUSB(instFam, instModel, tableFile, Shell.Service.Tags);
				updateControls();
			}
		}

		private void OnUsbActivity(object sender, USBChangeEvent e)
		{
			// Every USB change discards the previous file, version and state, so removing the
			// drive falls back to None.
			allowedOperation = Operation.None;
			tableFile = "";
			tableVersion = "";

			if (usbPresent)
			{
				// When an update is reported, the state becomes Scanning and the search result
				// arrives later through OnTableUpdate_Found.
				if (TableUpload.IsTableUpdateAvailable(e.Directory, instFam, instModel))
				{
					allowedOperation = Operation.Scanning;
					TableUpload.GetMostRecentTableVersion(e.Directory, instFam, instModel);
				}
				else
				{
					allowedOperation = Operation.Present;
				}
			}
			updateControls();
		}

		private void OnTableUpdate_Found(object sender, TableUpload.TableUpdateEventArgs e)
		{
			this.OperationResult = e.Result;
			tableFile = e.FileName;
			tableVersion = e.Version;

			// FileNonExistant clears the file and shows no table, FileBlocked shows the file as
			// invalid, and Unknown keeps the current state while still storing the file name.
			switch (e.Result)
			{
				case TableUpload.Result.FileUpdateSucceeded:
					allowedOperation = Operation.UploadAllowed;
					break;

				case TableUpload.Result.FileNonExistant:
					tableFile = "";
					tableVersion = "";
					allowedOperation = Operation.Present;
					break;

				case TableUpload.Result.FileBlocked:
					allowedOperation = Operation.UploadDisAllowed;
					break;

				case TableUpload.Result.Unknown:
					break;
			}

			updateControls();
		}

		private void OnTableUpdate_Finished(object sender, TableUpload.TableUpdateEventArgs e)
		{
			this.OperationResult = e.Result;
			// Every result enters Finished; only FileUpdateSucceeded is shown as success.
			allowedOperation = Operation.Finished;
			updateControls();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a version panel, whose read-only tag widget shows CONC_LINEARIZER_VERSION, and a
		/// status panel, whose labels and Upload button are wired to btUploadTable_Click; layout is
		/// suspended until all children are added.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlTabelVersions = new HmiRoundPanel();
			this.lblTableVersions = new HmiLabel();
			this.tagModifyWidget1 = new TagModifyWidget();
			this.pnlStatus = new HmiRoundPanel();
			this.lbStatus = new HmiLabel();
			this.btUploadTable = new HmiButton();
			this.lbStatusVal = new HmiLabel();
			this.lbStatusValSmall = new HmiLabel();
			this.pnlTabelVersions.SuspendLayout();
			this.pnlStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTabelVersions
			// 
			this.pnlTabelVersions.BorderColor = System.Drawing.Color.Black;
			this.pnlTabelVersions.Controls.Add(this.lblTableVersions);
			this.pnlTabelVersions.Controls.Add(this.tagModifyWidget1);
			this.pnlTabelVersions.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
			this.pnlTabelVersions.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.pnlTabelVersions.Location = new System.Drawing.Point(10, 15);
			this.pnlTabelVersions.Name = "pnlTabelVersions";
			this.pnlTabelVersions.Radius = 15;
			this.pnlTabelVersions.Size = new System.Drawing.Size(569, 298);
			// 
			// lblTableVersions
			// 
			this.lblTableVersions.AutoTrim = HmiLabel.TrimType.TrimOff;
			this.lblTableVersions.BackColor = System.Drawing.Color.Transparent;
			this.lblTableVersions.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lblTableVersions.Location = new System.Drawing.Point(4, 7);
			this.lblTableVersions.Name = "lblTableVersions";
			this.lblTableVersions.Size = new System.Drawing.Size(218, 37);
			this.lblTableVersions.Text = "Table Versions:";
			this.lblTableVersions.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// tagModifyWidget1
			// 
			this.tagModifyWidget1.Colorize = false;
			this.tagModifyWidget1.ForceReadOnly = true;
			this.tagModifyWidget1.Location = new System.Drawing.Point(4, 50);
			this.tagModifyWidget1.Name = "tagModifyWidget1";
			this.tagModifyWidget1.NamePercentSpace = 60D;
			this.tagModifyWidget1.ShowDark = true;
			this.tagModifyWidget1.Size = new System.Drawing.Size(554, 25);
			this.tagModifyWidget1.TabIndex = 0;
			this.tagModifyWidget1.tagName = "CONC_LINEARIZER_VERSION";
			this.tagModifyWidget1.ValuePercentSpace = 40D;
			// 
			// pnlStatus
			// 
			this.pnlStatus.BorderColor = System.Drawing.Color.Black;
			this.pnlStatus.Controls.Add(this.lbStatus);
			this.pnlStatus.Controls.Add(this.btUploadTable);
			this.pnlStatus.Controls.Add(this.lbStatusVal);
			this.pnlStatus.Controls.Add(this.lbStatusValSmall);
			this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
			this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.pnlStatus.Location = new System.Drawing.Point(10, 319);
			this.pnlStatus.Name = "pnlStatus";
			this.pnlStatus.Radius = 15;
			this.pnlStatus.Size = new System.Drawing.Size(569, 73);
			// 
			// lbStatus
			// 
			this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
			this.lbStatus.BackColor = System.Drawing.Color.Transparent;
			this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbStatus.Location = new System.Drawing.Point(0, 5);
			this.lbStatus.MarginLeftRight = 0;
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(115, 58);
			this.lbStatus.Text = "Status:";
			this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btUploadTable
			// 
			this.btUploadTable.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btUploadTable.DisabledBackColor = System.Drawing.Color.Empty;
			this.btUploadTable.DisabledColor = System.Drawing.Color.Empty;
			this.btUploadTable.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btUploadTable.Location = new System.Drawing.Point(456, 9);
			this.btUploadTable.Name = "btUploadTable";
			this.btUploadTable.Size = new System.Drawing.Size(105, 54);
			this.btUploadTable.TabIndex = 3;
			this.btUploadTable.Text = "Upload";
			this.btUploadTable.TextMarginLeft = 1;
			this.btUploadTable.TextMarginRight = 1;
			this.btUploadTable.Click += new System.EventHandler(this.btUploadTable_Click);
			// 
			// lbStatusVal
			// 
			this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
			this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
			this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbStatusVal.Location = new System.Drawing.Point(115, 1);
			this.lbStatusVal.MarginTopBottom = 0;
			this.lbStatusVal.Name = "lbStatusVal";
			this.lbStatusVal.Size = new System.Drawing.Size(320, 34);
			this.lbStatusVal.Text = "Idle";
			this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbStatusValSmall
			// 
			this.lbStatusValSmall.AutoTrim = HmiLabel.TrimType.TrimOff;
			this.lbStatusValSmall.BackColor = System.Drawing.Color.Transparent;
			this.lbStatusValSmall.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lbStatusValSmall.Location = new System.Drawing.Point(115, 34);
			this.lbStatusValSmall.MarginTopBottom = 0;
			this.lbStatusValSmall.Name = "lbStatusValSmall";
			this.lbStatusValSmall.Size = new System.Drawing.Size(320, 34);
			this.lbStatusValSmall.Text = "Idle";
			this.lbStatusValSmall.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// USBTableUploadScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.pnlStatus);
			this.Controls.Add(this.pnlTabelVersions);
			this.Name = "USBTableUploadScreen";
			this.Size = new System.Drawing.Size(597, 393);
			this.pnlTabelVersions.ResumeLayout(false);
			this.pnlStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
