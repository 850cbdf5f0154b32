/*
 * Drives a touch-screen page that asks a separate DAS service, through shared tags, to copy data
 * to a USB drive. On focus the screen subscribes to USB device notifications and to the DAS state
 * tag, and fills the three date buttons from stored tag times. On losing focus it removes those
 * subscriptions. The Download button writes a command string to the control tag, chosen by the
 * selected radio, and the service answers by changing the state tag. Every event funnels into
 * updateControls, which picks what the panel shows from usbPresent, currentOperation and the state
 * tag value. The Cancel/Done button reads its own caption to decide whether to cancel a run or
 * close it out.
 */
using System;
using System.IO;
using System.Windows.Forms;
using OpenNETCF.WindowsCE;
using Locale = MelsaRa.Constants;
using Cylavel.HMI.Controls;
using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Screen to perform DAS download to USB
    /// </summary>
    public class UsbDasDownloadScreen : HmiScreen
    {
        /// <summary>
        /// Describes current operation status
        /// </summary>
        private enum Operation
        {
            None,
            /// <summary>
            /// Set when Download is pressed; while it holds, updateControls lets the DAS state tag
            /// drive the buttons and status text.
            /// </summary>
            DASDownload,
            /// <summary>
            /// Cancel is only ever assigned to nextOperation, never to currentOperation.
            /// </summary>
            Cancel,
            /// <summary>
            /// Set by the Done branch of btCancelOrDone_Click; updateControls treats it like None
            /// and shows the ready screen again.
            /// </summary>
            Done
        }

        /// <summary>
        /// Obtained once in OnInitialize; its notification handler is attached on focus and
        /// detached on focus loss.
        /// </summary>
        private DeviceStatusMonitor usbMon;
        private DirectoryInfo usbDi;
        /// <summary>
        /// Reset to false on every focus change and set true only by an attach notification for the
        /// "USB Storage" device, so the Download button stays disabled until such a notification
        /// arrives while the screen is focused.
        /// </summary>
        private bool usbPresent;

        /// <summary>
        /// Looked up in OnInitialize.
        /// </summary>
        private TagString dasLastDownloadTimeTag = null;
        /// <summary>
        /// Holds the start time for the "From" choice as a date string parsed with the default
        /// culture.
        /// </summary>
        private TagString dasDownloadTimeFromTag = null;
        /// <summary>
        /// Start and end times for the "Between" choice, stored the same way as the From time.
        /// </summary>
        private TagString dasDownloadTimeT1Tag = null;
        private TagString dasDownloadTimeT2Tag = null;

        /// <summary>
        /// DAS Download tags
        /// </summary>
        private TagEnum dasCmdTag = null;
        /// <summary>
        /// State written by the DAS service; its string value ("IDLE", "UPLOADING", "SUCCESS",
        /// "FAILED", "NO_ROOM") selects the branch in updateDASControls.
        /// </summary>
        private TagEnum dasStateTag = null;

        /// <summary>
        /// Time/Date Format tags.
        /// </summary>
        private TagEnum systemTimeFormatTag = null;
        /// <summary>
        /// Its value is used as the composite format string, with the time as argument {0}, when
        /// times are written to the date buttons.
        /// </summary>
        private TagString datalogTimeFormatTag = null;

        /// <summary>
        /// Only assigned, in OnGotFocus and the Cancel/Done handler; no decision in this class
        /// reads it.
        /// </summary>
        private Operation nextOperation = Operation.None;
        /// <summary>
        /// Drives the switch in updateControls.
        /// </summary>
        private Operation currentOperation = Operation.None;
        private System.ComponentModel.IContainer components;
        private HmiButton btDownloadDAS;
        private HmiLabel lbStatus;
        private HmiRoundPanel pnlStatus;
        private HmiLabel lbStatusVal;
        private HmiButton btCancelOrDone;
        private HmiButton btnBetweent2;
        private HmiButton btnBetweent1;
        private HmiRadio rdBetween;
        private HmiButton btnFrom;
        private HmiRadio rdSinceLastDownload;
        private HmiRadio rdFrom;
        private HmiRadio rdAll;
        private HmiLabel labelStartTime;
        private HmiLabel labelEndTime;
        private HmiRoundPanel pnlDASChoices;

        /// <summary>
        /// c-tor
        /// </summary>
        /// <param name="title"></param>
        public UsbDasDownloadScreen(string title)
            : base(title)
        {
            // Required for Windows Forms designer support
            InitializeComponent();
            // Runs after InitializeComponent because it skins the controls that method creates; it
            // returns early if Shell is not yet available.
            applySkin();

            // set help title and help text
            HelpTitle = Localizer.GetRequiredString("UsbUtilityHelpTitle");
            // Help strings are localized once here, while the other captions are set in
            // OnInitialize.
            HelpText = Localizer.GetRequiredString("UsbUtilityHelp");
        }

        #region HMI Screen operations

        /// <summary>
        /// Initialize screen.
        /// </summary>
        public override void OnInitialize()
        {
            // Marshals the call onto the UI thread and returns, so the body below only ever runs
            // on the thread that owns the controls.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // The platform service result is cast to DeviceStatusMonitor; a failed cast throws
                // into the catch below, leaving usbMon null so focus handling skips USB
                // monitoring.
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();

                // get DAS upload control/state tags
                dasCmdTag = Shell.TagsManager.FindByName<TagEnum>("DAS_UPLOAD_CONTROL");
                // These lookups, like the ones below, happen once; later handlers use the stored
                // tag references without looking them up again.
                dasStateTag = Shell.TagsManager.FindByName<TagEnum>("DAS_UPLOAD_STATE");

                // get DAS Download time.
                dasLastDownloadTimeTag = Shell.TagsManager.FindByName<TagString>("DL_LAST_DOWNLOAD_TIME");
                // The three time tags are read and, if they hold the sentinel date, rewritten each
                // time the screen gets focus.
                dasDownloadTimeFromTag = Shell.TagsManager.FindByName<TagString>("DL_DAS_DOWNLOAD_FROM");
                dasDownloadTimeT1Tag = Shell.TagsManager.FindByName<TagString>("DL_DAS_DOWNLOAD_T1");
                dasDownloadTimeT2Tag = Shell.TagsManager.FindByName<TagString>("DL_DAS_DOWNLOAD_T2");
                
                // Loading Time/Date Format tags.
                systemTimeFormatTag = Shell.TagsManager.FindByName<TagEnum>("SYSTEM_TIME_FORMAT");
                // The 12/24-hour setting is passed to the date editor; the datalog format string
                // is used to display chosen times.
                datalogTimeFormatTag = Shell.TagsManager.FindByName<TagString>("DATALOG_TIME_FORMAT");

                // Load text using localizer
                rdAll.Text = Localizer.GetRequiredString("All");
                rdSinceLastDownload.Text = Localizer.GetRequiredString("SinceLastDownload");
                rdBetween.Text = Localizer.GetRequiredString("Between");
                rdFrom.Text = Localizer.GetRequiredString("From");
                labelStartTime.Text = Localizer.GetRequiredString("StartTime");
                labelEndTime.Text = Localizer.GetRequiredString("EndTime");

                // Placeholder captions; OnGotFocus replaces them with the formatted stored times.
                btnFrom.Text = Localizer.GetRequiredString("DateTime");
                btnBetweent1.Text = Localizer.GetRequiredString("DateTime");
                btnBetweent2.Text = Localizer.GetRequiredString("DateTime");

                // Status
                lbStatus.Text = Localizer.GetRequiredString("Status")+":";
                // Shown until the first updateControls call replaces it with an insert-drive or
                // drive-detected message.
                lbStatusVal.Text = Localizer.GetRequiredString("Idle");

                // buttons
                btDownloadDAS.Text = Localizer.GetRequiredString("Download");
                btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");

                // Initial state of choices
                rdAll.Checked = false;
                rdBetween.Checked = false;
                rdFrom.Checked = false;
                // "Since last download" is the default choice; with it selected, updateControls
                // leaves all three date buttons disabled.
                rdSinceLastDownload.Checked = true;

                // Both action buttons start disabled; showDefaultScreen enables Download only once
                // a drive has been reported.
                btDownloadDAS.Enabled = false;
                btCancelOrDone.Enabled = false;
                lbStatus.Visible = true;

                Invalidate();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing tag or control, is logged with the screen title
                // instead of being rethrown.
                Shell.Log.Error(string.Format
                    ("Failed to initialize USB Utility screen [{0}]: {1}", Title, ex.Message));
            }
            finally
            {
                // In finally so the base initialization runs even when a lookup above throws.
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Called when screen receieves focus.
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Each focus starts a fresh session: no operation in progress and no drive known
                // until the monitor reports one.
                currentOperation = Operation.None;
                nextOperation = Operation.None;
                usbPresent = false;
                if (usbMon != null)
                {
                    // The handler is attached before monitoring starts, so notifications raised
                    // once monitoring begins reach this screen.
                    usbMon.DeviceNotification += new DeviceNotificationEventHandler(OnUsbMon_Notification);
                    usbMon.StartStatusMonitoring();
                }

                if (dasStateTag != null)
                {
                    // Each += here is paired with a -= in OnLostFocus; without that pairing a
                    // handler would be added again on every focus and run several times per event.
                    dasStateTag.OnTagValueChange += OnDASState_Changed;
                }

                // Radio handlers are attached only while focused, mirroring the removal in
                // OnLostFocus.
                this.rdAll.CheckStateChanged += onDownloadTypeRadioChanged;
                this.rdSinceLastDownload.CheckStateChanged += onDownloadTypeRadioChanged;
                this.rdFrom.CheckStateChanged += onDownloadTypeRadioChanged;
                this.rdBetween.CheckStateChanged += onDownloadTypeRadioChanged;


                // Get time values
                DateTime timeValue = DateTime.Parse
                    (dasDownloadTimeFromTag.ValueStr, Locale.DEFAULT_CULTURE);
                // A stored date of 31 Dec 1999, at any time of day, counts as unset and is
                // replaced by one month before now; for example, on 31 Mar the result is the last
                // day of February because AddMonths clamps the day. A parse failure jumps to the
                // catch and skips the remaining time setup.
                if (timeValue.Year == 1999 && timeValue.Month == 12 && timeValue.Day == 31)
                {
                    timeValue = DateTime.Now.AddMonths(-1);
                    // The replacement is written back with the current culture's ToString, not the
                    // default culture used to parse it.
                    dasDownloadTimeFromTag.ValueStr = timeValue.ToString();
                }

                DateTime timeValue1 = DateTime.Parse
                   (dasDownloadTimeT1Tag.ValueStr, Locale.DEFAULT_CULTURE);
                // Same sentinel check as the From time, so the Between start also defaults to one
                // month ago.
                if (timeValue1.Year == 1999 && timeValue1.Month == 12 && timeValue1.Day == 31)
                {
                    timeValue1 = DateTime.Now.AddMonths(-1);
                    dasDownloadTimeT1Tag.ValueStr = timeValue1.ToString();
                }
                DateTime timeValue2 = DateTime.Parse
                   (dasDownloadTimeT2Tag.ValueStr, Locale.DEFAULT_CULTURE);
                // The Between end defaults to now rather than a month back, giving a one-month
                // window when both times are unset.
                if (timeValue2.Year == 1999 && timeValue2.Month == 12 && timeValue2.Day == 31)
                {
                    timeValue2 = DateTime.Now;
                    dasDownloadTimeT2Tag.ValueStr = timeValue2.ToString();
                }

                // The button caption is later parsed back in the click handlers, so this format
                // must produce text that DateTime.Parse accepts with the default culture.
                btnFrom.Text = string.Format(datalogTimeFormatTag.Value, timeValue);
                btnBetweent1.Text = string.Format(datalogTimeFormatTag.Value, timeValue1);
                btnBetweent2.Text = string.Format(datalogTimeFormatTag.Value, timeValue2);

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; controls are still refreshed below.
                Shell.Log.Error(string.Format
                    ("{0} OnGotFocus error: {1}", Title, ex.Message));
            }

            // Runs outside the try so the panel is refreshed even if a time tag failed to parse.
            updateControls();
            base.OnGotFocus();
        }

        /// <summary>
        /// Runs on every check-state change of the four radios; each date button is usable only
        /// while its own radio is checked.
        /// </summary>
        private void onDownloadTypeRadioChanged(object sender, EventArgs e)
        {
            // enable date/time buttons only if own is selected
            btnFrom.Enabled = rdFrom.Checked;
            btnBetweent1.Enabled = rdBetween.Checked;
            btnBetweent2.Enabled = rdBetween.Checked;
        }

        /// <summary>
        /// Called when screen loses focus.
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Cleared so a drive seen during this session is not assumed present on the next
                // focus, where detection starts again.
                usbPresent = false;
                if (usbMon != null)
                {
                    // Detaches the handlers attached in OnGotFocus and stops monitoring, so
                    // background notifications no longer update this screen while it is hidden.
                    usbMon.DeviceNotification -= OnUsbMon_Notification;
                    usbMon.StopStatusMonitoring();
                }

                if (dasStateTag != null)
                {
                    dasStateTag.OnTagValueChange -= OnDASState_Changed;
                }

                this.rdAll.CheckStateChanged -= onDownloadTypeRadioChanged;
                this.rdSinceLastDownload.CheckStateChanged -= onDownloadTypeRadioChanged;
                this.rdFrom.CheckStateChanged -= onDownloadTypeRadioChanged;
                this.rdBetween.CheckStateChanged -= onDownloadTypeRadioChanged;



            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format
                    ("{0} OnLostFocus error: {1}", Title, ex.Message));
            }

            base.OnLostFocus();
        }



        #endregion

        #region Private methods

        private void applySkin()
        {
            // Guards the call from the constructor, where Shell may not be set yet.
            if (Shell == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Skins the whole screen first, then overrides individual panels and buttons with
            // specific skin types.
            HmiSkinner.Apply(this);

            // choice panel
            HmiSkinner.Apply(this.pnlDASChoices, SkinType.Light);
            // The date buttons get the Regular skin.
            HmiSkinner.Apply(this.btnFrom, SkinType.Regular);
            HmiSkinner.Apply(this.btnBetweent1, SkinType.Regular);
            HmiSkinner.Apply(this.btnBetweent2, SkinType.Regular);
            HmiSkinner.Apply(this.btCancelOrDone, SkinType.Regular);

            // Status panel
            HmiSkinner.Apply(this.pnlStatus, SkinType.Light);
            // The status panel and its contents get the Light skin.
            HmiSkinner.Apply(this.lbStatus, SkinType.Light);
            HmiSkinner.Apply(this.lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(this.btDownloadDAS, SkinType.Light);
            HmiSkinner.Apply(this.btCancelOrDone, SkinType.Light);


        }
        
        /// <summary>
        /// Update controls
        /// </summary>
        private void updateControls()
        {
            // Called from device and tag events as well as UI clicks, so it marshals onto the UI
            // thread first.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateControls));
                return;
            }

            // Without a drive the panel shows the insert-drive message whatever the operation
            // state is.
            if (!usbPresent)
            {
                showDefaultScreen(false);
            }
            else
            {
                // Only None, DASDownload and Done change the panel; any other value leaves
                // captions and status as they were.
                switch (currentOperation)
                {
                    case Operation.None:
                        showDefaultScreen(true);
                        break;
                    case Operation.DASDownload:
                        updateDASControls();
                        break;
                    case Operation.Done:
                        showDefaultScreen(true);
                        break;
                }
            }

            // Repeats the radio-change rule here so the date buttons are correct even when no
            // radio event has fired, such as on first focus.
            btnFrom.Enabled = rdFrom.Checked;
            btnBetweent1.Enabled = rdBetween.Checked;
            btnBetweent2.Enabled = rdBetween.Checked;
        }

        /// <summary>
        /// Show default screen.
        /// </summary>
        private void showDefaultScreen(bool usbPresent)
        {
            // The parameter hides the usbPresent field; callers pass the field value, or true when
            // a drive is known.
            if (usbPresent)
            {
                // Both branches show the choices panel; they differ only in whether Download is
                // enabled and which status message appears.
                pnlDASChoices.Show();

                btDownloadDAS.Enabled = true;
                lbStatusVal.Text = Localizer.GetRequiredString("UsbDriveDetected");
                btCancelOrDone.Enabled = false;
                btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                return;
            }

            // No drive: Download stays disabled and the user is asked to insert a drive.
            pnlDASChoices.Show();
            lbStatusVal.Visible = true;

            btDownloadDAS.Enabled = false;
            lbStatusVal.Text = Localizer.GetRequiredString("UsbInsertDrive");
            btCancelOrDone.Enabled = false;
            btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
        }

        /// <summary>
        /// Update to DAS download screen
        /// </summary>
        private void updateDASControls()
        {
            // The Download button is only disabled in the UPLOADING case; other states leave it as
            // it was, and an unlisted state string leaves every control unchanged.
            pnlDASChoices.Show();

            lbStatusVal.Visible = true;

            // Check DAS upload status 
            switch (dasStateTag.ValueStr)
            {
                // DAS Upload is idle/ success/failed/no room
                case "IDLE":
                    // IDLE offers Done but keeps the previous status text.
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    break;
                // While uploading the only action is Cancel, and a new download cannot be started.
                case "UPLOADING":
                    btDownloadDAS.Enabled = false;
                    btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Downloading");
                    break;
                case "SUCCESS":
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("DownloadSuccessful");
                    break;
                case "FAILED":
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("DownloadFailed");
                    break;
                case "NO_ROOM":
                    btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("InsufficientDiskSpace");
                    break;
            }

            
        }

        /// <summary>
        /// Check if USB drive is present or not. This method should be used only
        /// on startup, once USB Drive has been inserted, then DeviceMonitor can
        /// be used to detect attachment/detachment of USB drive.
        /// </summary>
        /// <returns>True if USB drive is present, false otherwise</returns>
        private bool isUsbDrivePresent()
        {
            // Check USB Storage
            DirectoryInfo rootDi = new DirectoryInfo(Path.GetDirectoryName(Configuration.UsbFolder));

            // Searches the subfolders of the parent of Configuration.UsbFolder for one named
            // exactly "USB Storage" (case-sensitive) and keeps it in usbDi.
            foreach (DirectoryInfo di in rootDi.GetDirectories())
            {
                if (di.Name.Equals("USB Storage"))
                {
                    this.usbDi = di;
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Controls events

        /// <summary>
        /// DAS download
        /// </summary>
        private void btDownloadDAS_Click(object sender, EventArgs e)
        {
            // Set before the command is written so the refresh below shows the DAS state-driven
            // controls.
            currentOperation = Operation.DASDownload;

            if (rdSinceLastDownload.Checked == true)
            {
                // The radios map to command strings in order; rdAll, or no radio at all, falls
                // through to plain "UPLOAD".
                dasCmdTag.ValueStr = "UPLOAD_SINCE_LAST";
            }
            else if (rdFrom.Checked == true)
            {
                dasCmdTag.ValueStr = "UPLOAD_ALL_SINCE_T1";
            }
            else if (rdBetween.Checked == true)
            {
                dasCmdTag.ValueStr = "UPLOAD_ALL_BETWEEN_T1_AND_T2";
            }
            else
            {
                dasCmdTag.ValueStr = "UPLOAD";
            }

            // The state tag may not have changed yet, so the controls follow its current value
            // until OnDASState_Changed refreshes them.
            updateControls();
        }

        /// <summary>
        /// Handles Cancel or Done button clicks.
        /// </summary>
        private void btCancelOrDone_Click(object sender, EventArgs e)
        {
            // The mode comes from the caption, which updateDASControls and showDefaultScreen set
            // to the localized "Done" or "Cancel".
            bool done = btCancelOrDone.Text == Localizer.GetRequiredString("Done");
            bool cancel = btCancelOrDone.Text == Localizer.GetRequiredString("Cancel");

            if (done)
            {
                // Done - do not care about download status, just set DAS back to idle and 
                // clean up status tags
                if (currentOperation == Operation.DASDownload)
                {
                    // Tags are reset only if a download was started in this session, so Done after
                    // a plain idle screen writes nothing.
                    dasCmdTag.ValueStr = "NONE";
                    dasStateTag.ValueStr = "IDLE";
                }

                // Done makes updateControls show the ready screen again when a drive is present.
                currentOperation = Operation.Done;
                nextOperation = Operation.None;
                updateControls();
                return;
            }

            if (cancel)
            {
                // Cancel does nothing unless a download is in progress; in that case the handler
                // returns without refreshing.
                switch (currentOperation)
                {
                    case Operation.DASDownload:
                        // Cancel DAS download
                        dasCmdTag.ValueStr = "CANCEL";
                        // The screen keeps showing the DAS state until the service changes the
                        // state tag in response to "CANCEL".
                        nextOperation = Operation.Cancel;
                        break;
                    default:
                        return;
                }
                updateControls();
            }
        }


        /// <summary>
        /// Handles DAS state changes. DAS state is set by external process - DAS service.
        /// </summary>
        private void OnDASState_Changed(object sender, TagEventArgs e)
        {
            // Set DAS download command to NONE whenever DAS upload is not in progress.
            if (!("UPLOADING".Equals(dasStateTag.ValueStr)))
            {
                // Clears the command whenever the service reports any state other than UPLOADING,
                // so a finished or failed run does not leave an old command in place.
                dasCmdTag.ValueStr = "NONE";
            }
            // Refreshes from the new state; for a running download this picks the matching status
            // text.
            updateControls();
        }


        /// <summary>
        /// Handles Device Monitor events.
        /// </summary>
        private void OnUsbMon_Notification(object sender, DeviceNotificationArgs e)
        {
            // only care about USB Storage device
            if (!"USB Storage".Equals(e.DeviceName))
            {
                // Notifications for other device names are ignored and do not refresh the screen.
                return;
            }

            // our device
            if (e.DeviceAttached == true)
            {
                // device is attached
                try
                {
                    // Any exception building the folder object leaves usbPresent false; a later
                    // attach notification can set it.
                    usbDi = new DirectoryInfo(Configuration.UsbFolder);
                    usbPresent = true;
                }
                catch
                {
                    // not ready yet, will be attached later
                    usbPresent = false;
                }
            }
            else
            {
                // device is removed
                usbPresent = false;
            }

            // Refreshes for both attach and detach of the watched device, so removing the drive
            // switches back to the insert-drive message.
            updateControls();
        }

        private void btnFrom_Click(object sender, EventArgs e)
        {
            // Re-invokes itself with the same sender and arguments on the UI thread.
            if (InvokeRequired)
            {

                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btnFrom_Click), sender, e);
                return;
            }
            try
            {
                // The current value is parsed from the button caption, not from the tag, and
                // converted to UTC before being passed to the editor.
                DateTime currentTime = DateTime.Parse(btnFrom.Text, Locale.DEFAULT_CULTURE).ToUniversalTime();
                DateTime result = Shell.ShowEditor(currentTime, true,
                    systemTimeFormatTag.ValueStr.Equals("24HOUR"));

                // An unchanged value writes nothing; a change is stored in the tag and shown on
                // the button. Any exception, such as an unparsable caption, leaves both untouched.
                if (currentTime != result)
                {
                    dasDownloadTimeFromTag.ValueStr = result.ToString();
                    btnFrom.Text = string.Format(datalogTimeFormatTag.Value, result);
                }
            }
            catch { }
        }

        private void btnBetweent1_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {

                // Same marshalling as btnFrom_Click.
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btnBetweent1_Click), sender, e);
                return;
            }
            try
            {
                // Same flow as btnFrom_Click, but for the Between start time stored in the T1 tag.
                DateTime currentTime = DateTime.Parse(btnBetweent1.Text, Locale.DEFAULT_CULTURE).ToUniversalTime();
                DateTime result = Shell.ShowEditor(currentTime, true,
                    systemTimeFormatTag.ValueStr.Equals("24HOUR"));

                if (currentTime != result)
                {
                    dasDownloadTimeT1Tag.ValueStr = result.ToString();
                    btnBetweent1.Text = string.Format(datalogTimeFormatTag.Value, result);
                }
            }
            catch { }
        }

        private void btnBetweent2_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {

                // Same marshalling as btnFrom_Click.
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btnBetweent2_Click), sender, e);
                return;
            }
            try
            {
                // Same flow as btnFrom_Click, but for the Between end time stored in the T2 tag.
                DateTime currentTime = DateTime.Parse(btnBetweent2.Text, Locale.DEFAULT_CULTURE).ToUniversalTime();
                DateTime result = Shell.ShowEditor(currentTime, true,
                    systemTimeFormatTag.ValueStr.Equals("24HOUR"));

                if (currentTime != result)
                {
                    dasDownloadTimeT2Tag.ValueStr = result.ToString();
                    btnBetweent2.Text = string.Format(datalogTimeFormatTag.Value, result);
                }
            }
            catch { }
        }


        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed, and only when called with disposing set; the
            // base class then releases its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsbDasDownloadScreen));
            this.btDownloadDAS = new HmiButton();
            this.btCancelOrDone = new HmiButton();
            this.lbStatus = new HmiLabel();
            this.pnlStatus = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.btnBetweent2 = new HmiButton();
            this.btnBetweent1 = new HmiButton();
            this.rdBetween = new HmiRadio();
            this.btnFrom = new HmiButton();
            this.rdSinceLastDownload = new HmiRadio();
            this.rdFrom = new HmiRadio();
            this.rdAll = new HmiRadio();
            this.labelStartTime = new HmiLabel();
            this.labelEndTime = new HmiLabel();
            this.pnlDASChoices = new HmiRoundPanel();
            this.pnlStatus.SuspendLayout();
            this.pnlDASChoices.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDownloadDAS
            // 
            this.btDownloadDAS.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDownloadDAS.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDownloadDAS.DisabledColor = System.Drawing.Color.Empty;
            this.btDownloadDAS.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDownloadDAS.Location = new System.Drawing.Point(340, 9);
            this.btDownloadDAS.Name = "btDownloadDAS";
            this.btDownloadDAS.Size = new System.Drawing.Size(116, 54);
            this.btDownloadDAS.TabIndex = 2;
            this.btDownloadDAS.Text = "Download";
            this.btDownloadDAS.Click += new System.EventHandler(this.btDownloadDAS_Click);
            // 
            // btCancelOrDone
            // 
            this.btCancelOrDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancelOrDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.DisabledColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancelOrDone.Location = new System.Drawing.Point(462, 9);
            this.btCancelOrDone.Name = "btCancelOrDone";
            this.btCancelOrDone.Size = new System.Drawing.Size(96, 54);
            this.btCancelOrDone.TabIndex = 3;
            this.btCancelOrDone.Text = "Cancel";
            this.btCancelOrDone.TextMarginLeft = 1;
            this.btCancelOrDone.TextMarginRight = 1;
            this.btCancelOrDone.Click += new System.EventHandler(this.btCancelOrDone_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(4, 5);
            this.lbStatus.MarginLeftRight = 0;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(83, 58);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlStatus.Controls.Add(this.btDownloadDAS);
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.Controls.Add(this.btCancelOrDone);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatus.Location = new System.Drawing.Point(10, 320);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new System.Drawing.Size(569, 73);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(93, 1);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(241, 68);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btnBetweent2
            // 
            this.btnBetweent2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBetweent2.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnBetweent2.DisabledColor = System.Drawing.Color.Empty;
            this.btnBetweent2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnBetweent2.Location = new System.Drawing.Point(153, 224);
            this.btnBetweent2.Name = "btnBetweent2";
            this.btnBetweent2.Size = new System.Drawing.Size(279, 50);
            this.btnBetweent2.TabIndex = 114;
            this.btnBetweent2.Text = "Date / Time";
            this.btnBetweent2.Click += new System.EventHandler(this.btnBetweent2_Click);
            // 
            // btnBetweent1
            // 
            this.btnBetweent1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBetweent1.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnBetweent1.DisabledColor = System.Drawing.Color.Empty;
            this.btnBetweent1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnBetweent1.Location = new System.Drawing.Point(153, 168);
            this.btnBetweent1.Name = "btnBetweent1";
            this.btnBetweent1.Size = new System.Drawing.Size(279, 50);
            this.btnBetweent1.TabIndex = 113;
            this.btnBetweent1.Text = "Date / Time";
            this.btnBetweent1.Click += new System.EventHandler(this.btnBetweent1_Click);
            // 
            // rdBetween
            // 
            this.rdBetween.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdBetween.DisabledColor = System.Drawing.Color.Empty;
            this.rdBetween.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdBetween.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdBetween.ImageCheckedDesignerOnly")));
            this.rdBetween.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdBetween.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdBetween.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdBetween.ImageUncheckedDesignerOnly")));
            this.rdBetween.Location = new System.Drawing.Point(8, 166);
            this.rdBetween.Name = "rdBetween";
            this.rdBetween.Size = new System.Drawing.Size(129, 50);
            this.rdBetween.TabIndex = 112;
            this.rdBetween.Text = "Between";
            // 
            // btnFrom
            // 
            this.btnFrom.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnFrom.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnFrom.DisabledColor = System.Drawing.Color.Empty;
            this.btnFrom.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnFrom.Location = new System.Drawing.Point(153, 111);
            this.btnFrom.Name = "btnFrom";
            this.btnFrom.Size = new System.Drawing.Size(279, 50);
            this.btnFrom.TabIndex = 111;
            this.btnFrom.Text = "09/12/2017 12:41:32 PM";
            this.btnFrom.Click += new System.EventHandler(this.btnFrom_Click);
            // 
            // rdSinceLastDownload
            // 
            this.rdSinceLastDownload.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdSinceLastDownload.DisabledColor = System.Drawing.Color.Empty;
            this.rdSinceLastDownload.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdSinceLastDownload.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdSinceLastDownload.ImageCheckedDesignerOnly")));
            this.rdSinceLastDownload.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdSinceLastDownload.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdSinceLastDownload.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdSinceLastDownload.ImageUncheckedDesignerOnly")));
            this.rdSinceLastDownload.Location = new System.Drawing.Point(8, 55);
            this.rdSinceLastDownload.Name = "rdSinceLastDownload";
            this.rdSinceLastDownload.Size = new System.Drawing.Size(239, 50);
            this.rdSinceLastDownload.TabIndex = 110;
            this.rdSinceLastDownload.Text = "Since Last Download";
            // 
            // rdFrom
            // 
            this.rdFrom.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdFrom.DisabledColor = System.Drawing.Color.Empty;
            this.rdFrom.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdFrom.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdFrom.ImageCheckedDesignerOnly")));
            this.rdFrom.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdFrom.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdFrom.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdFrom.ImageUncheckedDesignerOnly")));
            this.rdFrom.Location = new System.Drawing.Point(8, 110);
            this.rdFrom.Name = "rdFrom";
            this.rdFrom.Size = new System.Drawing.Size(98, 50);
            this.rdFrom.TabIndex = 109;
            this.rdFrom.Text = "From";
            // 
            // rdAll
            // 
            this.rdAll.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdAll.DisabledColor = System.Drawing.Color.Empty;
            this.rdAll.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdAll.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdAll.ImageCheckedDesignerOnly")));
            this.rdAll.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdAll.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdAll.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdAll.ImageUncheckedDesignerOnly")));
            this.rdAll.Location = new System.Drawing.Point(8, 0);
            this.rdAll.Name = "rdAll";
            this.rdAll.Size = new System.Drawing.Size(70, 50);
            this.rdAll.TabIndex = 108;
            this.rdAll.Text = "All";
            // 
            // labelStartTime
            // 
            this.labelStartTime.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelStartTime.BackColor = System.Drawing.Color.Transparent;
            this.labelStartTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelStartTime.Location = new System.Drawing.Point(443, 168);
            this.labelStartTime.Name = "labelStartTime";
            this.labelStartTime.Size = new System.Drawing.Size(119, 37);
            this.labelStartTime.Text = "Start Time";
            this.labelStartTime.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // labelEndTime
            // 
            this.labelEndTime.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelEndTime.BackColor = System.Drawing.Color.Transparent;
            this.labelEndTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelEndTime.Location = new System.Drawing.Point(445, 222);
            this.labelEndTime.Name = "labelEndTime";
            this.labelEndTime.Size = new System.Drawing.Size(119, 37);
            this.labelEndTime.Text = "End Time";
            this.labelEndTime.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlDASChoices
            // 
            this.pnlDASChoices.BorderColor = System.Drawing.Color.Black;
            this.pnlDASChoices.Controls.Add(this.rdAll);
            this.pnlDASChoices.Controls.Add(this.btnFrom);
            this.pnlDASChoices.Controls.Add(this.btnBetweent2);
            this.pnlDASChoices.Controls.Add(this.labelEndTime);
            this.pnlDASChoices.Controls.Add(this.btnBetweent1);
            this.pnlDASChoices.Controls.Add(this.rdSinceLastDownload);
            this.pnlDASChoices.Controls.Add(this.labelStartTime);
            this.pnlDASChoices.Controls.Add(this.rdFrom);
            this.pnlDASChoices.Controls.Add(this.rdBetween);
            this.pnlDASChoices.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlDASChoices.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlDASChoices.Location = new System.Drawing.Point(10, 15);
            this.pnlDASChoices.Name = "pnlDASChoices";
            this.pnlDASChoices.Radius = 15;
            this.pnlDASChoices.Size = new System.Drawing.Size(569, 298);
            // 
            // UsbDasDownloadScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlDASChoices);
            this.Controls.Add(this.pnlStatus);
            this.Name = "UsbDasDownloadScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlStatus.ResumeLayout(false);
            this.pnlDASChoices.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
