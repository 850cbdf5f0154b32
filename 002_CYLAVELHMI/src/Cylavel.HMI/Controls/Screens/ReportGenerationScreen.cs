/*
 * A screen that lets the operator pick a report configuration file and have a report generated and
 * uploaded to a USB drive, driven through two enum tags. Pressing Download writes
 * GENERATE_AND_UPLOAD to the command tag, and that tag's change handler calls
 * ReportGeneration.GenerateReport with the chosen file's path under the config folder's "report"
 * subfolder. Changes to the state tag reset the command to NONE once work is no longer active, and
 * they refresh the buttons and status text. USB attach and detach notifications set usbPresent,
 * which gates every other display decision. OnInitialize must run first to look up the tags and
 * monitor; the handlers are subscribed in OnGotFocus and removed in OnLostFocus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using OpenNETCF.WindowsCE;
using System.ComponentModel;
using System.Windows.Forms;
using Cylavel.Tags;
using Cylavel.Library;
using Cylavel.Common;
using Path = System.IO.Path;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ReportGenerationScreen : HmiScreen
    {
        /// <summary>
        /// Platform USB monitor obtained in OnInitialize; its notifications are consumed only
        /// between OnGotFocus and OnLostFocus.
        /// </summary>
        private DeviceStatusMonitor usbMon;
        /// <summary>
        /// Directory of the attached drive, set by the attach notification or by isUsbDrivePresent.
        /// </summary>
        private DirectoryInfo usbDi;
        /// <summary>
        /// Cleared on every focus gain and loss, so after gaining focus the screen asks for a drive
        /// until a notification reports an attached "USB Storage" device.
        /// </summary>
        private bool usbPresent;
        /// <summary>
        /// Command tag; this screen writes GENERATE_AND_UPLOAD, CANCEL and NONE to it.
        /// </summary>
        private TagEnum reportGenCmdTag;
        /// <summary>
        /// State tag whose values IDLE, GENERATING, UPLOADING, SUCCESS, FAILED and NO_ROOM choose
        /// the progress display in updateReportGenerationControls.
        /// </summary>
        private TagEnum reportGenStateTag;
        private TagEnum systemTimeFormatTag;
        private TagString datalogTimeFormatTag;
        private Operation nextOperation;
        /// <summary>
        /// Chooses the branch taken by updateControls: Generate and Download show tag-driven
        /// progress, while None, Done and Cancel show the default screen.
        /// </summary>
        private Operation currentOperation;
        private ReportGeneration reportGenerationModule;
        // The report configuration file that the user selected.
        private String selectedConfigurationFile;

        private IContainer components;
        private HmiButton btReportConfigurationFile;
        private HmiLabel lblReportConfigurationFile;
        private HmiRoundPanel pnlStatus;
        private HmiButton btDownload;
        private HmiLabel lbStatus;
        private HmiLabel lbStatusVal;
        private HmiButton btCancelOrDone;

        private enum Operation
        {
            None,
            Download,
            Generate,
            Cancel,
            Done,
        }

        /// <summary>
        /// The skin is applied after InitializeComponent because applySkin styles controls that
        /// only exist once it has run.
        /// </summary>
        public ReportGenerationScreen(string title)
            : base(title)
        {
            InitializeComponent();

            // Apply our skin.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("UsbUtilityHelpTitle");
            HelpText = Localizer.GetRequiredString("UsbUtilityHelp");
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. A failure is logged rather than rethrown, and the
        /// finally block still calls base.OnInitialize; any tag or monitor not yet assigned stays
        /// null, and OnGotFocus skips null ones.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();
                reportGenCmdTag = Shell.TagsManager.FindByName<TagEnum>("REPORT_GENERATION_UPLOAD_CONTROL");
                reportGenStateTag = Shell.TagsManager.FindByName<TagEnum>("REPORT_GENERATION_UPLOAD_STATE");
                systemTimeFormatTag = Shell.TagsManager.FindByName<TagEnum>("SYSTEM_TIME_FORMAT");
                datalogTimeFormatTag = Shell.TagsManager.FindByName<TagString>("DATALOG_TIME_FORMAT");

                lblReportConfigurationFile.Text = Localizer.GetRequiredString("ReportConfigurationFile");
                lblReportConfigurationFile.Visible = true;

                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                lbStatus.Visible = true;

                lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                lbStatusVal.Visible = true;

                btDownload.Text = Localizer.GetRequiredString("Download");
                btDownload.Enabled = false;

                btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                btCancelOrDone.Enabled = false;

                // Empty until OnGotFocus picks a file from the report folder.
                selectedConfigurationFile = "";
                reportGenerationModule = new ReportGeneration(Shell.Service);

                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize USB Utility screen [{0}]: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Every focus gain restarts with no operation and no drive, so state left over
                // from an earlier visit does not carry into the display.
                currentOperation = Operation.None;
                nextOperation = Operation.None;
                usbPresent = false;

                if (usbMon != null)
                {
                    usbMon.DeviceNotification += OnUsbMon_Notification;
                    usbMon.StartStatusMonitoring();
                }

                if (reportGenCmdTag != null)
                {
                    reportGenCmdTag.OnTagValueChange += OnReportGenerateCommand_Changed;
                }

                if (reportGenStateTag != null)
                {
                    reportGenStateTag.OnTagValueChange += OnReportGenerationState_Changed;
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }

            // Zero files disables the selector and shows a placeholder with an empty selection.
            // One file disables it but shows that file. More than one enables it and preselects
            // the first entry GetFiles returned; for example, with two files the first listed is
            // shown and used.
            List<String> reportConfigurationFiles = getReportConfigurationFilelist();
            switch (reportConfigurationFiles.Count)
            {
                 case 0:
                    btReportConfigurationFile.Enabled = false;
                    btReportConfigurationFile.Text = String.Format("<{0}>",Localizer.GetRequiredString("NoConfigFile"));
                    selectedConfigurationFile = "";
                    break;
                 case 1:
                    btReportConfigurationFile.Enabled = false;
                    // The button shows only the file name, while the field keeps the full path for
                    // OnReportGenerateCommand_Changed.
                    btReportConfigurationFile.Text = Path.GetFileName(reportConfigurationFiles[0]);
                    selectedConfigurationFile = reportConfigurationFiles[0];
                    break;
                default:
                    btReportConfigurationFile.Enabled = true;
                    btReportConfigurationFile.Text = Path.GetFileName(reportConfigurationFiles[0]);
                    selectedConfigurationFile = reportConfigurationFiles[0];
                    break;
            }

            updateControls();
            base.OnGotFocus();
        }

        /// <summary>
        /// Unsubscribing and stopping the monitor here means tag and USB events no longer update
        /// this screen while it is hidden.
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                usbPresent = false;

                if (usbMon != null)
                {
                    usbMon.DeviceNotification -= OnUsbMon_Notification;
                    usbMon.StopStatusMonitoring();
                }

                if (reportGenCmdTag != null)
                {
                    reportGenCmdTag.OnTagValueChange -= OnReportGenerateCommand_Changed;
                }

                if (reportGenStateTag != null)
                {
                    reportGenStateTag.OnTagValueChange -= OnReportGenerationState_Changed;
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }

            base.OnLostFocus();
        }

        private void applySkin()
        {
            // Don't try to apply a skin if we're in design mode. It will always fail.
            if (Shell == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Change how the control is painted to remove black lines from around it.
            HmiSkinner.Apply(this);

            // Controls and panels
            HmiSkinner.Apply(pnlStatus, SkinType.Light);

            // Labels
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);

            // Buttons
            HmiSkinner.Apply(btDownload, SkinType.Light);
            HmiSkinner.Apply(btCancelOrDone, SkinType.Light);
        }

        // Update the various controls according to the current state of things.
        private void updateControls()
        {
            // Marshals to the UI thread, because callers include tag and USB notification
            // handlers.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateControls));
                return;
            }

            // Without a drive the operation state is ignored and the screen just asks for one.
            if (!usbPresent)
            {
                showDefaultScreen(false);
                return;
            }

            switch (currentOperation)
            {
                case Operation.None:
                    showDefaultScreen(true);
                    break;
                case Operation.Generate:
                    updateReportGenerationControls();
                    break;
                case Operation.Download:
                    updateReportGenerationControls();
                    break;
                case Operation.Done:
                    showDefaultScreen(true);
                    break;
                case Operation.Cancel:
                    showDefaultScreen(true);
                    break;
            }
        }

        /// <summary>
        /// The parameter hides the usbPresent field, so only the argument decides which branch
        /// runs.
        /// </summary>
        private void showDefaultScreen(bool usbPresent)
        {
            if (usbPresent)
            {
                btDownload.Enabled = true;
                lbStatusVal.Text = Localizer.GetRequiredString("UsbDriveDetected");
                btCancelOrDone.Enabled = false;
                btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
            }
            else
            {
                lbStatusVal.Visible = true;
                btDownload.Enabled = false;
                lbStatusVal.Text = Localizer.GetRequiredString("UsbInsertDrive");
                btCancelOrDone.Enabled = false;
                btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
            }
        }

        // Update the controls when in the middle of a report generation/download operation.
        private void updateReportGenerationControls()
        {
            // Only reached through updateControls, so it runs on the UI thread. A state value not
            // listed leaves the controls as they were, and IDLE leaves the status text unchanged.
            // For example, right after Download sets Generate while the state is still IDLE,
            // Download is disabled and the second button reads Done.
            lbStatusVal.Visible = true;

            switch (reportGenStateTag.ValueStr)
            {
                case "IDLE":
                    btDownload.Enabled = false;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    break;
                case "GENERATING":
                    btDownload.Enabled = false;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = string.Format("{0}...", Localizer.GetRequiredString("Generating"));
                    break;
                case "UPLOADING":
                    btDownload.Enabled = false;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = string.Format("{0}...", Localizer.GetRequiredString("Downloading"));
                    break;
                // SUCCESS, FAILED and NO_ROOM re-enable Download so another report can be started
                // without leaving the screen.
                case "SUCCESS":
                    btDownload.Enabled = true;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = string.Format("{0}...", Localizer.GetRequiredString("DownloadSuccessful"));
                    break;
                case "FAILED":
                    btDownload.Enabled = true;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = string.Format("{0}...", Localizer.GetRequiredString("DownloadFailed"));
                    break;
                case "NO_ROOM":
                    btDownload.Enabled = true;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("InsufficientDiskSpace");
                    break;
            }
        }

        // Check to see if there's a USB Drive attached.
        private bool isUsbDrivePresent()
        {
            // Looks in the parent directory of the USB folder for a subfolder named exactly "USB
            // Storage" (a case-sensitive match) and records it in usbDi.
            DirectoryInfo rootDir = new DirectoryInfo(Path.GetDirectoryName(Configuration.UsbFolder));

            foreach(DirectoryInfo dir in rootDir.GetDirectories())
            {
                if ("USB Storage".Equals(dir.Name))
                {
                    usbDi = dir;
                    return true;
                }
            }

            return false;
        }

        #region Event handlers

        // The "Download" button was clicked.
        private void btDownload_Click(object sender, EventArgs e)
        {
            // The operation is set before the tag write, so the refresh below already shows
            // progress. The command tag's change handler reacts to this value by starting
            // generation.
            currentOperation = Operation.Generate;
            reportGenCmdTag.ValueStr = "GENERATE_AND_UPLOAD";
            updateControls();
        }

        // The "Cancel" or "Done" button was clicked.
        private void btCancelOrDone_Click(object sender, EventArgs e)
        {
            // Mode is read from the button caption, which is always set from the same localized
            // "Done" and "Cancel" strings, so the comparison matches.
            bool doneClicked = btCancelOrDone.Text == Localizer.GetRequiredString("Done");
            bool cancelClicked = btCancelOrDone.Text == Localizer.GetRequiredString("Cancel");

            if (doneClicked)
            {
                // The tags are reset to NONE and IDLE only if work was started from this screen;
                // otherwise Done just returns to the default display.
                if ((currentOperation == Operation.Download) || (currentOperation == Operation.Generate))
                {
                    reportGenCmdTag.ValueStr = "NONE";
                    reportGenStateTag.ValueStr = "IDLE";
                }

                currentOperation = Operation.Done;
                nextOperation = Operation.None;
                updateControls();
            }
            else if (cancelClicked)
            {
                // Cancel acts only during Generate or Download; in any other state the click does
                // nothing.
                switch (currentOperation)
                {
                    case Operation.Generate:
                    case Operation.Download:
                        reportGenCmdTag.ValueStr = "CANCEL";
                        nextOperation = Operation.Cancel;
                        updateControls();
                        break;
                }
            }
        }

        // The "ReportGenerationUploadState" tag value changed.
        private void OnReportGenerationState_Changed(object sender, TagEventArgs e)
        {
            // Any state other than UPLOADING or GENERATING, such as SUCCESS, FAILED, NO_ROOM or
            // IDLE, returns the command tag to NONE.
            if (!("UPLOADING".Equals(reportGenStateTag.ValueStr))
                &&
                (!("GENERATING").Equals(reportGenStateTag.ValueStr)))
            {
                reportGenCmdTag.ValueStr = "NONE";
            }

            updateControls();
        }

        // The "ReportGenerationUploadControl" tag value changed.
        private void OnReportGenerateCommand_Changed(object sender, TagEventArgs e)
        {
            // Only GENERATE_AND_UPLOAD starts work; NONE and CANCEL take no action here.
            string reportGenCmd = e.Tag.ValueStr;
            string cfgFileFullPath;
            switch (reportGenCmd)
            {
                case "NONE":
                    break;
                case "GENERATE_AND_UPLOAD":
                    // selectedConfigurationFile holds a full path when chosen in OnGotFocus and a
                    // bare name when chosen in the editor. Path.Combine returns its second
                    // argument when that argument is rooted, so both forms resolve to the same
                    // file in the report folder.
                    cfgFileFullPath = Path.Combine(Path.Combine(Configuration.ConfigFolder, "report"), selectedConfigurationFile);
                    reportGenerationModule.GenerateReport(cfgFileFullPath, true);
                    break;
                case "CANCEL":
                    break;
            }
        }

        private void OnUsbMon_Notification(object sender, DeviceNotificationArgs e)
        {
            // Notifications for other device names are ignored and trigger no refresh.
            if ("USB Storage".Equals(e.DeviceName))
            {
                if (e.DeviceAttached)
                {
                    try
                    {
                        // If building the DirectoryInfo throws, the drive is treated as absent.
                        usbDi = new DirectoryInfo(Configuration.UsbFolder);
                        usbPresent = true;
                    }
                    catch
                    {
                        usbPresent = false;
                    }
                }
                else
                {
                    usbPresent = false;
                }

                updateControls();
            }
        }

        // Let the user select from a list of report configurations
        private void btReportConfigurationFileSelect_Click(object sender, EventArgs e)
        {
            //1: Generate a list of the report configurations that are available.
            List<EnumItem> filList = new List<EnumItem>();
            // Builds a temporary enum tag of the file names and preselects the name currently on
            // the button. Shell.ShowEditor returns the chosen string, which becomes both the
            // selection and the button caption.
            List<String>fileList = getReportConfigurationFilelist();
            foreach (String f in fileList)
            {
                filList.Add(new EnumItem(Path.GetFileName(f)));
            }

            TagEnum.Properties props = new TagEnum.Properties();
            props.Enums = filList;
            TagEnum reportfileSelectTag = new TagEnum("REPORT_CONFIG_FILE_SELECT", props);
            reportfileSelectTag.ValueStr = btReportConfigurationFile.Text;

            selectedConfigurationFile = Shell.ShowEditor(reportfileSelectTag);
            btReportConfigurationFile.Text = selectedConfigurationFile;
        }

        /// <summary>
        /// Returns the full paths of all files in the report subfolder of the config folder, with
        /// no extension filter, and an empty list when the folder is missing.
        /// </summary>
        private List<String> getReportConfigurationFilelist()
        {
            List<String> reportConfigFilelist = new List<string>();
            string reportConfigExportFolder = Path.Combine(Configuration.ConfigFolder, "report");
            if (Directory.Exists(reportConfigExportFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(reportConfigExportFolder);
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo f in files)
                {
                    reportConfigFilelist.Add(f.FullName);
                }
            }
            return reportConfigFilelist;
        }

        #endregion

        /// <summary>
        /// Disposes the designer component container before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: pnlStatus holds the status labels and both action buttons. The texts
        /// set here are replaced with localized strings in OnInitialize and OnGotFocus.
        /// </summary>
        private void InitializeComponent()
        {
            this.btReportConfigurationFile = new HmiButton();
            this.lblReportConfigurationFile = new HmiLabel();
            this.pnlStatus = new HmiRoundPanel();
            this.btDownload = new HmiButton();
            this.lbStatus = new HmiLabel();
            this.lbStatusVal = new HmiLabel();
            this.btCancelOrDone = new HmiButton();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // btReportConfigurationFile
            // 
            this.btReportConfigurationFile.DialogResult = DialogResult.None;
            this.btReportConfigurationFile.DisabledBackColor = Color.Empty;
            this.btReportConfigurationFile.DisabledColor = Color.Empty;
            this.btReportConfigurationFile.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btReportConfigurationFile.Location = new Point(312, 82);
            this.btReportConfigurationFile.Name = "btReportConfigurationFile";
            this.btReportConfigurationFile.Size = new Size(244, 63);
            this.btReportConfigurationFile.TabIndex = 11;
            this.btReportConfigurationFile.Text = "Report #1";
            this.btReportConfigurationFile.TextMarginLeft = 1;
            this.btReportConfigurationFile.TextMarginRight = 1;
            this.btReportConfigurationFile.Click += new EventHandler(this.btReportConfigurationFileSelect_Click);
            // 
            // lblReportConfigurationFile
            // 
            this.lblReportConfigurationFile.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblReportConfigurationFile.BackColor = Color.Transparent;
            this.lblReportConfigurationFile.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lblReportConfigurationFile.Location = new Point(23, 74);
            this.lblReportConfigurationFile.Name = "lblReportConfigurationFile";
            this.lblReportConfigurationFile.Size = new Size(283, 80);
            this.lblReportConfigurationFile.Text = "Report Configuration File:";
            this.lblReportConfigurationFile.TextAlignHorizontal = StringAlignment.Far;
            this.lblReportConfigurationFile.TextAlignVertical = StringAlignment.Center;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = Color.Black;
            this.pnlStatus.Controls.Add(this.btDownload);
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.Controls.Add(this.btCancelOrDone);
            this.pnlStatus.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlStatus.GradientBackground.Color4 = Color.Silver;
            this.pnlStatus.Location = new Point(14, 290);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new Size(569, 78);
            // 
            // btDownload
            // 
            this.btDownload.DialogResult = DialogResult.None;
            this.btDownload.DisabledBackColor = Color.Empty;
            this.btDownload.DisabledColor = Color.Empty;
            this.btDownload.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDownload.Location = new Point(340, 13);
            this.btDownload.Name = "btDownload";
            this.btDownload.Size = new Size(116, 54);
            this.btDownload.TabIndex = 2;
            this.btDownload.Text = "Download";
            this.btDownload.Click += new EventHandler(this.btDownload_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = Color.Transparent;
            this.lbStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatus.Location = new Point(4, 10);
            this.lbStatus.MarginLeftRight = 0;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(83, 58);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = StringAlignment.Far;
            this.lbStatus.TextAlignVertical = StringAlignment.Center;
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = Color.Transparent;
            this.lbStatusVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatusVal.Location = new Point(93, 6);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new Size(241, 68);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = StringAlignment.Center;
            // 
            // btCancelOrDone
            // 
            this.btCancelOrDone.DialogResult = DialogResult.None;
            this.btCancelOrDone.DisabledBackColor = Color.Empty;
            this.btCancelOrDone.DisabledColor = Color.Empty;
            this.btCancelOrDone.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btCancelOrDone.Location = new Point(462, 13);
            this.btCancelOrDone.Name = "btCancelOrDone";
            this.btCancelOrDone.Size = new Size(96, 54);
            this.btCancelOrDone.TabIndex = 3;
            this.btCancelOrDone.Text = "Cancel";
            this.btCancelOrDone.TextMarginLeft = 1;
            this.btCancelOrDone.TextMarginRight = 1;
            this.btCancelOrDone.Click += new EventHandler(this.btCancelOrDone_Click);
            // 
            // ReportGenerationScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.btReportConfigurationFile);
            this.Controls.Add(this.lblReportConfigurationFile);
            this.Name = "ReportGenerationScreen";
            this.Size = new Size(597, 393);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
