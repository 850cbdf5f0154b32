/*
 * Runs a screen that imports or exports configuration by writing commands to shared tags and
 * showing the returned state in the UI. The constructor builds and skins the controls, and
 * OnInitialize then looks up four tags by name. Each OnGotFocus sets button availability from
 * whether two files exist, resets the command tag to NONE and subscribes to state and progress
 * changes. After a Yes confirmation, a button click writes READ_CONFIG or WRITE_CONFIG, but only
 * while the command tag holds NONE. State callbacks update the label and buttons and set the
 * command back to NONE when an operation ends.
 */
using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using System.IO;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigTransferScreen : HmiScreen
    {
        #region Constants

        /// <summary>
        /// Whether this file exists decides if btnTransferSettings is enabled each time the buttons
        /// are refreshed from disk.
        /// </summary>
        private static readonly string NUMAVIEW_CONFIG_FILE = Path.Combine(Configuration.RootFolder, "configNV.bin");
        /// <summary>
        /// Whether this file exists decides if btnReadSettings is enabled each time the buttons are
        /// refreshed from disk.
        /// </summary>
        private static readonly string TSERIES_CONFIG_FILE = Path.Combine(Configuration.RootFolder, "config.bin");

        #endregion

        #region Fields

        /// <summary>
        /// Command tag that holds NONE when no request is pending; clicks set it to READ_CONFIG or
        /// WRITE_CONFIG, and the finished states set it back to NONE.
        /// </summary>
        private TagEnum persistConfigControlTag;
        /// <summary>
        /// Reported transfer state; its string value picks the branch taken in
        /// OnPersistConfigStateChange.
        /// </summary>
        private TagEnum persistConfigStateTag;
        /// <summary>
        /// Set to "True" when an import is confirmed; nothing in this class sets it back.
        /// </summary>
        private TagBool disableUpdatesToNativeTag;
        private TagInt actionProgressPercentTag;
        /// <summary>
        /// True only after an import is confirmed here; cleared on initialize and on every focus
        /// gain, so a later 100% progress from some other action shows no restart message.
        /// </summary>
        private bool importInitiated;
        private System.ComponentModel.IContainer components;
        private Panel panelCanvas;
        private HmiRoundPanel panelConfigSettings;
        private HmiRoundPanel panelStatus;
        private HmiButton btnReadSettings;
        private HmiLabel boxInfo;
        private HmiButton btnTransferSettings;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;

        #endregion

        #region Constructors

        public ConfigTransferScreen(string title)
            : base(title)
        {
            // Controls must exist before applySkin runs, because it styles them directly.
            InitializeComponent();
            applySkin();
            HelpTitle = Localizer.GetRequiredString("ConfigTransferHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigTransferHelp");
        }

        #endregion

        #region Overrides

        public override void OnInitialize()
        {
            // Marshals the call to the UI thread and returns, so the body runs only once, on that
            // thread.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)OnInitialize);
                return;
            }
            try
            {
                btnReadSettings.Text = Localizer.GetRequiredString("ImportCfg");
                btnTransferSettings.Text = Localizer.GetRequiredString("ExportCfg");
                lbStatus.Text = Localizer.GetRequiredString("Status");
                boxInfo.Text = Localizer.GetRequiredString("CfgXferInfo");

                // Tags are looked up by name here, and the focus and click handlers use these
                // fields. Any exception during this block is logged, and base.OnInitialize still
                // runs in finally.
                persistConfigControlTag = Shell.TagsManager.FindByName<TagEnum>("PERSIST_CONFIG_CONTROL");
                persistConfigStateTag = Shell.TagsManager.FindByName<TagEnum>("PERSIST_CONFIG_STATE");
                disableUpdatesToNativeTag = Shell.TagsManager.FindByName<TagBool>("DISABLE_TAG_UPDATES_FROM_MANAGED_TO_NATIVE");
                actionProgressPercentTag = Shell.TagsManager.FindByName<TagInt>("ACTION_PROGRESS_PERCENT");
                importInitiated = false;
                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("Failed to initialize Config Transfer screen [{0}]: {1}",
                    Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void  OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)OnGotFocus);
                return;
            }
            try
            {
                // Button availability comes from the files on disk at the moment of focus; for
                // example, if config.bin is missing, import stays disabled until focus returns or
                // a finished state re-checks the files.
                updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                updateStatusLabel(Localizer.GetRequiredString("Idle"));
                // Clears any leftover command so that the NONE check in the click handlers accepts
                // a new request.
                persistConfigControlTag.ValueStr = "NONE";
                importInitiated = false;
                // Added on every focus gain and removed in OnLostFocus, so the state handler is
                // attached only while the screen has focus.
                persistConfigStateTag.OnTagValueChange += OnPersistConfigStateChange;
                // Removing the handler before adding it keeps a single progress subscription
                // across repeated focus gains, because this handler stays attached after focus is
                // lost.
                actionProgressPercentTag.OnTagValueChange -= OnActionProgressPercentTagValueChange;
                actionProgressPercentTag.OnTagValueChange += OnActionProgressPercentTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            try
            {
                // If the tag was never resolved, this throws; the empty catch swallows that so
                // base.OnLostFocus still runs.
                persistConfigStateTag.OnTagValueChange -= OnPersistConfigStateChange;
            }
            catch
            {
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void applySkin()
        {
            // With no Shell, no styling is applied; otherwise the whole screen gets the default
            // skin first. The info label then gets Regular, and the panels, buttons and status
            // labels get Light.
            if (Shell == null) { return; }
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)applySkin);
                return;
            }
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(panelConfigSettings, SkinType.Light);
            HmiSkinner.Apply(btnReadSettings, SkinType.Light);
            HmiSkinner.Apply(btnTransferSettings, SkinType.Light);
            HmiSkinner.Apply(panelStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
        }

        #endregion

        #region Event Handlers - Model

        /// <summary>
        /// Turns each reported state string into a status text and a button state. The update
        /// helpers marshal to the UI thread, so this can run on whichever thread raises the tag
        /// event. Unlisted values change nothing.
        /// </summary>
        private void OnPersistConfigStateChange(object sender, TagEventArgs e)
        {
            switch (e.Tag.ValueStr)
            {
                case "IDLE":
                    updateStatusLabel(Localizer.GetRequiredString("Idle"));
                    updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                    updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                    break;
                // In-progress states disable both buttons so that no second command can be sent
                // while one is running.
                case "WRITING_IN_PROGRESS":
                    // The localized format gets the operation name: Export for the WRITING_*
                    // states and Import for the READING_* states.
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferInProgress"),Localizer.GetRequiredString("Export"))); 
                    updateReadConfigButton(false);
                    updateTransferConfigButton(false);
                    break;
                case "WRITING_FAILED":
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferFailed"),Localizer.GetRequiredString("Export"))); 
                    updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                    updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                    // Failure and success both end the operation: the buttons are re-checked
                    // against the files, and the command tag is reset so the next click is
                    // accepted.
                    persistConfigControlTag.ValueStr = "NONE";
                    break;
                case "WRITING_SUCCESS":
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferSuccess"),Localizer.GetRequiredString("Export"))); 
                    updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                    updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                    persistConfigControlTag.ValueStr = "NONE";
                    break;
                case "READING_IN_PROGRESS":
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferInProgress"),Localizer.GetRequiredString("Import")));
                    updateReadConfigButton(false);
                    updateTransferConfigButton(false);
                    break;
                case "READING_FAILED":
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferFailed"),Localizer.GetRequiredString("Import")));
                    updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                    updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                    persistConfigControlTag.ValueStr = "NONE";
                    break;
                case "READING_SUCCESS":
                    updateStatusLabel(String.Format(Localizer.GetRequiredString("CfgXferSuccess"),Localizer.GetRequiredString("Import"))); 
                    updateReadConfigButton(File.Exists(TSERIES_CONFIG_FILE));
                    updateTransferConfigButton(File.Exists(NUMAVIEW_CONFIG_FILE));
                    persistConfigControlTag.ValueStr = "NONE";
                    break;
            }
        }
        
        /// <summary>
        /// Runs on every progress change, but only a value of exactly 100 while importInitiated is
        /// true shows the message; for example, 100 after an export does nothing.
        /// </summary>
        private void OnActionProgressPercentTagValueChange(object sender, TagEventArgs e)
        {

            if (actionProgressPercentTag.Value == 100 && importInitiated)
            {
                DisplayRestartMessage();
            }
        }

        private void DisplayRestartMessage()
        {
            // Progress events may arrive off the UI thread, so the message box is shown through
            // Invoke.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)DisplayRestartMessage);
                return;
            }
            Shell.ShowMessageBox(Localizer.GetRequiredString("ConfigTransferMessageTitle"), 
            Localizer.GetRequiredString("ConfigTransferMessageContent"), MessageBoxButtons.OK);
        }

        #endregion

        #region Event Handlers - View

        private void btnReadSettings_Click(object sender, System.EventArgs e)
        {
            // The dialog result is checked against Yes; any other answer leaves every tag and flag
            // unchanged.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmImport"), 
                Localizer.GetRequiredString("ImportCfg") +"?  "+ Localizer.GetRequiredString("ConfirmExportMsg"),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The read command is written only when no command is pending; a null tag or any
                // value other than NONE skips it.
                if (persistConfigControlTag != null && persistConfigControlTag.ValueStr == "NONE")
                {
                    persistConfigControlTag.ValueStr = "READ_CONFIG";
                }
                // These two steps run after Yes whether or not the read command was written above.
                if (disableUpdatesToNativeTag != null)
                {
                    disableUpdatesToNativeTag.ValueStr = "True";
                }
                importInitiated = true;
            }
            
        }

        private void btnTransferSettings_Click(object sender, System.EventArgs e)
        {
            // Export only writes the command; it neither changes disableUpdatesToNativeTag nor
            // sets importInitiated, so reaching 100% progress shows no restart message.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmExport"), 
                "Export configuration settings from NumaView to T-series?",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (persistConfigControlTag != null && persistConfigControlTag.ValueStr == "NONE")
                {
                    persistConfigControlTag.ValueStr = "WRITE_CONFIG";
                }            
            }
        }

        #endregion

        #region Helper Methods

        private void updateStatusLabel(string status)
        {
            // Same marshal-and-return pattern as the other helpers: the method is re-invoked on
            // the UI thread with its argument passed in the object array.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker<string>)updateStatusLabel, new object[] { status });
                return;
            }
            lbStatusVal.Text = status;
        }

        private void updateReadConfigButton(bool bEnable)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker<bool>)updateReadConfigButton, new object[] { bEnable });
                return;
            }
            // The finished states pass the result of File.Exists here, so the button tracks the
            // file's presence.
            btnReadSettings.Enabled= bEnable;
        }
        private void updateTransferConfigButton(bool bEnable)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker<bool>)updateTransferConfigButton, new object[] { bEnable });
                return;
            }
            // Enabled only when the state handlers or the focus refresh find NUMAVIEW_CONFIG_FILE
            // on disk.
            btnTransferSettings.Enabled= bEnable;
        }

        #endregion
        

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.panelConfigSettings = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btnTransferSettings = new Cylavel.HMI.Controls.HmiButton();
            this.btnReadSettings = new Cylavel.HMI.Controls.HmiButton();
            this.panelStatus = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.panelConfigSettings.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // panelConfigSettings
            // 
            this.panelConfigSettings.BorderColor = System.Drawing.Color.Black;
            this.panelConfigSettings.Controls.Add(this.btnTransferSettings);
            this.panelConfigSettings.Controls.Add(this.btnReadSettings);
            this.panelConfigSettings.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelConfigSettings.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelConfigSettings.Location = new System.Drawing.Point(62, 164);
            this.panelConfigSettings.Name = "panelConfigSettings";
            this.panelConfigSettings.Radius = 24;
            this.panelConfigSettings.Size = new System.Drawing.Size(467, 137);
            // 
            // btnTransferSettings
            // 
            this.btnTransferSettings.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnTransferSettings.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnTransferSettings.DisabledColor = System.Drawing.Color.Empty;
            this.btnTransferSettings.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btnTransferSettings.Location = new System.Drawing.Point(19, 80);
            this.btnTransferSettings.Name = "btnTransferSettings";
            this.btnTransferSettings.Size = new System.Drawing.Size(423, 42);
            this.btnTransferSettings.TabIndex = 1;
            this.btnTransferSettings.Text = "Export Config Settings to T-Series";
            this.btnTransferSettings.Click += new System.EventHandler(this.btnTransferSettings_Click);
            // 
            // btnReadSettings
            // 
            this.btnReadSettings.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnReadSettings.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnReadSettings.DisabledColor = System.Drawing.Color.Empty;
            this.btnReadSettings.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btnReadSettings.Location = new System.Drawing.Point(19, 19);
            this.btnReadSettings.Name = "btnReadSettings";
            this.btnReadSettings.Size = new System.Drawing.Size(423, 42);
            this.btnReadSettings.TabIndex = 0;
            this.btnReadSettings.Text = "Import Config Settings into NumaView";
            this.btnReadSettings.Click += new System.EventHandler(this.btnReadSettings_Click);
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.lbStatusVal);
            this.panelStatus.Controls.Add(this.lbStatus);
            this.panelStatus.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelStatus.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelStatus.Location = new System.Drawing.Point(62, 314);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Radius = 24;
            this.panelStatus.Size = new System.Drawing.Size(467, 61);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(23, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(551, 145);
            this.boxInfo.Text = "Press Import Config Settings to bring legacy T-Series software configuration sett" +
    "ings into NumaView.  Press Export Config Settings to send NumaView configuratio" +
    "n settings to legacy T-Series software.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.NoBorder;
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(158, 8);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(286, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(23, 8);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // ConfigTransferScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelConfigSettings);
            this.Controls.Add(this.panelStatus);
            this.Name = "ConfigTransferScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelConfigSettings.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
