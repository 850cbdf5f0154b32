/*
 * Edits two datalog settings stored in tags: whether universal time is logged (a bool tag) and the
 * time format (an enum tag read and written as "24HOUR" or "12HOUR"). OpenScreen looks both tags
 * up by name, shows the screen and copies their values into a checkbox and a pair of radio
 * buttons. The Done button writes the control states back into the tags and closes the screen. The
 * tag fields are assigned only in OpenScreen, so Done writes to the tags found by the most recent
 * open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class DatalogGlobalSettingsScreen : HmiSubScreen
    {
        #region Constants (1) 

        const string TO_BE_LOCALIZED_GLOBAL_DATALOG_SETTINGS = "DNS Settings";

        #endregion Constants 

        #region Fields (2) 

        /// <summary>
        /// Looked up by name on each OpenScreen and written back when Done is clicked.
        /// </summary>
        private TagBool tagIncludeUniversalTimeTag;
        private TagEnum tagTimeFormatTag;

        #endregion Fields 

        #region Constructors (1) 

        public DatalogGlobalSettingsScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            Initialize();

            btDone.Text = Localizer.GetRequiredString("Done");

            // Apply the skin
            applySkin();
        }

        #endregion Constructors 

        #region Methods (5) 

        // Public Methods (2) 

        /// <summary>
        /// Open the screen
        /// </summary>
        public override void OpenScreen()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                // Cache the tags
                tagIncludeUniversalTimeTag = Shell.Service.Tags.FindByName("DL_INCLUDE_UNIVERSAL_TIME") as TagBool;
                // The as casts yield null when a name is not found or the tag is of another type.
                tagTimeFormatTag = Shell.Service.Tags.FindByName("DL_TIME_FORMAT") as TagEnum;

                this.BringToFront();
                this.Show();

                // Update the checkboxes
                chkLogUniversalTime.Checked = tagIncludeUniversalTimeTag.Value;
                // Each radio button is checked only on an exact string match, so any other stored
                // value leaves both unchecked.
                rd24Hour.Checked = tagTimeFormatTag.ValueStr == "24HOUR";
                rd12Hour.Checked = tagTimeFormatTag.ValueStr == "12HOUR";
            }
            finally
            {
                // The finally block runs base.OpenScreen even if a lookup or a value read throws;
                // with no catch, such an exception still propagates to the caller.
                base.OpenScreen();
            }
        }

        /// <summary>
        /// Close the screen
        /// </summary>
        public override void CloseScreen()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // An exception from Hide is logged at info level and swallowed, and
                // base.CloseScreen runs either way.
                Hide();
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format(
                    "ConfigDNSScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        // Private Methods (3) 

        /// <summary>
        /// Apply the current HMI skin
        /// </summary>
        private void applySkin()
        {
            // Shell is tested before the thread check, so with no shell the call neither marshals
            // nor skins.
            if (Shell == null)
                return;

            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Call the base implementation
            HmiSkinner.Apply(this);

            // Additional skins to other child controls
            HmiSkinner.Apply(btDone, SkinType.Regular);
        }

        /// <summary>
        /// Invoked when the Done button is clicked
        /// </summary>
        private void btDone_Click(object sender, EventArgs e)
        {
            tagIncludeUniversalTimeTag.Value = chkLogUniversalTime.Checked;
            // Anything other than 24-hour selected, including neither radio button checked, is
            // stored as "12HOUR"; for example, opening on an unrecognized value and pressing Done
            // saves "12HOUR".
            tagTimeFormatTag.ValueStr = rd24Hour.Checked ? "24HOUR" : "12HOUR";
            CloseScreen();
        }

        #endregion Methods 

        #region Component-related events (2) 

        /// <summary>
        /// Initialize the components
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatalogGlobalSettingsScreen));
            this.panelControl = new HmiRoundPanel();
            this.lbEnableUniversalTime = new HmiLabel();
            this.chkLogUniversalTime = new HmiCheckbox();
            this.pnlTimeFormat = new HmiRoundPanel();
            this.rd24Hour = new HmiRadio();
            this.lbTimeFormat = new HmiLabel();
            this.rd12Hour = new HmiRadio();
            this.lbTitle = new HmiLabel();
            this.btDone = new HmiButton();
            this.panelControl.SuspendLayout();
            this.pnlTimeFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BorderWidth = 2F;
            this.panelControl.Controls.Add(this.lbEnableUniversalTime);
            this.panelControl.Controls.Add(this.chkLogUniversalTime);
            this.panelControl.Controls.Add(this.pnlTimeFormat);
            this.panelControl.Controls.Add(this.lbTitle);
            this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelControl.Location = new System.Drawing.Point(17, 10);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = ((short)(15));
            this.panelControl.Size = new System.Drawing.Size(562, 183);
            // 
            // lbEnableUniversalTime
            // 
            this.lbEnableUniversalTime.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbEnableUniversalTime.BackColor = System.Drawing.Color.Transparent;
            this.lbEnableUniversalTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbEnableUniversalTime.ForeColor = System.Drawing.Color.Black;
            this.lbEnableUniversalTime.Location = new System.Drawing.Point(31, 117);
            this.lbEnableUniversalTime.Name = "lbEnableUniversalTime";
            this.lbEnableUniversalTime.Size = new System.Drawing.Size(202, 50);
            this.lbEnableUniversalTime.Text = "Log Universal Time";
            this.lbEnableUniversalTime.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // chkLogUniversalTime
            // 
            this.chkLogUniversalTime.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkLogUniversalTime.DisabledColor = System.Drawing.Color.Empty;
            this.chkLogUniversalTime.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkLogUniversalTime.ForeColor = System.Drawing.Color.White;
            this.chkLogUniversalTime.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkLogUniversalTime.ImageCheckedDesignerOnly")));
            this.chkLogUniversalTime.ImageFileChecked = "Icons\\checked.png";
            this.chkLogUniversalTime.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkLogUniversalTime.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkLogUniversalTime.ImageUncheckedDesignerOnly")));
            this.chkLogUniversalTime.Location = new System.Drawing.Point(239, 122);
            this.chkLogUniversalTime.Name = "chkLogUniversalTime";
            this.chkLogUniversalTime.Size = new System.Drawing.Size(37, 36);
            this.chkLogUniversalTime.TabIndex = 24;
            this.chkLogUniversalTime.Text = "";
            // 
            // pnlTimeFormat
            // 
            this.pnlTimeFormat.BorderWidth = 0F;
            this.pnlTimeFormat.Controls.Add(this.rd24Hour);
            this.pnlTimeFormat.Controls.Add(this.lbTimeFormat);
            this.pnlTimeFormat.Controls.Add(this.rd12Hour);
            this.pnlTimeFormat.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlTimeFormat.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlTimeFormat.Location = new System.Drawing.Point(31, 63);
            this.pnlTimeFormat.Name = "pnlTimeFormat";
            this.pnlTimeFormat.Radius = ((short)(5));
            this.pnlTimeFormat.Size = new System.Drawing.Size(510, 52);
            // 
            // rd24Hour
            // 
            this.rd24Hour.DisabledBackColor = System.Drawing.Color.Empty;
            this.rd24Hour.DisabledColor = System.Drawing.Color.Empty;
            this.rd24Hour.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rd24Hour.ForeColor = System.Drawing.Color.Black;
            this.rd24Hour.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rd24Hour.ImageCheckedDesignerOnly")));
            this.rd24Hour.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rd24Hour.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rd24Hour.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rd24Hour.ImageUncheckedDesignerOnly")));
            this.rd24Hour.Location = new System.Drawing.Point(348, 1);
            this.rd24Hour.Name = "rd24Hour";
            this.rd24Hour.Size = new System.Drawing.Size(113, 50);
            this.rd24Hour.TabIndex = 36;
            this.rd24Hour.Text = "24 hour";
            // 
            // lbTimeFormat
            // 
            this.lbTimeFormat.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTimeFormat.BackColor = System.Drawing.Color.Transparent;
            this.lbTimeFormat.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTimeFormat.ForeColor = System.Drawing.Color.Black;
            this.lbTimeFormat.Location = new System.Drawing.Point(2, 1);
            this.lbTimeFormat.Name = "lbTimeFormat";
            this.lbTimeFormat.Size = new System.Drawing.Size(170, 50);
            this.lbTimeFormat.Text = "Time Format:";
            this.lbTimeFormat.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // rd12Hour
            // 
            this.rd12Hour.DisabledBackColor = System.Drawing.Color.Empty;
            this.rd12Hour.DisabledColor = System.Drawing.Color.Empty;
            this.rd12Hour.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rd12Hour.ForeColor = System.Drawing.Color.Black;
            this.rd12Hour.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rd12Hour.ImageCheckedDesignerOnly")));
            this.rd12Hour.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rd12Hour.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rd12Hour.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rd12Hour.ImageUncheckedDesignerOnly")));
            this.rd12Hour.Location = new System.Drawing.Point(210, 1);
            this.rd12Hour.Name = "rd12Hour";
            this.rd12Hour.Size = new System.Drawing.Size(116, 50);
            this.rd12Hour.TabIndex = 35;
            this.rd12Hour.Text = "12 hour";
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(28, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(252, 38);
            this.lbTitle.Text = "Datalog Global Settings";
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(459, 329);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // DatalogGlobalSettingsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.btDone);
            this.Name = "DatalogGlobalSettingsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelControl.ResumeLayout(false);
            this.pnlTimeFormat.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component-related events 

        #region Attributes (9) 

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel panelControl;
        private HmiButton btDone;
        private HmiLabel lbTitle;
        private HmiRoundPanel pnlTimeFormat;
        private HmiRadio rd24Hour;
        private HmiLabel lbTimeFormat;
        private HmiRadio rd12Hour;
        private HmiLabel lbEnableUniversalTime;
        private HmiCheckbox chkLogUniversalTime;

        #endregion Attributes 
    }
}
