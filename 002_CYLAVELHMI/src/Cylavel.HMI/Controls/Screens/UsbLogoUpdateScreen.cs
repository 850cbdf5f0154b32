/*
 * Copies a shell logo or full logo image from a USB drive through an UploadLogoFiles module and
 * shows the progress. OnInitialize gets the USB monitor and creates the module, so it must run
 * before OnGotFocus. OnGotFocus subscribes to USB notifications and upload-complete events, and
 * OnLostFocus removes them. USB notifications set usbPresent and usbDi, the Start buttons set
 * uploadLogoState and start an upload, and the completion handlers map the result back into
 * uploadLogoState. Each of these steps ends in updateControls, which turns the shared state into
 * button enablement and status text.
 */
using System;
using System.Drawing;
using Cylavel.Tags;
using System.IO;
using Cylavel.Common;
using Cylavel.Library;
using System.Windows.Forms;
using System.ComponentModel;
using OpenNETCF.WindowsCE;
using Microsoft.Win32;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class UsbLogoUpdateScreen : HmiScreen
    {
        /// <summary>
        /// Written into boxInfo by OnInitialize, replacing the text set by the designer.
        /// </summary>
        private const string TO_LOCALIZE_INSTRUCTIONS = "Insert USB with the logo file(s) in root folder. Click 'Start' to upload the appropriate logo file. " +
                                                         "Restart instrument to take effect.";
        private const string TO_LOCALIZE_UPLOAD_SHELL_LOGO = "Upload Shell Logo";
        private const string TO_LOCALIZE_UPLOAD_FULL_LOGO = "Upload Full Logo";
        private const string TO_LOCALIZE_START = "Start";
        private const string TO_LOCALIZE_STATUS_IDLE = "Press Start to Upload";
        private const string TO_LOCALIZE_STATUS_CANCELLED = "Logo Upload Cancelled";
        private const string TO_LOCALIZE_STATUS_UPLOADING_SHELL_LOGO = "Uploading Shell Logo...";
        private const string TO_LOCALIZE_STATUS_UPLOADING_FULL_LOGO = "Uploading Full Logo...";
        private const string TO_LOCALIZE_STATUS_SHELL_LOGO_UPLOAD_FAILED = "Shell Logo Upload Failed";
        private const string TO_LOCALIZE_STATUS_FULL_LOGO_UPLOAD_FAILED = "Full Logo Upload Failed";
        private const string TO_LOCALIZE_STATUS_SHELL_LOGO_UPLOAD_SUCCESS = "Shell Logo Upload Success";
        private const string TO_LOCALIZE_STATUS_FULL_LOGO_UPLOAD_SUCCESS = "Full Logo Upload Success";

        /// <summary>
        /// The single state that updateControls switches on. It is set by the Start buttons and the
        /// completion handlers, and reset to Idle on every focus gain.
        /// </summary>
        private enum UploadLogoState
        {
            Idle,
            Uploading_Shell_Logo,
            Uploading_Full_Logo,
            /// <summary>
            /// Shared by both logos; lastUploadAttempted decides which success message is shown.
            /// </summary>
            Success,
            Failed_Uploading_Shell_Logo,
            Failed_Uploading_Full_Logo,
            Cancelled
        }

        /// <summary>
        /// Records which Start button was pressed last, so a Success state can name the logo. The
        /// field starts as None, its first member, until a button is pressed.
        /// </summary>
        private enum LastUploadAttempted
        {
            None,
            Shell_Logo,
            Full_Logo
        }

        /// <summary>
        /// Obtained in OnInitialize; every use checks it for null.
        /// </summary>
        private DeviceStatusMonitor usbMon;
        /// <summary>
        /// Assigned only when an attach notification arrives, and kept after detach. It is read
        /// only while usbPresent is true or from a Start button, and those buttons are disabled
        /// without a drive.
        /// </summary>
        private DirectoryInfo usbDi;
        /// <summary>
        /// Cleared on every focus change and set true only by a USB Storage attach notification
        /// whose folder path can be built.
        /// </summary>
        private bool usbPresent;
        private UploadLogoFiles uploadLogoFilesModule;
        private UploadLogoState uploadLogoState;
        private LastUploadAttempted lastUploadAttempted;

        public UsbLogoUpdateScreen(string title) : base(title)
        {
            // The designer controls must exist before applySkin styles them.
            InitializeComponent();
            applySkin();
        }

        public override void OnInitialize()
        {
            // Marshals onto the UI thread; Invoke waits for that call to finish, and the return
            // stops the body from running a second time here.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }
            // A failure here is only logged, and the finally block still runs the base
            // initialization.
            try
            {
                // Initialize components here
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();
                uploadLogoFilesModule = new UploadLogoFiles();

                // Replace screen text with localized text here
                boxInfo.Text = TO_LOCALIZE_INSTRUCTIONS;
                lblUploadShellLogo.Text = TO_LOCALIZE_UPLOAD_SHELL_LOGO;
                lblUploadFullLogo.Text =  TO_LOCALIZE_UPLOAD_FULL_LOGO;
                btUploadShellLogo.Text =  TO_LOCALIZE_START;
                btUploadFullLogo.Text =  TO_LOCALIZE_START;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("Failed to initialize {0}: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnGotFocus));
                return;
            }
            try
            {
                // Drops any drive seen on an earlier visit, so both buttons stay disabled until a
                // new attach notification arrives.
                usbPresent = false;
                if (null != usbMon)
                {
                    // Paired with the removal in OnLostFocus; a fresh delegate for the same target
                    // and method is enough to unsubscribe.
                    usbMon.DeviceNotification += new DeviceNotificationEventHandler(OnUsbMon_Notification);
                    usbMon.StartStatusMonitoring();
                }
                uploadLogoState = UploadLogoState.Idle;
                // Added on each focus gain and removed on each focus loss, so the handlers do not
                // pile up across visits.
                uploadLogoFilesModule.OnUploadShellLogoFileComplete += new EventHandler<UploadLogoFiles.UploadLogoEventArgs>(uploadLogoFilesModule_OnUploadShellLogoFileComplete);
                uploadLogoFilesModule.OnUploadFullLogoFileComplete += new EventHandler<UploadLogoFiles.UploadLogoEventArgs>(uploadLogoFilesModule_OnUploadFullLogoFileComplete);
                // usbPresent is false at this point, so this call only disables both buttons. The
                // status label keeps its previous text until a drive is reported.
                updateControls();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }
            try
            {
                usbPresent = false;
                if (null != usbMon)
                {
                    usbMon.DeviceNotification -= new DeviceNotificationEventHandler(OnUsbMon_Notification);
                    // After this call, USB changes that happen while the screen is hidden are not
                    // seen.
                    usbMon.StopStatusMonitoring();
                }
                uploadLogoFilesModule.OnUploadShellLogoFileComplete -= new EventHandler<UploadLogoFiles.UploadLogoEventArgs>(uploadLogoFilesModule_OnUploadShellLogoFileComplete);
                uploadLogoFilesModule.OnUploadFullLogoFileComplete -= new EventHandler<UploadLogoFiles.UploadLogoEventArgs>(uploadLogoFilesModule_OnUploadFullLogoFileComplete);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void applySkin()
        {
            // Without a shell, skinning is skipped and the designer styling stays.
            if (Shell == null)
            {
                return;
            }
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Light);
            HmiSkinner.Apply(pnlUpload, SkinType.Light);
            HmiSkinner.Apply(lblUploadShellLogo, SkinType.Light);
            HmiSkinner.Apply(btUploadShellLogo, SkinType.Light);
            HmiSkinner.Apply(lblUploadFullLogo, SkinType.Light);
            HmiSkinner.Apply(btUploadFullLogo, SkinType.Light);
            HmiSkinner.Apply(pnlStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            // the following control does not show up, because there is no place for it to show up
            HmiSkinner.Apply(btCancelOrDone, SkinType.Regular);
        }

        /// <summary>
        /// Marshals to the UI thread, then disables everything when there is no drive. Otherwise it
        /// checks usbDi for logo files on every call. Each Start button is enabled only when its
        /// file is present and no upload is running. For example, with only the shell logo on the
        /// drive and an Idle state, only the shell Start button is enabled and the status reads
        /// "Press Start to Upload".
        /// </summary>
        private void updateControls()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.updateControls));
                return;
            }

            if (false == usbPresent)
            {
                btUploadShellLogo.Enabled = false;
                btUploadFullLogo.Enabled = false;
                // Returns before the status label is touched, so the last message stays on screen.
                return;
            }

            bool bHasShellLogoFile;
            bool bHasFullLogoFile;
            // Runs before the switch, so the file check also happens during the Uploading states,
            // where its result is not used.
            UploadLogoFiles.AreLogoFilesAvailable(usbDi, out bHasShellLogoFile, out bHasFullLogoFile);

            switch (uploadLogoState)
            {
                // Every enum member has its own case, so this branch leaves the controls unchanged
                // only for a value outside the enum.
                default:
                    return;

                case UploadLogoState.Idle:
                    btUploadShellLogo.Enabled = bHasShellLogoFile;
                    btUploadFullLogo.Enabled = bHasFullLogoFile;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_IDLE;
                    return;

                case UploadLogoState.Cancelled:
                    btUploadShellLogo.Enabled = bHasShellLogoFile;
                    btUploadFullLogo.Enabled = bHasFullLogoFile;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_CANCELLED;
                    return;

                case UploadLogoState.Uploading_Shell_Logo:
                    // Both buttons are locked while an upload runs, so a second upload cannot be
                    // started.
                    btUploadShellLogo.Enabled = false;
                    btUploadFullLogo.Enabled = false;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_UPLOADING_SHELL_LOGO;
                    return;

                case UploadLogoState.Uploading_Full_Logo:
                    btUploadShellLogo.Enabled = false;
                    btUploadFullLogo.Enabled = false;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_UPLOADING_FULL_LOGO;
                    return;

                case UploadLogoState.Failed_Uploading_Shell_Logo:
                    btUploadShellLogo.Enabled = bHasShellLogoFile;
                    btUploadFullLogo.Enabled = bHasFullLogoFile;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_SHELL_LOGO_UPLOAD_FAILED;
                    return;

                case UploadLogoState.Failed_Uploading_Full_Logo:
                    btUploadShellLogo.Enabled = bHasShellLogoFile;
                    btUploadFullLogo.Enabled = bHasFullLogoFile;
                    lbStatusVal.Text = TO_LOCALIZE_STATUS_FULL_LOGO_UPLOAD_FAILED;
                    return;

                case UploadLogoState.Success:
                    btUploadShellLogo.Enabled = bHasShellLogoFile;
                    btUploadFullLogo.Enabled = bHasFullLogoFile;
                    // If lastUploadAttempted is still None, neither branch matches and the status
                    // text stays as it was.
                    if (LastUploadAttempted.Shell_Logo == lastUploadAttempted)
                    {
                        lbStatusVal.Text = TO_LOCALIZE_STATUS_SHELL_LOGO_UPLOAD_SUCCESS;
                    }
                    else if (LastUploadAttempted.Full_Logo == lastUploadAttempted)
                    {
                        lbStatusVal.Text = TO_LOCALIZE_STATUS_FULL_LOGO_UPLOAD_SUCCESS;
                    }
                    return;
            }
        }
		
        private void btCancelOrDone_Click(object sender, EventArgs e)
        {
        }
		
        /// <summary>
        /// Wired to btUploadShellLogo in InitializeComponent. The state is set before StartUpload,
        /// so a completion event raised before StartUpload returns is not overwritten by the
        /// Uploading state. The file is always shell_logo.png in the root of usbDi.
        /// </summary>
        private void btUploadLogo_Click(object sender, EventArgs e)
        {
            lastUploadAttempted = LastUploadAttempted.Shell_Logo;
            uploadLogoState = UploadLogoState.Uploading_Shell_Logo;
            uploadLogoFilesModule.StartUpload(Path.Combine(usbDi.FullName, "shell_logo.png"));
            updateControls();
        }

        /// <summary>
        /// Wired to btUploadFullLogo. It works the same way as the shell button but uploads
        /// full_logo.png from the root of usbDi.
        /// </summary>
        private void btUploadLogoText_Click(object sender, EventArgs e)
        {
            lastUploadAttempted = LastUploadAttempted.Full_Logo;
            uploadLogoState = UploadLogoState.Uploading_Full_Logo;
            uploadLogoFilesModule.StartUpload(Path.Combine(usbDi.FullName, "full_logo.png"));
            updateControls();
        }

        /// <summary>
        /// Acts only on notifications named "USB Storage" and ignores all other devices.
        /// </summary>
        private void OnUsbMon_Notification(object sender, DeviceNotificationArgs e)
        {
            // USB Flash drive attached notification
            if ("USB Storage".Equals(e.DeviceName))
            {
                if (true == e.DeviceAttached)
                {
                    try
                    {
                        // The DirectoryInfo constructor checks the path's form, not whether the
                        // folder exists. A path it rejects leaves the drive marked absent.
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
                    // usbDi is kept, but both buttons are disabled because usbPresent is false.
                    usbPresent = false;
                }
                // Runs for attach and detach alike; updateControls marshals itself if this handler
                // is called off the UI thread.
                updateControls();
            }
        }

        /// <summary>
        /// Any Result not listed here leaves uploadLogoState unchanged, so the screen stays in its
        /// Uploading state with both buttons disabled.
        /// </summary>
        private void uploadLogoFilesModule_OnUploadShellLogoFileComplete(object sender, UploadLogoFiles.UploadLogoEventArgs e)
        {
            switch (e.Result)
            {
                case UploadLogoFiles.Result.ShellLogoFileUploadSuccess:
                    uploadLogoState = UploadLogoState.Success;
                    break;

                case UploadLogoFiles.Result.ShellLogoFileUploadFailed:
                    uploadLogoState = UploadLogoState.Failed_Uploading_Shell_Logo;
                    break;

                case UploadLogoFiles.Result.Cancelled:
                    uploadLogoState = UploadLogoState.Cancelled;
                    break;
            }

            updateControls();
        }

        /// <summary>
        /// Same mapping as the shell handler, using the full-logo results; a Success status names
        /// the logo through lastUploadAttempted.
        /// </summary>
        private void uploadLogoFilesModule_OnUploadFullLogoFileComplete(object sender, UploadLogoFiles.UploadLogoEventArgs e)
        {
            switch (e.Result)
            {
                case UploadLogoFiles.Result.FullLogoFileUploadSuccess:
                    uploadLogoState = UploadLogoState.Success;
                    break;

                case UploadLogoFiles.Result.FullLogoFileUploadFailed:
                    uploadLogoState = UploadLogoState.Failed_Uploading_Full_Logo;
                    break;

                case UploadLogoFiles.Result.Cancelled:
                    uploadLogoState = UploadLogoState.Cancelled;
                    break;
            }

            updateControls();
        }

        #region IDisposable

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose; the base class handles
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not 
        /// modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlStatus = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatusValSmall = new Cylavel.HMI.Controls.HmiLabel();
            this.btCancelOrDone = new Cylavel.HMI.Controls.HmiButton();
            this.pnlUpload = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lblUploadShellLogo = new Cylavel.HMI.Controls.HmiLabel();
            this.lblUploadFullLogo = new Cylavel.HMI.Controls.HmiLabel();
            this.btUploadShellLogo = new Cylavel.HMI.Controls.HmiButton();
            this.btUploadFullLogo = new Cylavel.HMI.Controls.HmiButton();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlStatus.SuspendLayout();
            this.pnlUpload.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.Controls.Add(this.lbStatusValSmall);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatus.Location = new System.Drawing.Point(24, 299);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new System.Drawing.Size(447, 70);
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
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(115, 1);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(320, 68);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatusValSmall
            // 
            this.lbStatusValSmall.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusValSmall.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusValSmall.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStatusValSmall.Location = new System.Drawing.Point(115, 1);
            this.lbStatusValSmall.MarginTopBottom = 0;
            this.lbStatusValSmall.Name = "lbStatusValSmall";
            this.lbStatusValSmall.Size = new System.Drawing.Size(320, 68);
            this.lbStatusValSmall.Text = "Idle";
            this.lbStatusValSmall.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCancelOrDone
            // 
            this.btCancelOrDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancelOrDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.DisabledColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancelOrDone.Location = new System.Drawing.Point(480, 310);
            this.btCancelOrDone.Name = "btCancelOrDone";
            this.btCancelOrDone.Size = new System.Drawing.Size(105, 54);
            this.btCancelOrDone.TabIndex = 4;
            this.btCancelOrDone.Text = "Cancel";
            this.btCancelOrDone.TextMarginLeft = 1;
            this.btCancelOrDone.TextMarginRight = 1;
            this.btCancelOrDone.Visible = false;
            // 
            // pnlUpload
            // 
            this.pnlUpload.Controls.Add(this.lblUploadShellLogo);
            this.pnlUpload.Controls.Add(this.lblUploadFullLogo);
            this.pnlUpload.Controls.Add(this.btUploadShellLogo);
            this.pnlUpload.Controls.Add(this.btUploadFullLogo);
            this.pnlUpload.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlUpload.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlUpload.Location = new System.Drawing.Point(24, 129);
            this.pnlUpload.Name = "pnlUpload";
            this.pnlUpload.Radius = 15;
            this.pnlUpload.Size = new System.Drawing.Size(447, 151);
            // 
            // lblUploadShellLogo
            // 
            this.lblUploadShellLogo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblUploadShellLogo.BackColor = System.Drawing.Color.Transparent;
            this.lblUploadShellLogo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblUploadShellLogo.Location = new System.Drawing.Point(15, 8);
            this.lblUploadShellLogo.Name = "lblUploadLogo";
            this.lblUploadShellLogo.Size = new System.Drawing.Size(294, 58);
            this.lblUploadShellLogo.Text = "Upload Logo";
            this.lblUploadShellLogo.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lblUploadShellLogo.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lblUploadFullLogo
            // 
            this.lblUploadFullLogo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblUploadFullLogo.BackColor = System.Drawing.Color.Transparent;
            this.lblUploadFullLogo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblUploadFullLogo.Location = new System.Drawing.Point(15, 83);
            this.lblUploadFullLogo.Name = "lblUploadLogoText";
            this.lblUploadFullLogo.Size = new System.Drawing.Size(294, 58);
            this.lblUploadFullLogo.Text = "Upload Logo + Text";
            this.lblUploadFullLogo.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lblUploadFullLogo.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btUploadShellLogo
            // 
            this.btUploadShellLogo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btUploadShellLogo.DisabledBackColor = System.Drawing.Color.Empty;
            this.btUploadShellLogo.DisabledColor = System.Drawing.Color.Empty;
            this.btUploadShellLogo.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btUploadShellLogo.Location = new System.Drawing.Point(330, 10);
            this.btUploadShellLogo.Name = "btUploadLogo";
            this.btUploadShellLogo.Size = new System.Drawing.Size(99, 54);
            this.btUploadShellLogo.TabIndex = 1;
            this.btUploadShellLogo.Text = "Start";
            this.btUploadShellLogo.Click += new System.EventHandler(this.btUploadLogo_Click);
            // 
            // btUploadFullLogo
            // 
            this.btUploadFullLogo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btUploadFullLogo.DisabledBackColor = System.Drawing.Color.Empty;
            this.btUploadFullLogo.DisabledColor = System.Drawing.Color.Empty;
            this.btUploadFullLogo.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btUploadFullLogo.Location = new System.Drawing.Point(330, 85);
            this.btUploadFullLogo.Name = "btUploadLogoText";
            this.btUploadFullLogo.Size = new System.Drawing.Size(99, 54);
            this.btUploadFullLogo.TabIndex = 0;
            this.btUploadFullLogo.Text = "Start";
            this.btUploadFullLogo.Click += new System.EventHandler(this.btUploadLogoText_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(15, 0);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(561, 115);
            this.boxInfo.Text = "Insert USB with either one or both the logos in the root folder. Click Start to i" +
                "nitiate the logo upload process";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.Word;
            // 
            // UsbLogoUpdateScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.pnlUpload);
            this.Controls.Add(this.btCancelOrDone);
            this.Controls.Add(this.pnlStatus);
            this.Name = "UsbLogoUpdateScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlStatus.ResumeLayout(false);
            this.pnlUpload.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private HmiRoundPanel pnlStatus;
        private HmiLabel lbStatus;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatusValSmall;
        /// <summary>
        /// Invisible and not wired to a click handler, though applySkin still styles it.
        /// </summary>
        private HmiButton btCancelOrDone;
        private HmiRoundPanel pnlUpload;
        private HmiLabel lblUploadShellLogo;
        private HmiLabel lblUploadFullLogo;
        private HmiButton btUploadShellLogo;
        private HmiButton btUploadFullLogo;
        private System.ComponentModel.IContainer components;
        private HmiLabel boxInfo;

    }
}
