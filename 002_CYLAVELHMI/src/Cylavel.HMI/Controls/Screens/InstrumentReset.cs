/*
 * Lets an operator schedule or withdraw an instrument reset by writing or deleting a marker file,
 * InstrumentReset.txt, in the configuration folder. Confirming a reset writes the full paths of
 * tags.xml, configNV.bin and dataNV.bin into that file, one per line, and cancelling deletes the
 * file. Whether the marker exists is the screen's only state. updateControls reads it on each
 * focus and after each successful action, then enables exactly one of the two buttons and sets the
 * status text to match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Instrument Reset Screen
    /// </summary>
    public class InstrumentReset : HmiScreen
    {
        /// <summary>
        /// This holds only the file name; each use combines it with Configuration.ConfigFolder, so
        /// perform, cancel and the status check all act on the same path.
        /// </summary>
        readonly string INSTRUMENT_RESET_FILE = "InstrumentReset.txt";

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.btPerformInstrumentReset = new HmiButton();
            this.pnlStatus = new HmiRoundPanel();
            this.lbStatus = new HmiLabel();
            this.btCancelInstrumentReset = new HmiButton();
            this.lbStatusVal = new HmiLabel();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // btPerformInstrumentReset
            // 
            this.btPerformInstrumentReset.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btPerformInstrumentReset.DisabledBackColor = System.Drawing.Color.Empty;
            this.btPerformInstrumentReset.DisabledColor = System.Drawing.Color.Empty;
            this.btPerformInstrumentReset.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btPerformInstrumentReset.Location = new System.Drawing.Point(27, 27);
            this.btPerformInstrumentReset.Name = "btPerformFactoryReset";
            this.btPerformInstrumentReset.Size = new System.Drawing.Size(542, 56);
            this.btPerformInstrumentReset.TabIndex = 9;
            this.btPerformInstrumentReset.Text = "Perform Factory Reset";
            this.btPerformInstrumentReset.TextMarginLeft = 1;
            this.btPerformInstrumentReset.TextMarginRight = 1;
            this.btPerformInstrumentReset.Click += new System.EventHandler(this.btPerformFactoryReset_Click);
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.btCancelInstrumentReset);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatus.Location = new System.Drawing.Point(27, 98);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new System.Drawing.Size(542, 200);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(5, 3);
            this.lbStatus.MarginLeftRight = 0;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(104, 63);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCancelInstrumentReset
            // 
            this.btCancelInstrumentReset.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancelInstrumentReset.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancelInstrumentReset.DisabledColor = System.Drawing.Color.Empty;
            this.btCancelInstrumentReset.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancelInstrumentReset.Location = new System.Drawing.Point(235, 137);
            this.btCancelInstrumentReset.Name = "btCancelFactoryReset";
            this.btCancelInstrumentReset.Size = new System.Drawing.Size(286, 40);
            this.btCancelInstrumentReset.TabIndex = 15;
            this.btCancelInstrumentReset.Text = "Cancel Factory Reset";
            this.btCancelInstrumentReset.TextMarginLeft = 1;
            this.btCancelInstrumentReset.TextMarginRight = 1;
            this.btCancelInstrumentReset.Click += new System.EventHandler(this.btCancelFactoryReset_Click);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(125, 9);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(401, 103);
            this.lbStatusVal.Text = "Factory reset is pending. Please recycle power to complete the factory reset process";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // InstrumentReset
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.btPerformInstrumentReset);
            this.Name = "FactoryResetScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private HmiButton btPerformInstrumentReset;
        private HmiRoundPanel pnlStatus;
        private HmiLabel lbStatus;
        private HmiButton btCancelInstrumentReset;
        private HmiLabel lbStatusVal;


        /// <summary>
        /// Constructor for the InstrumentReset class
        /// </summary>
        /// <param name="title"></param>
        public InstrumentReset(string title)
            : base(title)
        {
            // Controls are created before applySkin styles them, and skinning is skipped while no
            // shell exists.
            InitializeComponent();
            applySkin();
        }

        /// <summary>
        /// On Initialize
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                //Initialize all widgets 
                btPerformInstrumentReset.Text = Localizer.GetRequiredString("PerformInstrumentReset"); 
                btCancelInstrumentReset.Text = Localizer.GetRequiredString("CancelInstrumentReset"); 
            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(String.Format("Failed to initialize {0}: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// On got focus
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Buttons and status are refreshed every time the screen gains focus, so they
                // follow whether the marker file exists at that moment.
                updateControls();
            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// On lost focus
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// apply hmi skin
        /// </summary>
        private void applySkin()
        {
            if (HmiScreen.Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btPerformInstrumentReset, SkinType.Light);
            HmiSkinner.Apply(pnlStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCancelInstrumentReset, SkinType.Light);
        }

        /// <summary>
        /// Handle Perform Instrument Reset Click
        /// </summary>
        private void btPerformFactoryReset_Click(object sender, EventArgs e)
        {
            string title = Localizer.GetRequiredString("ConfirmInstrumentResetTitle");
            string message = Localizer.GetRequiredString("ConfirmInstrumentResetMessage");
            DialogResult reboot = HmiScreen.Shell.ShowMessageBox(title, message, MessageBoxButtons.YesNo);

            // Nothing is written unless the operator answers Yes; any other result leaves the
            // marker file and the controls unchanged.
            if (reboot == DialogResult.Yes)
            {

                // The paths are built when the button is clicked: tags.xml comes from
                // ConfigFolder, while both .bin files come from RootFolder.
                string[] filesToReset =
                {
                    Path.Combine(Configuration.ConfigFolder, "tags.xml"),
                    Path.Combine(Configuration.RootFolder, "configNV.bin"),
                    Path.Combine(Configuration.RootFolder, "dataNV.bin")
                };

                string filePath = Path.Combine(Configuration.ConfigFolder, INSTRUMENT_RESET_FILE);

                // StreamWriter given only a path creates the file or overwrites an existing one,
                // so repeating the reset rewrites the same three lines. The using block closes the
                // file before updateControls checks for it.
                using (var writer = new StreamWriter(filePath))
                {
                    foreach (var file in filesToReset)
                        writer.WriteLine(file.Trim());
                }

                updateControls();
            }
        }

        /// <summary>
        /// Handle Cancel Instrument Reset Click
        /// </summary>
        private void btCancelFactoryReset_Click(object sender, EventArgs e)
        {
            string filePath = Path.Combine(Configuration.ConfigFolder, INSTRUMENT_RESET_FILE);
            // File.Delete does not throw when the file is absent but its folder exists, so
            // cancelling with nothing pending only refreshes the controls.
            File.Delete(filePath);
            updateControls();
        }

        /// <summary>
        /// Update Controls
        /// </summary>
        private void updateControls()
        {
            string filePath = Path.Combine(Configuration.ConfigFolder, INSTRUMENT_RESET_FILE);

            // While a reset is pending, Perform is disabled and Cancel is enabled, and otherwise
            // the reverse, so only the action that fits the current state can be pressed.
            if (File.Exists(filePath))
            {
                btPerformInstrumentReset.Enabled = false;
                btCancelInstrumentReset.Enabled = true;
                lbStatusVal.Text = Localizer.GetRequiredString("InstrumentResetPendingStatus"); 
            }
            else
            {
                btPerformInstrumentReset.Enabled = true;
                btCancelInstrumentReset.Enabled = false;
                lbStatusVal.Text = Localizer.GetRequiredString("InstrumentResetInitiateStatus"); 
            }
        }
    }
}
